/*
 * Persists the id of the ad last shown as JSON in PlayerPrefs under one fixed key, so the rotation
 * continues from it on the next launch. Load returns a fresh instance with a null id when nothing
 * has been saved yet.
 */
using System;
using UnityEngine;

namespace SandboxVideoAds
{
    [Serializable]
    public class ProgressData
    {
        private static string FILE_NAME = "SandboxVideoAds_Data";

        public string currentVideoAdId;

        string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        public void Save()
        {
            PlayerPrefs.SetString(FILE_NAME, ToJson());
            // Writes the prefs to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }

        public static ProgressData Load()
        {
            if (!PlayerPrefs.HasKey(FILE_NAME))
            {
                return new ProgressData();
            }

            string value = PlayerPrefs.GetString(FILE_NAME);
            return JsonUtility.FromJson<ProgressData>(value);
        }
    }
}

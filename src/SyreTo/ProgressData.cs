/*
 * Persists the last shown ad id as JSON in PlayerPrefs. It uses the same key as
 * SandboxVideoAds.ProgressData, so both classes read and write one stored value. Load returns an
 * empty instance when nothing has been saved.
 */
using System;
using UnityEngine;

namespace SyreTo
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
            PlayerPrefs.Save();
        }

        public static ProgressData Load()
        {
            if (!PlayerPrefs.HasKey(FILE_NAME))
            {
                return new ProgressData();
            }

            string json = PlayerPrefs.GetString(FILE_NAME);
            return JsonUtility.FromJson<ProgressData>(json);
        }
    }
}

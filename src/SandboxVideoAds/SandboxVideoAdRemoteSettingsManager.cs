/*
 * Downloads and parses video_settings.json, keeps the whole parsed object and moves the running
 * app's own entry into thisAppSetting. It then builds adsList from the highest-priority remaining
 * entries, capped at appCanCacheVideosLimit. The LoadSettings callback fires only when that list
 * is non-empty, and a request error is only logged. SandboxVideoAdCache and SandboxVideoAdManager
 * both read adsList, and GetNextSettingAfter walks it as a ring.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace SandboxVideoAds
{
    public class SandboxVideoAdRemoteSettingsManager : MonoBehaviour
    {
        public string adsSettingsUrl = "https://cross-ads.example/";
        [Header("Full ads settings")]
        public SandboxVideoAdSettings adsSettingsObject;
        [Header("Ads data")]
        public List<SandboxVideAdSetting> adsSetting;
        [Header("Ads list ordered by priority. They will be shown in this order")]
        public List<SandboxVideAdSetting> adsList;
        [Header("Other info")]
        public string appBundleId;
        [Header("If app downloaded it's own ads settings from remote. Will be shown below")]
        public SandboxVideAdSetting thisAppSetting;
        
        private Action onSettingLoaded;

        /// <summary>
        /// Creates an empty list on first use, so Count checks work before the settings load.
        /// </summary>
        List<SandboxVideAdSetting> AdsList
        {
            get
            {
                if (adsList == null)
                {
                    adsList = new List<SandboxVideAdSetting>();
                }
                return adsList;
            }
        }

        public void LoadSettings(Action onSettingLoaded)
        {
            this.onSettingLoaded = onSettingLoaded;
            StartCoroutine(LoadSettingsProcessServer());
        }
        
        private IEnumerator LoadSettingsProcessServer()
        {
            WWW www = new WWW(adsSettingsUrl + "video_settings.json");
            yield return www;

            //Check for error
            if (www.error == null)
            {
                Processjson(www.text);
            }
            else
            {
                Debug.Log("ERROR: " + www.error);
            }
        }

        private void Processjson(string jsonString)
        {
            // The full object is kept because FillQueue reads appCanCacheVideosLimit from it.
            adsSettingsObject = JsonUtility.FromJson<SandboxVideoAdSettings>(jsonString);
            adsSetting = adsSettingsObject.settings;

            SandboxVideAdSetting thisapp = null;
            appBundleId = Application.identifier;

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // On iPhone ios_id is matched against the bundle id, and android_id on every other
                // platform.
                thisapp = adsSetting.Find(s => s.ios_id == appBundleId);
            }
            else
            {
                thisapp = adsSetting.Find(s => s.android_id == appBundleId);
            }

            if (thisapp != null)
            {
                thisAppSetting = thisapp;
                adsSetting.Remove(thisapp);
            }

            FillQueue();
        }

        private void FillQueue()
        {
            // Example: priorities 5, 9, 1 with a limit of 2 give [9,5]. A limit of 0 or below
            // yields an empty list, so the callback below never runs.
            adsList = adsSetting.OrderByDescending(item => item.priority).Take(adsSettingsObject.appCanCacheVideosLimit).ToList();

            if (AdsList.Count > 0)
            {         
                onSettingLoaded();
            }
        }

        public SandboxVideAdSetting GetNextSettingAfter(string id)
        {
            if (AdsList.Count == 0)
            {
                return null;
            }

            if (string.IsNullOrEmpty(id))
            {
                return AdsList[0];
            }

            // An id not in the list gives -1+1 = 0, the first ad. The last index plus one equals
            // Count and wraps to 0.
            int index = AdsList.FindIndex(item => item.id == id) + 1;
            if (index >= AdsList.Count)
            {
                index = 0;
            }

            return AdsList[index];
        }
    }
}

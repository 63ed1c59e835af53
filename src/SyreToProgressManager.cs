/*
 * Tracks, per device, how often the main scene was opened and which ad ids were clicked or closed,
 * and decides from that whether an ad may appear. This state lives in a ProgressData object stored
 * as JSON under one PlayerPrefs key. The scene counter and the two show checks load that object
 * first if it is null, and every change is saved at once. Marking an ad clicked or closed records
 * its id, stamps the time, resets the scene count to zero and notifies the settings manager. The
 * count must then climb back to afterAmountOfMainMenuOpening before an unclosed ad shows again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SyreToProgressManager : MonoBehaviour
{
    static string sandboxPrefix = "SyreTo_";
    static string sandboxProgressFileName = "SyreTo_Data";

    [Header("When should show ads")]
    public int afterAmountOfMainMenuOpening = 3;

    [Header("Initial value to speed up first apearence")]
    public int mainMenuOpenedAmountInitial;

    [Header("Analitics data")]
    public float timeOfAdShowedAfterGameStarted;

    [Header("Testing and fake data")]
    public bool isTest;

    public int currentFakeHour;
    public int currentFakeDay;

    public ProgressData progressData;

    public void MainSceneLoaded()
    {
        if (progressData == null)
        {
            LoadSettings();
        }

        progressData.mainSceneLoadedAmount++;
        progressData.Save();
    }

    void LoadSettings()
    {
        // On a first run the counter starts at mainMenuOpenedAmountInitial. With
        // afterAmountOfMainMenuOpening at 3 and an initial value of 2, a single main-scene load is
        // enough for the first ad.
        if (!PlayerPrefs.HasKey(sandboxProgressFileName))
        {
            progressData =
                new ProgressData();
            progressData.mainSceneLoadedAmount = mainMenuOpenedAmountInitial;
            progressData.loginAmount += 1;
            progressData.Save();
        }
        else
        {
            progressData = ProgressData.Load();
            progressData.loginAmount += 1;
            progressData.Save();
        }
    }

    public bool CanBeShown(SyreToSetting adsSetting)
    {
        if (progressData == null)
        {
            LoadSettings();
        }

        if (progressData.clickedAds.Find(a => a == adsSetting.id) != null)
        {
            return false;
        }

        if (progressData.closedAds.Find(a => a == adsSetting.id) != null)
        {
            // A new day is another day of the month, or a full day gone by: an ad closed on 5
            // March shows again on 5 April.
            return progressData.TimeOfAdShowing.Day != GetCurrentDay() || (DateTime.Now - progressData.TimeOfAdShowing).TotalDays >= 1;
        }

        return true;
    }

    public SyreToSetting GetAdWhichCanShowNow(SyreToSetting adsSetting)
    {
        if (progressData == null)
        {
            LoadSettings();
        }

        // A clicked id never shows again. A closed id skips the scene-count check and waits only
        // for the day rule below.
        if (progressData.clickedAds.Find(a => a == adsSetting.id) != null)
        {
            return null;
        }

        var isClosed =
            progressData.closedAds.Find(a => a == adsSetting.id) != null;

        if (isClosed)
        {
            // The timestamp is shared by all ads and comes from the most recent click or close.
            // For example, an ad closed at 23:00 on the 5th and checked at 00:30 on the 6th
            // returns after 90 minutes, because the day numbers differ.
            if (progressData.TimeOfAdShowing.Day != GetCurrentDay() || (DateTime.Now - progressData.TimeOfAdShowing).TotalDays >= 1)
            {
                return adsSetting;
            }

            return null;
        }

        // With the threshold at 3, counts 0, 1 and 2 return null, so the ad returns on the third
        // main-scene load after a reset.
        if (progressData.mainSceneLoadedAmount < afterAmountOfMainMenuOpening)
        {
            return null;
        }

        return adsSetting;
    }

    public void MarkAdAsShowed(SyreToSetting adsSetting)
    {
        // The impression ping uses the Android URL on every platform except iPhone, and an empty
        // URL sends nothing.
        var url = adsSetting.impression_url_android;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = adsSetting.impression_url_ios;
        }

        if (!string.IsNullOrEmpty(url))
        {
            StartCoroutine(SendImpressionProcess(url));
        }
    }

    IEnumerator SendImpressionProcess(string url)
    {
        // The request result is only logged, and a failure does not change the progress data.
        WWW www = new WWW(url);
        yield return www;
        Debug.Log("[syreTo] Sent impression: " + url + "\n Result:" + www.text);
    }

    public void MarkAdAsClicked(SyreToSetting adsSetting)
    {
        // The Find check keeps each id in the list only once, however often the ad is clicked.
        if (progressData.clickedAds.Find(a => a == adsSetting.id) == null)
        {
            progressData.clickedAds.Add(adsSetting.id);
        }

        ResetAdProgress();

        progressData.Save();
    }

    public void MarkAdAsCloses(SyreToSetting adsSetting)
    {
        if (progressData.closedAds.Find(a => a == adsSetting.id) == null)
        {
            progressData.closedAds.Add(adsSetting.id);
        }

        ResetAdProgress();

        progressData.Save();
    }

    void ResetAdProgress()
    {
        progressData.TimeOfAdShowing = DateTime.Now;
        timeOfAdShowedAfterGameStarted = Time.time;
        progressData.mainSceneLoadedAmount = 0;
        SyreToManager.instance.adsSettingManager.OnCurrentAdsWasHidden();
    }

    int GetCurrentHour()
    {
        if (isTest)
        {
            return currentFakeHour;
        }

        return DateTime.Now.Hour;
    }

    int GetCurrentDay()
    {
        if (isTest)
        {
            return currentFakeDay;
        }

        return DateTime.Now.Day;
    }

    [Serializable]
    public class ProgressData
    {
        public int loginAmount;
        public int mainSceneLoadedAmount;

        /// <summary>
        /// The time is stored as a string because JsonUtility cannot serialize DateTime.
        /// It is written and parsed back in the invariant culture, so a locale change can still read it.
        /// </summary>
        [SerializeField] string timeOfAdShowing;

        public DateTime TimeOfAdShowing
        {
            get => Convert.ToDateTime(timeOfAdShowing, CultureInfo.InvariantCulture);
            set => timeOfAdShowing = value.ToString(CultureInfo.InvariantCulture);
        }

        public bool waitingForEndOfTheDay;

        public List<string> clickedAds = new List<string>();
        public List<string> closedAds = new List<string>();

        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        public void Save()
        {
            // All the data sits under the single key SyreTo_Data, which LoadSettings also checks
            // to tell a first run from a later one.
            PlayerPrefs.SetString(sandboxProgressFileName, ToJson());
            PlayerPrefs.Save();
        }

        public static ProgressData Load()
        {
            var dataAsJson = PlayerPrefs.GetString(sandboxProgressFileName);
            return JsonUtility.FromJson<ProgressData>(dataAsJson);
        }
    }
}

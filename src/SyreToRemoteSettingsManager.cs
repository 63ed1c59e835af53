/*
 * Loads a JSON list of ad settings, either from a Resources text asset or, when isOffline is
 * false, from the manager's adsUrl with "settings.json" appended. After parsing, the first entry
 * whose iOS or Android id equals the running app's identifier is moved out of the list into
 * thisAppSetting. The remaining entries that the progress manager accepts are queued in list
 * order. Callers read the front ad with GetSetting and call OnCurrentAdsWasHidden to advance;
 * after filling and after each removal, SyreToManager.instance is notified if the queue is not
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SyreToSettings
{
    public List<SyreToSetting> settings;
}

[Serializable]
public class SyreToSetting
{
    //Android ads
    public string android_id;
    //Ios ads
    public string ios_id;
    //Ios ads
    public string ios_id_store;

    public string banner_name;
    public string id;
    
    public string url;
    public string impression_url_android;
    public string impression_url_ios;
    public string appsflyer_id;
}

public class SyreToRemoteSettingsManager : MonoBehaviour
{
    [Header("Ads data")]
    public List<SyreToSetting> adsSetting;
    [Header("Ads queue. They will be shown in this order")]
    Queue<SyreToSetting> adsQueue;

    [Header("Other info")]
    public string appBundleId;

    [Header("If app downloaded it's own ads settings from remote. Will be shown below")]
    public SyreToSetting thisAppSetting;
    Action onSettingLoaded;

    [Header("Main settings")]
    public bool isOffline = true;

    /// <summary>
    /// Creates the queue on first use, so GetSetting returns null instead of throwing before any
    /// settings are loaded.
    /// </summary>
    Queue<SyreToSetting> AdsQueue
    {
        get
        {
            if (adsQueue == null)
                adsQueue = new Queue<SyreToSetting>();
            return adsQueue;
        }
    }

    public void LoadSettings(Action onSettingLoaded)
    {
        this.onSettingLoaded = onSettingLoaded;
        if(isOffline)
        {
            LoadSettingFromResources();
        }
        else
        {
            StartCoroutine(LoadSettingsProcessServer());
        }

    }

    /// <summary>
    /// On a download error only a log line is written, so nothing is parsed or queued.
    /// </summary>
    IEnumerator LoadSettingsProcessServer()
    {
        WWW www = new WWW(SyreToManager.instance.adsUrl + "settings.json");

        yield return www;
        if (www.error == null)
        {
            Processjson(www.text); 
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }

    void LoadSettingFromResources()
    {
        string path = "SyreTo/settings";
        // Resources.Load returns null when no TextAsset exists at this path, so the file must sit
        // under a Resources folder.
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        Processjson(textAsset.text);
    }

    void Processjson(string jsonString)
    {
        SyreToSettings settings = JsonUtility.FromJson<SyreToSettings>(jsonString);
        adsSetting = settings.settings;
        SyreToSetting thisGameSetting = null;
        appBundleId = Application.identifier;
        // Only an iPhone player matches on ios_id; every other platform, including the editor,
        // matches on android_id.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            thisGameSetting = adsSetting.Find(s => s.ios_id == appBundleId);
        }
        else
        {
            thisGameSetting = adsSetting.Find(s => s.android_id == appBundleId);
        }
        if(thisGameSetting != null)
        {
            thisAppSetting = thisGameSetting;
            adsSetting.Remove(thisGameSetting);
        }
        FillQueue();
    }

    void FillQueue()
    {
        for(int i = 0, count = adsSetting.Count; i < count; i++)
        {
            if(SyreToManager.instance.progressManager.CanBeShown(adsSetting[i]))
            {
                AdsQueue.Enqueue(adsSetting[i]);
            }
        }

        if (AdsQueue.Count > 0)
        {
            SyreToManager.instance.OnNewItemOnTopInQueue();
        }
    }

    /// <summary>
    /// Peek leaves the entry queued, so repeated calls return the same ad until
    /// OnCurrentAdsWasHidden removes it.
    /// </summary>
    public SyreToSetting GetSetting()
    {
        if (AdsQueue.Count == 0)
        {
            return null;
        }
        return AdsQueue.Peek();
    }

    /// <summary>
    /// Dequeue throws on an empty queue, so call this only after GetSetting returned a non-null ad.
    /// </summary>
    public void OnCurrentAdsWasHidden()
    {
        AdsQueue.Dequeue();
        if (AdsQueue.Count > 0)
        {
            SyreToManager.instance.OnNewItemOnTopInQueue();
        }
    }
}

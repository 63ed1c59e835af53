/*
 * Downloads video_settings.json from adsSettingsUrl in a coroutine and parses it. It moves the
 * running app's own entry, matched against Application.identifier, into thisAppSetting and sorts
 * the remaining entries by descending priority into adsList. The callback given to LoadSettings
 * runs only when that list is non-empty. A request error is only logged, and the callback never
 * runs. GetNextSettingAfter then walks adsList as a ring.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SandboxVideoAdRemoteSettingsManager : MonoBehaviour
{
    public string adsSettingsUrl = "https://cross-ads.example/";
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
    /// Lazily creates the list, so GetNextSettingAfter can test Count before any settings have
    /// loaded.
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
        WWW request = new WWW(adsSettingsUrl + "video_settings.json");
        yield return request;

        if (request.error == null)
        {
            Processjson(request.text);
        }
        else
        {
            Debug.Log("ERROR: " + request.error);
        }
    }

    private void Processjson(string jsonString)
    {
        SandboxVideoAdSettings loaded = JsonUtility.FromJson<SandboxVideoAdSettings>(jsonString);
        adsSetting = loaded.settings;

        SandboxVideAdSetting ownSetting = null;
        appBundleId = Application.identifier;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the bundle id is compared with ios_id, and on every other platform with
            // android_id, so the app never promotes itself.
            ownSetting = adsSetting.Find(s => s.ios_id == appBundleId);
        }
        else
        {
            ownSetting = adsSetting.Find(s => s.android_id == appBundleId);
        }

        if (ownSetting != null)
        {
            thisAppSetting = ownSetting;
            adsSetting.Remove(ownSetting);
        }

        FillQueue();
    }

    private void FillQueue()
    {
        // OrderByDescending is a stable sort, so entries with equal priority keep their order from
        // the JSON.
        adsList = adsSetting.OrderByDescending(item => item.priority).ToList();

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

        // FindIndex gives -1 for an unknown id, so next becomes 0 and the first ad is returned.
        // With three ads, the id at index 2 gives 3, which wraps back to 0.
        int next = AdsList.FindIndex(item => item.id == id) + 1;
        if (next >= AdsList.Count)
        {
            next = 0;
        }

        return AdsList[next];
    }
}

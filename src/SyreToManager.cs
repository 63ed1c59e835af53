/*
 * Bootstraps and runs the cross-promotion ad flow through one instance that lives across scenes.
 * InitAds clones the prefab and starts loading the remote settings. The settings callback then
 * loads the banner sprite, from Resources when offline or from adsUrl otherwise, and state moves
 * from SettingsLoading to BannerLoading to AdsReady. ShowAds waits the given delay, checks
 * readiness, asks the progress manager whether the current setting may show and hands a BannerData
 * to the banner component. The other static entry points do nothing until InitAds has run.
 */
using System.Collections;
using UnityEngine;
using System;

public class SyreToManager : MonoBehaviour
{

    public enum State
    {
        AdsNotReady,
        AdsReady,
        SettingsLoading,
        BannerLoading
    }

    public static SyreToManager instance;
    public State state;

    public string adsUrl =
        "https://cdn.example/cross-ads/";

    public string applicationId = string.Empty;
    public Sprite bannerAds;
    public SyreToRemoteSettingsManager adsSettingManager;
    public SyreToBanner adsBannerManager;
    public SyreToProgressManager progressManager;

    /// <summary>
    /// Only the first call does anything. It clones the "SyreTo" prefab from Resources, and
    /// that clone's Awake sets instance.
    /// </summary>
    public static void InitAds()
    {
        if (instance != null)
        {
            return;
        }

        var manager = Resources.Load<SyreToManager>("SyreTo");
        manager = Instantiate(manager, null);
        // Clearing progressData makes the progress manager reload it from PlayerPrefs the next
        // time it is needed.
        manager.progressManager.progressData = null;
        manager.state = State.AdsNotReady;
        manager.LoadSettings();
    }

    public static void MainSceneLoaded()
    {
        if (instance != null)
        {
            instance.progressManager.MainSceneLoaded();
        }
    }

    public static void ShowAds(float delay = 0f)
    {
        Debug.Log("instance = " + instance);
        if (instance == null)
        {
            return;
        }

        instance.ShowAdsDelay(delay);
    }

    public void ShowAdsDelay(float delay)
    {
        StartCoroutine(ShowAdsDelayProcess(delay));
    }

    IEnumerator ShowAdsDelayProcess(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Readiness is checked only after the wait, so a call made while the banner is still
        // loading shows nothing and is not retried.
        if (instance == null || !instance.AdsIsReady())
        {
            yield break;
        }

        SyreToSetting ads = null;
        if (instance.adsSettingManager.GetSetting() != null)
        {
            ads = progressManager.GetAdWhichCanShowNow(instance.adsSettingManager.GetSetting());
        }

        if (ads == null)
        {
            yield break;
        }

        var bannerData = new SyreToBanner.BannerData(ads,
            instance.bannerAds);

        instance.adsBannerManager.ShowBanner(bannerData);
        yield return null;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        applicationId = Application.identifier;
    }

    public void LoadSettings()
    {
        state = State.SettingsLoading;
        // OnNewItemOnTopInQueue is passed as the callback that starts the image load once the
        // settings arrive.
        adsSettingManager.LoadSettings(OnNewItemOnTopInQueue);
    }

    public void OnNewItemOnTopInQueue()
    {
        LoadImage();
    }

    void LoadImage()
    {
        state = State.BannerLoading;
        // Offline, the state becomes AdsReady at once, even when there is no setting or Resources
        // holds no matching sprite.
        if (adsSettingManager.isOffline)
        {
            LoadImageFromResource();
            FinishLoadImage();
        }
        else
        {
            StartCoroutine(LoadImageBannerFromServer(FinishLoadImage));
        }
    }

    private void FinishLoadImage()
    {
        Debug.Log("hui 2");
        state = State.AdsReady;
    }

    public bool AdsIsReady()
    {
        return state == State.AdsReady;
    }

    IEnumerator LoadImageBannerFromServer(Action callback)
    {
        if (adsSettingManager.GetSetting() == null)
        {
            yield break;
        }

        // LoadImageIntoTexture replaces the texture's size and contents with the downloaded image,
        // so the starting 4x4 size does not limit the result.
        Texture2D bannerTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
        Debug.Log("hui = " + adsUrl + adsSettingManager.GetSetting().banner_name);
        WWW www = new WWW(adsUrl + adsSettingManager.GetSetting().banner_name);
        yield return www;
        // A failed download leaves the state at BannerLoading, so no broken banner is shown.
        if (www.error != null)
        {
            yield break;
        }
        www.LoadImageIntoTexture(bannerTexture);

        // The rect covers the whole texture, and a zero pivot anchors the sprite at its
        // bottom-left corner.
        bannerAds = Sprite.Create(bannerTexture, new Rect(0, 0, bannerTexture.width, bannerTexture.height),
            Vector2.zero);
        callback();
    }

    void LoadImageFromResource()
    {
        if (adsSettingManager.GetSetting() == null)
        {
            return;
        }

        // Resources.Load paths carry no extension, so "promo.png" becomes "SyreTo/promo".
        string name = "SyreTo/" + adsSettingManager.GetSetting().banner_name;
        name = name.Replace(".jpg", string.Empty);
        name = name.Replace(".png", string.Empty);
        Debug.LogError(name);
        bannerAds = Resources.Load<Sprite>(name);
    }

    void RunAppflyer()
    {
    }
}

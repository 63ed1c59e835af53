/*
 * Shows one cross-promotion banner at a time and reports what the player does with it. ShowBanner
 * stores the given BannerData, which the exit and click handlers read later. Each handler hides
 * the container and reports to SyreToManager.instance.progressManager, and a click also opens the
 * setting's URL. Both events pass the setting's id to outside listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyreToBanner : MonoBehaviour
{
    public delegate void BannerHandler(string bannerId);

    /// <summary>
    /// Both events start with an empty delegate, so raising them needs no null check when nothing
    /// has subscribed.
    /// </summary>
    public event BannerHandler OnShowBanner = delegate { };
    public event BannerHandler OnClickBanner = delegate { };
    public class BannerData
    {
        public SyreToSetting settings;
        public Sprite bannerImage;

        public BannerData(SyreToSetting settings,
            Sprite bannerImage)
        {
            this.settings = settings;
            this.bannerImage = bannerImage;
        }
    }

    public Transform bannerContainer;
    public Image bannerImage;
    public Button bannerButton;
    public Button exitButton;
    BannerData bannerData;

    void Awake()
    {
        bannerContainer.gameObject.SetActive(false);
        exitButton.onClick.AddListener(ExitAction);
    }

    public void ShowBanner(BannerData bannerData)
    {
        this.bannerData = bannerData;
        bannerContainer.gameObject.SetActive(true);
        bannerImage.sprite = bannerData.bannerImage;
        // Clearing the listeners first stops repeated ShowBanner calls from stacking click
        // handlers, so one click opens the URL only once.
        bannerButton.onClick.RemoveAllListeners();
        bannerButton.onClick.AddListener(ClickBannerAction);
        SyreToManager.instance.progressManager.MarkAdAsShowed(bannerData.settings);
        OnShowBanner(bannerData.settings.id);
    }

    void CloseBanner()
    {
        bannerContainer.gameObject.SetActive(false);
    }

    void ExitAction()
    {
        CloseBanner();
        SyreToManager.instance.progressManager.MarkAdAsCloses(bannerData.settings);
    }

    void ClickBannerAction()
    {
        Application.OpenURL(bannerData.settings.url);
        CloseBanner();
        SyreToManager.instance.progressManager.MarkAdAsClicked(bannerData.settings);
        OnClickBanner(bannerData.settings.id);
    }
}

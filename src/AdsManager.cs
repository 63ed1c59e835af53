/*
 * Wraps a ChartboostProvider to check for, and show, interstitial and rewarded ads, putting up a
 * waiting popup while each ad plays. Each Show method stores a one-shot callback that destroys its
 * popup. The provider's close, cancel or completion events come back here, run that callback once
 * and clear it. A reload message reopens the rewarded-video gate, sends a status check and may
 * show an interstitial.
 */
using UnityEngine;
using System;


public class AdsManager : MSingleton<AdsManager>
{
    public ChartboostProvider chartboostProvider;
    /// <summary>
    /// Set in ShowRewardedVdo and cleared after its first run, so repeated provider events for one
    /// video destroy the popup only once.
    /// </summary>
    System.Action _onRewardedVideoClosed;
    System.Action _onInterstitialClosed;

    /// <summary>
    /// Set to false in Awake and after each rewarded show, and set true only in OnReloadGame, so at
    /// most one rewarded video is shown per reload message.
    /// </summary>
    public bool allowToShowRewardedVideo = true;

    public override void Awake()
    {
        base.Awake();
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
        // Starts closed, so no rewarded video is offered until the first reload message arrives.
        allowToShowRewardedVideo = false;
    }

    /// WARNIG: When using skippable video: If the player does not finish the video the reward callbacks are not called.
    #region Interstitial
    public bool CanShowInterstitial()
    {
        return chartboostProvider.HasInterstitial();
    }

    public void ShowInterstitial()
    {
        if (chartboostProvider.HasInterstitial())
        {
            GameObject waitingPopup = PopupManager.Instance.CreateWaitingScreen(Language.Get("_LOADING_ADVERTISEMENT"), true);
            _onInterstitialClosed = () =>
            {
                Destroy(waitingPopup);
            };
            chartboostProvider.ShowInterstitial();
        }
    }

    public void OnInterstitialClosed()
    {
        if (_onInterstitialClosed != null)
        {
            _onInterstitialClosed();
            _onInterstitialClosed = null;
        }
    }

    #endregion

    #region Rewarded Video
    public bool CanDoubleReward()
    {
        // Unlike CanPlayRewardedVideo, this ignores allowToShowRewardedVideo.
        return chartboostProvider.HasRewardedVdo();
    }

    /// After showing this _interstitial the Player needs to complete all the _interstitial video to reveive the reward.
    public bool CanPlayRewardedVideo()
    {
        if (!allowToShowRewardedVideo)
        {
            return false;
        }

        return chartboostProvider.HasRewardedVdo();
    }

    public void ShowRewardedVdo()
    {
        if (chartboostProvider.HasRewardedVdo())
        {
            // Closing the gate before the ad starts keeps CanPlayRewardedVideo false until the
            // next reload.
            allowToShowRewardedVideo = false;
            GameObject waitingPopup = PopupManager.Instance.CreateWaitingScreen(Language.Get("_LOADING_ADVERTISEMENT"), true);
            _onRewardedVideoClosed = () =>
            {
                Destroy(waitingPopup);
            };
            chartboostProvider.ShowRewardedVdo();
        }

    }

    public void OnRewardedVdoPlayCanceled()
    {
        QuickCall<CheckRewardedVideoStatus>.Invoke(new CheckRewardedVideoStatus());
        if (_onRewardedVideoClosed != null)
        {
            _onRewardedVideoClosed();
            _onRewardedVideoClosed = null;
        }
    }

    public void OnCompletePlayingRewardedVdo(int tokensReward)
    {
        // The reward amount comes from the provider's completion event and is credited through
        // BackendController before the popup is removed.
        MSingleton<BackendController>.Instance.AddCurrency(0, tokensReward);
        QuickCall<CheckRewardedVideoStatus>.Invoke(new CheckRewardedVideoStatus());
        if (_onRewardedVideoClosed != null)
        {
            _onRewardedVideoClosed();
            _onRewardedVideoClosed = null;
        }
    }
    #endregion

    #region Private Callbacks

    void OnReloadGame(ReloadGameMessage obj)
    {
        allowToShowRewardedVideo = true;
        QuickCall<CheckRewardedVideoStatus>.Invoke(new CheckRewardedVideoStatus());
        // Read with a default of 1 when nothing is stored yet, then written back incremented by
        // one.
        int totalSessions = PlayerPrefs.GetInt("_totalGameSessions", 1);
        if (CanShowInterstitial())
        {
            ShowInterstitial();
        }
        totalSessions++;

        PlayerPrefs.SetInt("_totalGameSessions", totalSessions);
    }
    #endregion

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
    }
}

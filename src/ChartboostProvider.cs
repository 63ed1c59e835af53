/*
 * Connects the Chartboost SDK to AdsManager. While enabled, it listens to the SDK's interstitial
 * and rewarded-video events. It forwards each close, dismiss, click, failure or completion to
 * AdsManager, which treats them all as the end of the ad. When nothing is ready, the availability
 * checks request a new cache so that a later check can succeed.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostProvider : MonoBehaviour
{

    void OnEnable()
    {
        Chartboost.didInitialize += DidChartboostInitialize;
        Chartboost.didCompleteRewardedVideo += DidCompleteRewardedVideo;
        Chartboost.didDismissRewardedVideo += DidDismissRewardedVideo;
        Chartboost.didCacheRewardedVideo += DidCacheRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += DidFailToLoadRewardedVideo;
        Chartboost.didCloseRewardedVideo += DidCloseRewardedVideo;
        Chartboost.didCloseInterstitial += DidCloseInterstitial;
        Chartboost.didDismissInterstitial += DidDismissInterstitial;
        Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
        Chartboost.didClickInterstitial += DidClickInterstitial;

        // Requests a rewarded video straight away, and DidChartboostInitialize repeats the request
        // once the SDK reports it is ready.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    void DidChartboostInitialize(bool initialized)
    {
        if (initialized)
        {
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }
    }

    /// <summary>
    /// Returns false before initialization. Otherwise, when nothing is cached, it starts caching
    /// and returns false, so the next call may find an ad.
    /// </summary>
    public bool HasInterstitial()
    {
        if (!Chartboost.isInitialized())
        {
            return false;
        }

        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            return true;
        }

        Chartboost.cacheInterstitial(CBLocation.Default);
        return false;

    }

    public void ShowInterstitial()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            // With nothing to show, AdsManager is told the ad closed, so its waiting popup is
            // removed at once.
            MSingleton<AdsManager>.Instance.OnInterstitialClosed();
        }
    }

    /// <summary>
    /// Several of these events can fire for one ad. AdsManager clears its callback on the first
    /// one, so later ones do nothing.
    /// </summary>
    void DidCloseInterstitial(CBLocation obj)
    {
        MSingleton<AdsManager>.Instance.OnInterstitialClosed();
    }

    void DidDismissInterstitial(CBLocation obj)
    {
        MSingleton<AdsManager>.Instance.OnInterstitialClosed();
    }

    void DidFailToLoadInterstitial(CBLocation arg1, CBImpressionError arg2)
    {
        MSingleton<AdsManager>.Instance.OnInterstitialClosed();
    }

    /// <summary>
    /// A click is also treated as the end of the interstitial.
    /// </summary>
    void DidClickInterstitial(CBLocation obj)
    {
        MSingleton<AdsManager>.Instance.OnInterstitialClosed();

    }

    public void ShowRewardedVdo()
    {
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
        else
        {
            // Same fallback as ShowInterstitial: reporting a cancel removes the popup and sends a
            // status check.
            MSingleton<AdsManager>.Instance.OnRewardedVdoPlayCanceled();
        }

    }

    public bool HasRewardedVdo()
    {
        if (!Chartboost.isInitialized())
        {
            return false;
        }

        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            return true;
        }

        Chartboost.cacheRewardedVideo(CBLocation.Default);
        return false;
    }


    void DidCloseRewardedVideo(CBLocation obj)
    {
        MSingleton<AdsManager>.Instance.OnRewardedVdoPlayCanceled();
    }

    void DidFailToLoadRewardedVideo(CBLocation arg1, CBImpressionError arg2)
    {
        MSingleton<AdsManager>.Instance.OnRewardedVdoPlayCanceled();
    }

    void DidCacheRewardedVideo(CBLocation obj)
    {
    }

    /// <summary>
    /// The SDK's reward value is passed on unchanged and becomes the amount AdsManager credits.
    /// </summary>
    void DidCompleteRewardedVideo(CBLocation location, int reward)
    {
        MSingleton<AdsManager>.Instance.OnCompletePlayingRewardedVdo(reward);

    }

    void DidDismissRewardedVideo(CBLocation obj)
    {
        MSingleton<AdsManager>.Instance.OnRewardedVdoPlayCanceled();
    }

    /// <summary>
    /// Removes every handler added in OnEnable, so a disabled provider stops forwarding events and
    /// enabling it again does not subscribe the handlers twice.
    /// </summary>
    private void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= DidCompleteRewardedVideo;
        Chartboost.didDismissRewardedVideo -= DidDismissRewardedVideo;
        Chartboost.didCacheRewardedVideo -= DidCacheRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo -= DidFailToLoadRewardedVideo;
        Chartboost.didCloseRewardedVideo -= DidCloseRewardedVideo;
        Chartboost.didInitialize -= DidChartboostInitialize;
        Chartboost.didCloseInterstitial -= DidCloseInterstitial;
        Chartboost.didDismissInterstitial -= DidDismissInterstitial;
        Chartboost.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
        Chartboost.didClickInterstitial -= DidClickInterstitial;
    }
}

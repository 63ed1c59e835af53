// Stand-in for the Chartboost ad SDK (ChartboostSDK), an ad service: it initializes, but no ad is
// ever cached, loaded or ready, so nothing is shown.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() => name;
    }

    public enum CBImpressionError { NoAdFound = 6 }

    public class Chartboost : MonoBehaviour
    {
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation> didCacheRewardedVideo, didCloseRewardedVideo, didDismissRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo, didFailToLoadInterstitial;
        public static event Action<CBLocation> didClickInterstitial, didCloseInterstitial, didDismissInterstitial;

        public static bool isInitialized() => true;
        public static bool hasInterstitial(CBLocation location) => NoAd("interstitial");
        public static bool hasRewardedVideo(CBLocation location) => NoAd("rewarded video");
        static bool NoAd(string kind) { Debug.Log("ads: no " + kind + " ready"); return false; }
        public static void cacheInterstitial(CBLocation location) => didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        public static void cacheRewardedVideo(CBLocation location) => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
        public static void showInterstitial(CBLocation location) => didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        public static void showRewardedVideo(CBLocation location) => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
    }
}

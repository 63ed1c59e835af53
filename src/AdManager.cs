/*
 * Counts calls in PlayerPrefs and shows a Unity Ads interstitial only once the free-call threshold
 * is passed, and then only on every few calls. It also checks for and shows the "rewardedVideo"
 * placement, passing the caller's result callback through.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MSingleton<AdManager>
{
    public void ShowAd()
    {
        int runs = PlayerPrefs.GetInt("AdManager_totalRuns", 0);
        runs++;
        PlayerPrefs.SetInt("AdManager_totalRuns", runs);

        if (runs < SandboxLibrarySettings.NUMBER_OF_FREE_RUNS)
            return; //no ad for new user

        int localRuns = PlayerPrefs.GetInt("AdManager_localRuns", 0);
        // With 4 free runs and SHOW_AD_EVERY 2, calls 1 to 3 return early. Calls 4 and 5 raise
        // localRuns to 1 and 2, and call 6 resets it to 0 and shows an ad, so one ad plays every
        // third call.
        if (localRuns < SandboxLibrarySettings.SHOW_AD_EVERY)
        {
            localRuns++;
            PlayerPrefs.SetInt("AdManager_localRuns", localRuns);
            return; //no ad for this run
        }
        
        localRuns = 0;
        PlayerPrefs.SetInt("AdManager_localRuns", localRuns);

        Debug.LogError("TODO");

        Advertisement.Show();
    }

    public bool HasRewardedVideo()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowRewardedVdo(Action<ShowResult> onRewardedVideoWatched)
    {
        var options = new ShowOptions
        {
            resultCallback = onRewardedVideoWatched
        };

        Advertisement.Show("rewardedVideo", options);
    }
}

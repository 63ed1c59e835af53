using UnityEngine;

/// <summary>
/// Pacing constants for full-screen ads, all counted per ShowAd call.
/// </summary>
public class SandboxLibrarySettings : MonoBehaviour
{
    //number of free runs before running ads.
    public static int NUMBER_OF_FREE_RUNS = 4;         

    //number of local runs to show before showing an ad. 
    //e.g: 10 local runs = show ads localruns is SHOW_AD_EVERY
    public static int SHOW_AD_EVERY = 2;
    
    public static int ASK_FOR_REVIEW_AFTER_X_RUNS = 7;
}

// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: no ad is ever ready; a show
// answers Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0 }
    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) => false;
        public static void Show(string placementId = null, ShowOptions options = null) => options?.resultCallback?.Invoke(ShowResult.Failed);
    }
}

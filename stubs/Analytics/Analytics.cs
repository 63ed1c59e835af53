// Stand-in for Unity Analytics (UnityEngine.Analytics): records each custom event and writes it to
// the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, AnalyticsDisabled = 2 }

    public static class Analytics
    {
        public static bool enabled { get; set; }
        public static bool deviceStatsEnabled { get; set; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            if (!enabled) return AnalyticsResult.AnalyticsDisabled;
            Debug.Log("analytics: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
            return AnalyticsResult.Ok;
        }
    }
}

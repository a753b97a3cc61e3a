// Stand-in for UnityEngine.Analytics.Analytics: a custom event is written to the log with its data, and answers Ok.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string p_customEventName, IDictionary<string, object> p_eventData)
        {
            Debug.Log("Analytics event " + p_customEventName + " " + JsonSerializer.Serialize(p_eventData ?? new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}

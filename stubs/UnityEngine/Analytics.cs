// Stand-in for the Unity engine's analytics: there is no analytics service here, so each event is one log line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Returns nothing, unlike Unity's CustomEvent, which returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " " + Format(eventData));
        }

        internal static string Format(IDictionary<string, object> eventData)
        {
            return "{" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }
}

namespace UnityEngine.Analytics.Experimental
{
    public enum StoreType { Soft, Premium }

    public static class AnalyticsEvent
    {
        public static void ScreenVisit(string screenName) { Debug.Log("Analytics: screen_visit " + screenName); }

        public static void StoreOpened(StoreType storeType, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: store_opened " + storeType + " " + Analytics.Format(eventData));
        }
    }
}

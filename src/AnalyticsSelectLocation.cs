/*
 * Reports a SelectLocation screen visit whenever this object becomes enabled.
 */
using UnityEngine;
using UnityEngine.Analytics.Experimental;

public class AnalyticsSelectLocation : MonoBehaviour {
    void OnEnable()
    {
        AnalyticsEvent.ScreenVisit("SelectLocation");
    }
}

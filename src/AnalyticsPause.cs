/*
 * Reports a Pause screen visit each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.Analytics.Experimental;

public class AnalyticsPause : MonoBehaviour
{
    void OnEnable()
    {
        AnalyticsEvent.ScreenVisit ("Pause");
    }

    void Update()
    {

    }
}

/*
 * Each time the object is enabled, reports a ColorShop screen visit, then a soft-currency store
 * opening carrying the parameter ColorShop set to 1.
 */
using UnityEngine;
using UnityEngine.Analytics.Experimental;
using System.Collections.Generic;
public class AnalyticsColorShop : MonoBehaviour
{
    void OnEnable()
    {
        Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
        AnalyticsEvent.ScreenVisit("ColorShop");
        param.Add("ColorShop", 1);
        AnalyticsEvent.StoreOpened(StoreType.Soft, param);
    }

    void Update()
    {
    }
}

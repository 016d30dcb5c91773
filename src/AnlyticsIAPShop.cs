/*
 * Whenever the object is enabled, reports a premium store opening with a single parameter, IAP,
 * set to 1.
 */
using UnityEngine;
using UnityEngine.Analytics.Experimental;
using System.Collections.Generic;

public class AnlyticsIAPShop : MonoBehaviour {

    void OnEnable ()
    {
        Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
        param.Add ("IAP", 1);
        AnalyticsEvent.StoreOpened(StoreType.Premium, param);
    }
    // Update is called once per frame
    void Update () {
	
	}
}

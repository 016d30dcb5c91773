/*
 * Once at start, it dims each of three canvas groups to 30% opacity and makes it non-interactive
 * if that group's PlayerPrefs flag equals 1. A missing key reads as 0, which leaves its group
 * untouched. The flags are not checked again later.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using Object=UnityEngine.Object;

public class CheckAvailableIAPACrashed : MonoBehaviour
{
    public CanvasGroup allMaps;
    public CanvasGroup allBikes;
    public CanvasGroup stunts;
    
	// Use this for initialization
	void Start () {
	    if (PlayerPrefs.GetInt("Open_Level_11") == 1)
	    {
            allMaps.alpha = 0.3f;
            allMaps.interactable = false;
	    }

        if (PlayerPrefs.GetInt("OpenAllBikes") == 1)
        {
            allBikes.alpha = 0.3f;
            allBikes.interactable = false;
	    }

        if (PlayerPrefs.GetInt("IAP_Tricks")==1)
        {
            stunts.alpha = 0.3f;
            stunts.interactable = false;
        }
	}
	


}

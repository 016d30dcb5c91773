// Stand-in for the rewarded-ad service UnityAdsManager. There is no ad network here: an ad counts as
// watched to the end only after a test's own call to FinishNextAd; otherwise nothing is rewarded.
public class UnityAdsManager
{
    public static event System.Action onCompleteAd;
    public static UnityAdsManager Instance = new UnityAdsManager();

    bool finishNext;

    /// <summary>Only for tests: the next ad shown is watched to the end.</summary>
    public void FinishNextAd() { finishNext = true; }

    /// <summary>A finished ad raises onCompleteAd once, then its subscribers are forgotten.</summary>
    public void ShowRewardedAd()
    {
        if (!finishNext) return;
        finishNext = false;
        System.Action completed = onCompleteAd;
        onCompleteAd = null;
        if (completed != null) completed();
    }
}

/*
 * Tests that run game scripts on bare GameObjects inside a simulated engine, imported through the
 * static Host members. Each test calls Reset first, builds objects with the fields the script
 * needs, and activates them to start the script. It then advances time with Frames or sends a key
 * press through Engine, and checks the objects, the PlayerPrefs entries or the text collected in
 * Log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FlipWebApps.BeautifulTransitions._Demo.Transitions.Scripts;
using Xunit;
using static Host;

/// <summary>The shop, analytics, ad-unlock, score-screen and rig scripts on plain objects, built as the engine would.</summary>
public class ScriptTests
{
    /// <summary>An inactive object with the script, so its fields can be set before it wakes.</summary>
    static T Script<T>(string name = "Object") where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void LockedFigureOpensOnlyAfterAnAdWatchedToTheEnd()
    {
        Reset();
        // The assertions below read Ninja's key as the literal OpenedFigure_12. Loop's key is
        // stored ahead of time, so that figure already counts as opened.
        PlayerPrefs.SetInt("OpenedFigure_" + (int)FigureItem.EditorFigure.Loop, 1);
        LockedFigure opened = Script<LockedFigure>();
        opened.figure = FigureItem.EditorFigure.Loop;
        LockedFigure locked = Script<LockedFigure>();
        locked.figure = FigureItem.EditorFigure.Ninja;
        opened.gameObject.SetActive(true);
        locked.gameObject.SetActive(true);
        Frames(1);
        // After one frame, a figure that is already opened has deactivated itself, while the
        // locked one stays visible.
        Assert.False(opened.gameObject.activeSelf);

        // No ad has been finished yet, so this call neither stores the key nor hides the figure.
        locked.OpenFigureWithAds();
        Assert.True(locked.gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("OpenedFigure_12"));

        // FinishNextAd makes the next ad count as watched to the end, so the second call unlocks
        // the figure and hides it.
        UnityAdsManager.Instance.FinishNextAd();
        locked.OpenFigureWithAds();
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedFigure_12"));
        Assert.False(locked.gameObject.activeSelf);
    }

    [Fact]
    public void StoredPurchasesDimTheirGroups()
    {
        Reset();
        // Open_Level_11 should dim the maps group and IAP_Tricks the stunts group. Bikes has no
        // key here, so its group keeps alpha 1 and stays interactable.
        PlayerPrefs.SetInt("Open_Level_11", 1);
        PlayerPrefs.SetInt("IAP_Tricks", 1);
        // The object is active from creation, so the groups assigned below are only seen if the
        // check runs after Awake, during the frame that Frames(1) advances.
        CheckAvailableIAPACrashed check = new GameObject("Shop", typeof(CheckAvailableIAPACrashed)).GetComponent<CheckAvailableIAPACrashed>();
        check.allMaps = new GameObject("Maps", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        check.allBikes = new GameObject("Bikes", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        check.stunts = new GameObject("Stunts", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        Frames(1);
        Assert.Equal(0.3f, check.allMaps.alpha);
        Assert.False(check.allMaps.interactable);
        Assert.Equal(0.3f, check.stunts.alpha);
        Assert.False(check.stunts.interactable);
        Assert.Equal(1f, check.allBikes.alpha);
        Assert.True(check.allBikes.interactable);
    }

    [Fact]
    public void ScreensLogTheirVisitsWhenEnabled()
    {
        Reset();
        Script<AnalyticsSelectLocation>().gameObject.SetActive(true);
        Script<AnlyticsIAPShop>().gameObject.SetActive(true);
        Script<AnalyticsColorShop>().gameObject.SetActive(true);
        Script<AnalyticsPause>().gameObject.SetActive(true);
        // Log lines follow activation order. The IAP shop writes only a store_opened line, while
        // the color shop also writes a screen_visit line. The trailing empty string matches the
        // final newline.
        Assert.Equal(string.Join(Environment.NewLine,
            "Analytics: screen_visit SelectLocation",
            "Analytics: store_opened Premium {IAP=1}",
            "Analytics: screen_visit ColorShop",
            "Analytics: store_opened Soft {ColorShop=1}",
            "Analytics: screen_visit Pause", ""), Log.ToString());
    }

    [Fact]
    public void ScoresAreCopiedAndTheButtonsTransitionOutAndIn()
    {
        Reset();
        UITransactionScores scores = Script<UITransactionScores>();
        scores.originalScore = new[] { Text("10"), Text("20") };
        scores.copyScore = new[] { Text(""), Text("") };
        scores.TransitionFromButtons = new GameObject("Buttons");
        scores.gameObject.SetActive(true);
        // Enabling the script copies each original text into the copy at the same index and blanks
        // the originals, so "20" moves and index 1 becomes empty. It also hides the buttons until
        // TransitionIn reactivates them.
        Assert.Equal("10", scores.copyScore[0].text);
        Assert.Equal("20", scores.copyScore[1].text);
        Assert.Equal("", scores.originalScore[1].text);
        Assert.False(scores.TransitionFromButtons.activeSelf);
        scores.TransitionIn();
        Assert.True(scores.TransitionFromButtons.activeSelf);
    }

    static Text Text(string text)
    {
        Text t = new GameObject("Text", typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Transform[] Points(int count)
    {
        Transform[] points = new Transform[count];
        // The points are not assigned to any field of the tool; each one is named by its index.
        for (int i = 0; i < count; i++) points[i] = new GameObject(i.ToString()).transform;
        return points;
    }

    [Fact]
    public void LoopPointsGoEvenlyRoundTheCircle()
    {
        Reset();
        Transform[] points = Points(8);
        SetPointLoop loop = Script<SetPointLoop>();
        loop.endNum = 8;
        loop.radius = 3;
        loop.gameObject.SetActive(true);
        Engine.Press(KeyCode.J);
        Frames(1);
        for (int i = 0; i < 8; i++)
        {
            // Point i sits at 45° times i on a circle of radius 3 in the YZ plane. For example,
            // i=0 gives (0,0,-3) and i=2 gives (0,3,0).
            double angle = Math.PI / 4 * i;
            Assert.Equal(new Vector3(0, 3 * (float)Math.Sin(angle), -3 * (float)Math.Cos(angle)), points[i].position);
        }
    }

    [Fact]
    public void PointPitchIsTheMeanOfItsTenLookAtPitches()
    {
        Reset();
        Transform[] points = Points(10);
        // Point 0 sits at the origin. Point 1 is at (1,0.1,1), so its pitch is atan2(-0.1, √2),
        // about -4.04°.
        for (int i = 0; i < 10; i++) points[i].position = new Vector3(i % 3, (i % 2 - 0.5f) * 0.2f * i, i);
        SetPointsWithLookAt tool = Script<SetPointsWithLookAt>();
        tool.endNum = 1;
        tool.gameObject.SetActive(true);
        Engine.Press(KeyCode.J);
        Frames(1);
        double sum = 0;
        for (int i = 1; i < 10; i++)
        {
            Vector3 d = points[i].position - points[0].position;
            // The minus sign makes a point above the origin give a negative pitch, which is
            // Unity's convention for a positive x rotation tilting downward.
            sum += Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
        }
        // Dividing nine pitches by 10 counts point 0's pitch toward itself as 0. DeltaAngle maps
        // the 0..360 Euler value into -180..180.
        Assert.Equal(sum / 10, Mathf.DeltaAngle(0, points[0].localEulerAngles.x), 3);
    }

    [Fact]
    public void HeadPitchIsClampedToFiveDegreesEitherWay()
    {
        Reset();
        HeadRotaionLimit head = new GameObject("Head", typeof(HeadRotaionLimit)).GetComponent<HeadRotaionLimit>();
        // Each pair is an input pitch and the expected result. A pitch of -3 is kept, 20 is
        // clamped to 5 and -20 to -5, while the yaw of 30 is never changed.
        foreach (float[] pitch in new[] { new[] { -3f, -3f }, new[] { 20f, 5f }, new[] { -20f, -5f } })
        {
            head.transform.localRotation = Quaternion.Euler(pitch[0], 30, 0);
            Frames(1);
            Assert.Equal(pitch[1], Mathf.DeltaAngle(0, head.transform.localEulerAngles.x), 3);
            Assert.Equal(30, head.transform.localEulerAngles.y, 3);
        }
    }
}

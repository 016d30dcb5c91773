/*
 * Xunit facts that drive the example's editor end to end, through the Host helpers, the scene
 * objects in Scenes and the engine's frame loop. Each test clears saved settings and the scene,
 * loads the Editor scene, then places, drags, turns and removes figures by calling panel buttons,
 * the handle and the controller directly. Assertions read back positions, the controller's
 * counters, button and glow states, PlayerPrefs keys, the written trace file and the console
 * output captured in Host.Log. Many results appear only after one or more frames, so the Frames
 * counts after each action are part of what is checked. The tests share static engine state, which
 * is why Host turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;
using static Host;
using Figure = FigureItem.EditorFigure;

/// <summary>The editor's jobs, through the example's Editor and EditorPlay scenes.</summary>
public class EditorTests
{
    [Fact]
    public void PlacedFiguresTurnToThePreviousExitAndOffTheGroundAreRefused()
    {
        Editor();
        FigureItem first = Place(Figure.Dirt);
        Assert.Equal(Vector3.zero, first.transform.position);
        Assert.True(Scenes.PositionCanvas.activeSelf);
        Assert.Contains("Analytics: CustomLocation: Figure init {Dirt=1}", Log.ToString());

        Scenes.Handle.RotateOn90Deg();
        TapOk();
        FigureItem second = Place(Figure.Spine);
        Assert.Equal(90, second.transform.eulerAngles.y, 3);
        // The turn chosen on the handle before OK carries over: the second piece comes in at 90
        // degrees, one unit to the right of the first piece's end.
        Assert.Equal(first.endPos + Vector3.right, second.transform.position);

        Place(Figure.Dirt);
        Place(Figure.Dirt);
        Place(Figure.Dirt);
        // Five Place calls leave four figures, so the fifth is refused: the failure message shows
        // and no fifth FigureItem remains in the scene.
        Assert.True(Scenes.Controller.failedInstiate.activeSelf);
        Assert.Equal(4, Scenes.Controller.countFigure);
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<FigureItem>().Length);

        // The message is hidden first, so that seeing it again proves that dragging a figure in is
        // refused in the same way.
        Scenes.Controller.failedInstiate.SetActive(false);
        DragIn(Figure.Dirt);
        Assert.True(Scenes.Controller.failedInstiate.activeSelf);
        Assert.Equal(4, Scenes.Controller.countFigure);
    }

    [Fact]
    public void DraggedInFigureFollowsTheFingerOnWholeUnitsWithinBounds()
    {
        Editor();
        FigureItem piece = DragIn(Figure.Dirt);

        // A touch at x 3.4, z 10.6 puts the piece on (3, 0, 9), a point on whole units rather than
        // the touch point itself.
        TouchAt(new Vector3(3.4f, 0, 10.6f));
        Assert.Equal(new Vector3(3, 0, 9), piece.transform.position);
        // A touch at x 30 is outside the allowed area, so the piece keeps its last position.
        TouchAt(new Vector3(30, 0, 10));
        Assert.Equal(new Vector3(3, 0, 9), piece.transform.position);
        // The finger is lifted and the panel's drag is ended, in the same order that DragHandle
        // uses.
        Engine.Lift();
        Scenes.Panel[(int)Figure.Dirt].OnEndDrag();
    }

    [Fact]
    public void HandleSlidesTheNewestPieceAlongThePreviousExitAndTurnsIt()
    {
        FigureItem piece = Track(Figure.Dirt, Figure.Dirt)[1];

        // Dragging the handle to (3, 0, 12) drops the x offset: the piece only slides along z, the
        // line of the first piece's exit.
        DragHandle(new Vector3(3, 0, 12));
        Assert.Equal(new Vector3(0, 0, 10), piece.transform.position);
        // A drag back to z -5 stops the piece at z 4, so it cannot be pulled behind that point.
        DragHandle(new Vector3(0, 0, -5));
        Assert.Equal(new Vector3(0, 0, 4), piece.transform.position);

        Scenes.Handle.RotateOn90Deg();
        Assert.Equal(90, piece.transform.eulerAngles.y, 3);
        // After the turn, the midpoint of the piece's start and its end lies at z 6.
        Assert.Equal(new Vector3(0, 0, 6), (piece.transform.position + piece.endPos) / 2);
    }

    [Fact]
    public void StraightsFillTheGapAndGoWhenItCloses()
    {
        FigureItem[] pieces = Track(Figure.Dirt, Figure.Dirt);
        FigureItem first = pieces[0], second = pieces[1];
        DragHandle(new Vector3(0, 0, 12));
        Frames(1);
        // Pulling the second piece out to z 12 leaves a gap, which two straights at z 8 and z 6
        // fill; both are placed in the first piece's hierarchy.
        Assert.Equal(new[] { new Vector3(0, 0, 8), new Vector3(0, 0, 6) }, second.straightLine.Select(s => s.transform.position));
        Assert.All(second.straightLine, s => Assert.Same(first.transform, s.transform.root));

        DragHandle(new Vector3(0, 0, 7));
        // Moving the piece back to z 7 closes the gap; two frames later the list is empty and no
        // straight clone is left under the first piece.
        Frames(2);
        Assert.Empty(second.straightLine);
        Assert.Null(first.transform.FindChild("Straight(Clone)"));
    }

    [Fact]
    public void PlacementCheckFollowsTheExitLineAndOverlaps()
    {
        Track(Figure.Dirt);
        TapOk();
        FigureItem piece = DragIn(Figure.Dirt);
        Assert.True(Scenes.Ok.interactable && Scenes.Play.interactable);
        AssertGlow(piece, true);

        // A point off the exit line, at x 5, makes the placement invalid, which disables OK and
        // Play and turns the glow red.
        TouchAt(new Vector3(5, 0, 9));
        Frames(1);
        Assert.False(Scenes.Ok.interactable || Scenes.Play.interactable);
        AssertGlow(piece, false);
        Scenes.Handle.GetComponent<EventTrigger>().OnPointerDown(new PointerEventData());
        Assert.True(Scenes.Handle.chooseObjectRed.activeSelf);
        Assert.False(Scenes.Handle.chooseObjectGreen.activeSelf);
        Scenes.Handle.OnEndDrag();

        // A point at z 3 lands the piece over the first one; after four frames the check has set
        // forcedPosition, and a point at z 7 clears it again.
        TouchAt(new Vector3(0, 0, 3));
        Frames(4);
        Assert.True(Scenes.Check.forcedPosition);
        TouchAt(new Vector3(0, 0, 7));
        Frames(2);
        Assert.False(Scenes.Check.forcedPosition);
        Assert.True(Scenes.Ok.interactable && Scenes.Play.interactable);
        AssertGlow(piece, true);
    }

    /// <summary>
    /// Reads the first EditorGlowing among the piece's active descendants and expects exactly one
    /// of its green and red images to be active.
    /// </summary>
    static void AssertGlow(FigureItem piece, bool green)
    {
        EditorGlowing glow = piece.GetComponentsInChildren<EditorGlowing>()[0];
        Assert.Equal(green, glow.green.IsActive());
        Assert.Equal(!green, glow.red.IsActive());
    }

    [Fact]
    public void RemovingTheNewestPieceTakesItsStraightsAndTheCheckMovesBack()
    {
        FigureItem[] pieces = Track(Figure.Dirt, Figure.Dirt, Figure.Dirt);
        FigureItem first = pieces[0], second = pieces[1], third = pieces[2];
        // Dragging to z 17 leaves a gap behind the third piece, so a straight clone appears under
        // the second piece.
        DragHandle(new Vector3(0, 0, 17));
        Frames(1);
        Assert.NotNull(second.transform.FindChild("Straight(Clone)"));

        // The count drops at once, but the third piece and the second piece's straight are gone
        // only after the next frame, when the check's current and previous figures have also
        // stepped back by one.
        Scenes.Controller.DestroyLastFigure();
        Assert.Equal(2, Scenes.Controller.countFigure);
        Frames(1);
        Assert.False(third);
        Assert.Null(second.transform.FindChild("Straight(Clone)"));
        Assert.Same(second, Scenes.Check.curFigure);
        Assert.Same(first, Scenes.Check.prevFigure);
    }

    /// <summary>
    /// The saved record for Dirt, Spine and the added Finish; the fourth number of each figure
    /// matches the z position at which the reopen test finds it (0, 7 and 11).
    /// </summary>
    const string Layout = "KingOfDirt|TestName|0|0/0/0/0/0|6/0/0/7/0|13/0/0/11/0";

    [Fact]
    public void PlayBuildsTheRideFileAndOpensTheRideScene()
    {
        Track(Figure.Dirt, Figure.Spine);
        PlayerPrefs.SetInt("Editor_ID", 3);
        DragHandle(new Vector3(0, 0, 9));
        PlayerPrefs.SetInt("IsEdit", 1);

        Scenes.Controller.SetFigureToController();
        Assert.Equal(Layout, PlayerPrefs.GetString("Editor_3_figureData"));
        Assert.Contains("Analytics: CustomLocation: count figures {Count=3}", Log.ToString());
        // Each trace record ends with '!', so the last piece of the split is empty and is left
        // out; the thirteenth space-separated field of each record is the value compared.
        string[] records = File.ReadAllText(Path.Combine(Application.persistentDataPath, "EditorTrace_3.data")).Split('!');
        Assert.Equal(new float[] { 0, 4, 4, 5, 6, 7, 11, 11, 15 }, records.Take(records.Length - 1).Select(r => float.Parse(r.Split(' ')[12])));
        Assert.Equal(7, PlayerPrefs.GetInt("EditorTrace_CountPointTrace_3"));

        // One frame later the ride scene is loaded, IsEdit is gone, and the controller holds the
        // three figures, with the Finish at z 11.
        Frames(1);
        Assert.Equal("EditorPlay", Application.loadedLevelName);
        Assert.False(PlayerPrefs.HasKey("IsEdit"));
        Assert.Equal(3, Scenes.Controller.countFigure);
        Assert.Equal(new[] { Figure.Dirt, Figure.Spine, Figure.Finish }, Scenes.Controller.figures.Take(3).Select(f => f.typeFigure));
        Assert.Equal(new Vector3(0, 0, 11), Scenes.Controller.figures[2].transform.position);
    }

    [Fact]
    public void ReopenedTrackIsRebuiltWithoutItsFinish()
    {
        // Reset is called on its own instead of Editor, so that IsEdit and the layout saved under
        // ID 0 are already in place when the Editor scene loads.
        Reset();
        PlayerPrefs.SetInt("IsEdit", 1);
        PlayerPrefs.SetString("Editor_0_figureData", Layout);
        Load("Editor");
        // Three saved figures come back as two, because the Finish is left out when the track is
        // rebuilt.
        Assert.Equal(2, Scenes.Controller.countFigure);
        Assert.Equal(new Vector3(0, 0, 7), Scenes.Controller.figures[1].transform.position);
        Assert.Equal(Figure.Spine, Scenes.Controller.figures[1].typeFigure);
        Assert.True(Scenes.PositionCanvas.activeSelf);

        GameObject spine = Scenes.Controller.figures[1].gameObject;
        Scenes.Controller.GetComponent<EditorTraceController>().DeleteFugure();
        Frames(1);
        Assert.False(spine);
    }

    [Fact]
    public void BackToTheMenuKeepsARealLayoutAndDropsAnEmptyRoom()
    {
        Editor();
        PlayerPrefs.SetInt("Editor_ID", 5);
        PlayerPrefs.SetInt("Editor_Count_Room", 2);
        PlayerPrefs.SetString("Editor_RoomID_2", "5");
        PlayerPrefs.SetString("Editor_5_figureData", Layout);
        // A layout that holds figures keeps its room, so the room count stays at 2.
        Scenes.Controller.ToMenu();
        Assert.Equal(2, PlayerPrefs.GetInt("Editor_Count_Room"));

        // A layout with no figures loses both its data key and its room entry, which lowers the
        // count to 1, and the next frame loads Splash.
        PlayerPrefs.SetString("Editor_5_figureData", "KingOfDirt|a|0");
        Scenes.Controller.ToMenu();
        Frames(1);
        Assert.False(PlayerPrefs.HasKey("Editor_5_figureData") || PlayerPrefs.HasKey("Editor_RoomID_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Editor_Count_Room"));
        Assert.Equal("Level_00", PlayerPrefs.GetString("LevelForLoad"));
        Assert.Equal("Splash", Application.loadedLevelName);
    }

    [Fact]
    public void GridHighlightsTheCellsUnderTheNewestPiece()
    {
        Editor();
        Place(Figure.Dirt);
        Frames(1);
        Image[] cells = Scenes.Grid.GetComponentsInChildren<Image>();
        Assert.Equal(19 * 35, cells.Length);
        foreach (Image cell in cells)
        {
            Vector3 p = cell.transform.position;
            // The bounds here are loose; the last assertion is the one that fixes the number of
            // highlighted cells at two.
            bool inside = p.x >= -1 && p.x <= 1 && p.z >= 0 && p.z <= 4;
            Assert.Same(inside ? Scenes.Grid.choosedSprite : Scenes.Grid.defSprite, cell.sprite);
            Assert.Equal(inside ? Color.green : Color.white, cell.color);
        }
        Assert.Equal(2, cells.Count(c => c.sprite == Scenes.Grid.choosedSprite));
    }

    [Fact]
    public void DeleteButtonStandsAboveTheNewestEndAndHidesWithOnePiece()
    {
        Editor();
        Place(Figure.Dirt);
        Scenes.Ui.TransitionIn();
        Frames(1);
        // With only one piece placed, the delete button stays hidden even after the UI transition.
        Assert.False(Scenes.Delete.btnDelete.gameObject.activeSelf);

        TapOk();
        FigureItem second = Place(Figure.Dirt);
        // The button is expected two units above the newest piece's end, in screen pixels; the
        // Vector2 conversion drops the depth, and x and y are compared to three decimals.
        Vector2 expected = Camera.main.WorldToScreenPoint(second.endPos + Vector3.up * 2);
        Assert.Equal(expected.x, Scenes.Delete.btnDelete.anchoredPosition.x, 3);
        Assert.Equal(expected.y, Scenes.Delete.btnDelete.anchoredPosition.y, 3);
    }
}

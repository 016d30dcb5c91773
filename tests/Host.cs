using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for the tests: a clean world, frames and a player's taps.</summary>
static class Host
{
    public static StringWriter Log;

    /// <summary>Clears the saved settings and the scene, and starts a new log.</summary>
    public static void Reset()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Load("Splash");
        Log = new StringWriter();
        Console.SetOut(Log);
    }

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Editor()
    {
        Reset();
        Load("Editor");
    }

    /// <summary>Taps a figure's panel button.</summary>
    public static FigureItem Place(FigureItem.EditorFigure type)
    {
        Scenes.Panel[(int)type].InitFigure();
        Frames(2);
        return Scenes.Controller.GetLastFigure();
    }

    /// <summary>Loads the Editor and places the figures one after the other, tapping OK between them.</summary>
    public static FigureItem[] Track(params FigureItem.EditorFigure[] types)
    {
        Editor();
        FigureItem[] pieces = new FigureItem[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            if (i > 0) TapOk();
            pieces[i] = Place(types[i]);
        }
        return pieces;
    }

    /// <summary>Starts dragging a figure in from its panel button, which places it.</summary>
    public static FigureItem DragIn(FigureItem.EditorFigure type)
    {
        Scenes.Panel[(int)type].OnStartDragFigure();
        Scenes.Panel[(int)type].InDragZone();
        Frames(2);
        return Scenes.Controller.GetLastFigure();
    }

    /// <summary>Taps OK, which hides the position canvas.</summary>
    public static void TapOk() { Scenes.PositionCanvas.SetActive(false); }

    public static void TouchAt(Vector3 ground)
    {
        Engine.Touch(Camera.main.WorldToScreenPoint(ground));
        Frames(1);
    }

    /// <summary>Presses the handle of the newest piece and moves the finger to a point on the ground.</summary>
    public static void DragHandle(Vector3 ground)
    {
        Scenes.Handle.GetComponent<EventTrigger>().OnPointerDown(new PointerEventData { position = ((RectTransform)Scenes.Handle.transform).anchoredPosition });
        TouchAt(ground);
        Engine.Lift();
        Scenes.Handle.OnEndDrag();
    }
}

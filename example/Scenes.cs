/*
 * Builds the objects of the two scenes in code, through builders handed to the engine, and keeps
 * the objects that get tapped in static fields so the example can drive them. Both scenes start
 * from BuildWorld, which makes a fresh camera, ground, figure prefabs and controller and reassigns
 * Controller. After a switch to EditorPlay, that field names the ride scene's controller, while
 * the Editor fields still point at objects the load destroyed. The engine holds Awake and OnEnable
 * until a builder returns, so every field wired here is in place before any script wakes.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using FlipWebApps.BeautifulTransitions._Demo.Transitions.Scripts;

/// <summary>
/// Builds the Editor and EditorPlay scenes in code, as the engine would load them, and keeps the
/// objects that a player taps. Every figure prefab has the same placeholder shape: a straight piece
/// 4 units long along +z from its origin.
/// </summary>
public static class Scenes
{
    public static SetFigureOnLocation Controller;
    public static EditorDragFigure[] Panel;
    public static GameObject PositionCanvas;
    public static Button Ok, Play;
    public static EditorCheckRightPosition Check;
    public static TransformEditorFigure Handle;
    public static EditorGrid Grid;
    public static DeleteFigures Delete;
    public static UITransactionScores Ui;

    public static void Register()
    {
        Engine.AddScene("Editor", BuildEditor);
        Engine.AddScene("EditorPlay", BuildEditorPlay);
        // Splash builds nothing; it is registered so that loading it finds a builder, because the
        // engine looks scene names up with no fallback.
        Engine.AddScene("Splash", () => { });
    }

    static void BuildEditorPlay()
    {
        BuildWorld();
        // Beyond the shared world, the ride scene has no editing UI, only the object carrying
        // EditorInitPlay.
        new GameObject("Init Play", typeof(EditorInitPlay));
    }

    static void BuildEditor()
    {
        // BuildWorld has to run first: it creates Controller, whose onRepeatEdit is subscribed at
        // the end of this method.
        Transform prefabs = BuildWorld();
        GameObject straight = Make("Straight", prefabs, Vector3.zero);
        GameObject cell = Make("Cell", prefabs, Vector3.zero, typeof(RectTransform), typeof(Image));

        Ui = new GameObject("UI", typeof(UITransactionScores)).GetComponent<UITransactionScores>();
        Ui.originalScore = new Text[0];
        Ui.copyScore = new Text[0];

        // The position canvas stays hidden until a piece is placed.
        PositionCanvas = Make("Position Canvas", Ui.transform, Vector3.zero);
        PositionCanvas.SetActive(false);
        Ok = Make("OK", PositionCanvas.transform, Vector3.zero, typeof(Button)).GetComponent<Button>();
        Play = Make("Play", PositionCanvas.transform, Vector3.zero, typeof(Button)).GetComponent<Button>();
        Check = Make("Check", PositionCanvas.transform, Vector3.zero, typeof(EditorCheckRightPosition)).GetComponent<EditorCheckRightPosition>();
        Check.btnActived = new[] { Ok, Play };

        Handle = Make("Handle", PositionCanvas.transform, Vector3.zero, typeof(RectTransform), typeof(EventTrigger), typeof(TransformEditorFigure)).GetComponent<TransformEditorFigure>();
        Handle.chooseObjectRed = Make("Red", Handle.transform, Vector3.zero);
        Handle.chooseObjectGreen = Make("Green", Handle.transform, Vector3.zero);
        // The straight prefab is the bare Straight object from the holder, not one of the figure
        // pieces.
        Handle.prefabStraight = straight;
        Handle.checkPos = Check;

        // The grid lies on the ground, one cell of 34 pixels to 2 units, its cells centred on even x and odd z.
        Grid = Make("Grid", PositionCanvas.transform, new Vector3(-20, 0.01f, -35), typeof(RectTransform), typeof(EditorGrid)).GetComponent<EditorGrid>();
        // Euler(90, 0, 0) turns the rect's up axis (0, 1, 0) onto +z, so the rect lies flat on the
        // ground.
        Grid.transform.localRotation = Quaternion.Euler(90, 0, 0);
        Grid.transform.localScale = new Vector3(2 / 34f, 2 / 34f, 2 / 34f);
        ((RectTransform)Grid.transform).sizeDelta = new Vector2(38 * 17, 69 * 17);
        Grid.grid = cell;
        Grid.defSprite = new Sprite();
        Grid.choosedSprite = new Sprite();

        Delete = Make("Delete", PositionCanvas.transform, Vector3.zero, typeof(DeleteFigures)).GetComponent<DeleteFigures>();
        Delete.btnDelete = (RectTransform)Make("Delete Button", PositionCanvas.transform, Vector3.zero, typeof(RectTransform)).transform;
        Ui.TransitionFromButtons = Delete.btnDelete.gameObject;

        Array types = Enum.GetValues(typeof(FigureItem.EditorFigure));
        Panel = new EditorDragFigure[types.Length];
        foreach (FigureItem.EditorFigure type in types)
        {
            // Slot i holds the button for the figure whose enum value is i.
            Panel[(int)type] = Make(type + " Button", Ui.transform, Vector3.zero, typeof(EditorDragFigure)).GetComponent<EditorDragFigure>();
            Panel[(int)type].figure = type;
            Panel[(int)type].SetPositionCanvas = PositionCanvas;
        }
        // Each repeat edit opens the position canvas again.
        Controller.onRepeatEdit.AddListener(() => PositionCanvas.SetActive(true));
    }

    /// <summary>Camera, ground, the figure prefabs and the controller; returns the inactive prefab holder.</summary>
    static Transform BuildWorld()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        // 70 units straight above the ground's centre (-2, -1.5); Euler(90, 0, 0) turns the
        // camera's forward (0, 0, 1) to (0, -1, 0), so it looks down.
        camera.transform.position = new Vector3(-2, 70, -1.5f);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        BoxCollider ground = new GameObject("Ground", typeof(BoxCollider)).GetComponent<BoxCollider>();
        ground.center = new Vector3(-2, -0.5f, -1.5f);
        // A centre of -0.5 and a height of 1 put the top face at y 0; in x and z the ground spans
        // -21..17 and -36..33.
        ground.size = new Vector3(38, 1, 69);

        Transform prefabs = new GameObject("Prefabs").transform;
        // The holder is inactive, so the engine wakes none of the prefab scripts under it; each
        // piece keeps its own active flag, which a clone copies.
        prefabs.gameObject.SetActive(false);
        Array types = Enum.GetValues(typeof(FigureItem.EditorFigure));
        GameObject[] figures = new GameObject[types.Length];
        foreach (FigureItem.EditorFigure type in types)
            figures[(int)type] = FigurePrefab(type, prefabs);

        Controller = new GameObject("Controller", typeof(SetFigureOnLocation), typeof(EditorTraceController)).GetComponent<SetFigureOnLocation>();
        Controller.prefabsFigure = figures;
        Controller.figures = new FigureItem[30];
        // failedInstiate starts hidden; the example reads it being shown as a refused placement.
        Controller.failedInstiate = new GameObject("Failed");
        Controller.failedInstiate.SetActive(false);
        Controller.onRepeatEdit = new UnityEvent();
        return prefabs;
    }

    static GameObject FigurePrefab(FigureItem.EditorFigure type, Transform prefabs)
    {
        // Every figure type gets the same straight shape; only the object name and typeFigure
        // differ.
        GameObject piece = Make(type.ToString(), prefabs, Vector3.zero, typeof(FigureItem));
        FigureItem item = piece.GetComponent<FigureItem>();
        item.typeFigure = type;
        SetPrivate(item, "m_nameFileTrace", "Placeholder");
        Transform end = Make("End", piece.transform, new Vector3(0, 0, 4)).transform;
        Make("Exit", end, new Vector3(0, 0, 1));
        // m_endPos is the End marker, 4 units along +z, with Exit one unit beyond it at z 5.
        SetPrivate(item, "m_endPos", end);
        Make("Canvas LINES", piece.transform, Vector3.zero, typeof(CanvasGroup), typeof(Image));
        // Corner and Corner2 sit at opposite corners of the 2 by 4 footprint, x -1..1 and z 0..4.
        Make("Corner", piece.transform, new Vector3(-1, 0, 0));
        Make("Corner2", piece.transform, new Vector3(1, 0, 4));

        GameObject body = Make("Body", piece.transform, Vector3.zero, typeof(BoxCollider), typeof(TriggerNotRightPosition));
        body.layer = 2; // Ignore Raycast
        BoxCollider box = body.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 0.6f, 2);
        // The trigger spans x -0.9..0.9, y 0.1..1.1 and z 0.1..3.9. It stops 0.1 short of the
        // footprint's sides and ends and sits 0.1 above the ground, so it does not reach a piece
        // joined end to end.
        box.size = new Vector3(1.8f, 1, 3.8f);

        EditorGlowing glow = Make("Glow", piece.transform, Vector3.zero, typeof(CanvasGroup), typeof(EditorGlowing)).GetComponent<EditorGlowing>();
        glow.green = Make("Green", glow.transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
        glow.red = Make("Red", glow.transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
        return piece;
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // The parent is set first so the local position is measured from that parent.
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>Sets a private serialized field, as the engine's loader does.</summary>
    static void SetPrivate(object script, string field, object value)
    {
        // A private field is found only when the script's own type declares it; for any other name
        // GetField gives null and the SetValue call throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}

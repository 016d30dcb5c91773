/*
 * Drives the Editor scene from the command line, one placement per argument; every argument must
 * be a FigureItem.EditorFigure name, or the run ends with 1 before any scene is built. A refused
 * figure is reported and skipped. If a piece stands and Play can be pressed, the layout goes to
 * EditorPlay, and the saved layout, the trace file and the rebuilt pieces are printed.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads the Editor scene, taps each named figure's panel button and OK,
/// then Play, and shows what the ride scene rebuilt.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string[] figures = Enum.GetNames(typeof(FigureItem.EditorFigure));
        foreach (string name in args)
            if (Array.IndexOf(figures, name) < 0)
            {
                Console.WriteLine("No figure " + name + "; the figures are: " + string.Join(" ", figures));
                return 1;
            }
        Scenes.Register();
        Application.LoadLevel("Editor");
        // LoadLevel takes effect only at the start of the next frame, so this frame builds the
        // Editor scene and runs its scripts' Start.
        Engine.Frame();

        foreach (string name in args)
        {
            Scenes.Panel[(int)Enum.Parse(typeof(FigureItem.EditorFigure), name)].InitFigure();
            for (int i = 0; i < 3; i++) Engine.Frame();
            // An active failedInstiate after the three frames counts as a refusal; hiding it again
            // stops the next figure from being reported as refused too.
            if (Scenes.Controller.failedInstiate.activeSelf)
            {
                Console.WriteLine("== " + name + " refused: it would end outside the ground");
                Scenes.Controller.failedInstiate.SetActive(false);
                continue;
            }
            FigureItem piece = Scenes.Controller.GetLastFigure();
            Console.WriteLine("== " + name + " at " + piece.transform.position + " facing " + piece.directionOnEnd
                + (Scenes.Check.rightPosition ? ", joins the piece before" : ", does not join"));
            if (Scenes.Ok.interactable) Scenes.PositionCanvas.SetActive(false);
        }
        if (Scenes.Controller.countFigure == 0 || !Scenes.Play.interactable)
        {
            Console.WriteLine("== Nothing to ride");
            return 1;
        }

        Scenes.Controller.SetFigureToController();
        while (Application.loadedLevelName != "EditorPlay") Engine.Frame();
        // The loop ends after the frame that built EditorPlay, which already ran Start and Update
        // there; this extra frame also resumes coroutines that yielded once.
        Engine.Frame();
        string id = PlayerPrefs.GetInt("Editor_ID").ToString();
        string trace = Path.Combine(Application.persistentDataPath, "EditorTrace_" + id + ".data");
        Console.WriteLine("== Saved layout: " + PlayerPrefs.GetString("Editor_" + id + "_figureData"));
        // Counts the '!' marks: "a!b!" splits into three parts, giving 2 records.
        Console.WriteLine("== Trace file: " + trace + ", " + (File.ReadAllText(trace).Split('!').Length - 1) + " records");
        for (int i = 0; i < Scenes.Controller.countFigure; i++)
            Console.WriteLine("== Ride piece " + i + ": " + Scenes.Controller.figures[i].typeFigure + " at " + Scenes.Controller.figures[i].transform.position);
        return 0;
    }
}

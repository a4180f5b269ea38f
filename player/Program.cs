// The start: does Unity's part for the game. It lays out the run (Scene.Start), runs frames and reads
// commands from standard input, one a line, until the end of input or the game quits (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>Commands that other parts of the player add (name -> action on the arguments).</summary>
    public static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>();

    public static int Main(string[] args)
    {
        string runDir = Environment.GetEnvironmentVariable("GAME_RUN_DIR");
        if (string.IsNullOrEmpty(runDir)) runDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-run");
        Scene.Start(runDir);
        Engine.RunFrames(1);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Run(a);
        }
        Engine.Quit();
        Scene.Stop();
        return 0;
    }

    public static void Run(string[] a)
    {
        Action<string[]> extra;
        switch (a[0])
        {
            case "wait": Engine.RunFrames(a.Length > 1 ? int.Parse(a[1]) : 1); break;
            case "tap": Tap(a.Length > 2 ? new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0)); break;
            case "screen": Console.Write(ScreenText()); break;
            default:
                if (Commands.TryGetValue(a[0], out extra)) extra(a);
                else Console.WriteLine("unknown command " + a[0]);
                break;
        }
    }

    /// <summary>A touch for one frame: the button goes down in one frame and up in the next.</summary>
    public static void Tap(Vector3 at)
    {
        Input.SetMouse(at, true);
        Engine.RunFrames(1);
        Input.SetMouse(at, false);
        Engine.RunFrames(1);
    }

    /// <summary>What a player would see: each active label's path and text, each active popup, each GUI button.</summary>
    public static string ScreenText()
    {
        var sb = new System.Text.StringBuilder();
        foreach (GameObject g in Engine.Objects().Where(o => o.activeInHierarchy))
            foreach (Component c in g.GetComponents(typeof(Component)))
            {
                string type = c.GetType().Name;
                if (type == "UILabel" || type == "tk2dTextMesh")
                {
                    object text = c.GetType().GetProperty("text")?.GetValue(c) ?? c.GetType().GetField("text")?.GetValue(c);
                    if (c is Behaviour && !((Behaviour)c).enabled || string.IsNullOrEmpty(text as string) || !OnScreen(g)) continue;
                    sb.AppendLine("label " + PathOf(g) + ": " + text);
                }
                else if (type.EndsWith("Pop") || type.EndsWith("Popup") || type.EndsWith("PopControl"))
                {
                    if (!OnScreen(g)) continue;
                    sb.AppendLine("popup " + PathOf(g));
                }
            }
        // the GUI buttons of the last frame: x y width height, from the top-left (a tap's Y counts from the bottom)
        foreach (var b in Engine.GuiButtons)
            sb.AppendLine("gui button " + b.Key + ": " + b.Value.x + " " + b.Value.y + " " + b.Value.width + " " + b.Value.height);
        return sb.ToString();
    }

    /// <summary>The game hides pages and popups by moving them aside (x 750, 900, 1800, 3000).</summary>
    static bool OnScreen(GameObject g)
    {
        for (Transform t = g.transform; t != null; t = t.parent)
            if (Mathf.Abs(t.localPosition.x) >= 700f) return false;
        return true;
    }

    public static string PathOf(GameObject g)
    {
        string p = g.name;
        for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }
}

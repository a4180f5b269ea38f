// The player's `drag X1 Y1 X2 Y2`: what a finger dragged across the screen gives the game. The mouse
// (button 0) is pressed at the first screen point, moved to the second over a few frames, one step
// a frame, and released there. The puzzle board reads the point through its UI camera's
// ScreenToWorldPoint. It joins Program.Commands when the player's assembly loads.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class DragCommand
{
    /// <summary>Frames the finger takes from one point to the other.</summary>
    public const int Steps = 12;

    [ModuleInitializer]
    internal static void Register()
    {
        Program.Commands["drag"] = a =>
        {
            if (a.Length < 5) { Console.WriteLine("drag X1 Y1 X2 Y2"); return; }
            Drag(new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0), new Vector3(float.Parse(a[3]), float.Parse(a[4]), 0));
        };
    }

    /// <summary>Pressed at one point for a frame, moved in Steps frames, released at the other.</summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        Engine.RunFrames(1);
        for (int i = 1; i <= Steps; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, (float)i / Steps), true);
            Engine.RunFrames(1);
        }
        Input.SetMouse(to, false);
        Engine.RunFrames(1);
    }
}

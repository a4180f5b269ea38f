// The player's `key NAME`: a key of the keyboard (a KeyCode name; Escape is Android's back key)
// pressed for one frame, which the game reads with Input.GetKeyDown. It joins Program.Commands when
// the player's assembly loads.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class KeyCommand
{
    [ModuleInitializer]
    internal static void Register()
    {
        Program.Commands["key"] = a =>
        {
            KeyCode key;
            if (a.Length > 1 && Enum.TryParse(a[1], out key)) Press(key);
            else Console.WriteLine("key NAME (" + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")");
        };
    }

    /// <summary>The key is down in the next frame only.</summary>
    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.RunFrames(1);
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in a fresh folder of the run.</summary>
public static class TestRun
{
    public static string Start()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.Echo = Environment.GetEnvironmentVariable("GAME_ECHO") == "1";
        Scene.Start(dir);
        Engine.RunFrames(1);
        return dir;
    }
}

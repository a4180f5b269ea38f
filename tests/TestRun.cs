using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in a fresh folder of the run.</summary>
public static class TestRun
{
    static TestRun()
    {
        // a free port of this machine for the game server stand-in, so that runs do not collide
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("GAME_HOST_MAP", "patch.example=127.0.0.1:" + port);
    }

    public static string Start()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.Echo = Environment.GetEnvironmentVariable("GAME_ECHO") == "1";
        Scene.Start(dir);
        Engine.RunFrames(1);
        return dir;
    }
}

/*
 * Starts the game through TestRun and checks two start-up paths: the loading screen's back key
 * opens an exit popup whose No closes it and whose Yes requests quit and closes the database, and
 * each start logs the ad SDK's initialize and sendAction calls, whose errors reach Sample's
 * private label.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BackKeyOnTheLoadingScreenAsksAndYesQuitsClosingTheDatabase()
    {
        TestRun.Start();
        Program.Run(new[] { "key", "Escape" });
        Assert.True(LoadExitPop.instance.m_bShow);
        NguiCommands.Click("LoadExitPop/ClickNoBTN");
        Engine.RunFrames(60);
        Assert.False(LoadExitPop.instance.m_bShow);
        Assert.False(Engine.QuitRequested);

        Program.Run(new[] { "key", "Escape" });
        // No frames run between this click and the check, so the quit request comes from the click
        // itself.
        NguiCommands.Click("LoadExitPop/ClickYesBTN");
        Assert.True(Engine.QuitRequested);
        // the game's OnApplicationQuit: dbAccess lets go of its database
        Assert.Contains("SQLite: SHDB.db closed", Engine.Logs);
    }

    [Fact]
    public void EachStartInitializesTheAdSdkAndItsAnswersReachSamplesLog()
    {
        TestRun.Start();
        Engine.RunFrames(2);

        Assert.Contains(Engine.Logs, l => l.StartsWith("Metaps initialize: client YOUR_CLIENT_ID"));
        Assert.Contains(Engine.Logs, l => l.StartsWith("Metaps sendAction: client YOUR_CLIENT_ID"));
        // The field is private, so reflection reads it from the Sample found in the scene.
        string log = (string)typeof(Sample).GetField("infoLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<Sample>());
        Assert.Contains("Error in Metaps Wrapper net.metaps.sdk.MetapsException: initialize", log);
        Assert.Contains("Error in Metaps Wrapper net.metaps.sdk.MetapsException: sendAction", log);
    }
}

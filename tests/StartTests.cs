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
        NguiCommands.Click("LoadExitPop/ClickYesBTN");
        Assert.True(Engine.QuitRequested);
        // the game's OnApplicationQuit: dbAccess lets go of its database
        Assert.Contains("SQLite: SHDB.db closed", Engine.Logs);
    }
}

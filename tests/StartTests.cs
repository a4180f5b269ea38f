using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void WaitingOverlayShowsAndHides()
    {
        TestRun.Start();
        LoadingPop.instance.Show();
        Assert.True(LoadingPop.instance.mStandbyObj.activeSelf);
        Assert.Equal(-190f, LoadingPop.instance.transform.localPosition.z);
        LoadingPop.instance.Hide();
        Engine.RunFrames(1);
        Assert.False(LoadingPop.instance.mStandbyObj.activeSelf);
        Assert.Equal(3000f, LoadingPop.instance.transform.localPosition.x);
    }

    [Fact]
    public void EachStartInitializesTheAdSdkAndItsAnswersReachSamplesLog()
    {
        TestRun.Start();
        Engine.RunFrames(2);

        Assert.Contains(Engine.Logs, l => l.StartsWith("Metaps initialize: client YOUR_CLIENT_ID"));
        Assert.Contains(Engine.Logs, l => l.StartsWith("Metaps sendAction: client YOUR_CLIENT_ID"));
        string log = (string)typeof(Sample).GetField("infoLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<Sample>());
        Assert.Contains("Error in Metaps Wrapper net.metaps.sdk.MetapsException: initialize", log);
        Assert.Contains("Error in Metaps Wrapper net.metaps.sdk.MetapsException: sendAction", log);
    }
}

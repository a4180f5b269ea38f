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
}

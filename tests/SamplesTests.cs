using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share static engine state such as PlayerPrefs and Time, so the assembly runs them one
/// at a time.
/// </summary>
public class SamplesTests
{
    [Fact]
    public void TweensPingPongTheMoveCubeAndTurnTheRotateCubeAQuarter()
    {
        Host host = Host.Run("Samples", "7");
        Transform move = GameObject.Find("MoveSample").transform;
        Assert.Equal(-2f, move.position.x, 3);
        host.Continue(60);
        Assert.Equal(0f, move.position.x, 1);
        host.Continue(60, "click@127:http://itween.pixelplacement.com");
        Assert.Equal(-2f, move.position.x, 1);
        Assert.Equal(90f, GameObject.Find("RotateSample").transform.eulerAngles.z, 1);
        Assert.Contains("frame 127: open URL http://itween.pixelplacement.com", host.Log);
    }
}

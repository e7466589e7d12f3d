using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameBaseTests
{
    [Fact]
    public void TimedTaskWaitsInScaledTimeAndStallsWhilePausedUnlikeAnUnscaledOne()
    {
        FrameLoop.Reset();
        // The timer is driven by TimeManager's Update; Reset destroyed the previous one.
        _ = TimeManager.Instance;
        int scaled = 0, unscaled = 0;
        TimeManager.Timer.AddTimeTask(_ => scaled++, 0.5, TimeUnit.Second);
        FrameLoop.Run(0.3f);
        Time.timeScale = 0;
        TimeManager.Timer.AddUnscaledTimeTask(_ => unscaled++, 300);
        FrameLoop.Run(1f);
        Assert.Equal((0, 1), (scaled, unscaled));

        Time.timeScale = 1;
        FrameLoop.Run(0.3f);
        Assert.Equal(1, scaled);
    }
}

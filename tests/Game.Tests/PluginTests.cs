using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PluginTests
{
    [Fact]
    public void CircleOrbitRadiusFollowsItsTweenThenHolds()
    {
        FrameLoop.Reset();
        var go = new GameObject("summon");
        go.SetActive(false);
        var ai = go.AddComponent<SummonMoveAI>();
        ai.Circle = new SummonMoveAI.CircleCfg
        {
            Open = true,
            CircleDatas = new List<SummonMoveAI.CircleData>
            {
                new SummonMoveAI.CircleData { Dir = 1, TargetCircleRadius = 2, TargetCircleSpeed = 90, Time = 1, Ease = Ease.Linear }
            }
        };
        go.SetActive(true);

        // The radius tweens linearly from 0 to 2 over 1 s around the start point, then stays.
        FrameLoop.Run(0.5f);
        Assert.InRange(go.transform.position.magnitude, 0.9f, 1.1f);
        FrameLoop.Run(1f);
        Assert.Equal(2f, go.transform.position.magnitude, 3);
    }
}

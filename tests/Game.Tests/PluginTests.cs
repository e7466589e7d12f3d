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

    [Fact]
    public void FlashFadesThroughItsYoyoLoopsThenRestoresAlphaAndHides()
    {
        FrameLoop.Reset();
        var go = new GameObject("flash");
        go.SetActive(false);
        var flash = go.AddComponent<ShanBai>();
        flash.Renderer = go.AddComponent<SpriteRenderer>();
        flash.TargetAlpha = 0;
        flash.StartAlpha = 0.5f;
        flash.DurationTime = 0.5f;
        flash.LoopTimes = 3;
        flash.LoopType = LoopType.Yoyo;
        go.SetActive(true);

        // Out to alpha 0 and back to 1 after two loops; the third ends at 0, then the callback
        // sets StartAlpha and hides the object.
        FrameLoop.Run(1f);
        Assert.True(go.activeSelf);
        Assert.InRange(flash.Renderer.color.a, 0.95f, 1f);
        FrameLoop.Run(0.6f);
        Assert.False(go.activeSelf);
        Assert.Equal(0.5f, flash.Renderer.color.a);
    }
}

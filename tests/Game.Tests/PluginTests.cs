using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class PluginTests
{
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

    [Fact]
    public void AnimationQueueMovesOnAtEachClipsCompleteAndStaysOnTheLast()
    {
        FrameLoop.Reset();
        var go = new GameObject("npc");
        go.SetActive(false);
        go.AddComponent<SkeletonAnimation>().skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        var queue = go.AddComponent<SpineAnimQueue>();
        queue.Anims = new List<string> { "appear", "wave", "idle" };
        go.SetActive(true);

        // The queue starts 0.1 s after enabling; each clip of the placeholder skeleton lasts 1 s and
        // its Complete starts the next one.
        FrameLoop.Run(0.6f);
        Assert.Equal("appear", queue.GetCurAnimName());
        FrameLoop.Run(1f);
        Assert.Equal("wave", queue.GetCurAnimName());
        FrameLoop.Run(2f);
        Assert.Equal("idle", queue.GetCurAnimName());
    }
}

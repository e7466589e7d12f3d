/*
 * Three tests of the game's base services, each run on FrameLoop's simulated frames: the timer's
 * scaled and unscaled time tasks, event scripts sent through EventMgr, and UIMgr's CloseOther
 * fading out panels. Each test begins with FrameLoop.Reset, so no object or task from an earlier
 * test remains.
 */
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
        // Due after 0.5 s of scaled time, so the first 0.3 s leaves it pending.
        TimeManager.Timer.AddTimeTask(_ => scaled++, 0.5, TimeUnit.Second);
        FrameLoop.Run(0.3f);
        // With the time scale at zero, scaled time stops, and the scaled task waits through the
        // whole second below while the unscaled task still fires.
        Time.timeScale = 0;
        TimeManager.Timer.AddUnscaledTimeTask(_ => unscaled++, 300);
        FrameLoop.Run(1f);
        Assert.Equal((0, 1), (scaled, unscaled));

        // Scaled time resumes: 0.3 s before the pause plus 0.3 s now makes 0.6 s, which passes the
        // 0.5 s due time.
        Time.timeScale = 1;
        FrameLoop.Run(0.3f);
        Assert.Equal(1, scaled);
    }

    [Fact]
    public void EventScriptReachesEveryHandlerOfItsNameAtOnceOrAfterItsDelay()
    {
        FrameLoop.Reset();
        _ = TimeManager.Instance;
        var got = new List<string>();
        Func<object[], object> a = arg => { got.Add("a" + arg[1]); return null; };
        Func<object[], object> b = arg => { got.Add("b" + arg[1]); return null; };
        EventMgr.RegisterEvent("测试事件", a);
        EventMgr.RegisterEvent("测试事件", b);

        // Two bracketed events separated by the full stop; the second adds -0.5 to the name as its
        // delay. Both handlers run in the order they were registered.
        ToolFun.ExecuteEvents("【测试事件，1】。【测试事件-0.5，2】");
        Assert.Equal(new[] { "a1", "b1" }, got);
        FrameLoop.Run(0.6f);
        Assert.Equal(new[] { "a1", "b1", "a2", "b2" }, got);

        // EventMgr keeps its handlers for the whole process, so these are removed to keep them
        // from reaching later tests.
        EventMgr.UnRegisterEvent("测试事件", a);
        EventMgr.UnRegisterEvent("测试事件", b);
    }

    [Fact]
    public void CloseOtherFadesOutTheShownPanelThenRunsItsHideEventAndLeavesHiddenOnesAlone()
    {
        FrameLoop.Reset();
        var ui = new GameObject("UI");
        // Inactive before the component is added, so Unity defers UIMgr's Awake; Instance is set
        // by hand.
        ui.SetActive(false);
        UIMgr.Instance = ui.AddComponent<UIMgr>();
        // The black mask raised for a transition is faded away by the next panel that fades in.
        var mask = new GameObject("PanelFadeMask").AddComponent<Image>();
        UIMgr.Instance.PanelFadeMask = mask;
        var shown = new GameObject("Award").AddComponent<AwardPanel>();
        var hidden = new GameObject("Award2").AddComponent<AwardPanel>();
        UIMgr.Instance.Panels = new List<PanelBase> { shown, hidden };
        shown.Init();
        hidden.Init();
        hidden.Queue = true;

        bool hideEvent = false;
        shown.Show(() => hideEvent = true);
        Assert.True(shown.gameObject.activeSelf && shown.ShowDuration);
        FrameLoop.Run(0.5f);
        // After 0.5 s the fade-in has ended: full alpha and the mask gone.
        Assert.Equal((false, 1f, false), (shown.ShowDuration, shown.GetComponent<CanvasGroup>().alpha, mask.gameObject.activeSelf));

        // CloseOther on the shown queued panel raises this index by one; the hidden queued panel
        // adds nothing and keeps its Queue flag.
        int queueIndex = ToolFun.QueueIndex;
        shown.Queue = true;
        UIMgr.Instance.CloseOther(null);
        // The hide has begun, but its event waits for the fade-out to end.
        Assert.True(shown.HideDuration && !hideEvent);
        FrameLoop.Run(0.5f);
        Assert.Equal((false, true), (shown.gameObject.activeSelf, hideEvent));
        Assert.Equal((queueIndex + 1, true), (ToolFun.QueueIndex, hidden.Queue));
    }
}

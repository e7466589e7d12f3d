/*
 * Drives two timing components through the test frame loop. DelayShow1 holds its object at zero
 * scale until its delay has passed since its latest activation. DelayDestroyTortabex ignores time
 * spent at a zero time scale, then destroys its object.
 */
using UnityEngine;
using Xunit;

public class EngineCoreTests
{
    [Fact]
    public void DelayShowPopsInAfterItsDelayAndStartsOverWhenReactivated()
    {
        FrameLoop.Reset();
        var go = new GameObject("tip");
        go.SetActive(false);
        var show = go.AddComponent<DelayShow1>();
        show.Delay = 0.5f;
        show.TargetScale = new Vector3(2, 2, 2);
        go.SetActive(true);
        FrameLoop.Run(0.3f);
        Assert.Equal(Vector3.zero, go.transform.localScale);

        // Deactivation stops the waiting coroutine; the next OnEnable waits the whole delay again.
        go.SetActive(false);
        go.SetActive(true);
        FrameLoop.Run(0.3f);
        Assert.Equal(Vector3.zero, go.transform.localScale);
        // Here 0.6 s has passed since reactivation, past the 0.5 s delay, so the object reaches
        // its target scale.
        FrameLoop.Run(0.3f);
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
    }

    [Fact]
    public void DelayDestroyCountsOnlyUnpausedFixedStepsThenDestroysItsObject()
    {
        FrameLoop.Reset();
        var go = new GameObject("effect");
        go.AddComponent<DelayDestroyTortabex>().DelayTime = 0.1f;
        Time.timeScale = 0f;
        FrameLoop.Run(0.5f);
        Assert.True(go != null);

        Time.timeScale = 1f;
        FrameLoop.Run(0.2f);
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(go == null);
    }
}

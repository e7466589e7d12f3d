/*
 * Checks that a simulated right-button press and release over a UI button fires its right-click
 * event once and its left-click event never.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    [Fact]
    public void RightClickOnAnFDBtnReachesOnlyItsRightClickEvent()
    {
        FrameLoop.Reset();
        var canvas = new GameObject("UI");
        // The raycaster on the parent is what lets pointer input hit the child's Image.
        canvas.AddComponent<GraphicRaycaster>();
        var go = new GameObject("Btn");
        go.transform.SetParent(canvas.transform, false);
        go.AddComponent<Image>();
        var btn = go.AddComponent<FDBtn>();
        btn.leftClick = new UnityEvent();
        btn.middleClick = new UnityEvent();
        btn.rightClick = new UnityEvent();
        int left = 0, right = 0;
        btn.leftClick.AddListener(() => left++);
        btn.rightClick.AddListener(() => right++);

        Devices.MousePosition = new Vector3(960, 540);
        // Index 1 is the right button in Unity's mouse numbering.
        Devices.SetMouseButton(1, true);
        FrameLoop.Step();
        Devices.SetMouseButton(1, false);
        // The press and the release each get their own frame step.
        FrameLoop.Step();

        Assert.Equal((0, 1), (left, right));
    }
}

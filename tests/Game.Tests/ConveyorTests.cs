using UnityEngine;
using Xunit;

public class ConveyorTests
{
    // The state an animator plays (its current clip's name).
    static string State(GameObject go) => go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name;

    [Fact]
    public void InLevel1900TheBeltWarnsThenCarriesThePlayerRightThenFlickersAndTurnsLeftThenStops() => GameState.Play(() =>
    {
        // Challenge task 100's level 1900, through the start's BossMake shortcut from a save.
        GameState.WriteSave(3);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 100;
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 1900 && Object.FindObjectOfType<ConveyorWarningTool>() != null, 10f));
        var lights = Object.FindObjectOfType<ConveyorWarningTool>();
        var arrows = Object.FindObjectOfType<ConveyorShowTool>();
        Assert.True(lights.Static.activeSelf);
        // 传送带速度 3: from rest the right light warns for Time1 (1 s), then the belt speeds up to 3
        // and carries the player standing on it.
        Assert.True(FrameLoop.RunUntil(() => lights.R1.activeSelf, 3f));
        Assert.False(lights.Static.activeSelf);
        Assert.Equal(0f, ConveyorManager.Instance.CurSpeed);
        Assert.True(FrameLoop.RunUntil(() => lights.R2.activeSelf && !lights.R1.activeSelf && ConveyorManager.Instance.CurSpeed > 0, 1.5f));
        Assert.True(FrameLoop.RunUntil(() => ConveyorManager.Instance.CurSpeed == 3, 1.5f));
        Assert.True(arrows.R.activeSelf && !arrows.L.activeSelf);
        float x = Player.Instance.transform.position.x;
        FrameLoop.Run(0.5f);
        Assert.InRange(Player.Instance.transform.position.x - x, 1.2f, 1.8f);
        // 传送带反转: the moving light flickers for Time2 (1 s) at the old speed, then the belt turns.
        Assert.True(FrameLoop.RunUntil(() => State(lights.R2) == "闪烁", 3f));
        Assert.Equal(3f, ConveyorManager.Instance.CurSpeed);
        Assert.True(FrameLoop.RunUntil(() => lights.L2.activeSelf && !lights.R2.activeSelf && ConveyorManager.Instance.CurSpeed < 3, 1.5f));
        Assert.True(FrameLoop.RunUntil(() => ConveyorManager.Instance.CurSpeed == -3, 2.5f));
        Assert.True(arrows.L.activeSelf && !arrows.R.activeSelf);
        x = Player.Instance.transform.position.x;
        FrameLoop.Run(0.5f);
        Assert.InRange(x - Player.Instance.transform.position.x, 1.2f, 1.8f);
        // 停止传送带: at once back to the rest light, the speed falling to 0 at StopAcce.
        Assert.True(FrameLoop.RunUntil(() => lights.Static.activeSelf, 3f));
        Assert.True(FrameLoop.RunUntil(() => ConveyorManager.Instance.CurSpeed == 0 && !arrows.L.activeSelf && !arrows.R.activeSelf, 1f));
    });
}

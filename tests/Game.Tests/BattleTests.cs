using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void FromANewGameShootingTheBossesOfLevels0And1EndsTask1AtTheHubOfTheNextIntermission() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        // The prologue's free walk ends; level 0 and then level 1, task 1's last, each spawn their boss,
        // and the battle's start opens its stage. The player aims at the boss with the mouse and holds
        // the shoot button: its HP falls to 0, and the defeat banner's end ends the level's performance.
        foreach (int level in new[] { 0, 1 })
        {
            Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == level && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
            Devices.MousePosition = Camera.main.WorldToScreenPoint(Boss.Instance.中心点.position);
            Devices.SetMouseButton(0, true);
            Assert.True(FrameLoop.RunUntil(() => Boss.Instance.CurHP < Boss.Instance.MaxHP, 1f));
            Assert.True(FrameLoop.RunUntil(() => Boss.Instance.Die, 10f));
            Devices.SetMouseButton(0, false);
        }
        // The task's end leads to the hub of its next intermission.
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 20f));
        Assert.Equal(2, SaveManager.Instance.CurSave1Data.CurrentIntermission);
        // Task 1 is recorded as cleared without a hit (state 2).
        Assert.Equal(2, SaveManager.Instance.CurSave1Data.TaskStateDic[1].State);
    });
}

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

    [Fact]
    public void InLevel0ThePlayerLeftStandingIsShotDownAndTheBattleRestarts() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        // The boss's skill fans its bullets at the player, who loses 1 HP a hit until none is left.
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 0 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
        Player player = Player.Instance;
        Assert.True(FrameLoop.RunUntil(() => player.CurHP == 2, 10f));
        Assert.True(FrameLoop.RunUntil(() => player.Die, 20f));
        // The defeat plays, then player and boss are made again at the level's restart positions and
        // the battle starts again: the boss's stage at full HP, the player alive, one death counted.
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != player && Boss.Instance.StageDuration && !BattleManager.Instance.ReStarting, 15f));
        Assert.Equal(Boss.Instance.MaxHP, Boss.Instance.CurHP);
        Assert.Equal(new Vector3(-6, -4.3f, 0), Boss.Instance.transform.position);
        Assert.False(Player.Instance.Die);
        Assert.Equal(3, Player.Instance.CurHP);
        Assert.Equal("1", SaveManager.Instance.CurSave3Data.Dic["0"]);
    });

    [Fact]
    public void InLevel0TheThirdDeathOffersHelpModeAndAcceptingOpensIt() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        // Left standing, the player dies three times in level 0: the third restart pauses on help
        // mode's popup; closing it asks the first question, yes the second, and yes opens help mode.
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance != null && System.Array.Exists(DynamicPanel.Instance.GetComponentsInChildren<TC>(), tc => tc.name.Contains("帮助模式")), 150f));
        Assert.Equal("3", SaveManager.Instance.CurSave3Data.Dic["0"]);
        GameObject confirm = DynamicPanel.Instance.Comfirm;
        foreach (int question in new[] { 100200, 100201 })
        {
            FrameLoop.Run(1f);
            GameState.Press(KeyCode.Return);
            Assert.True(FrameLoop.RunUntil(() => confirm.activeSelf && confirm.transform.localScale.x == 1, 3f));
            Assert.Equal(question, DynamicPanel.Instance.ComfirmTip.transId);
        }
        GameState.Press(KeyCode.Return);
        Assert.True(SaveManager.Instance.CurSave3Data.OpenCap);
        // The battle goes on: player and boss made again, the player with help mode's one more HP.
        Assert.True(FrameLoop.RunUntil(() => !BattleManager.Instance.ReStarting && Boss.Instance.StageDuration, 15f));
        Assert.Equal(4, Player.Instance.CurHP);
    });
}

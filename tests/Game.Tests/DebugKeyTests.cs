using System.IO;
using UnityEngine;
using Xunit;

public class DebugKeyTests
{
    [Fact]
    public void WithTestModeThePlayersKeysSwitchTheBossVariantRaiseDamageAndLevelDropTheHeartShootTheScreenSlowTimeAndCutLevelIds() => GameState.Play(() =>
    {
        // Challenge task 101 (level 1901 twice, boss BossA19), through the start's BossMake shortcut.
        GameState.WriteSave(3);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 101;
        GameManager.Instance.TestMode = true;
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 1901 && Player.Instance != null && Player.CurrentState.State == State.Normal, 10f));
        // F9: the B variant; the skip before the battle (offered with BossMake) reloads the level,
        // whose boss is now BossB19.
        GameState.Press(KeyCode.F9);
        Assert.Equal("B", Player.A);
        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance != null && Boss.Instance.name == "Boss19B(Clone)" && Boss.Instance.StageDuration, 10f));
        Assert.Equal(40, Boss.Instance.MaxHP);
        // P: damage ×15; 6: one power level more; I: the heart's collider off; B: a screenshot of the
        // screen's size; 0: the test time scale, and back.
        GameState.Press(KeyCode.P);
        Assert.Equal(15, Player.Instance.DamageRate);
        int level = Player.Instance.CurLevel;
        GameState.Press(KeyCode.Alpha6);
        Assert.Equal(level + 1, Player.Instance.CurLevel);
        GameState.Press(KeyCode.I);
        Assert.False(Player.Instance.transform.Find("测试用核心/Heart").GetComponent<CircleCollider2D>().enabled);
        GameState.Press(KeyCode.B);
        byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "FDGFDG.png"));
        Assert.Equal(new byte[] { 0, 0, 7, 128, 0, 0, 4, 56 }, png[16..24]);
        GameState.Press(KeyCode.Alpha0);
        Assert.Equal(InputMgr.Instance.TimeScale, Time.timeScale);
        FrameLoop.Step();
        GameState.Press(KeyCode.Alpha0);
        Assert.Equal(1, Time.timeScale);
        // Three shots down the boss's 40 HP; after the battle the task's second level 1901 comes.
        Devices.MousePosition = Camera.main.WorldToScreenPoint(Boss.Instance.中心点.position);
        Devices.SetMouseButton(0, true);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.Die, 3f));
        Devices.SetMouseButton(0, false);
        Boss first = Boss.Instance;
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance != first && Player.Instance != null && Player.CurrentState.State == State.Normal, 20f));
        // 9: ZhanHui; the skip now loads level 1901 % 100, level 1.
        GameState.Press(KeyCode.Alpha9);
        Assert.True(GameManager.Instance.ZhanHui);
        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 1, 10f));
        Player.A = "";
    });
}

using UnityEngine;
using Xunit;

public class CardTests
{
    [Fact]
    public void FromANewGameEInLevel0ReleasesTheEquippedCardItsBuffCostAndCooldown() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 0 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
        Assert.True(FrameLoop.RunUntil(() => Player.CurrentState.State == State.Normal, 5f));
        var normal = (PlayerNormal)Player.StateDic[State.Normal];
        Assert.Equal(1, Player.Data.E);
        Assert.True(normal.SkillReady(1));
        Assert.Equal(1, Player.Instance.CurLevel);
        GameState.Press(KeyCode.E);
        FrameLoop.Run(0.2f);
        // Card 1's buff raises the move speed by half for 5 s; its cost (1 level) is spent and the slot
        // is locked while it runs, then cools down for 10 s.
        Assert.Equal(1.5f, Player.Instance.MoveSpeedRate);
        Assert.Equal(0, Player.Instance.CurLevel);
        Assert.Equal(1, GameManager.StatisticsMgr.SpellCardUsedTimes);
        Assert.False(normal.SkillReady(1));
        Assert.True(FrameLoop.RunUntil(() => Player.Instance.MoveSpeedRate == 1f, 6f));
        Assert.True(FrameLoop.RunUntil(() => normal.FukaCdE < 10f, 1f));
        Assert.Equal("10", BattlePanel.Instance.UniqueSkillCountDown.text);
    });
}

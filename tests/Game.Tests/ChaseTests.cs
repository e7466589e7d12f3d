using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The chase (task 320, level 2400): ZZZMgr made by the level's performance (开始追逐战), its heat sinks
// and the cfgZZZEvents timeline, its finish and its restart.
public class ChaseTests
{
    // From the hub, as the compass sets out for task 320, until the chase's pre-battle part is over
    // and the heat sinks run.
    static ZZZMgr StartChase()
    {
        GameState.WriteSave(3);
        GameManager.Instance.IntermisiionMake = true;
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && BattleManager.Instance.IsIntermission && Player.CurrentState == Player.StateDic[State.Normal], 15f));
        EventMgr.ExecuteEvent(EventName.GotoTargetTask, 320);
        Assert.True(FrameLoop.RunUntil(() => ZZZMgr.Instance != null && ZZZMgr.Instance.StartT && Player.Instance != null, 20f));
        return ZZZMgr.Instance;
    }

    [Fact]
    public void TheMiddleHeatSinkHeatsUntilCooledAndTheFinishIsSavedAndEndsTask320InTheHub() => GameState.Play(() =>
    {
        ZZZMgr chase = StartChase();
        Assert.True(BattleManager.Instance.ZZZP1);
        Assert.Equal(3, chase.Items.Count);
        // The table's third event shows the middle one; left alone it heats past its start (50).
        SanReZhuangZhi middle = chase.Items.Single(a => a.name == "散热装置中");
        Assert.True(FrameLoop.RunUntil(() => middle.IsShow && middle.CurTemperature > 60, 5f));
        Assert.True(middle.Up[0].enableEmission);
        // The player at its side cools it until it hides.
        Player.Instance.transform.position = middle.transform.position;
        Assert.True(FrameLoop.RunUntil(() => middle.Down[0].enableEmission, 2f));
        Assert.True(FrameLoop.RunUntil(() => !middle.IsShow, 5f));
        Assert.False(middle.IsDie);
        // At 30 s of chase the last event ends P1: recorded in the save, the level goes on to its end.
        chase.Progress = 30;
        Assert.True(FrameLoop.RunUntil(() => SaveManager.Instance.CurSave1Data.ZZZP1Finish, 1f));
        Assert.False(BattleManager.Instance.ZZZP1);
        Assert.Contains("<ZZZP1Finish>true</ZZZP1Finish>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Save1.xml")));
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 20f));
        Assert.True(SaveManager.Instance.CurSave1Data.TaskStateDic[320].State > 0);
    });

    [Fact]
    public void APlayersDeathRestartsTheChaseFromItsStartWithItsHeatSinksWhole() => GameState.Play(() =>
    {
        ZZZMgr chase = StartChase();
        Player player = Player.Instance;
        Assert.True(FrameLoop.RunUntil(() => chase.Items.Any(a => a.IsShow), 5f));
        chase.Items.First(a => a.IsShow).Die(false);
        Assert.Equal(2, GameManager.Instance.SRZZNumb);
        Assert.True(FrameLoop.RunUntil(() => Player.CurrentState == Player.StateDic[State.Normal] && !BattleManager.Instance.Invincible(), 5f));
        player.CurHP = 1;
        player.Hit();
        Assert.True(FrameLoop.RunUntil(() => player.Die, 2f));
        // The defeat plays; the ZZZP1 branch makes the player again and raises 开始追逐战: a new manager
        // whose timeline starts over, the three heat sinks registered again and whole.
        Assert.True(FrameLoop.RunUntil(() => ZZZMgr.Instance != null && ZZZMgr.Instance != chase && ZZZMgr.Instance.StartT
            && !BattleManager.Instance.ReStarting, 15f));
        Assert.True(chase == null);
        Assert.NotSame(player, Player.Instance);
        Assert.True(BattleManager.Instance.ZZZP1);
        Assert.Equal(new[] { 24000, 24001 }, ZZZMgr.Instance.HistoryEventId);
        Assert.Equal(3, ZZZMgr.Instance.Items.Count);
        Assert.All(ZZZMgr.Instance.Items, a => Assert.False(a.IsDie));
        Assert.Equal(3, GameManager.Instance.SRZZNumb);
        Assert.False(SaveManager.Instance.CurSave1Data.ZZZP1Finish);
    });
}

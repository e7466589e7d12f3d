using System.Linq;
using UnityEngine;
using Xunit;

public class RobotTests
{
    static string Skill => Boss.Instance.Stages[0].m_CurrentSkill?.name;

    [Fact]
    public void Task6sRobotBreaksItsHandLoadsAndFiresItsFistsFliesOffWithItsDronesComesBackAndFalls() => GameState.Play(() =>
    {
        // Main task 6 through the start's BossMake shortcut from a save: level 2100 and its boss
        // 大机器人, one RobotStage of 30 HP, fistless. The player is given all 9 HP for the long fight.
        GameState.WriteSave(3);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 6;
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 2100 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
        Player.Instance.CurHP = 9;
        var stage = (RobotStage)Boss.Instance.Stages[0];
        Assert.Equal(0, Boss.Instance.Fist);
        Assert.True(stage.NoFistCollider[0].enabled && !stage.HasFistCollider[0].enabled);
        // Shot, its left hand (a BossPart) breaks: the next skill RobotStage picks is the stagger.
        var hand = Boss.Instance.GetComponentInChildren<BossPart>();
        Assert.True(KappaTests.ShootUntil(() => hand.transform, () => Boss.Instance.Hand == 2, 6f));
        Assert.True(FrameLoop.RunUntil(() => Skill == "断手", 5f));
        // Below 70% HP it loads its fists (拳头 1 swaps the colliders).
        Assert.True(KappaTests.ShootUntil(() => Boss.Instance.中心点, () => Boss.Instance.CurHP / Boss.Instance.MaxHP < 0.6f, 6f));
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.Fist == 1, 8f));
        Assert.True(stage.HasFistCollider[0].enabled && !stage.NoFistCollider[0].enabled);
        // Left standing, the ground pounds count its unload cooldown down and it fires the fists off
        // (卸载拳头A or B, rocket fists); the loop also sends a flying drone (无人机3, Robot3) along its
        // path, and the player is hit.
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.Fist == 0, 25f));
        Assert.StartsWith("卸载拳头", Skill);
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.name.StartsWith("大机器人火箭飞拳"));
        Assert.NotNull(Object.FindObjectOfType<Robot3>());
        Assert.True(Player.Instance.CurHP < 9);
        // Below 40% it flies off out of reach (远屏 1, invincible); its far clone (SmallRobot) fires
        // missiles and launches a bombing drone (无人机1, Robot1) and a shooting one (无人机2, Robot2).
        Assert.True(KappaTests.ShootUntil(() => Boss.Instance.中心点, () => Boss.Instance.CurHP / Boss.Instance.MaxHP < 0.35f, 6f));
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.YuanPing == 1 && Object.FindObjectOfType<SmallRobot>() != null, 8f));
        Assert.Equal(1, Boss.Instance.BossInvincible);
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectOfType<Robot1>() != null, 4f));
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.name.StartsWith("大机器人导弹"));
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectOfType<Robot2>() != null, 3f));
        // It comes back (回近处): the clone leaves and the boss can be hit again; shot down, the won
        // fight returns to the hub of task 6's intermission (7) with the task recorded.
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.YuanPing == 0 && Boss.Instance.BossInvincible == 0, 15f));
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectOfType<SmallRobot>() == null, 3f));
        Assert.True(KappaTests.ShootUntil(() => Boss.Instance.中心点, () => Boss.Instance.Die, 10f));
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 25f));
        Assert.Equal(7, SaveManager.Instance.CurSave1Data.CurrentIntermission);
        Assert.True(SaveManager.Instance.CurSave1Data.TaskStateDic[6].State > 0);
    });
    [Fact]
    public void InTheChaseADroneShotDownCountsIntoRobotDesCountWhichItsEventReads() => GameState.Play(() =>
    {
        // The chase (task 320, set out for from the hub): its ZZZMgr zeroes the count at its start.
        GameState.WriteSave(3);
        GameManager.Instance.IntermisiionMake = true;
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && BattleManager.Instance.IsIntermission && Player.CurrentState == Player.StateDic[State.Normal], 15f));
        EventMgr.ExecuteEvent(EventName.GotoTargetTask, 320);
        Assert.True(FrameLoop.RunUntil(() => ZZZMgr.Instance != null && ZZZMgr.Instance.StartT && Player.Instance != null, 20f));
        Assert.Equal(0, GameManager.Instance.RobotDesCount);
        // A walking drone shot down counts; 追逐战击毁无人机数量 reads the count.
        Player.Instance.CurHP = 9;
        Vector3 at = Player.Instance.transform.position + new Vector3(3, 0, 0);
        ToolFun.ExecuteEvents($"【创建预制体到世界坐标，无人机4_1，{at.x}，{at.y}】");
        Robot4 drone = null;
        Assert.True(FrameLoop.RunUntil(() => (drone = Object.FindObjectOfType<Robot4>()) != null, 2f));
        Assert.True(KappaTests.ShootUntil(() => drone == null ? null : drone.Center, () => GameManager.Instance.RobotDesCount == 1, 6f));
        Assert.True(ToolFun.ExecuteJudgeEvents("【追逐战击毁无人机数量，=，1】"));
        Assert.False(ToolFun.ExecuteJudgeEvents("【追逐战击毁无人机数量，>，1】"));
    });
}

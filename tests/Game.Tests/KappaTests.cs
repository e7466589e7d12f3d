using System.Linq;
using UnityEngine;
using Xunit;

public class KappaTests
{
    // Main task 5 through the start's BossMake shortcut from a save: level 5, its belt and the kappa's
    // factory (ConveyorTool), and the boss 河童A with her three stages open.
    static void EnterLevel5()
    {
        GameState.WriteSave(3);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 5;
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 5 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
    }

    // Holds the shoot button with the mouse on the target until the condition holds.
    internal static bool ShootUntil(System.Func<Transform> target, System.Func<bool> done, float seconds)
    {
        Devices.SetMouseButton(0, true);
        bool ok = FrameLoop.RunUntil(() =>
        {
            Transform t = target();
            if (t != null) Devices.MousePosition = Camera.main.WorldToScreenPoint(t.position);
            return done();
        }, seconds);
        Devices.SetMouseButton(0, false);
        return ok;
    }

    [Fact]
    public void Task5sKappaFallsStageByStageToTheBeltAndHerWalkingDronesAndTheWonFightReturnsToTheHub() => GameState.Play(() =>
    {
        EnterLevel5();
        Assert.Equal("河童A(Clone)", Boss.Instance.name);
        Assert.All(Boss.Instance.Stages, s => Assert.IsType<KappaStage>(s));
        Assert.Equal(-1f, ConveyorTool.Instance.Speed);
        // The player is given all 9 HP for the long fight.
        Player.Instance.CurHP = 9;
        // Stage 1 (15 HP) falls to the player's shots.
        Assert.True(ShootUntil(() => Boss.Instance.中心点, () => Boss.Instance.CurrentStageIndex == 1, 15f));
        // Stage 2: the bounce (Bounce1) ends in a fall on the ground, which runs the belt at 3.5 to
        // one side; the dizzy kappa rides it. Shot down, the stage's exit stops the belt.
        Assert.True(FrameLoop.RunUntil(() => KappaConfig.Instance.Bounce, 8f));
        Assert.True(FrameLoop.RunUntil(() => KappaConfig.Instance.PuDao && Mathf.Abs(ConveyorManager.Instance.CurSpeed) == 3.5f, 10f));
        Assert.True(ShootUntil(() => Boss.Instance.中心点, () => Boss.Instance.CurrentStageIndex == 2, 10f));
        Assert.True(FrameLoop.RunUntil(() => ConveyorManager.Instance.CurSpeed == 0, 3f));
        // Stage 3 is invincible and ends when two walking drones (无人机4_1, Robot4) are gone: they
        // come from the left one after the other; shooting each counts it.
        var stage3 = (KappaStage)Boss.Instance.Stages[2];
        Assert.True(Boss.Instance.InvincibleStage);
        Assert.True(ShootUntil(() => Object.FindObjectsOfType<Robot4>().FirstOrDefault()?.Center, () => Boss.Instance.Die, 30f));
        Assert.Equal(-999, stage3.m_CurCount);
        // The defeat's end ends the level's performance: task 5's last level, so the hub of its
        // intermission (6) loads with the task recorded as cleared.
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 25f));
        Assert.Equal(6, SaveManager.Instance.CurSave1Data.CurrentIntermission);
        Assert.True(SaveManager.Instance.CurSave1Data.TaskStateDic[5].State > 0);
    });

    [Fact]
    public void StandingStillInStage1TheKappaBurstsDashesAndSlamsAndHerDevicesShootExplodeAndFireLasers() => GameState.Play(() =>
    {
        EnterLevel5();
        // The player is given all 9 HP to live through the devices.
        Player player = Player.Instance;
        player.CurHP = 9;
        float hp = player.CurHP;
        var performance = (BossPerformance_Cappa)Boss.Instance.Performance;
        // The burst (KappaStage.BeforeSkill with CurCD 0 picks KappaConfig's EnterBaoQiSkill) shows
        // her aura; in it the dash skill (Fly) jumps into the air and DashSlash1 dashes at the player,
        // slamming the ground by him and leaving its ground emitter.
        Assert.True(FrameLoop.RunUntil(() => KappaConfig.Instance.BaoQiState == 1 && Boss.Instance.Effects[0].activeSelf, 5f));
        Assert.True(FrameLoop.RunUntil(() => performance.m_DashClashing && Boss.Instance.transform.position.y > 0, 6f));
        Assert.True(FrameLoop.RunUntil(() => GameObject.Find("砸地发射器(Clone)") != null, 6f));
        Assert.InRange(Boss.Instance.transform.position.x - Player.Instance.transform.position.x, -2f, 2f);
        // Then the special skill throws three devices; each lands on the floor and deploys.
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectsOfType<DeviceBase>().Length == 3, 8f));
        var turret = Object.FindObjectOfType<KappaBattery>();
        var mine = Object.FindObjectOfType<KappaLandMine>();
        var laser = Object.FindObjectOfType<KappaLaser>();
        // The turret's barrel follows the player and fires when it points at him.
        Assert.True(FrameLoop.RunUntil(() => turret.transform.position.y == -4.5f && turret.GetComponentInChildren<AimPlayer>().m_Follow, 3f));
        Assert.True(FrameLoop.RunUntil(() => turret.Emitters[0].IsShooting > 0, 3f));
        // The mine, within 3 of the player, lights its warning, springs up and explodes into a ring.
        Assert.True(FrameLoop.RunUntil(() => mine.WarningEffect.activeSelf, 3f));
        Assert.True(FrameLoop.RunUntil(() => GameObject.Find("地雷爆炸发射器(Clone)") != null, 3f));
        Assert.True(mine == null);
        // The laser (a water device) drifts with the factory's ConveyorTool (-1 a second) and fires its
        // beam, a trigger tagged EnemyLaser, after the warning line.
        float x = laser.transform.position.x;
        Assert.True(FrameLoop.RunUntil(() => laser.GetComponentInChildren<LaserHitAndChild>() != null, 4f));
        Assert.Equal("EnemyLaser", laser.GetComponentInChildren<LaserHitAndChild>().tag);
        Assert.True(laser.transform.position.x < x);
        // Standing still, the player has been hit.
        Assert.True(player.CurHP < hp);
    });

    [Fact]
    public void AWalkingDroneThatReachesItsPointExplodesAndRestartsTheBattle() => GameState.Play(() =>
    {
        EnterLevel5();
        Player player = Player.Instance;
        // A walking drone made by its point walks no more: it crouches, charges 2 s and explodes,
        // and Robot4 restarts the battle (BattleManager.ReStart) though the player still lives.
        ToolFun.ExecuteEvents("【创建预制体到世界坐标，无人机4_1，1，-4.3】");
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectOfType<Robot4>() != null, 2f));
        Assert.True(FrameLoop.RunUntil(() => GameObject.Find("爆炸") != null, 6f));
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.ReStarting, 1f));
        Assert.False(player.Die);
        // Player and boss are made again, and the battle starts again at stage 1 with full HP.
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != player && !BattleManager.Instance.ReStarting && Boss.Instance.StageDuration, 15f));
        Assert.Equal(0, Boss.Instance.CurrentStageIndex);
        Assert.Equal(Boss.Instance.MaxHP, Boss.Instance.CurHP);
        Assert.Null(Object.FindObjectOfType<Robot4>());
    });
}

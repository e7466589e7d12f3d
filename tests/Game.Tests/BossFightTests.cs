using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The early bosses (levels 0 and 1) and the bosses of tasks 2-4 (Youmu, Suika, Aya), each reached
// through the start's BossMake/TaskID setting with a save past task 1, as the compass would send the
// player there.
public class BossFightTests
{
    // A save at the hub past task 1, and GameManager's BossMake with the task (and its level list),
    // set before the first frame as the start's --set does: Continue's shortcut enters the task's
    // first level.
    static void EnterTask(int task, params int[] levels)
    {
        GameState.WriteSave(3);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = task;
        GameManager.Instance.TargetLevelIDs.AddRange(levels);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance != null && Boss.Instance.StageDuration, 40f));
    }

    // The player stands where the level puts it and holds the shoot button aimed at the boss until
    // `done`; it records the stages the boss opened and whether a boss bullet (or the boss) hit it.
    sealed class Fight
    {
        public readonly List<int> Stages = new List<int>();
        public bool Hit;
        public readonly HashSet<string> Seen = new HashSet<string>();

        public bool ShootUntil(Func<bool> done, float maxSeconds, params string[] watch)
        {
            float hp = Player.Instance.CurHP;
            Player player = Player.Instance;
            bool ok = FrameLoop.RunUntil(() =>
            {
                if (Boss.Instance != null && Player.Instance != null)
                {
                    Devices.MousePosition = Camera.main.WorldToScreenPoint(Boss.Instance.中心点.position);
                    Devices.SetMouseButton(0, true);
                    if (Stages.Count == 0 || Stages[Stages.Count - 1] != Boss.Instance.CurrentStageIndex)
                        Stages.Add(Boss.Instance.CurrentStageIndex);
                    if (Player.Instance == player && Player.Instance.CurHP < hp) Hit = true;
                    hp = Player.Instance.CurHP;
                    player = Player.Instance;
                    foreach (string name in watch)
                        if (GameObject.Find(name + "(Clone)") != null) Seen.Add(name);
                }
                return done();
            }, maxSeconds);
            Devices.SetMouseButton(0, false);
            return ok;
        }
    }

    static bool AtHub() => BattleManager.Instance.IsIntermission && Player.Instance != null;

    // Each main task's won fight records the task as cleared and moves the slot to the task's
    // intermission, whose hub the game goes to.
    static void AssertCleared(int task, int intermission)
    {
        Assert.True(SaveManager.Instance.CurSave1Data.TaskStateDic[task].State > 0);
        Assert.Equal(intermission, SaveManager.Instance.CurSave1Data.CurrentIntermission);
    }

    [Fact]
    public void Level0OpensEachOfItsThreeStagesWithATutorialPopUpAndLevel1sBossIsPieceAWithTheSpellCardTutorial() => GameState.Play(() =>
    {
        EnterTask(1, 0, 1);
        Assert.IsType<BossPerformance_0>(Boss.Instance.Performance);
        var fight = new Fight();
        Assert.True(fight.ShootUntil(() => BattleManager.Instance._currentLevelId == 1, 40f,
            "暂停教程弹窗_射击", "暂停教程弹窗_冲刺", "暂停教程弹窗_冰雪飞行"));
        Assert.Equal(new[] { 0, 1, 2 }, fight.Stages);
        Assert.Equal(new[] { "暂停教程弹窗_冰雪飞行", "暂停教程弹窗_冲刺", "暂停教程弹窗_射击" }, fight.Seen.OrderBy(a => a));
        // Level 1: the boss walks in (BossPerformance_PieceA) and its stage opens with the spell-card
        // tutorial, the two pages recorded in the save's battle tutorials.
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance != null && Boss.Instance.StageDuration, 30f));
        Assert.IsType<BossPerformance_PieceA>(Boss.Instance.Performance);
        fight = new Fight();
        Assert.True(fight.ShootUntil(AtHub, 40f, "暂停教程弹窗_符卡切换释放"));
        Assert.Contains("暂停教程弹窗_符卡切换释放", fight.Seen);
        Assert.Contains("教程弹窗_符卡释放-", SaveManager.Instance.CurSave3Data.BattleTcs);
        AssertCleared(1, 2);
    });

    [Fact]
    public void Level1sBVariantLeapsWithBossPerformance1AndItsLandingsFireTheBossEmitter() => GameState.Play(() =>
    {
        // TestMode's F9 sets the B variant: level 1's boss 皮丝A is made as 皮丝B.
        Player.A = "B";
        try
        {
            EnterTask(1, 1);
            Assert.IsType<BossPerformance_1>(Boss.Instance.Performance);
            // After its opening pause the loop skill runs Bounce: the boss leaps and each landing
            // starts the emitter whose ID the leap data names.
            Assert.Equal(1, Boss.Instance.Emitters.Single().ID);
            float ground = Boss.Instance.transform.position.y;
            Assert.True(FrameLoop.RunUntil(() => Boss.Instance.transform.position.y > ground + 1, 15f));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet>().Where(a => a.isFromEnemy && a.gameObject.activeInHierarchy));
            Assert.True(FrameLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Bullet>().Any(a => a.isFromEnemy && a.gameObject.activeInHierarchy), 3f));
        }
        finally
        {
            Player.A = "";
        }
    });

    [Fact]
    public void Task2sYoumuFightsAcrossItsThreeStagesWithHerHalfPhantomAndSummonsAndAWonFightClearsTheTask() => GameState.Play(() =>
    {
        EnterTask(2);
        Assert.IsType<BossPerformance_Youmu>(Boss.Instance.Performance);
        var performance = (BossPerformance_Youmu)Boss.Instance.Performance;
        Assert.NotNull(performance.BanLingGo);
        var fight = new Fight();
        Assert.True(fight.ShootUntil(AtHub, 60f, "半灵分身", "妖梦_分身", "妖梦_幻影"));
        Assert.Equal(new[] { 0, 1, 2 }, fight.Stages);
        Assert.True(fight.Hit);
        Assert.Equal(new[] { "半灵分身", "妖梦_分身", "妖梦_幻影" }, fight.Seen.OrderBy(a => a));
        AssertCleared(2, 3);
    });

    [Fact]
    public void Task3sSuikaFightsAcrossItsThreeStagesGrowingAndShootingOutHerMinionsAndAWonFightClearsTheTask() => GameState.Play(() =>
    {
        EnterTask(3);
        Assert.IsType<BossPerformance_Suika>(Boss.Instance.Performance);
        var fight = new Fight();
        bool grew = false;
        Assert.True(fight.ShootUntil(() =>
        {
            // The second stage opens with SF1: the boss's look grows.
            if (Boss.Instance != null && Boss.Instance.transform.Find("外观").localScale.x > 1.2f) grew = true;
            return AtHub();
        }, 60f, "小萃香"));
        Assert.Equal(new[] { 0, 1, 2 }, fight.Stages);
        Assert.True(fight.Hit);
        Assert.True(grew);
        Assert.Contains("小萃香", fight.Seen);
        AssertCleared(3, 4);
    });

    [Fact]
    public void Task4sAyaFightsAcrossItsThreeStagesWithHerSummonAndAWonFightClearsTheTask() => GameState.Play(() =>
    {
        EnterTask(4);
        Assert.IsType<BossPerformance_Aya>(Boss.Instance.Performance);
        Assert.NotNull(AyaConfig.Instance);
        var fight = new Fight();
        bool atOrigin = false;
        Assert.True(fight.ShootUntil(() =>
        {
            atOrigin |= Boss.Instance != null && ((Vector2)Boss.Instance.Trans.position).magnitude < 0.5f;
            return AtHub();
        }, 60f, "射命丸文_分身"));
        Assert.Equal(new[] { 0, 1, 2 }, fight.Stages);
        Assert.True(fight.Hit);
        Assert.Contains("射命丸文_分身", fight.Seen);
        // Her sweep (横扫) flashes to its first start point, never to the origin its unset
        // StartPoint holds.
        Assert.False(atOrigin);
        AssertCleared(4, 5);
    });

    [Fact]
    public void TheCompassOffersEachMainTaskOnceTheTaskBeforeItIsCleared() => GameState.Play(() =>
    {
        // Continue from a save at the hub; the compass's main task is the last one whose condition
        // (the task before it cleared) holds.
        GameState.WriteSave(3);
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(AtHub, 20f));
        var dic = SaveManager.Instance.CurSave1Data.TaskStateDic;
        var offered = new List<int>();
        for (int task = 1; task <= 4; task++)
        {
            CompassPanel.Instance.GetCurTasks();
            RowCfgTask main = (RowCfgTask)typeof(CompassPanel).GetField("m_CurMainTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CompassPanel.Instance);
            offered.Add(main == null ? 0 : main.id);
            dic[task] = new Save1Data.KV(task, 1, 0);
        }
        Assert.Equal(new[] { 0, 2, 3, 4 }, offered);
    });

    [Fact]
    public void APooledGravityBulletTakenOutAgainIsThrownAgain() => GameState.Play(() =>
    {
        // Suika's gravity ball (30025): its Gravity property throws it upward a frame after it is
        // spawned (a coroutine of the bullet). Recycled to the pool and taken out again, it is thrown
        // again, as the pool hands out an active object.
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance != null && MainMenuPanel.Instance.gameObject.activeSelf, 20f));
        for (int use = 0; use < 2; use++)
        {
            Bullet ball = AssetUtil.SpawnBulletSync(EnumBullet.A30025);
            FrameLoop.Step();
            FrameLoop.Step();
            Assert.True(ball.Rigidbody2D.velocity.y > 5);
            BaseSingleTon<ObjectPoolManager>.Instance.Recycle(ball.gameObject);
        }
    });
}

using System.IO;
using System.Linq;
using Dranelor;
using UnityEngine;
using Xunit;

// Boss fights, part 3: Reimu (task 7, from the compass of intermission 7), Marisa (task 8) and Doremy
// (task 201) on the newer boss classes, Doremy's summon and the player's summon.
public class NewBossTests
{
    // Slot 0 in the hub (Progress 3) of the given intermission, with a new game's player data whose
    // first prop slot holds the given prop.
    static void WriteSave(int intermission, int prop = 100)
    {
        string saves = Application.persistentDataPath;
        PlayerData data = Object.Instantiate(GameManager.Instance.InitData);
        data.CurEquipPropsMain[0] = new Prop(prop, 0);
        SerializeTool.Class2Xml(typeof(Save1), new Save1 { Save1Datas = { new Save1Data { Progress = 3, CurrentIntermission = intermission, Data = data } } }, Path.Combine(saves, "Save1.xml"));
        SerializeTool.Class2Xml(typeof(Save2), new Save2 { CurIndex = 0, Save2Datas = { new Save2Data { Index = 0 } } }, Path.Combine(saves, "Save2.xml"));
        SerializeTool.Class2Xml(typeof(Save3), new Save3 { Save3Datas = { new Save3Data { Index = 0 } } }, Path.Combine(saves, "Save3.xml"));
        SerializeTool.Class2Xml(typeof(Save4), new Save4 { Save4Datas = { new Save4Data { Index = 0 } } }, Path.Combine(saves, "Save4.xml"));
    }

    static bool InHub() => Player.Instance != null && BattleManager.Instance.IsIntermission && Player.CurrentState == Player.StateDic[State.Normal];

    static bool InStage(int level, int stage) => BattleManager.Instance._currentLevelId == level && Boss.Instance != null
        && Boss.Instance.CurrentStageIndex == stage && Boss.Instance.StageDuration && !Boss.Instance.Inv;

    // Walks to the hub object until it is selected and presses the interact key.
    static void Interact(int id)
    {
        var target = IntermissionManager.Instance.FindInteractableObject(id);
        Assert.True(FrameLoop.RunUntil(() => target != null && target.GetComponent<InteractableObject>().InitFinish, 2f));
        KeyCode key = target.transform.position.x < Player.Instance.transform.position.x ? KeyCode.LeftArrow : KeyCode.RightArrow;
        Devices.SetKey(key, true);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == id, 4f));
        Devices.SetKey(key, false);
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.UpArrow);
    }

    // Holds the shoot button with the mouse on the target until the condition holds.
    static void ShootAt(Transform target, System.Func<bool> until, float seconds)
    {
        Devices.SetMouseButton(0, true);
        bool done = FrameLoop.RunUntil(() =>
        {
            if (target != null) Devices.MousePosition = Camera.main.WorldToScreenPoint(target.position);
            return until();
        }, seconds);
        Devices.SetMouseButton(0, false);
        Assert.True(done);
    }

    [Fact]
    public void ReimuFromTheCompassRagesInHerSecondStageLeavingByThePauseMenuSetsReimuBackAndHerDefeatLeadsToIntermission8() => GameState.Play(() =>
    {
        WriteSave(7);
        GameManager.Instance.IntermisiionMake = true;
        Assert.True(FrameLoop.RunUntil(InHub, 15f));
        for (int visit = 0; visit < 2; visit++)
        {
            // Intermission 7's compass offers main task 7 (its condition) on its depart page; Return sets out.
            Interact(4);
            Assert.True(FrameLoop.RunUntil(() => CompassPanel.Instance.Main_Review_TeachTaskDepartPage.gameObject.activeInHierarchy, 3f));
            FrameLoop.Run(0.5f);
            GameState.Press(KeyCode.Return);
            Assert.True(FrameLoop.RunUntil(() => InStage(7, 0), 20f));
            Assert.NotNull(ReimuConfig.Instance);
            Boss reimu = Boss.Instance;
            ShootAt(reimu.中心点, () => reimu.CurrentStageIndex == 1, 10f);
            // Her second stage moves her across the arena and opens with her burst (爆气): CD 0 picks the
            // enter skill, whose events set the exit CD and show her effect.
            Assert.True(FrameLoop.RunUntil(() => InStage(7, 1), 5f));
            Assert.Equal(6, reimu.transform.position.x, 2);
            Assert.Equal(-4.3f, reimu.transform.position.y, 2);
            var stage = (NewBossStageBase)reimu.Stages[1];
            Assert.True(FrameLoop.RunUntil(() => reimu.BaoQiState == 1 && reimu.Effects[0].activeSelf, 3f));
            Assert.Equal(2, stage.CurCD);
            if (visit == 0)
            {
                // Back from the pause menu: the hub's patch whose condition is 灵梦那返回 gives 铃仙 her line.
                GameState.Press(KeyCode.Escape);
                FrameLoop.Run(1f);
                GameState.Press(KeyCode.UpArrow);
                GameState.Press(KeyCode.Return);
                Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.Comfirm.activeSelf && DynamicPanel.Instance.ComfirmTip.transId == 100022, 2f));
                FrameLoop.Run(0.5f);
                GameState.Press(KeyCode.Return);
                Assert.True(FrameLoop.RunUntil(InHub, 15f));
                Interact(6);
                Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.TipFrameGo.activeSelf, 2f));
                Assert.Equal("从灵梦那边回来了？准备好了再去吧。", DynamicPanel.Instance.TipFrameText.text);
                FrameLoop.Run(0.5f);
                GameState.Press(KeyCode.Return);
                FrameLoop.Run(1f);
            }
            else
            {
                // An ordinary skill's exit (its end event spends a CD) counts the special-skill CD
                // down, so with a CD of 0 it stays at 0 or below.
                Assert.True(FrameLoop.RunUntil(() => stage.CurCD < 2, 10f));
                Assert.True(stage.CurSpecialSkillCD <= 0);
                ShootAt(reimu.中心点, () => reimu.Die, 10f);
            }
        }
        // Task 7's end records it and moves the slot to its intermission, 8.
        Assert.True(FrameLoop.RunUntil(InHub, 25f));
        Assert.Equal(8, SaveManager.Instance.CurSave1Data.CurrentIntermission);
        Assert.True(SaveManager.Instance.CurSave1Data.TaskStateDic[7].State >= 1);
    });

    [Fact]
    public void MarisaJumpsBetweenHerPointsThenFliesUpFiringHerFlightEmitterAndLandsAgainAndHerDefeatRecordsTask8() => GameState.Play(() =>
    {
        WriteSave(1);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 8;
        Assert.True(FrameLoop.RunUntil(() => InStage(8, 0), 15f));
        Boss marisa = Boss.Instance;
        Assert.True(marisa.IsGround);
        // Her ground skill (MarisaFall) jumps her from her first point to her second: up past the
        // jump height, then down onto the floor at x 4.
        float top = marisa.transform.position.y;
        Assert.True(FrameLoop.RunUntil(() =>
        {
            top = Mathf.Max(top, marisa.transform.position.y);
            return Mathf.Abs(marisa.transform.position.x - 4) < 0.01f && Mathf.Abs(marisa.transform.position.y + 4.3f) < 0.01f;
        }, 8f));
        Assert.True(top > -4.3f + 1.5f);
        Assert.True(FrameLoop.RunUntil(() => Mathf.Abs(marisa.transform.position.x + 6) < 0.01f && marisa.IsGround, 8f));
        ShootAt(marisa.中心点, () => marisa.CurrentStageIndex == 1, 10f);
        // Her second stage opens with her air skill: on the ground it takes off (MarisaFly), starting
        // its flight emitter, and rises MoveUpDistance.
        var fly = (MarisaSkill)marisa.Stages[1].LoopSkills[0];
        Assert.True(FrameLoop.RunUntil(() => marisa.Spine.Anim.AnimationName == MarisaConfig.Instance.StartFlyAnimName, 5f));
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectsOfType<Bullet>().Any(b => b.gameObject.activeInHierarchy && b.BulletType == EnumBullet.A52 && b.transform.position.y < marisa.transform.position.y - 0.5f), 2f));
        Assert.True(FrameLoop.RunUntil(() => marisa.transform.position.y > -4.3f + MarisaConfig.Instance.MoveUpDistance - 0.01f, 3f));
        Assert.False(marisa.IsGround);
        // Her ground skill then lands her (MarisaFall, from the air) on its first point.
        Assert.True(FrameLoop.RunUntil(() => marisa.IsGround && marisa.Spine.Anim.AnimationName == MarisaConfig.Instance.FallGroundAnimName, 10f));
        ShootAt(marisa.中心点, () => marisa.Die, 10f);
        Assert.True(FrameLoop.RunUntil(InHub, 25f));
        Assert.True(SaveManager.Instance.CurSave1Data.TaskStateDic[8].State >= 1);
    });

    [Fact]
    public void DoremysSummonsOrbitAndShootAndFallWithHerStageThePlayersSummonAttacksAndLeavesWithHerAndDoremyBackIsSet() => GameState.Play(() =>
    {
        WriteSave(1, 22000);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 201;
        Assert.True(FrameLoop.RunUntil(() => InStage(201, 0), 15f));
        Boss doremy = Boss.Instance;
        // Prop 22000's buff made the player's summon at the level's start; the battle's start (初始化辅助物)
        // shows it, and it follows the player and shoots the nearest enemy: the boss loses HP unshot.
        GJWO guard = Object.FindObjectOfType<GJWO>();
        Assert.NotNull(guard);
        Assert.True(FrameLoop.RunUntil(() => guard.transform.localScale == Vector3.one && doremy.CurHP < doremy.MaxHP, 5f));
        // Her summoning skill makes 梦魂: it orbits (SummonMoveAI), its stage's skill shoots at the player.
        Assert.True(FrameLoop.RunUntil(() => Summon.Instance != null && Summon.Instance.StageDuration, 8f));
        Summon soul = Summon.Instance;
        Vector3 start = soul.transform.position;
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectsOfType<Bullet>().Any(b => b.gameObject.activeInHierarchy && b.BulletType == EnumBullet.A31), 5f));
        Assert.NotEqual(start, soul.transform.position);
        // Shot down (its HP to 0), it dies.
        ShootAt(soul.中心点, () => soul.HP <= 0, 5f);
        Assert.True(FrameLoop.RunUntil(() => soul == null, 1f));
        // At half HP her stage breaks off its skill and summons again (BreakData); at a quarter it ends
        // early (NextCondition), and the stage's end clears the summons (销毁敌人所有子物体).
        ShootAt(doremy.中心点, () => doremy.CurHP <= doremy.MaxHP / 2, 10f);
        Assert.True(FrameLoop.RunUntil(() => Summon.Instance != null && Summon.Instance != soul, 2f));
        Summon second = Summon.Instance;
        ShootAt(doremy.中心点, () => doremy.CurrentStageIndex == 1, 10f);
        Assert.True(FrameLoop.RunUntil(() => second == null, 1f));
        Assert.NotNull(guard);
        // Her defeat clears the player's summon (销毁主角创造物).
        Assert.True(FrameLoop.RunUntil(() => InStage(201, 1), 5f));
        ShootAt(doremy.中心点, () => doremy.Die, 10f);
        Assert.True(FrameLoop.RunUntil(() => guard == null, 6f));
        // Back in the hub after task 201 (whose level 201 shows no new-item notice), with her doll (its
        // first unlock list) in the knapsack; 哆来咪那返回 holds and its patch gives 铃仙 her line.
        Assert.True(FrameLoop.RunUntil(InHub, 25f));
        Assert.Contains(22000, Player.Data.Knapsack);
        Interact(6);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.TipFrameGo.activeSelf, 2f));
        Assert.Equal("从梦里回来了？哆来咪没为难你吧。", DynamicPanel.Instance.TipFrameText.text);
    });
}

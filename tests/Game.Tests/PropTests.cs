using System.Linq;
using UnityEngine;
using Xunit;

public class PropTests
{
    // A save at a progress of task 1 whose player has these cards in the Q and E slots (-1 empty) and
    // these props in the two prop slots.
    static void WriteSave(int progress, int q, int e, int prop0, int prop1)
    {
        PlayerData data = GameManager.Instance.InitData;
        data.CurEquipSpellCardsMain[0] = new Prop(q, 0);
        data.CurEquipSpellCardsMain[1] = new Prop(e, 0);
        data.CurEquipPropsMain[0] = new Prop(prop0, 0);
        data.CurEquipPropsMain[1] = new Prop(prop1, 0);
        GameState.WriteSave(progress);
    }

    static void ContinueToBattle(int level)
    {
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == level && Player.Instance != null && Boss.Instance != null, 30f));
    }

    [Fact]
    public void InLevel1ThePropsBuffsAndAuxItemWorkAndTheRandomCardAndTheTieredCardCastAsTheirRowsSay() => GameState.Play(() =>
    {
        GameManager.Instance.InitData.InitialLevel = 2;
        WriteSave(2, 19, 13, 19000, 19001);
        ContinueToBattle(1);
        // Prop 19000: damage ×1.5 and one more starting HP; prop 19001 makes its aux item on the
        // player's ring, hidden until the battle starts.
        Transform ring = Player.Instance.transform.Find("辅助物/Common");
        Assert.True(FrameLoop.RunUntil(() => ring.childCount == 1 && Player.Instance.CurHP == 4, 2f));
        Assert.Equal(1.5f, Player.Instance.DamageRate);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.StageDuration, 20f));
        // The battle's start records level 1 as seen (Save2's BattleStartLevels, which the skip of a
        // battle seen before reads).
        Assert.Contains(1, SaveManager.Instance.CurSave2Data.BattleStartLevels);
        // Shown at the battle's start, it shoots at the boss by itself: 1.5 a hit.
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.CurHP < Boss.Instance.MaxHP, 3f));
        Assert.Equal(0f, (Boss.Instance.MaxHP - Boss.Instance.CurHP) % 1.5f);

        // E: the random card's first cast runs its own row (buff 1, cost 1), then it turns into one of
        // the cards PlayerNormal draws from and the E slot shows that card.
        var normal = (PlayerNormal)Player.StateDic[State.Normal];
        Assert.True(FrameLoop.RunUntil(() => normal.SkillReady(1), 2f));
        GameState.Press(KeyCode.E);
        FrameLoop.Run(0.2f);
        Assert.Equal(1.5f, Player.Instance.MoveSpeedRate);
        Assert.Equal(1, Player.Instance.CurLevel);
        Assert.False(normal.First);
        Assert.Contains(normal.Row.id, normal.IDs);
        Assert.Equal(normal.Row.iconNormal + "小", SpellChange.Instance.EIcon.sprite.name);

        // Q at power level 1: card 19's second tier (cost 1): its event adds two moons from
        // SettingMgr's aux-item table at the player's moon spot, each removed about 5 s later.
        Assert.True(FrameLoop.RunUntil(() => normal.SkillReady(0), 2f));
        GameState.Press(KeyCode.Q);
        FrameLoop.Run(0.2f);
        Transform moons = Player.Instance.transform.Find("辅助物/月亮");
        Assert.Equal(2, moons.childCount);
        Assert.True(FrameLoop.RunUntil(() => moons.childCount == 0, 6f));
        // Its 5 s over, its cooldown (10 s) starts.
        Assert.True(FrameLoop.RunUntil(() => normal.FukaCdQ <= 10, 1f));
    });

    [Fact]
    public void TheFumoTakesTheFirstHitAndTheBrokenCardPropTurnsEveryCastIntoTheFailureCard() => GameState.Play(() =>
    {
        WriteSave(2, 2, 1, 19002, 19003);
        ContinueToBattle(1);
        // The battle's start makes the fumo beside the player (prop 19002: Fumo 1).
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.StageDuration, 20f));
        FumoFollow fumo = Object.FindObjectOfType<FumoFollow>();
        Assert.NotNull(fumo);
        // Prop 19003 (failure chance 1): E casts card 99 instead, its slow for 3 s and its cost.
        Assert.True(FrameLoop.RunUntil(() => Player.CurrentState.State == State.Normal, 5f));
        GameState.Press(KeyCode.E);
        FrameLoop.Run(0.2f);
        Assert.Equal(0.5f, Player.Instance.MoveSpeedRate);
        Assert.Equal(0, Player.Instance.CurLevel);
        // The boss's first hit is taken by the fumo, which is kicked away; the player keeps 3 HP.
        Assert.True(FrameLoop.RunUntil(() => Player.Instance.Fumo < 1, 15f));
        Assert.Equal(3, Player.Instance.CurHP);
        Assert.True(fumo.m_Die);
    });

    [Fact]
    public void TakingTheQCardOffAndPuttingItBackInTheLoadoutRestartsTwiceWithoutErrorAndQsCountdownShows() => GameState.Play(() =>
    {
        GameState.WriteSave(1);
        ContinueToBattle(0);
        SaveManager.Instance.CurSave1Data.TaskStateDic[1] = new Save1Data.KV(1, 1, 0);
        SaveManager.Instance.CurSave2Data.FukaJiaoXue = true;
        // In the loadout, from the prop list: to the Q slot and take its card off; then, after the
        // restart, to the E slot and right to the card list's second card (2), which Return puts in
        // the empty Q slot. Each time closing it asks to restart and Return restarts.
        foreach (KeyCode[] keys in new[] { new[] { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.JoystickButton3 },
                                           new[] { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return } })
        {
            // Level 0's stage opens with its tutorial pop-up, which holds the loadout open while it shows.
            Assert.True(FrameLoop.RunUntil(() => !BattleManager.Instance.ReStarting && Boss.Instance.StageDuration && Player.CurrentState.State == State.Normal && !DynamicPanel.Instance.ExistTC, 15f));
            GameState.Press(KeyCode.Escape);
            FrameLoop.Run(1f);
            GameState.Press(KeyCode.E);
            FrameLoop.Run(1f);
            foreach (KeyCode key in keys)
            {
                GameState.Press(key);
                FrameLoop.Run(0.2f);
            }
            GameState.Press(KeyCode.Escape);
            FrameLoop.Run(1f);
            GameState.Press(KeyCode.Return);
            Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.ReStarting, 1f));
        }
        // The second restart logs no error (until it went, the old player read its Q slot's card
        // from the -1 the first restart had left), and the new player casts card 2 from Q, whose
        // duration and then cooldown (15 s) the countdown shows as E's does.
        Assert.True(FrameLoop.RunUntil(() => !BattleManager.Instance.ReStarting && Boss.Instance.StageDuration && Player.Data.Q == 2, 15f));
        Assert.True(FrameLoop.RunUntil(() => Player.CurrentState.State == State.Normal && ((PlayerNormal)Player.StateDic[State.Normal]).SkillReady(0), 5f));
        GameState.Press(KeyCode.Q);
        FrameLoop.Run(0.5f);
        Assert.Equal("99", BattlePanel.Instance.UniqueSkillCountDown.text);
        Assert.True(FrameLoop.RunUntil(() => BattlePanel.Instance.UniqueSkillCountDown.text == "15", 5f));
    });
}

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

    [Fact]
    public void InLevel0PauseThenEOpensTheLoadoutWhereUnequippingTheQCardEmptiesTheQSlotAndAsksToRestart() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 0 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
        // The stage's tutorial pop-up (BossPerformance_0) closes on its own first; while one shows, the loadout does not close.
        Assert.True(FrameLoop.RunUntil(() => !DynamicPanel.Instance.ExistTC, 5f));
        Assert.Equal((2, 1), (Player.Data.Q, Player.Data.E));
        // A player who has cleared task 1 (the pause menu offers the loadout from then on) and seen
        // the loadout's tutorial.
        SaveManager.Instance.CurSave1Data.TaskStateDic[1] = new Save1Data.KV(1, 1, 0);
        SaveManager.Instance.CurSave2Data.FukaJiaoXue = true;
        GameState.Press(KeyCode.Escape);
        FrameLoop.Run(1f);
        GameState.Press(KeyCode.E);
        FrameLoop.Run(1f);
        Assert.True(FuKaDaoJuPanel.Instance.gameObject.activeSelf);
        Transform cards = FuKaDaoJuPanel.Instance.transform.Find("Right/SpellCard/View/Items");
        Assert.Equal(new[] { "1", "2" }, new[] { cards.GetChild(0).name, cards.GetChild(1).name });
        // From the prop page's first item: left to the prop slots, up to the card slots, left to the
        // Q slot, and the unload button (the gamepad's north button) takes its card off.
        foreach (KeyCode key in new[] { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.JoystickButton3 })
        {
            GameState.Press(key);
            FrameLoop.Run(0.2f);
        }
        Assert.Equal(-1, SaveManager.Instance.CurSave1Data.Data.CurEquipSpellCards[0].ID);
        // The E slot's card dragged off its slot, and the inventory's first card dragged over that
        // slot and off it, let go over nothing: the slot keeps its card.
        var eSlot = FuKaDaoJuPanel.Instance.m_Line1[1].GetComponent<FukaDaoJuLeftItem>();
        eSlot.OnPointerEnter(null);
        eSlot.OnBeginDrag(null);
        eSlot.OnPointerExit(null);
        eSlot.OnEndDrag(null);
        var card = cards.GetChild(0).GetComponent<FukaDaoJuKnapsackItem>();
        card.OnPointerEnter(null);
        card.OnBeginDrag(null);
        eSlot.OnPointerEnter(null);
        eSlot.OnPointerExit(null);
        card.OnEndDrag(null);
        Assert.Equal(1, SaveManager.Instance.CurSave1Data.Data.CurEquipSpellCards[1].ID);
        // Closing it while paused asks (text 100032) to restart the battle with the changed loadout.
        GameState.Press(KeyCode.Escape);
        FrameLoop.Run(1f);
        Assert.True(DynamicPanel.Instance.Comfirm.activeSelf);
    });
}

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dranelor;
using Steamworks;
using UnityEngine;
using Xunit;
using static IntermissionPanelTests;

// The hub's other objects (the store, the recall panels, the old test menu) and the achievements
// play unlocks: in the game (cfgAchievement) and on Steam.
public class IntermissionMenuTests
{
    [Fact]
    public void TheStoreAndBothRecallPanelsOpenShowTheirRowsAndCloseBackToTheFreePlayer() => InHub(null, () =>
    {
        Interact(18001);
        Assert.True(FrameLoop.RunUntil(() => StorePanel.Instance.gameObject.activeSelf && !StorePanel.Instance.ShowDuration, 1f));
        GameState.Press(KeyCode.Escape);
        Assert.True(FrameLoop.RunUntil(() => !StorePanel.Instance.gameObject.activeSelf && PlayerFree(), 2f));
        Assert.False(PausePanel.Instance.gameObject.activeSelf);

        // The recall groups: the story ones (type 0) on the first tab, six to a page.
        Interact(18005);
        var recall = RecallPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => recall.gameObject.activeSelf && !recall.ShowDuration, 1f));
        Assert.Equal(new[] { "序章", "第一关", "第二关", "幕间", "罗盘", "再走一遍" },
            recall.JuQingItemParent.GetComponentsInChildren<JuQingItem>().Select(i => i.Title.text));
        GameState.Press(KeyCode.E);
        Assert.True(recall.GuoChangItemParent.gameObject.activeSelf && !recall.JuQingItemParent.gameObject.activeSelf);
        // Back (here the right mouse button; Start too, but its close frees the player at once, so
        // that press also opens the pause menu).
        FrameLoop.Run(0.4f);
        // Return clicks the chosen cut-scene cell, as on the story tab.
        GameState.Press(KeyCode.Return);
        GameState.Press(KeyCode.Mouse1);
        Assert.True(FrameLoop.RunUntil(() => !recall.gameObject.activeSelf && PlayerFree(), 2f));

        // The list variant: a button a recall row; its close button takes a click.
        Interact(18006);
        var recall1 = RecallPanel1.Instance;
        Assert.True(FrameLoop.RunUntil(() => recall1.gameObject.activeSelf && !recall1.ShowDuration, 1f));
        Assert.Equal(new[] { 18001, 18002 }, recall1.BtnParent.GetComponentsInChildren<RecallItem>().Select(i => i.ItemID));
        Devices.MousePosition = new Vector3(110, 990, 0);
        GameState.Press(KeyCode.Mouse0);
        Assert.True(FrameLoop.RunUntil(() => !recall1.gameObject.activeSelf && PlayerFree(), 2f));
    });

    [Fact]
    public void TheOldTestMenusButtonsShowTheirTipsAndItsStoryButtonLoadsLevelOne() => InHub(null, () =>
    {
        Interact(18007);
        var menu = MuJianPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => menu.gameObject.activeSelf && !menu.ShowDuration && PlayerFree(), 2f));
        Click(menu.transform.Find("挑战关卡"));
        Assert.Equal("开发中", DynamicPanel.Instance.TipParent.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Click(menu.transform.Find("剧情关卡"));
        Assert.True(FrameLoop.RunUntil(() => !BattleManager.Instance.IsIntermission && BattleManager.Instance._currentLevelId == 1 && Player.Instance != null, 10f));
        Assert.False(menu.gameObject.activeSelf);
    });

    [Fact]
    public void JumpsInALevelUnlockTheAchievementWhoseConditionTheyMeet() => GameState.Play(() =>
    {
        // Continued at level 0, before its boss's first shots.
        GameState.WriteSave(1);
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal] && BattleManager.Instance._currentLevelId == 0, 12f));
        FrameLoop.Run(0.5f);
        for (int i = 0; i < 3; i++)
        {
            GameState.Press(KeyCode.Space);
            FrameLoop.Run(1.5f);
        }
        // Three jumps (each landed before the next) meet achievement 18001's condition: within a second it is saved and its frame
        // shows, for its 3 s.
        Assert.True(FrameLoop.RunUntil(() => SaveManager.Instance.CurSave2Data.UnlockedAchievementIDs.Contains(18001), 1.5f));
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.AchievementParent.activeSelf, 0.5f));
        Assert.True(FrameLoop.RunUntil(() => !DynamicPanel.Instance.AchievementParent.activeSelf, 3.5f));
    });

    [Fact]
    public void TheSlotsClearedTaskReachesSteamAtThePeriodicCheck() => InHub(d => SetTask(d, 1, 1), () =>
    {
        var achievements = (HashSet<string>)typeof(SteamUserStats).GetField("achievements", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // GameManager checks every 10 s: task 1's state hands Steam its achievement.
        Assert.True(FrameLoop.RunUntil(() => achievements.Contains("Level1"), 11f));
    });

    // A click on a UI button at its centre.
    static void Click(Transform button)
    {
        Devices.MousePosition = button.position;
        GameState.Press(KeyCode.Mouse0);
        FrameLoop.Step();
    }
}

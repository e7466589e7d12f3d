using System;
using System.Linq;
using Dranelor;
using UnityEngine;
using Xunit;

public class HubPanelTests
{
    [Fact]
    public void TheHubNpcsPortraitDialogueShowsItsLinesOneByOneAndItsEndFreesThePlayer() => InHub(() =>
    {
        WalkTo(7, KeyCode.RightArrow);
        GameState.Press(KeyCode.UpArrow);
        Assert.True(Player.InTheInteraction);
        foreach (string line in new[] { "你也来幕间歇脚吗？", "罗盘就在左边，想出发就去看看。", "路上小心。" })
        {
            // The line is typed out; the confirm key then goes on to the next one.
            Assert.True(FrameLoop.RunUntil(() => DialogueText() == line, 5f), DialogueText());
            Assert.True(DialoguePanel.Instance.gameObject.activeSelf);
            FrameLoop.Run(0.2f);
            GameState.Press(KeyCode.Return);
        }
        Assert.True(FrameLoop.RunUntil(() => !Player.InTheInteraction && Player.CurrentState == Player.StateDic[State.Normal], 2f));
        Assert.True(BattleManager.Instance.IsIntermission);
        Assert.Contains(1001, SaveManager.Instance.CurSave2Data.HistoryDialogueIDs);
    });

    [Fact]
    public void TheCompassListsItsTaskAndChoosingItLoadsTheTasksFirstLevel() => InHub(() =>
    {
        WalkTo(4, KeyCode.LeftArrow);
        GameState.Press(KeyCode.UpArrow);
        Assert.True(FrameLoop.RunUntil(() => CompassPanel.Instance.ReviewTaskBtn.Count == 1 && CompassPanel.Instance.TaskPage.gameObject.activeSelf, 2f));
        Assert.Equal("冰屋", CompassPanel.Instance.ReviewTaskList.GetComponentsInChildren<TransText>().Single().text);
        FrameLoop.Run(0.5f);
        // South opens the chosen task's depart page, a second South sets out.
        GameState.Press(KeyCode.Return);
        Assert.Equal("再走一遍序章。", CompassPanel.Instance.Main_Review_TeachTaskDepartPage.Find("介绍文本").GetComponent<TransText>().text);
        FrameLoop.Run(0.2f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !BattleManager.Instance.IsIntermission && Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 10f));
        Assert.Equal(300, GameManager.Instance.CurTaskId);
        Assert.Equal(-4, BattleManager.Instance._currentLevelId);
    });

    static string DialogueText() => DialogueMgr.Instance.DialogueFrame?.transform.Find("对话框/Text").GetComponent<TransMeshPro>().text;

    // A Progress 3 save continued from the menu: the hub, its objects made.
    static void InHub(Action play) => GameState.Play(() =>
    {
        GameState.WriteSave(3);
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal] && IntermissionManager.Instance._interactableObjectDict.Count
            == ConfigManager.Instance.cfgIntermission[SaveManager.Instance.CurSave1Data.CurrentIntermission].defaultInteractableObjectIdList.Count
            && IntermissionManager.Instance._interactableObjectDict.Values.All(o => o.InitFinish), 10f));
        play();
    });

    static void WalkTo(int id, KeyCode key)
    {
        float x = IntermissionManager.Instance.FindInteractableObject(id).transform.position.x;
        Devices.SetKey(key, true);
        Assert.True(FrameLoop.RunUntil(() => Math.Abs(Player.Instance.transform.position.x - x) < 0.4f, 3f));
        Devices.SetKey(key, false);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == id, 1f));
    }
}

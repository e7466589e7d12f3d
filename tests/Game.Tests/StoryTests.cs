using System.IO;
using Dranelor;
using UnityEngine;
using Xunit;

// The story forms: the hub's bubble dialogue with choices and its tutorial board, the story level
// (review task 310, level 1700: comic, steps, tutorial, radio talk, video) and the dialogue
// workbooks of the DialogueTest setting.
public class StoryTests
{
    // A save in the hub (Progress 3, intermission 1) entered by the designers' shortcut to the hub,
    // set on the first scene's GameManager before the first frame; the player free.
    static void EnterHub(bool dialogueTest = false)
    {
        GameState.WriteSave(3);
        GameManager.Instance.IntermisiionMake = true;
        GameManager.Instance.DialogueTest = dialogueTest;
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && BattleManager.Instance.IsIntermission && Player.CurrentState == Player.StateDic[State.Normal], 15f));
    }

    // Walks right to the hub object and selects it.
    static void WalkTo(int id)
    {
        var target = IntermissionManager.Instance.FindInteractableObject(id);
        Assert.True(FrameLoop.RunUntil(() => target != null && target.GetComponent<InteractableObject>().InitFinish, 2f));
        Devices.SetKey(KeyCode.RightArrow, true);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance.transform.position.x > target.transform.position.x - 0.3f, 4f));
        Devices.SetKey(KeyCode.RightArrow, false);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == id, 1f));
    }

    static string SaveFile(string name) => File.ReadAllText(Path.Combine(Application.persistentDataPath, name));

    [Fact]
    public void TheKeepersBubbleOffersTwoChoicesAndTheFirstIsSavedInTheDictionaryThatPatchesHisScript() => GameState.Play(() =>
    {
        EnterHub();
        // Before any choice the dictionary condition of his patch is false (no exception), its negation true.
        Assert.False(ToolFun.ExecuteJudgeEvents("【演出字典，包含，答应找钥匙】"));
        Assert.True(ToolFun.ExecuteJudgeEvents("【演出字典，不包含，答应找钥匙】"));
        float size = Camera.main.orthographicSize;
        WalkTo(211);
        GameState.Press(KeyCode.UpArrow);
        // The camera zooms and rises as SettingMgr says; the bubble over his head (the left or the
        // right one, by where the player stands) types its line.
        Assert.True(FrameLoop.RunUntil(() => DialogueMgr.Instance.DialogueFrame != null, 2f));
        var bubble = DialogueMgr.Instance.DialogueFrame;
        var text = bubble.transform.Find("对话框父物体/对话框/Text").GetComponent<TransMeshPro>();
        Assert.True(FrameLoop.RunUntil(() => text.text == "钥匙不见了，能帮我找找吗？", 5f));
        Assert.Equal(3.5f, Camera.main.orthographicSize, 2);
        Assert.Equal(SettingMgr.Instance.BubbleDialogueCameraY, Camera.main.transform.position.y, 2);
        Assert.Equal(IntermissionManager.Instance.FindInteractableObject(211).transform.Find("头顶"), bubble.GetComponent<FollowWorldPos>().Target);
        Assert.Equal("管理员", bubble.transform.Find("对话框父物体/对话框/名字框/名字").GetComponent<TransMeshPro>().text);

        // Return at the typed line shows the two choices, the cursor on the last; Left moves it.
        FrameLoop.Run(0.3f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => DialoguePanel.Instance.TwoParent.activeSelf, 2f));
        Assert.Equal("好啊", DialoguePanel.Instance.TwoText[0].text);
        Assert.Equal(1, DialoguePanel.Instance.CurSelectIndex);
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.LeftArrow);
        Assert.Equal(0, DialoguePanel.Instance.CurSelectIndex);
        // Return takes it: its event writes the performance dictionary and saves it, and its next line follows.
        GameState.Press(KeyCode.Return);
        Assert.True(SaveManager.Instance.CurSave4Data.Dic.ContainsKey("答应找钥匙"));
        Assert.Contains("答应找钥匙", SaveFile("Save4.xml"));
        Assert.True(ToolFun.ExecuteJudgeEvents("【演出字典，包含，答应找钥匙】"));
        Assert.True(FrameLoop.RunUntil(() => text.text == "太好了，大概掉在罗盘那边。", 5f));

        // Its end frees the player, the camera returns and the id is in the history.
        FrameLoop.Run(0.3f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !Player.InTheInteraction && Player.CurrentState == Player.StateDic[State.Normal], 3f));
        FrameLoop.Run(0.5f);
        Assert.Equal(size, Camera.main.orthographicSize, 2);
        Assert.Contains(17001, SaveManager.Instance.CurSave2Data.HistoryBubbleDialogueIDs);

        // The patch whose condition is that dictionary entry now gives him another script.
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == 211, 1f));
        GameState.Press(KeyCode.UpArrow);
        Assert.True(DynamicPanel.Instance.TipFrameGo.activeSelf);
        Assert.Equal("谢谢你愿意帮忙，钥匙就拜托了。", DynamicPanel.Instance.TipFrameText.text);
    });

    [Fact]
    public void TheHubsNoticeBoardOpensItsTutorialWhichIsSavedAndListedByThePauseMenusQ() => GameState.Play(() =>
    {
        EnterHub();
        WalkTo(212);
        GameState.Press(KeyCode.UpArrow);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.ExistTC, 2f));
        Assert.Contains("教程幕间1-", SaveManager.Instance.CurSave3Data.IntermissionTcs);
        // Return closes it (after its first half second) and its close event frees the player.
        FrameLoop.Run(0.8f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !DynamicPanel.Instance.ExistTC && Player.CurrentState == Player.StateDic[State.Normal], 3f));
        Assert.Contains("教程幕间1-", SaveFile("Save3.xml"));

        // Q on the pause menu's first page lists the hub's tutorials.
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Escape);
        Assert.True(FrameLoop.RunUntil(() => PausePanel.Instance.gameObject.activeSelf, 1f));
        FrameLoop.Run(0.8f);
        GameState.Press(KeyCode.Q);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.transform.Find("通用弹窗预制体(Clone)/Page/Image") != null, 2f));
        FrameLoop.Run(0.2f);
        Assert.Equal("教程幕间1", DynamicPanel.Instance.transform.Find("通用弹窗预制体(Clone)/Page/Image").GetComponent<TransImage>().sprite.name);
    });

    [Fact]
    public void TheStoryLevelPlaysItsComicStepsTutorialRadioTalkAndVideoThenReturnsToTheHub() => GameState.Play(() =>
    {
        // From the hub, as the compass sets out for review task 310.
        EnterHub();
        EventMgr.ExecuteEvent(EventName.GotoTargetTask, 310);
        // The level's comic: its pages by time, the caption per line, the id in the history.
        Assert.True(FrameLoop.RunUntil(() => MangaPanel.Instance != null && MangaPanel.Instance.gameObject.activeSelf, 10f));
        var caption = MangaPanel.Instance.ContentTextMesh;
        Assert.True(FrameLoop.RunUntil(() => caption.text == "冰屋外下起了雪。", 3f));
        Assert.Contains(17001, SaveManager.Instance.CurSave2Data.HistoryMangaIDs);
        Assert.True(FrameLoop.RunUntil(() => caption.text == "“来得正好。”", 4f));
        // Its end raises NextAction, which moves the waiting performance on: the walls, then step 0
        // writes the four dictionaries.
        Assert.True(FrameLoop.RunUntil(() => GameManager.Instance.CurStep == 0, 5f));
        Assert.False(MangaPanel.Instance.gameObject.activeSelf);
        Assert.True(SaveManager.Instance.CurSave1Data.Dic.ContainsKey("剧情关"));
        Assert.True(SaveManager.Instance.CurSave2Data.Dic.ContainsKey("剧情关"));
        Assert.True(SaveManager.Instance.CurSave3Data.Dic.ContainsKey("剧情关"));
        Assert.True(SaveManager.Instance.CurSave4Data.Dic.ContainsKey("剧情关"));

        // The first entry's tutorial: two pages, confirm pages on, then closes; its pages are in BattleTcs.
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.ExistTC, 2f));
        var page = DynamicPanel.Instance.transform.Find("教程弹窗_剧情关(Clone)/Page/Image").GetComponent<TransImage>();
        FrameLoop.Run(0.8f);
        Assert.Equal("教程剧情关1", page.sprite.name);
        GameState.Press(KeyCode.Return);
        FrameLoop.Run(0.2f);
        Assert.Equal("教程剧情关2", page.sprite.name);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !DynamicPanel.Instance.ExistTC, 2f));
        Assert.Contains("教程剧情关2-", SaveManager.Instance.CurSave3Data.BattleTcs);

        // Its close event marks it seen in the save and moves the performance to step 1: the radio
        // talk; 设置步骤 sets the step to 2, and the row whose condition fails gives way to the next id.
        var say = SayMgr.Instance;
        Assert.True(FrameLoop.RunUntil(() => say.Text.text == "这里是罗盘，听得到吗？", 3f));
        Assert.Contains("<Key>关卡1700教程</Key>", SaveFile("Save4.xml"));
        Assert.Equal(2, GameManager.Instance.CurStep);
        Assert.Equal("说话", say.SpineAnim.AnimationState.GetCurrent(0).Animation.Name);
        Assert.True(FrameLoop.RunUntil(() => say.Text.text == "一路顺风。", 4f));

        // The pause menu's Q opens the level's tutorials.
        GameState.Press(KeyCode.Escape);
        FrameLoop.Run(1f);
        GameState.Press(KeyCode.Q);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.transform.Find("通用弹窗预制体(Clone)") != null, 2f));
        FrameLoop.Run(0.8f);
        GameState.Press(KeyCode.RightArrow);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.transform.Find("通用弹窗预制体(Clone)") == null, 2f));
        GameState.Press(KeyCode.Escape);

        // Step 3 (step 2 skipped): the video under DynamicPanel for its clip's length, then NextAction
        // frees the player, whose walk ends the level and the task: back to the hub.
        Assert.True(FrameLoop.RunUntil(() => GameManager.Instance.Video && GameManager.Instance.VideoGo.transform.parent == DynamicPanel.Instance.transform, 6f));
        Assert.Equal(3, GameManager.Instance.CurStep);
        Assert.True(FrameLoop.RunUntil(() => !GameManager.Instance.Video, 3f));
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 1f));
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 12f));
        // The four dictionaries were saved.
        foreach (string save in new[] { "Save1.xml", "Save2.xml", "Save3.xml", "Save4.xml" })
            Assert.Contains("<Key>剧情关</Key>", SaveFile(save));
    });

    [Fact]
    public void WithDialogueTestTheHubsDialoguesComeFromTheWorkbooks() => GameState.Play(() =>
    {
        EnterHub(dialogueTest: true);
        WalkTo(211);
        GameState.Press(KeyCode.UpArrow);
        Assert.True(FrameLoop.RunUntil(() => DialogueMgr.Instance.DialogueFrame != null, 2f));
        var text = DialogueMgr.Instance.DialogueFrame.transform.Find("对话框父物体/对话框/Text").GetComponent<TransMeshPro>();
        Assert.True(FrameLoop.RunUntil(() => text.text == "钥匙不见了，能帮我找找吗？", 5f));
        Assert.Equal(new[] { 1001, 1002, 1003 }, DialogueMgr.Instance.RowCfgDialogues.ConvertAll(a => a.id));
        Assert.Equal(new[] { 17001, 17002, 17003 }, DialogueMgr.Instance.RowCfgDialogueBubbles.ConvertAll(a => a.id));
        Assert.Equal("好啊", DataMgr.DialogueBubbleDatasDic[17001].aContents[0]);
    });
}

using System.IO;
using UnityEngine;
using Xunit;

public class SkipTests
{
    [Fact]
    public void Level1SeenBeforeOffersTheSkipBeforeItsBattleThenReplaysShortAndAfterTheBattleSkipsToTheHub() => GameState.Play(() =>
    {
        // A save at level 1 (Progress 2) whose player has seen its battle (Save2's BattleStartLevels)
        // and cleared task 1.
        GameState.WriteSave(2);
        SerializeTool.Class2Xml(typeof(Save2), new Save2 { CurIndex = 0, Save2Datas = { new Save2Data { Index = 0, BattleStartLevels = { 1 } } } },
            Path.Combine(Application.persistentDataPath, "Save2.xml"));
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 1 && Player.Instance != null && Player.CurrentState.State == State.Normal, 30f));
        SaveManager.Instance.CurSave1Data.TaskStateDic[1] = new Save1Data.KV(1, 1, 0);
        // Before the battle (level 1's performance frees the player for 3 s first) Tab asks 100020;
        // Return reloads the level with its short performance (performanceId1: the battle at once).
        Player before = Player.Instance;
        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        Assert.Equal(100020, DynamicPanel.Instance.ComfirmTip.transId);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.Instance != before, 10f));
        float loaded = Time.time;
        Assert.True(BattleManager.Instance.AreadySkip);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance != null && Boss.Instance.StageDuration, 5f));
        Assert.InRange(Time.time - loaded, 1.5f, 3f);
        // The player shoots the boss down; its performance goes on to its after-battle part, where Tab
        // asks 100029 and Return ends the performance: task 1 ends at the hub.
        Devices.MousePosition = Camera.main.WorldToScreenPoint(Boss.Instance.中心点.position);
        Devices.SetMouseButton(0, true);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.Die, 15f));
        Devices.SetMouseButton(0, false);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.BattleAfter && Player.CurrentState.State == State.Normal, 10f));
        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        Assert.Equal(100029, DynamicPanel.Instance.ComfirmTip.transId);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 15f));
    });
}

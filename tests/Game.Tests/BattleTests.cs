using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void FromANewGameShootingLevel0sBossEndsTheLevelAndTheLastLevelOfTask1LeadsToTheHub()
    {
        FrameLoop.Reset();
        GameState.Forget();
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Play(); }
        finally
        {
            Console.SetOut(console);
            FrameLoop.Reset();
            GameState.Forget();
        }
        Assert.DoesNotContain("[Exception]", log.ToString());
    }

    static void Play()
    {
        _ = TimeManager.Instance;
        Application.dataPath = Path.Combine(GameState.RepoRoot(), "Assets");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "BattleTests-" + Guid.NewGuid());
        FirstScene.Create();
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance != null && MainMenuPanel.Instance.gameObject.activeSelf, 20f));
        FrameLoop.Run(1f);
        Press(KeyCode.Space);
        FrameLoop.Run(0.5f);
        Press(KeyCode.Return);
        // The prologue's free walk ends; level 0 spawns its boss, and the battle's start opens its stage.
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 0 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
        // The player aims at the boss with the mouse and holds the shoot button: its HP falls to 0.
        Devices.MousePosition = Camera.main.WorldToScreenPoint(Boss.Instance.中心点.position);
        Devices.SetMouseButton(0, true);
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.CurHP < Boss.Instance.MaxHP, 1f));
        Assert.True(FrameLoop.RunUntil(() => Boss.Instance.Die, 10f));
        Devices.SetMouseButton(0, false);
        // The defeat banner's end ends the level's performance; level 0 is task 1's last, so the hub follows.
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 20f));
        // Task 1 is recorded as cleared without a hit (state 2).
        Assert.Equal(2, SaveManager.Instance.CurSave1Data.TaskStateDic[1].State);
    }

    static void Press(KeyCode key)
    {
        Devices.SetKey(key, true);
        FrameLoop.Step();
        Devices.SetKey(key, false);
    }
}

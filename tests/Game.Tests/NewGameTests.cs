using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameFromTheMenuReachesThePrologueWhereThePlayerStandsOnItsFloorAndWalksRight()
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
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "NewGameTests-" + Guid.NewGuid());
        FirstScene.Create();
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance != null && MainMenuPanel.Instance.gameObject.activeSelf, 20f));
        FrameLoop.Run(1f);
        Press(KeyCode.Space);
        FrameLoop.Run(0.5f);
        // With no save the first button is New Game: task 1 starts at its first level, the prologue.
        Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 10f));
        Assert.Equal(-4, BattleManager.Instance._currentLevelId);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Save1.xml")));
        FrameLoop.Run(0.5f);
        Vector3 standing = Player.Instance.transform.position;
        Devices.SetKey(KeyCode.RightArrow, true);
        FrameLoop.Run(0.5f);
        Devices.SetKey(KeyCode.RightArrow, false);
        Assert.True(Player.Instance.transform.position.x > standing.x + 1);
        Assert.Equal(standing.y, Player.Instance.transform.position.y, 2);
    }

    static void Press(KeyCode key)
    {
        Devices.SetKey(key, true);
        FrameLoop.Step();
        Devices.SetKey(key, false);
    }
}

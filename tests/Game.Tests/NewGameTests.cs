using System.IO;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameFromTheMenuReachesThePrologueWhereThePlayerStandsOnItsFloorAndWalksRight() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        // With no save the first button is New Game: task 1 starts at its first level, the prologue.
        GameState.Press(KeyCode.Return);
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
    });
}

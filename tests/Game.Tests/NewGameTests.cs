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
        // LeftShift on the ground dashes the way the player faces (right, after the walk).
        FrameLoop.Run(0.5f);
        Vector3 walked = Player.Instance.transform.position;
        GameState.Press(KeyCode.LeftShift);
        FrameLoop.Run(0.5f);
        Assert.True(Player.Instance.transform.position.x > walked.x + 2);
        // In the air it flies: held with up, the player rises, and lands again once let go.
        GameState.Press(KeyCode.Space);
        FrameLoop.Run(0.1f);
        Vector3 jumped = Player.Instance.transform.position;
        Devices.SetKey(KeyCode.LeftShift, true);
        Devices.SetKey(KeyCode.UpArrow, true);
        FrameLoop.Run(0.5f);
        Assert.Same(Player.StateDic[State.Fly], Player.CurrentState);
        Assert.True(Player.Instance.transform.position.y > jumped.y + 2);
        Devices.SetKey(KeyCode.LeftShift, false);
        Devices.SetKey(KeyCode.UpArrow, false);
        Assert.True(FrameLoop.RunUntil(() => Player.IsGround && Player.CurrentState == Player.StateDic[State.Normal], 3f));
    });
}

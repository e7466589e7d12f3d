using System;
using System.IO;
using Dranelor;
using UnityEngine;
using Xunit;

public class HubTests
{
    [Fact]
    public void ContinuingASaveAtProgress3ReachesTheHubWhereTheInteractKeyByItsNpcRunsTheNpcsScript()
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
        string saves = Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "HubTests-" + Guid.NewGuid());
        FirstScene.Create();
        GameState.WriteProgress3Save(saves);
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance != null && MainMenuPanel.Instance.gameObject.activeSelf, 20f));
        FrameLoop.Run(1f);
        Press(KeyCode.Space);
        FrameLoop.Run(0.5f);
        // With a save the first button is Continue.
        Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 10f));
        Assert.True(BattleManager.Instance.IsIntermission);
        var npc = IntermissionManager.Instance.FindInteractableObject(6);
        Assert.True(FrameLoop.RunUntil(() => npc.GetComponent<InteractableObject>().InitFinish, 1f));

        // The player walks right to the NPC, which is selected; the interact key runs its script.
        Devices.SetKey(KeyCode.RightArrow, true);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance.transform.position.x > npc.transform.position.x - 0.5f, 1f));
        Devices.SetKey(KeyCode.RightArrow, false);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == 6, 1f));
        Press(KeyCode.UpArrow);
        Assert.True(Player.InTheInteraction);
        Assert.True(DynamicPanel.Instance.TipFrameGo.activeSelf);
        Assert.Equal("欢迎回来。", DynamicPanel.Instance.TipFrameText.text);
        // Any key closes the tip frame once it has grown, and its end frees the player.
        FrameLoop.Run(0.5f);
        Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !Player.InTheInteraction && Player.CurrentState == Player.StateDic[State.Normal], 1f));
    }

    static void Press(KeyCode key)
    {
        Devices.SetKey(key, true);
        FrameLoop.Step();
        Devices.SetKey(key, false);
    }
}

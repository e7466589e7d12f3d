using Dranelor;
using UnityEngine;
using Xunit;

public class HubTests
{
    [Fact]
    public void ContinuingASaveAtProgress3ReachesTheHubWhereTheInteractKeyByItsNpcRunsTheNpcsScript() => GameState.Play(() =>
    {
        GameState.WriteSave(3);
        GameState.OpenMenu();
        // With a save the first button is Continue.
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 10f));
        Assert.True(BattleManager.Instance.IsIntermission);
        var npc = IntermissionManager.Instance.FindInteractableObject(6);
        Assert.True(FrameLoop.RunUntil(() => npc.GetComponent<InteractableObject>().InitFinish, 1f));

        // The player walks right to the NPC, which is selected; the interact key runs its script.
        Devices.SetKey(KeyCode.RightArrow, true);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance.transform.position.x > npc.transform.position.x - 0.5f, 1f));
        Devices.SetKey(KeyCode.RightArrow, false);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == 6, 1f));
        GameState.Press(KeyCode.UpArrow);
        Assert.True(Player.InTheInteraction);
        Assert.True(DynamicPanel.Instance.TipFrameGo.activeSelf);
        Assert.Equal("欢迎回来。", DynamicPanel.Instance.TipFrameText.text);
        // Any key closes the tip frame once it has grown, and its end frees the player.
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !Player.InTheInteraction && Player.CurrentState == Player.StateDic[State.Normal], 1f));
    });
}

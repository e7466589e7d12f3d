using UnityEngine;
using Xunit;

// The pause menu in level 0, reached by Continue on a save at Progress 1: each Escape or Return is
// one press, which the pause menu or its question takes, or the player when nothing else holds it.
public class PauseTests
{
    static void EnterLevel0()
    {
        GameState.WriteSave(1);
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 0 && Boss.Instance != null && Boss.Instance.StageDuration, 30f));
    }

    static void PressAndWait(KeyCode key)
    {
        GameState.Press(key);
        FrameLoop.Run(1f);
    }

    [Fact]
    public void EscapeOpensThePauseMenuAndTheNextEscapeClosesIt() => GameState.Play(() =>
    {
        EnterLevel0();
        PressAndWait(KeyCode.Escape);
        Assert.True(PausePanel.Instance.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        PressAndWait(KeyCode.Escape);
        Assert.False(PausePanel.Instance.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    });

    [Fact]
    public void ContinueClosesThePauseMenuAndShowsTheBattleHudAgain() => GameState.Play(() =>
    {
        EnterLevel0();
        Assert.True(BattlePanel.Instance.gameObject.activeSelf);
        PressAndWait(KeyCode.Escape);
        Assert.False(BattlePanel.Instance.gameObject.activeSelf);
        PressAndWait(KeyCode.Return);
        Assert.False(PausePanel.Instance.gameObject.activeSelf);
        Assert.True(BattlePanel.Instance.gameObject.activeSelf);
    });

    [Fact]
    public void EscapeAtTheBackQuestionReturnsToThePauseMenuWhichTheNextEscapeCloses() => GameState.Play(() =>
    {
        EnterLevel0();
        PressAndWait(KeyCode.Escape);
        // Up from Continue wraps round to Back; Return asks whether to go back.
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return);
        Assert.True(DynamicPanel.Instance.Comfirm.activeSelf);
        PressAndWait(KeyCode.Escape);
        Assert.False(DynamicPanel.Instance.Comfirm.activeSelf);
        Assert.True(PausePanel.Instance.gameObject.activeSelf);
        PressAndWait(KeyCode.Escape);
        Assert.False(PausePanel.Instance.gameObject.activeSelf);
        Assert.Equal(0, BattleManager.Instance._currentLevelId);

        // Yes goes back to the main menu, whose "press any key" and buttons answer again.
        PressAndWait(KeyCode.Escape);
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return);
        PressAndWait(KeyCode.Return);
        GameState.OpenMenu();
        Assert.Equal(1, MainMenuPanel.Instance.m_Step);
        PressAndWait(KeyCode.DownArrow);
        Assert.Equal(1, MainMenuPanel.Instance.m_CurIndex_Y);
    });
}

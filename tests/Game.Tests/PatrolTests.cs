using System.Linq;
using UnityEngine;
using Xunit;

public class PatrolTests
{
    [Fact]
    public void InLevel1900PatrolsWalkFireDieToThePlayersShotsForExperienceAndTheRestVanishAtTheEnd() => GameState.Play(() =>
    {
        // Challenge task 100's level 1900, through the start's BossMake shortcut from a save.
        GameState.WriteSave(3);
        GameManager.Instance.BossMake = true;
        GameManager.Instance.TaskID = 100;
        // After the belt's part the performance makes two patrols on the left, 3 s apart; the first
        // walks right (PatrolMoveAI).
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance._currentLevelId == 1900 && Object.FindObjectOfType<Patrol>() != null, 20f));
        Patrol first = Object.FindObjectOfType<Patrol>();
        float x = first.transform.position.x;
        FrameLoop.Run(0.5f);
        Assert.InRange(first.transform.position.x - x, 0.6f, 0.9f);
        // The player aims at it and shoots: it takes 2 hits, dies with its effect and gives its 12 exp.
        float exp = Player.Instance.CurExp;
        int level = Player.Instance.CurLevel;
        Devices.SetMouseButton(0, true);
        Assert.True(FrameLoop.RunUntil(() =>
        {
            if (first != null) Devices.MousePosition = Camera.main.WorldToScreenPoint(first.transform.position);
            return first == null;
        }, 3f));
        Devices.SetMouseButton(0, false);
        Assert.NotNull(GameObject.Find("巡逻小怪消失(Clone)"));
        Assert.True(Player.Instance.CurLevel > level || Player.Instance.CurExp >= exp + 12);
        // The performance's end (分身小怪延迟消失) makes the second one play its vanishing and go.
        Patrol second = null;
        Assert.True(FrameLoop.RunUntil(() => (second = Object.FindObjectOfType<Patrol>()) != null, 3f));
        // It fires at the player (its emitter, 2 s after it is made).
        Assert.True(FrameLoop.RunUntil(() => Object.FindObjectsOfType<Bullet>().Any(b => b.isFromEnemy), 5f));
        Animator animator = second.GetComponent<Animator>();
        Assert.True(FrameLoop.RunUntil(() => animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "延迟消失", 12f));
        Assert.True(FrameLoop.RunUntil(() => second == null, 1.5f));
    });
}

/*
 * Coroutine boss moves that carry the boss to the point from GetTargetPoint, either as a two-phase
 * jump arc or as a takeoff followed by NormalMove. Both return at once when the target is within
 * 0.6 units, and otherwise turn the boss to face it, reset the Spine rotation, play an animation
 * and clear Boss.Instance.Move once the movement ends. FlyEmitter starts firing at takeoff and is
 * stopped in Exit before the base exit runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MarisaSkill : NewBossSkillBase
{
    /// <summary>
    /// Started by MarisaFly and stopped by Exit; a null or empty list skips both.
    /// </summary>
    [Header("起飞时发射的发射器")]
    public List<Emitter> FlyEmitter;
    
    public override IEnumerator MarisaFall(PointData pointData, int pointIndex)
    {
        Vector2 tarPoint = GetTargetPoint(pointData);
        // Targets closer than 0.6 units count as already reached, so Move is cleared and no
        // animation or tween runs.
        if (Vector2.Distance(tarPoint, Boss.Instance.Trans.position) < 0.6f)
        {
            Boss.Instance.Move = false;
            yield break;
        }
        // Yaw 180 when the target lies to the right, 0 otherwise, which mirrors the boss toward
        // the target.
        Boss.Instance.Trans.eulerAngles = new Vector3(0, tarPoint.x - transform.position.x > 0 ? 180 : 0, 0);
        Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
        Boss.Instance.Spine.SetAnimForce(MarisaConfig.Instance.FallAnimName);
        // Flight time is distance over JumpSpeed, then clamped to JumpTimeRange; e.g. distance 10
        // and speed 5 give 2 s, raised or lowered to the range bounds.
        float jumpTime = Vector2.Distance(tarPoint, (Vector2)transform.position) / MarisaConfig.Instance.JumpSpeed;
        jumpTime = Mathf.Clamp(jumpTime, MarisaConfig.Instance.JumpTimeRange.x, MarisaConfig.Instance.JumpTimeRange.y);
        yield return new WaitForSeconds(MarisaConfig.Instance.JumpDelay);
        // The X tween covers the whole jumpTime, while Y is split into a rise and a fall that
        // together take the same time.
        MoveTween1 = Boss.Instance.Trans.DOMoveX(tarPoint.x, jumpTime).SetEase(MarisaConfig.Instance.JumpEaseX);
        float upY = Boss.Instance.Trans.position.y + MarisaConfig.Instance.JumpUpDistance;
        // The rise takes MaxYTimePoint of jumpTime; with jumpTime 2 and MaxYTimePoint 0.4 the boss
        // climbs for 0.8 s and the chained fall below takes 1.2 s.
        MoveTween2 = Boss.Instance.Trans.DOMoveY(upY, jumpTime * MarisaConfig.Instance.MaxYTimePoint).SetEase(MarisaConfig.Instance.JumpUpEaseY);
        MoveTween2.onComplete += () =>
        {
            MoveTween2 = Boss.Instance.Trans.DOMoveY( tarPoint.y, jumpTime * (1 - MarisaConfig.Instance.MaxYTimePoint)).SetEase(MarisaConfig.Instance.JumpDownEaseY);
            MoveTween2.onComplete += () =>
            {
                Boss.Instance.Spine.SetAnimForce(MarisaConfig.Instance.FallGroundAnimName);
            };
        };
        // Waiting the full jumpTime matches the end of the X tween and the chained Y tweens, so
        // Move is cleared on landing.
        yield return new WaitForSeconds(jumpTime);
        Boss.Instance.Move = false;
    }
    

    public override IEnumerator MarisaFly(PointData pointData, int pointIndex)
    {
        Vector2 tarPoint = GetTargetPoint(pointData);
        if (Vector2.Distance(tarPoint, Boss.Instance.Trans.position) < 0.6f)
        {
            Boss.Instance.Move = false;
            yield break;
        }
        Boss.Instance.Trans.eulerAngles = new Vector3(0, tarPoint.x - transform.position.x > 0 ? 180 : 0, 0);
        Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
        if (FlyEmitter != null && FlyEmitter.Count > 0)
        {
            FlyEmitter.ForEach(a => a.StartShoot(0,0));
        }
        Boss.Instance.Spine.SetAnimForce(MarisaConfig.Instance.StartFlyAnimName);

        yield return new WaitForSeconds(MarisaConfig.Instance.StartMoveDelay);
        // This rise tween is not kept in MoveTween1 or MoveTween2.
        Boss.Instance.Trans.DOMoveY(Boss.Instance.Trans.position.y + MarisaConfig.Instance.MoveUpDistance, MarisaConfig.Instance.MoveUpTotalTime).SetEase(Ease.Linear);
        // JumpDelay-style offset: StartMoveDelay was already waited, so with FlyTotalTime 2 and
        // StartMoveDelay 0.5 this waits 1.5 s more.
        yield return new WaitForSeconds(MarisaConfig.Instance.FlyTotalTime - MarisaConfig.Instance.StartMoveDelay);
        // Move is cleared only after NormalMove's coroutine has finished.
        yield return StartCoroutine(NormalMove(pointData, pointIndex));
        Boss.Instance.Move = false;
    }

    public override IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        if (FlyEmitter != null && FlyEmitter.Count > 0)
        {
            FlyEmitter.ForEach(a => a.StopShoot());
        }
        // Exit has no yield, so it runs as soon as it is called: the emitters stop right away and
        // the base enumerator is handed back to the caller.
        return base.Exit(stopAllCoroutines, stageEnd);
    }
}

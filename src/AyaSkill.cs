/*
 * Runs a boss skill as a coroutine that walks the AI points in order, moving or flashing the boss
 * to each point's resolved position between its enter and exit events. Movement flags live on the
 * Boss singleton and are cleared at each point, with Move set only while a tween runs. Flash
 * teleports the boss between two animation phases while it is invulnerable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class AyaSkill : BossSkillBase
{
    protected override IEnumerator OnEnter()
    {
        Debug.Log($"进入{Boss.Instance.name}技能{name}");
        ResetData();
        int pointIndex = 0;
        foreach (var pointData in AI)
        {
            Boss.Instance.Move = false;
            Boss.Instance.AutoAdjustDirInStayTime = false;
            Boss.Instance.AutoAdjustDirInPoint = false;
            if (pointData.StopLast)
            {
                // The index wraps, so the first point refers to the last one: with four points,
                // point 0 stops the emitters of point 3.
                AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters.ForEach(a => a.StopShoot());
                AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters1.ForEach(a => a.StopShoot());
            }

            ToolFun.ExecuteEvents(pointData.EnterEvent, TaskAs);

            float moveTime = 0;
            // With WorldPos, ViewPos and Offset all zero the boss stays put and moveTime stays 0.
            if (pointData.ViewPos != Vector2.zero || pointData.WorldPos != Vector2.zero || pointData.Offset != Vector2.zero)
            {
                if (pointData.MoveMode == MoveMode.Flash)
                {
                    yield return StartCoroutine(Flash(pointData));
                }
                else
                {
                    // WorldPos wins over ViewPos, and a WorldPos component equal to 9999 is
                    // replaced by the boss's current coordinate on that axis, so (9999, 3) changes
                    // only y, to 3.
                    Vector2 point = pointData.WorldPos != Vector2.zero
                        ? new Vector2(pointData.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : pointData.WorldPos.x,
                            pointData.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : pointData.WorldPos.y)
                        : (pointData.ViewPos != Vector2.zero ? ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero);
                    if (pointData.OnlyX)
                    {
                        point = new Vector2(point.x, Boss.Instance.transform.position.y);
                    }
                    else if (pointData.OnlyY)
                    {
                        point = new Vector2(Boss.Instance.transform.position.x, point.y);
                    }

                    // Offset replaces the point entirely, relative to this skill's own transform
                    // rather than the boss, discarding any OnlyX or OnlyY adjustment.
                    if (pointData.Offset != Vector2.zero)
                    {
                        point = (Vector2) transform.position + pointData.Offset;
                    }

                    // Targets within 0.6 units are not travelled to, leaving moveTime at 0.
                    if (Vector2.Distance(point, Boss.Instance.transform.position) > 0.6f)
                    {
                        Boss.Instance.Move = true;
                        // An explicit MoveTime wins; otherwise 6 units at speed 3 gives 2 seconds,
                        // so MoveSpeed must be nonzero when MoveTime is 0.
                        moveTime = pointData.MoveTime != 0 ? pointData.MoveTime : Vector2.Distance(point, Boss.Instance.Trans.position) / pointData.MoveSpeed;
                        // Y rotation is 180 when the target lies right of this skill's transform,
                        // and the Spine's local rotation is reset so only the root flip applies.
                        Boss.Instance.Trans.eulerAngles = new Vector3(0, point.x - transform.position.x > 0 ? 180 : 0, 0);
                        Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
                       
                        MoveTween1 = Boss.Instance.Trans.DOMove(point, moveTime).SetUpdate(UpdateType.Fixed);
                         MoveTween1.SetEase(pointData.Curve == Ease.Unset ? Ease.Linear : pointData.Curve);
                         
                        // The move loop is forced on the first point, and later only when
                        // FullAttackAnim is false and FollowAxis is zero.
                        if (pointIndex == 0 || (FullAttackAnim == false && FollowAxis == Vector2.zero))
                        {
                            Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetMove(), true);
                        }

                        yield return new WaitForSeconds(moveTime);

                        Boss.Instance.Move = false;
                    }
                }
            }

            // moveTime is 0 here after a flash or when no move happened.
            yield return StartCoroutine(PointOhterLogic(pointData, pointIndex, moveTime));
            ToolFun.ExecuteEvents(pointData.ExitEvent, TaskBs);
            pointIndex++;
        }

        if (AutoNext)
        {
            // SkillTime 5 with AutoNextDelay 2 waits 2 seconds.
            Boss.Instance.SkillTime = Mathf.Min(AutoNextDelay, Boss.Instance.SkillTime);
            yield return new WaitForSeconds(Boss.Instance.SkillTime);
        }
    }

    public IEnumerator Flash(PointData pointData)
    {
        // Same position rules as the moving branch.
        if (pointData.WorldPos == Vector2.zero && pointData.ViewPos == Vector2.zero && pointData.Offset == Vector2.zero)
        {
            // Returning early leaves the boss in place and skips both flash animations.
            yield break;
        }

        Vector2 point = pointData.WorldPos != Vector2.zero
            ? new Vector2(pointData.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : pointData.WorldPos.x,
                pointData.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : pointData.WorldPos.y)
            : (pointData.ViewPos != Vector2.zero ? ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero);
        if (pointData.OnlyX)
        {
            point = new Vector2(point.x, Boss.Instance.transform.position.y);
        }
        else if (pointData.OnlyY)
        {
            point = new Vector2(Boss.Instance.transform.position.x, point.y);
        }
        if (pointData.Offset != Vector2.zero)
        {
            point = (Vector2)transform.position + pointData.Offset;
        }

        yield return StartCoroutine(Flash(point));
    }

    public IEnumerator Flash(Vector2 point)
    {
        // Both flags hold across the two animation phases and are restored only at the end.
        Boss.Instance.Inv = true;
        Boss.Instance.CanContinue = false;
        Boss.Instance.Spine.SetAnimForce(AyaConfig.Instance.FlashAnimName, false);
        GameObject go = Instantiate(AyaConfig.Instance.FlashEffect1);
        go.transform.parent = null;
        // Each effect is placed at its prefab's own position, not at the boss, and destroyed after
        // 5 seconds.
        go.transform.position = AyaConfig.Instance.FlashEffect1.transform.position;
        go.SetActive(true);
        UnityEngine.Object.Destroy(go, 5f);
        yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
        // The teleport happens between the two flash animations.
        Boss.Instance.transform.position = point;
        Boss.Instance.Spine.SetAnimForce(AyaConfig.Instance.FlashAnimName1, false);
        GameObject go1 = GameObject.Instantiate(AyaConfig.Instance.FlashEffect2);
        go1.transform.parent = null;
        go1.transform.position = AyaConfig.Instance.FlashEffect2.transform.position;
        go1.SetActive(true);
        UnityEngine.Object.Destroy(go1, 5f);
        yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
        Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(), true);
        Boss.Instance.CanContinue = true;
        Boss.Instance.Inv = false;
    }

    public override IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        Debug.Log($"退出{Boss.Instance.name}技能{name}");
        yield return base.Exit(stopAllCoroutines, stageEnd);
        // Performance coroutines are stopped only after the base exit finishes.
        Boss.Instance.Performance.StopAllCoroutines();
    }
}

/*
 * Runs one summon skill as a coroutine that walks the AI list of point data in order. At each
 * point it can stop the previous point's emitters, fires the enter events, moves the summon by
 * tween or by a flash teleport, runs PointOhterLogic, and then fires the exit events. The Summon's
 * Move and direction flags are changed along the way, which steers the facing logic in its
 * FixedUpdate. Flash makes the summon invincible and blocks continuation while it plays two
 * animation phases with effects.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SummonAyaSkill : SummonSkillBase
{
    protected override IEnumerator OnEnter()
    {
        Debug.Log("进入" + Summon.name + "技能" + name);
        ResetData();
        m_Duration = true;
        // The stage index is taken from the main boss, not from the summon.
        Stage = Boss.Instance.CurrentStageIndex;
        #region 移动
        int pointIndex = 0;
        foreach (var pointData in AI)
        {
            Summon.Move = false;
            Summon.AutoAdjustDirInStayTime = false;
            Summon.AutoAdjustDirInPoint = false;
            if (pointData.StopLast)
            {
                // The index wraps, so for the first point of a four-point list (0 - 1 + 4) % 4 = 3
                // stops the emitters of the last point.
                AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters.ForEach(a => a.StopShoot());
                AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters1.ForEach(a => a.StopShoot());
            }
            ToolFun.ExecuteEvents(pointData.EnterEvent, TaskAs);
            float moveTime = 0;
            if (pointData.ViewPos != Vector2.zero || pointData.WorldPos != Vector2.zero || pointData.Offset != Vector2.zero)
            {
                if (pointData.MoveMode == MoveMode.Flash)
                {
                    print(5555555555L);
                    yield return StartCoroutine(Flash(pointData));
                }
                else
                {
                    print(777777777);
                    // WorldPos wins over ViewPos, and a component of 9999 keeps the summon's
                    // current coordinate on that axis; ViewPos goes through ToolFun.屏幕坐标转世界坐标.
                    Vector2 pos = pointData.WorldPos != Vector2.zero
                        ? new Vector2(pointData.WorldPos.x == 9999 ? Summon.transform.position.x : pointData.WorldPos.x,
                            pointData.WorldPos.y == 9999 ? Summon.transform.position.y : pointData.WorldPos.y)
                        : pointData.ViewPos != Vector2.zero ? ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero;
                    if (pointData.OnlyX)
                    {
                        pos = new Vector2(pos.x, Summon.transform.position.y);
                    }
                    else if (pointData.OnlyY)
                    {
                        pos = new Vector2(Summon.transform.position.x, pos.y);
                    }
                    if (pointData.Offset != Vector2.zero)
                    {
                        // A nonzero Offset overrides every earlier choice and is measured from
                        // this skill component's own transform, not from the summon.
                        pos = (Vector2)transform.position + pointData.Offset;
                    }
                    // Targets within 0.6 units are not moved to at all, and moveTime then stays 0
                    // for PointOhterLogic.
                    if (Vector2.Distance(pos, Summon.transform.position) > 0.6f)
                    {
                        Summon.Move = true;
                        // An explicit MoveTime wins; otherwise the time comes from the speed, so a
                        // distance of 6 at MoveSpeed 3 gives 2 seconds.
                        moveTime = pointData.MoveTime != 0 ? pointData.MoveTime : Vector2.Distance(pos, Summon.transform.position) / pointData.MoveSpeed;
                        Summon.transform.eulerAngles = new Vector3(0, pos.x - transform.position.x > 0 ? 180 : 0, 0);
                        Summon.Spine.transform.localEulerAngles = Vector3.zero;
                        // The tween runs on the fixed update so it stays in step with the summon's
                        // FixedUpdate clamping and facing logic.
                        MoveTween1 = Summon.transform.DOMove(pos, moveTime).SetUpdate(UpdateType.Fixed);
                        MoveTween1.SetEase(pointData.Curve == Ease.Unset ? Ease.Linear : pointData.Curve);
                        // The move animation is forced only on the first point, or on every point
                        // when FullAttackAnim is off.
                        if (pointIndex == 0 || !FullAttackAnim)
                        {
                            Summon.Spine.SetAnimForce(Summon.Spine.GetMove());
                        }
                        yield return new WaitForSeconds(moveTime);
                        Summon.Move = false;
                    }
                }
            }
            yield return StartCoroutine(PointOhterLogic(pointData, pointIndex, moveTime));
            ToolFun.ExecuteEvents(pointData.ExitEvent, TaskBs);
            pointIndex++;
        }
        if (AutoNext)
        {
            // The wait before the skill ends is capped at AutoNextDelay, and the capped value is
            // written back to Summon.SkillTime.
            Summon.SkillTime = Mathf.Min(AutoNextDelay, Summon.SkillTime);
            yield return new WaitForSeconds(Summon.SkillTime);
        }
        #endregion
    }

    public IEnumerator Flash(PointData pointData)
    {
        // Returns at once when no target is set, the same condition that OnEnter checks before
        // choosing to move.
        if (pointData.WorldPos == Vector2.zero && pointData.ViewPos == Vector2.zero && pointData.Offset == Vector2.zero)
        {
            yield break;
        }
        Vector2 pos = pointData.WorldPos != Vector2.zero
            ? new Vector2(pointData.WorldPos.x == 9999 ? Summon.transform.position.x : pointData.WorldPos.x,
                pointData.WorldPos.y == 9999 ? Summon.transform.position.y : pointData.WorldPos.y)
            : pointData.ViewPos != Vector2.zero ? ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero;
        if (pointData.OnlyX)
        {
            pos = new Vector2(pos.x, Summon.transform.position.y);
        }
        else if (pointData.OnlyY)
        {
            pos = new Vector2(Summon.transform.position.x, pos.y);
        }
        if (pointData.Offset != Vector2.zero)
        {
            pos = (Vector2)transform.position + pointData.Offset;
        }
        yield return StartCoroutine(Flash(pos));
    }

    public IEnumerator Flash(Vector2 point)
    {
        // The summon is invincible and CanContinue is false for the whole flash; both are restored
        // only at the end.
        Summon.Inv = true;
        Summon.CanContinue = false;
        Summon.Spine.SetAnimForce(AyaConfig.Instance.FlashAnimName, false);
        // Needs Performance to be a SummonPerformance_Aya; each effect is a copy of the template,
        // detached from parents, placed at the template's position and destroyed after 5 seconds.
        GameObject effect1 = Instantiate(((Summon.Performance as SummonPerformance_Aya).FlashEffect1));
        effect1.transform.parent = null;
        effect1.transform.position = (Summon.Performance as SummonPerformance_Aya).FlashEffect1.transform.position;
        effect1.SetActive(true);
        Destroy(effect1, 5);
        // Each wait lasts as long as the animation just forced on the Spine, so the teleport
        // happens after the first phase ends.
        yield return new WaitForSeconds(Summon.Spine.GetDuration());
        Summon.transform.position = point;
        Summon.Spine.SetAnimForce(AyaConfig.Instance.FlashAnimName1, false);
        GameObject effect2 = Instantiate(((Summon.Performance as SummonPerformance_Aya).FlashEffect2));
        effect2.transform.parent = null;
        effect2.transform.position = (Summon.Performance as SummonPerformance_Aya).FlashEffect2.transform.position;
        effect2.SetActive(true);
        Destroy(effect2, 5);
        yield return new WaitForSeconds(Summon.Spine.GetDuration());
        Summon.Spine.SetAnimForce(Summon.Spine.GetBreath());
        Summon.CanContinue = true;
        Summon.Inv = false;
    }

    public override IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        Debug.Log("退出" + Summon.name + "技能" + name);
        yield return base.Exit(stopAllCoroutines, stageEnd);
        // The base exit runs first; afterwards any coroutines still running on the performance
        // component are stopped as well.
        Summon.Performance.StopAllCoroutines();
    }
}

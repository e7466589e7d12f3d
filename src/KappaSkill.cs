/*
 * Runs one Kappa boss skill as coroutines. OnEnter clears the pounce flag and resets data. Unless
 * DontFly is set, it jumps the boss to the first AI point when the boss's grounded state does not
 * match Fly. It then walks each AI point in order, clearing timer tasks, optionally stopping the
 * previous point's emitters, firing enter and exit events, and running Move followed by
 * PointOhterLogic. Exit adds to CurSpecialSkillCD and ends any bounce, either in place or by
 * landing with a pounce animation and dust. It then stops the performance's BoundCo and runs the
 * base Exit.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class KappaSkill:BossSkillBase
{
    [FieldName("特殊技能，特殊技能不增加CD")]
    public bool SpecialSkill;

    [FieldName("空中技能")] public bool Fly;

    [FieldName("不起飞")] public bool DontFly;
    protected override IEnumerator OnEnter()
    {
        ToolFun.ExecuteEvents("【不对玩家造成伤害状态，0】",null);
        KappaConfig.Instance.PuDao = false;
        Debug.Log("进入"+Boss.Instance.name+"技能"+name);
        m_Duration = true;
        Stage = Boss.Instance.CurrentStageIndex;
        ResetData();
        var pf = Boss.Instance.Performance as BossPerformance_Cappa;
        if (!DontFly)
        {
            // The boss jumps only if it is grounded while Fly is set, or airborne while Fly is
            // clear.
            if ((Boss.Instance.IsGround&&Fly)||(!Boss.Instance.IsGround&&!Fly))
            {
                Boss.Instance.Move = true;
                var data = AI[0];
                // The target is WorldPos if non-zero, where a component equal to 9999 keeps the
                // boss's current coordinate. Otherwise it is ViewPos converted from screen space,
                // or the origin. For example, WorldPos (9999, 3) with the boss at (2, 0) gives (2,
                // 3).
                Vector2 startPoint = (data.WorldPos != Vector2.zero
                    ? new Vector2(data.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : data.WorldPos.x, data.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : data.WorldPos.y)
                    : (data.ViewPos != Vector2.zero ? (Vector2)ToolFun.屏幕坐标转世界坐标(data.ViewPos) : Vector2.zero));
                if (data.OnlyX)
                {
                    startPoint = new Vector2(startPoint.x, Boss.Instance.transform.position.y);
                }else if (data.OnlyY)
                {
                    startPoint = new Vector2(Boss.Instance.transform.position.x, startPoint.y);
                }

                // A non-zero Offset overrides everything above, including OnlyX and OnlyY. It is
                // measured from this skill object's own position.
                if (data.Offset != Vector2.zero)
                {
                    startPoint = (Vector2)transform.position + data.Offset;
                }
                // Jumps of 0.5 units or less are skipped entirely.
                if (Vector2.Distance(transform.position, startPoint) > 0.5f)
                {
                    // Three cases by vertical gap: under 0.5 uses RateY1 and Point1, a higher
                    // target uses RateY and Point, and a lower target uses RateY2 and Point2.
                    var rateY = Mathf.Abs(startPoint.y - transform.position.y) < 0.5f
                        ? pf.RateY1
                        : startPoint.y > transform.position.y
                            ? pf.RateY
                            : pf.RateY2;
                    var point = Mathf.Abs(startPoint.y - transform.position.y) < 0.5f
                        ? pf.Point1
                        : startPoint.y > transform.position.y
                            ? pf.Point
                            : pf.Point2;
                    // Turns the boss to Y = 180 when the target lies to its right, and to 0
                    // otherwise.
                    Boss.Instance.Trans.eulerAngles =
                        new Vector3(0, (startPoint.x - transform.position.x > 0) ? 180 : 0, 0);
                    Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                    Boss.Instance.Spine.SetAnimForce(pf.JumpAnim, false, true);
                    // The duration is distance divided by m_JumpSpeed, clamped to TimeRange. For
                    // example, distance 6 at speed 4 with a range of (0.5, 1.2) gives 1.5, which
                    // clamps to 1.2.
                    var jumpTime = (Vector2.Distance(startPoint, transform.position) / pf.m_JumpSpeed);
                    jumpTime = Mathf.Clamp(jumpTime, pf.TimeRange.x, pf.TimeRange.y);
                    yield return new WaitForSeconds(pf.JumpDelay);
                    if (Boss.Instance.IsGround)
                    {
                        ToolFun.ShowEffect(pf.JumpEffect, new Vector3(Boss.Instance.中心点.position.x, pf.EffectY,0),true);
                    }
                    // The first Y leg lasts jumpTime*point and goes to target + rateY when nearly
                    // level, target y times rateY when the target is higher, or start + rateY when
                    // it is lower. Its onComplete starts the second leg to the target Y for the
                    // remaining time.
                    MoveTween1 = Boss.Instance.Trans.DOMoveY(
                        Mathf.Abs(startPoint.y - transform.position.y) < 0.5f
                            ? startPoint.y + rateY
                            : startPoint.y > transform.position.y
                                ? startPoint.y * rateY
                                : transform.position.y + rateY, jumpTime * point).SetEase(pf.m_JumpEaseY);
                    MoveTween1.onComplete += () =>
                    {
                        MoveTween1 = Boss.Instance.Trans.DOMoveY(startPoint.y, jumpTime * (1 - point)).SetEase(pf.m_JumpEaseY1);
                    };
                    // The X tween spans the whole jumpTime and runs alongside both Y legs. The
                    // wait below covers the whole jump.
                    MoveTween2 = Boss.Instance.Trans.DOMoveX(startPoint.x, jumpTime).SetEase(pf.m_JumpEaseX);
                    yield return new WaitForSeconds(jumpTime);
                }
            }
        }
        
        int pointIndex = 0;
        foreach (var VARIABLE in AI)
        {
            CurPointData = VARIABLE;
            foreach (var VARIABLE1 in TaskAs)
            {
                TimeManager.Timer.DeleteTimeTask(VARIABLE1);
            }

            // The index wraps, so StopLast on the first point stops the last point's emitters. For
            // example, with Count 4 and pointIndex 0 the index is 3.
            if (VARIABLE.StopLast)
            {
                AI[(pointIndex-1+AI.Count)%AI.Count].Emitters.ForEach(emitter =>
                {
                    emitter.StopShoot();
                });
                AI[(pointIndex-1+AI.Count)%AI.Count].Emitters1.ForEach(emitter =>
                {
                    emitter.StopShoot();
                });
            }
            ToolFun.ExecuteEvents(VARIABLE.EnterEvent,TaskAs);
            var start = Time.time;
            yield return StartCoroutine(Move(VARIABLE,pointIndex));
            // The time Move took is passed to PointOhterLogic.
            yield return StartCoroutine(PointOhterLogic(VARIABLE,pointIndex,Time.time-start));
            pointIndex++;
            foreach (var VARIABLE1 in TaskBs)
            {
                TimeManager.Timer.DeleteTimeTask(VARIABLE1);
            }

            ToolFun.ExecuteEvents(VARIABLE.ExitEvent,TaskBs);
        }

        if (AutoNext)
        {
            // SkillTime is lowered to AutoNextDelay if it is larger, then waited out.
            Boss.Instance.SkillTime = Mathf.Min(AutoNextDelay,Boss.Instance.SkillTime);
            yield return new WaitForSeconds(Boss.Instance.SkillTime);
        }
    }

    public override IEnumerator Exit(bool stopAllCoroutines = true,bool stageEnd = false)
    {
        // Runs at the start of every Exit, so each non-special skill adds exactly one.
        KappaConfig.Instance.CurSpecialSkillCD += SpecialSkill ? 0 : 1;
        if (KappaConfig.Instance.Bounce)
        {
            // With A set, the bounce ends in place with the breath animation. Otherwise the boss
            // plays FallAnim, falls until grounded, snaps to PuDaoY and stands up, and the dust
            // clone appears after waiting GetDuration().
            if (KappaConfig.Instance.A)
            {
                KappaConfig.Instance.Bounce = false;
                Boss.Instance.Rigidbody2.gravityScale = 0f;
                Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(),true,true);
                Boss.Instance.Rigidbody2.velocity = Vector2.zero;
                
            }
            else
            {
                Boss.Instance.Spine.SetAnimForce(KappaConfig.Instance.FallAnim, false, true);
                KappaConfig.Instance.Bounce = false;
                Boss.Instance.Rigidbody2.velocity = Vector2.zero;
                while (!Boss.Instance.IsGround)
                {
                    yield return null;
                }
            
                Boss.Instance.Rigidbody2.gravityScale = 0f;
                Boss.Instance.transform.position = new Vector3(Boss.Instance.transform.position.x, KappaConfig.Instance.PuDaoY);
                Boss.Instance.Spine.SetAnimForce("14_standup_Ground_1",false,true);
                AudioMgr.PlaySound(KappaConfig.Instance.ZhaDiClip);
                yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
                var item = GameObject.Instantiate(KappaConfig.Instance.PuDaoYanChen);
                item.transform.position = KappaConfig.Instance.PuDaoYanChen.transform.position;
                // The clone is detached and destroyed after 5 seconds. Instantiate copies the
                // hidden template's inactive state, so the clone is activated last.
                item.transform.SetParent(null);
                Destroy(item,5);
                item.SetActive(true);
            }
        }

        // Performance must be a BossPerformance_Cappa here, because the cast result is used
        // without a null check. BoundCo is stopped on that same component before base.Exit runs.
        if ((Boss.Instance.Performance as BossPerformance_Cappa).BoundCo != null)
        {
            Boss.Instance.Performance.StopCoroutine((Boss.Instance.Performance as BossPerformance_Cappa).BoundCo);
        }
        yield return StartCoroutine(base.Exit(stopAllCoroutines,stageEnd));
    }
}

/*
 * Runs one boss skill for the boss whose Performance is a BossPerformance_Youmu. OnEnter can first
 * move the boss to a start point taken from the first AI point, by a timed jump, by vanishing and
 * reappearing, or by vanishing straight into the attack. It then walks every AI point in order,
 * running each point's enter and exit events and its Move and PointOhterLogic coroutines.
 * GetExtraTime rolls the vanish duration that OnEnter later reads. Exit appends an optional fall
 * to the ground through Finish, and StopAnim freezes Flux and legacy animation playback.
 */
using DG.Tweening;
using Flux;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YoumuSkill : BossSkillBase
{
    [FieldName("双刀技能")]
    public bool Double;
    [FieldName("隐身时长范围")]
    public Vector2 VanishTimeRange;
    private float m_CurVanishiTime;
    [Header("随机起始点屏幕范围")]
    public Vector4 StartViewPoint;
    [FieldName("需要隐身或跳跃衔接")]
    public bool Fly;
    [FieldName("结束时需要落地")]
    public bool NeedFall;
    [EnumName("起跳类型")]
    public FlyType FlyType;

    /// <summary>
    /// Rolls a vanish time within VanishTimeRange and keeps it in m_CurVanishiTime for the vanish
    /// branches of OnEnter; when the range is zero it returns 0 without rolling.
    /// </summary>
    public override float GetExtraTime()
    {
        if (VanishTimeRange != Vector2.zero)
        {
            m_CurVanishiTime = UnityEngine.Random.Range(VanishTimeRange.x, VanishTimeRange.y);
            return m_CurVanishiTime;
        }
        return 0;
    }

    protected override IEnumerator OnEnter()
    {
        Debug.Log("进入" + Boss.Instance.name + "技能" + name);
        ResetData();
        BossPerformance_Youmu Boss_Youmu = Boss.Instance.Performance as BossPerformance_Youmu;
        Boss_Youmu.Double = Double;
        Boss_Youmu.m_DashClashing = false;
        var StartEndPos = DefaultDef.Vector2;

        if (Fly)
        {
            Boss.Instance.Move = true;
            var data = AI[0];



            // WorldPos wins over ViewPos. A WorldPos component equal to 9999 is replaced by the
            // boss's current coordinate on that axis, and if both are zero the target is the world
            // origin.
            Vector2 startPoint = data.WorldPos != Vector2.zero ? new Vector2(data.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : data.WorldPos.x, data.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : data.WorldPos.y) :
                data.ViewPos != Vector2.zero ? (Vector2)ToolFun.屏幕坐标转世界坐标(data.ViewPos) : Vector2.zero;

            // OnlyX keeps the boss's current y, and OnlyY keeps its current x.
            if (data.OnlyX)
            {
                startPoint = new Vector2(startPoint.x, Boss.Instance.transform.position.y);
            }
            else if (data.OnlyY)
            {
                startPoint = new Vector2(Boss.Instance.transform.position.x, startPoint.y);
            }

            // Each later override replaces all earlier choices: a nonzero Offset measures from
            // this component's position, and a nonzero StartViewPoint picks a random screen point
            // within its range.
            if (data.Offset != Vector2.zero)
            {
                startPoint = transform.position + (Vector3)(data.Offset);
            }

            if (StartViewPoint != Vector4.zero)
            {
                StartEndPos = ToolFun.GetRandomV2ForemV4(StartViewPoint);
                startPoint = ToolFun.屏幕坐标转世界坐标(StartEndPos);

            }

            // If the boss already starts within 0.5 units of the target, the travel is skipped
            // entirely.
            if (Vector2.Distance(transform.position, startPoint) > 0.5f)
            {
                switch (FlyType)
                {
                    case FlyType.NormalFly:
                        // Targets within 0.5 units vertically count as level and use RateY1 and
                        // Point1; higher targets use RateY and Point, and lower ones use RateY2
                        // and Point2.
                        float rateY = Mathf.Abs(startPoint.y - transform.position.y) < 0.5f ? Boss_Youmu.RateY1 : startPoint.y > transform.position.y ? Boss_Youmu.RateY : Boss_Youmu.RateY2;
                        float point = Mathf.Abs(startPoint.y - transform.position.y) < 0.5f ? Boss_Youmu.Point1 : startPoint.y > transform.position.y ? Boss_Youmu.Point : Boss_Youmu.Point2;
                        // The yaw becomes 180 when the target lies to the right, otherwise 0.
                        Boss.Instance.Trans.eulerAngles = new Vector3(0, startPoint.x - transform.position.x > 0 ? 180 : 0, 0);
                        Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                        Boss.Instance.Spine.SetAnimForce(Boss_Youmu.JumpAnim);
                        // Example: 6 units at an m_JumpSpeed of 12 gives 0.5 s, which is kept if
                        // TimeRange spans it and otherwise clamped to the nearer end.
                        float jumpTime = Vector2.Distance(startPoint, transform.position) / Boss_Youmu.m_JumpSpeed;
                        jumpTime = Mathf.Clamp(jumpTime, Boss_Youmu.TimeRange.x, Boss_Youmu.TimeRange.y);
                        yield return new WaitForSeconds(Boss_Youmu.JumpDelay);
                        if (Boss.Instance.IsGround)
                        {
                            ToolFun.ShowEffect(Boss_Youmu.JumpEffect, new Vector3(Boss.Instance.中心点.position.x, Boss_Youmu.EffectY, 0), true);
                        }
                        // Vertical motion is split in two. The first tween reaches an intermediate
                        // height in point times jumpTime, and its completion starts a second tween
                        // to startPoint.y for the rest, while X tweens over the whole jumpTime.
                        // That height is startPoint.y + rateY when level, startPoint.y * rateY
                        // when higher, and the current y + rateY when lower.
                        MoveTween1 = Boss.Instance.Trans.DOMoveY(Mathf.Abs(startPoint.y - transform.position.y) < 0.5f ? startPoint.y + rateY : startPoint.y > transform.position.y ? startPoint.y * rateY : transform.position.y + rateY, jumpTime * point).SetEase(Boss_Youmu.m_JumpEaseY);
                        MoveTween1.onComplete += () =>
                        {
                            MoveTween1 = Boss.Instance.Trans.DOMoveY(startPoint.y, jumpTime * (1 - point)).SetEase(Boss_Youmu.m_JumpEaseY1);
                        };
                        MoveTween2 = Boss.Instance.Trans.DOMoveX(startPoint.x, jumpTime).SetEase(Boss_Youmu.m_JumpEaseX);
                        yield return new WaitForSeconds(jumpTime);
                        break;

                    case FlyType.VanishFly:
                        // During the vanish the boss takes no collider hits and is not a target,
                        // and the BanLing object hides with it.
                        Boss_Youmu.BanLingGo.GetComponent<BanLing>().Hide();

                        Boss.Instance.Collider2.enabled = false;
                        Boss.Instance.AsTarget = false;
                        Boss.Instance.Spine.SetAnimForce(Boss_Youmu.Vanish);
                        // A zero mix makes the switch from the vanish animation to the reappear
                        // animation instant.
                        Boss.Instance.Spine.StateData.SetMix(Boss_Youmu.Vanish, Boss_Youmu.ShowAnimName, 0f);
                        float vanishTime = VanishTimeRange != Vector2.zero ? m_CurVanishiTime : Boss_Youmu.m_VanishTime;
                        yield return new WaitForSeconds(vanishTime);
                        Boss.Instance.Trans.position = startPoint;
                        Boss.Instance.AsTarget = true;
                        Boss.Instance.Collider2.enabled = true;
                        Boss_Youmu.BanLingGo.GetComponent<BanLing>().Show();
                        Boss_Youmu.BanLingGo.transform.position = Boss_Youmu.BanLingGo.transform.GetComponent<TransformFollow>().Target.transform.position;
                        Boss.Instance.Spine.SetAnimForce(Boss_Youmu.ShowAnimName);
                        Boss.Instance.Spine.GetDuration();
                        yield return new WaitForSeconds(0);
                        break;

                    // Works like VanishFly, except that the vanish mixes straight into the first
                    // attack animation, no reappear animation plays, and BanLing is scaled to one
                    // over 0.25 s.
                    case FlyType.SkillFly:
                        Boss_Youmu.BanLingGo.GetComponent<BanLing>().Hide();
                        Boss.Instance.Collider2.enabled = false;
                        Boss.Instance.AsTarget = false;
                        Boss.Instance.Spine.SetAnimForce(Boss_Youmu.Vanish);
                        Boss.Instance.Spine.StateData.SetMix(Boss_Youmu.Vanish, AttackAnims[0], 0f);
                        float vanishTime_1 = VanishTimeRange != Vector2.zero ? m_CurVanishiTime : Boss_Youmu.m_VanishTime;
                        yield return new WaitForSeconds(vanishTime_1);
                        Boss.Instance.AsTarget = true;
                        Boss.Instance.Collider2.enabled = true;
                        Boss.Instance.Trans.position = startPoint;
                        Boss_Youmu.BanLingGo.GetComponent<BanLing>().Show();
                        Boss_Youmu.BanLingGo.transform.position = Boss_Youmu.BanLingGo.transform.GetComponent<TransformFollow>().Target.transform.position;
                        Tweens.Add(Boss_Youmu.BanLingGo.transform.DOScale(Vector3.one, 0.25f));
                        break;
                }
            }
        }
        int pointIndex = 0;
        foreach (var point in AI)
        {
            CurPointData = point;
            // Timer tasks registered by the previous point's enter events are deleted before this
            // point registers its own into TaskAs.
            TaskAs.ForEach(a => TimeManager.Timer.DeleteTimeTask(a));

            if (point.StopLast)
            {
                // The index wraps, so for the first point StopLast stops the last point's
                // emitters; with 3 points, index 0 gives (0-1+3)%3 = 2.
                AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters.ForEach(a => a.StopShoot());
                AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters1.ForEach(a => a.StopShoot());
            }

            ToolFun.ExecuteEvents(point.EnterEvent, TaskAs);
            // PointOhterLogic receives the time Move took.
            float time = Time.time;
            yield return StartCoroutine(Move(point, pointIndex));
            yield return StartCoroutine(PointOhterLogic(point, pointIndex, Time.time - time));
            pointIndex++;
            // Exit tasks from the previous point live until this point's exit events replace them.
            TaskBs.ForEach(a => TimeManager.Timer.DeleteTimeTask(a));
            ToolFun.ExecuteEvents(point.ExitEvent, TaskBs);
        }

        if (AutoNext)
        {
            // AutoNext can only shorten the remaining skill time, never lengthen it.
            Boss.Instance.SkillTime = Mathf.Min(AutoNextDelay, Boss.Instance.SkillTime);
            yield return new WaitForSeconds(Boss.Instance.SkillTime);
        }
    }

    public override IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        // The base exit is told not to stop coroutines, so Finish can still be started; all
        // coroutines are stopped here only afterwards.
        yield return base.Exit(false, stageEnd);
        yield return StartCoroutine(Finish());
        m_Duration = false;
        StopAllCoroutines();
    }

    public IEnumerator Finish()
    {
        // No fall happens when the boss is already grounded, is in JiPoStage, or NeedFall is off.
        if (Boss.Instance.IsGround || Boss.Instance.JiPoStage)
        {
            yield break;
        }
        if (!NeedFall) yield break;
        var Boss_Youmu = Boss.Instance.Performance as BossPerformance_Youmu;
        Boss.Instance.Move = true;
        Boss.Instance.Spine.SetAnimForce(Boss_Youmu.FallAnim, true);
        Boss.Instance.Rigidbody2.gravityScale = Boss_Youmu.Gravity;
        // The boss falls under Gravity until grounded or at or below Boss_Youmu.Y, then physics is
        // cleared and y is snapped to that height.
        while (!Boss.Instance.IsGround && transform.position.y > Boss_Youmu.Y)
        {
            yield return null;
        }
        AudioMgr.PlaySound(Boss_Youmu.ZhaDiClip, AudioMgr.AudioType.Sound);
        ToolFun.ShowEffect(Boss_Youmu.FallEffect1, new Vector3(Boss.Instance.中心点.position.x, Boss_Youmu.EffectY, 0), true);
        Boss.Instance.Rigidbody2.gravityScale = 0;
        Boss.Instance.Rigidbody2.velocity = Vector2.zero;
        Boss.Instance.transform.position = new Vector3(Boss.Instance.transform.position.x, Boss_Youmu.Y, 0);
        // The landing animation plays once, and its callback switches to the looping breath
        // animation.
        Boss.Instance.Spine.SetAnimForce(Boss_Youmu.FallNoral, false, true, a =>
        {
            Boss.Instance.Spine.SetAnimForce(Boss_Youmu.Breath, true);
        });
        yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
        Boss.Instance.Move = false;
    }

    public override void StopAnim(bool stageEnd = false)
    {
        // Pauses every Flux child whose name equals CurFluxName.
        if (!string.IsNullOrEmpty(CurFluxName))
        {
            foreach (Transform item in Boss.Instance.Flux.transform)
            {
                if (item.name != CurFluxName)
                {
                    continue;
                }
                item.GetComponent<FSequence>().Pause();
            }
        }
        if (!string.IsNullOrEmpty(CurAnimName))
        {
            Boss.Instance.Animation.Stop();
            Boss.Instance.Animation.enabled = false;
            // The Facade's world position is moved onto the boss root, and the Facade's local
            // transform is reset with LocalIdentity.
            Boss.Instance.Trans.position = Boss.Instance.Facade.transform.position;
            Boss.Instance.Facade.transform.LocalIdentity();
        }
        Boss.Instance.CommonState = true;
        // Records the Spine animation playing at the moment of the stop.
        Boss.Instance.SpineAnimNameRecord = Boss.Instance.Spine.Anim.AnimationName;
    }
}

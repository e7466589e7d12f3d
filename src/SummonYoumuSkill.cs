/*
 * Runs one summoned Youmu skill as a coroutine: OnEnter can first jump to, vanish to or teleport
 * to a start point, then walks every AI point through Move and PointOhterLogic in order, and
 * optionally waits out the skill time. GetExtraTime draws the random vanish duration that
 * OnEnter's vanish branches later reuse, so the reported extra time and the actual wait agree.
 * Exit hands off to the base class without stopping coroutines, lets Finish drop the summon to the
 * ground, and only then stops everything. StopAnim pauses the running Flux sequence and the legacy
 * Animation and records the current Spine animation name.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SummonYoumuSkill : SummonSkillBase
{
    [FieldName("双刀技能")]
    public bool Double;

    [FieldName("隐身时长范围")]
    public Vector2 VanishTimeRange;

    /// <summary>
    /// Set by GetExtraTime; when VanishTimeRange is nonzero the VanishFly and SkillFly branches
    /// wait this long instead of performance.m_VanishTime.
    /// </summary>
    private float m_CurVanishiTime;

    [Header("随机起始点屏幕范围")]
    public Vector4 StartViewPoint;

    [FieldName("需要隐身或跳跃衔接")]
    public bool Fly;

    [FieldName("结束时需要落地")]
    public bool NeedFall;
    
    [EnumName("起跳类型")]
    public FlyType FlyType;

    public override float GetExtraTime()
    {
        // A zero range reports no extra time and leaves the stored vanish time as it was.
        if(VanishTimeRange != Vector2.zero)
        {
            m_CurVanishiTime = UnityEngine.Random.Range(VanishTimeRange.x, VanishTimeRange.y);
            return m_CurVanishiTime;
        }
        return 0;
    }

    protected override IEnumerator OnEnter()
    {
        m_Duration = true;
        ResetData();

        // Copies this skill's Double flag into the shared performance object and clears its
        // dash-clash flag at the start of every run.
        var performance = Summon.Performance as SummonPerformanceYoumu;
        performance.Double = Double;
        performance.m_DashClashing = false;

        // 起跳或隐身
        if (Fly)
        {
            Summon.Move = true;
            Vector2 v2 = DefaultDef.Vector2;


            // The start point comes from the first AI point, and later checks override earlier
            // ones: WorldPos or ViewPos, then OnlyX or OnlyY against the boss position, then
            // Offset, then a random StartViewPoint.
            PointData pointData = AI[0];
            // A WorldPos coordinate of 9999 keeps the summon's current coordinate on that axis,
            // e.g. WorldPos (9999, 3) with the summon at (2, -1) gives (2, 3); if WorldPos is
            // zero, a nonzero ViewPos is converted through ToolFun instead.
            Vector2 startPoint = (pointData.WorldPos != Vector2.zero) ? 
                new Vector2(pointData.WorldPos.x == 9999 ? Summon.transform.position.x : pointData.WorldPos.x, pointData.WorldPos.y == 9999 ? Summon.transform.position.y : pointData.WorldPos.y) :
                (pointData.ViewPos != Vector2.zero ? (Vector2)ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero);
            if(pointData.OnlyX)
            {
                startPoint = new Vector2(startPoint.x, Boss.Instance.transform.position.y);
            }
            else if (pointData.OnlyY)
            {
                startPoint = new Vector2(Boss.Instance.transform.position.x, startPoint.y);
            }
            if (pointData.Offset != Vector2.zero)
            {
                // Offset discards the point computed above and measures from this skill object's
                // own position.
                startPoint = (Vector2)transform.position + pointData.Offset;
            }
            if (StartViewPoint != Vector4.zero)
            {
                v2 = ToolFun.GetRandomV2ForemV4(StartViewPoint);
                startPoint = ToolFun.屏幕坐标转世界坐标(v2);
            }
            // A target within 0.5 units skips the jump or vanish entirely.
            if (Vector2.Distance(transform.position, startPoint) > 0.5f)
            {
                switch (FlyType)
                {
                    case FlyType.NormalFly:
                        //起跳
                        float rateY = Mathf.Abs(startPoint.y - transform.position.y) < 0.5f ? performance.RateY1 : (startPoint.y > transform.position.y ? performance.RateY : performance.RateY2);
                        float point = Mathf.Abs(startPoint.y - transform.position.y) < 0.5f ? performance.Point1 : (startPoint.y > transform.position.y ? performance.Point : performance.Point2);
                        // Turns the summon 180 degrees about Y when the target is to the right,
                        // and 0 otherwise.
                        Summon.transform.eulerAngles = new Vector3(0, (startPoint.x - transform.position.x) > 0 ? 180 : 0, 0);
                        Summon.Spine.Trans.localEulerAngles = Vector3.zero;
                        Summon.Spine.SetAnimForce(performance.JumpAnim, false);
                        // Example: a 6 unit jump at m_JumpSpeed 4 takes 1.5 s, then is clamped
                        // into TimeRange.
                        float jumpTime = Vector2.Distance(startPoint, transform.position) / performance.m_JumpSpeed;
                        jumpTime = Mathf.Clamp(jumpTime, performance.TimeRange.x, performance.TimeRange.y);
                        yield return new WaitForSeconds(performance.JumpDelay);

                        if (Summon.IsGround)
                            ToolFun.ShowEffect(performance.JumpEffect, new Vector3(Summon.中心点.position.x, performance.EffectY, 0), true);
                        // First leg rises to the apex: target y plus rateY when level, target y
                        // times rateY when above, current y plus rateY when below, taking jumpTime
                        // * point seconds.
                        MoveTween1 = Summon.transform.DOMoveY(Mathf.Abs(startPoint.y - transform.position.y) < 0.5f ?
                            startPoint.y + rateY :
                            (startPoint.y > transform.position.y ?
                            startPoint.y * rateY :
                            transform.position.y + rateY), jumpTime * point).SetEase(performance.m_JumpEaseY);
                        // The second leg lands on the target y in the remaining jumpTime * (1 -
                        // point), so with jumpTime 1.5 and point 0.4 the legs take 0.6 s and 0.9
                        // s.
                        MoveTween1.onComplete += () =>
                        {
                            MoveTween1 = Summon.transform.DOMoveY(startPoint.y, jumpTime * (1 - point)).SetEase(performance.m_JumpEaseY1);
                        };

                        MoveTween2 = Summon.transform.DOMoveX(startPoint.x, jumpTime).SetEase(performance.m_JumpEaseX);
                        // The X tween spans the whole jumpTime, so this wait ends when both axes
                        // arrive.
                        yield return new WaitForSeconds(jumpTime);
                        break;
                    case FlyType.VanishFly:
                        //隐身
                        performance.BanLingGo.GetComponent<BanLing>().Hide();
                        Summon.Collider2.enabled = false;
                        Summon.AsTarget = false;
                        Summon.Spine.SetAnimForce(performance.Vanish, false);
                        // A zero mix makes the reappear animation cut in without blending from the
                        // vanish pose.
                        Summon.Spine.StateData.SetMix(performance.Vanish, performance.ShowAnimName, 0);
                        float time = VanishTimeRange != Vector2.zero ? m_CurVanishiTime : performance.m_VanishTime;
                        yield return new WaitForSeconds(time);

                        // The summon is moved only while it is untargetable and its collider is
                        // off, then shown again.
                        Summon.transform.position = startPoint;
                        Summon.AsTarget = true;
                        Summon.Collider2.enabled = true;
                        Summon.Spine.SetAnimForce(performance.ShowAnimName, false);
                        Summon.Spine.GetDuration();
                        yield return new WaitForSeconds(0);                      
                        break;
                    case FlyType.SkillFly:
                        //技能隐身
                        Summon.Collider2.enabled = false;
                        Summon.AsTarget = false;
                        Summon.Spine.SetAnimForce(performance.Vanish, false);

                        if (AttackAnims != null && AttackAnims.Count > 0)
                        {
                            // Skill vanishing blends straight into the first attack animation
                            // instead of a reappear animation.
                            Summon.Spine.StateData.SetMix(performance.Vanish, AttackAnims[0], 0);
                        }

                        float time2 = VanishTimeRange != Vector2.zero ? m_CurVanishiTime : performance.m_VanishTime;
                        yield return new WaitForSeconds(time2);

                        Summon.AsTarget = true;
                        Summon.Collider2.enabled = true;
                        Summon.transform.position = startPoint;
                        break;
                }

            }
        }

        int pointIndex = 0;
        foreach (var pointData in AI)
        {
            // Times each Move so PointOhterLogic receives how long reaching this point took, e.g.
            // 1.5 s if Move started at 10.0 and ended at 11.5.
            float oldTime = Time.time;
            yield return StartCoroutine(Move(pointData, pointIndex));
            yield return StartCoroutine(PointOhterLogic(pointData, pointIndex, Time.time - oldTime));
            pointIndex++;
        }

        if (AutoNext)
        {
            // AutoNextDelay only ever shortens the summon's remaining skill time here, never
            // lengthens it.
            Summon.SkillTime = Mathf.Min(AutoNextDelay, Summon.SkillTime);
            yield return new WaitForSeconds(Summon.SkillTime);
        }
    }
    public override IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        // The base Exit is told not to stop coroutines so Finish can still run; StopAllCoroutines
        // comes after the landing.
        yield return base.Exit(false,stageEnd);
        yield return StartCoroutine(Finish());
        m_Duration = false;
        StopAllCoroutines();
    }

    public IEnumerator Finish()
    {
        // Nothing to do when already grounded, in JiPoStage, or when this skill does not ask for a
        // fall.
        if (Summon.IsGround || Summon.JiPoStage) { yield break; }
        if (!NeedFall) { yield break; }

        var youmu = Summon.Performance as SummonPerformanceYoumu;

        Summon.Move = true;
        Summon.Spine.SetAnimForce(youmu.FallAnim, true, true);
        Summon.Rigidbody2.gravityScale = youmu.Gravity;
        // Falls under youmu.Gravity until grounded or at or below youmu.Y, whichever comes first.
        while (!Summon.IsGround && transform.position.y > youmu.Y) { yield return null; }

        AudioMgr.PlaySound(youmu.ZhaDiClip, AudioMgr.AudioType.Sound);
        ToolFun.ShowEffect(youmu.FallEffect1, new Vector3(Summon.中心点.position.x, youmu.EffectY, 0), true);
        Summon.Rigidbody2.gravityScale = 0;
        Summon.Rigidbody2.velocity = Vector2.zero;
        // Zeroes gravity and velocity and snaps to youmu.Y, so overshooting the fall never leaves
        // the summon below the floor line.
        Summon.transform.position = new Vector3(Summon.transform.position.x, youmu.Y, 0);
        // The landing animation switches to the looping breath animation through its completion
        // callback, while this coroutine waits one Spine duration.
        Summon.Spine.SetAnimForce(youmu.FallNoral, false, true, (a) => Summon.Spine.SetAnimForce(youmu.Breath, true));
        yield return new WaitForSeconds(Summon.Spine.GetDuration());
        Summon.Move = false;
    }

    public override void StopAnim(bool stageEnd = false)
    {
        // 停止特效
        if (!string.IsNullOrEmpty(CurFluxName))
        {
            // Only Flux children whose name equals CurFluxName are paused; others keep playing.
            foreach (Transform child in Summon.Flux.transform)
            {
                if (child.name != CurFluxName) { continue; }
                child.GetComponent<Flux.FSequence>().Pause();
            }
        }

        // 停止动画
        if (!string.IsNullOrEmpty(CurAnimName))
        {
            Summon.Animation.Stop();
            Summon.Animation.enabled = false;
            // Moves the summon to where its Facade ended up before LocalIdentity is applied to the
            // Facade, so the animated offset is kept in world position.
            Summon.transform.position = Summon.Facade.transform.position;
            Summon.Facade.transform.LocalIdentity();
        }

        Summon.CommonState = true;
        // Records the Spine animation that was playing when the skill stopped.
        Summon.SpineAnimNameRecord = Summon.Spine.Anim.AnimationName;
    }
}

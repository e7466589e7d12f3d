/*
 * Drives a ground enemy that lands, walks toward TargetPoint.x in alternating steps, then charges
 * and explodes, which restarts the battle. Start hooks Spine animation events to spawn roar, step
 * and landing effects with sounds. It also starts the Move coroutine once the landing animation
 * completes. Move chains into PrepareBomb, and PrepareBomb into Bomb, each as a new coroutine on
 * this object. Die and OnDestroy can therefore halt the whole chain with StopAllCoroutines, along
 * with the step tween and the charge sound.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Robot4 : Robot
{
    /// <summary>
    /// Sign of each step along x; Move adds Dir times LDistance or RDistance to the position.
    /// </summary>
    [FieldName("移动方向")]
    public int Dir;

    /// <summary>
    /// Chooses which landing animation Start plays.
    /// </summary>
    [FieldName("演出用的无人机")]
    public bool P;

    /// <summary>
    /// Only x is used: Move keeps stepping until it is within 1.5 units of it.
    /// </summary>
    [FieldName("目标点位")]
    public Vector3 TargetPoint;

    [FieldName("蓄力时长")]
    public float XuLiTime;

    [FieldName("蓄力特效")]
    public GameObject XuLiEffect;

    [FieldName("爆炸特效")]
    public GameObject BombEffect;

    [EnumName("蓄力音效")]
    public EnumAudioClip XuLiClip;

    [EnumName("爆炸音效")]
    public EnumAudioClip BombClip;

    [FieldName("碰撞器，需要能跟地面碰撞但不能跟其他元素碰撞")]
    public Collider2D Collider2D;

    [FieldName("Spine组件")]
    public SkeletonAnimation Anim;

    private Rigidbody2D m_Rigidbody2D;

    /// <summary>
    /// The current step tween, killed in Die and OnDestroy.
    /// </summary>
    private Tween m_Tween;

    [FieldName("开始移动延时")]
    public float MoveDelay;

    [FieldName("左脚距离")]
    public float LDistance;

    [FieldName("左脚延时")]
    public float LDelay;

    [FieldName("左脚位移提前多久结束")]
    public float LOffset;


    public Ease LEase;

    [FieldName("右脚距离")]
    public float RDistance;

    [FieldName("右脚延时")]
    public float RDelay;

    [FieldName("右脚位移提前多久结束")]
    public float ROffset;

    public Ease REase;

    [FieldName("咆哮动画")]
    public string PaoXiao;

    [EnumName("咆哮音效")]
    public EnumAudioClip PaoXiaoClip;

    private AudioSource m_XuliAudio;

    [Header("动画事件配置")]
    [FieldName("怒吼")]
    public GameObject NH;

    [FieldName("脚步1")]
    public GameObject Step1;

    [FieldName("脚步2")]
    public GameObject Step2;

    [FieldName("落地")]
    public GameObject Fall;

    [EnumName("落地音效")]
    public EnumAudioClip FallClip;

    [EnumName("怒吼音效")]
    public EnumAudioClip NHClip;

    [EnumName("行走音效")]
    public EnumAudioClip WalkClip;

    [EnumName("脚步声音效")]
    public EnumAudioClip StepClip;

    private bool m_CanMove;

    protected override void Start()
    {
        // Events are matched by their string form. The step and landing cases spawn a copy of the
        // template under its parent at its position, activate it and destroy it after 3 seconds,
        // so overlapping events each get their own effect.
        Anim.state.Event += (a, b) =>
        {
            switch (b.ToString())
            {
                case "陆行机器人怒吼":
                    if (NH != null)
                    {
                        // Off then on restarts the roar effect if it is still active.
                        NH.SetActive(false);
                        NH.SetActive(true);
                        AudioMgr.PlaySound(NHClip, AudioMgr.AudioType.EnemyAttack, true);
                        print(55555);
                    }
                    break;
                case "陆行机器人脚步1":
                    if (Step1 != null)
                    {
                        m_CanMove = false;
                        var go = Instantiate(Step1, Step1.transform.parent);
                        go.transform.position = Step1.transform.position;
                        go.SetActive(true);
                        Destroy(go, 3);
                        AudioMgr.PlaySound(StepClip, AudioMgr.AudioType.EnemyAttack, true);
                    }
                    break;
                case "陆行机器人脚步2":
                    if (Step2 != null)
                    {
                        m_CanMove = false;
                        var go = Instantiate(Step2, Step2.transform.parent);
                        go.transform.position = Step2.transform.position;
                        go.SetActive(true);
                        Destroy(go, 3);
                        AudioMgr.PlaySound(StepClip, AudioMgr.AudioType.EnemyAttack, true);
                    }
                    break;
                case "陆行机器人落地":
                    if (Fall != null)
                    {
                        var go = Instantiate(Fall, Fall.transform.parent);
                        go.transform.position = Fall.transform.position;
                        go.SetActive(true);
                        Destroy(go, 3);
                        AudioMgr.PlaySound(FallClip, AudioMgr.AudioType.EnemyAttack, true);
                    }
                    break;
                case "陆行机器人行走":
                    m_CanMove = true;
                    break;
            }
        };

        // The landing animation runs once, and its Complete callback starts the walk.
        Anim.state.SetAnimation(0, P ? "jump_down1+2": "jump_down", false).Complete += a =>
        {
            StartCoroutine(Move());
        };

        base.Start();

        // Assigned after base.Start, so Self ends up as the Center object.
        Self = Center.gameObject;
    }

    /// <summary>
    /// Selects the second set of walk animations in Move.
    /// </summary>
    [FieldName("另一种无人机")]
    public bool A;

    public IEnumerator Move()
    {
        yield return new WaitForSeconds(MoveDelay);

        // Each pass plays two steps. For example, with Dir 1, both distances 1, x starting at 0
        // and TargetPoint.x at 4, one pass leaves x at 2 (still 2 away) and a second pass leaves
        // it at 4, which ends the loop.
        while (Mathf.Abs(TargetPoint.x - transform.position.x) > 1.5)
        {
            Anim.state.SetAnimation(0, !A ? "walk": "walk1_2", false).Complete += a =>
            {
            };
            // GetCurrent(0) is the entry just set, so the tween lasts the animation length minus
            // LOffset. The wait covers the full length plus LDelay, so with non-negative LOffset
            // and LDelay the next step starts from the finished position.
            var t1 = Anim.AnimationState.GetCurrent(0).Animation.Duration;
            m_Tween = transform.DOMoveX(transform.position.x + Dir * LDistance, t1 - LOffset).SetEase(LEase);
            yield return new WaitForSeconds(Anim.AnimationState.GetCurrent(0).Animation.Duration + LDelay);

            Anim.state.SetAnimation(0, !A ? "walk2": "walk2_2", false).Complete += a =>
            {
            };
            var t2 = Anim.AnimationState.GetCurrent(0).Animation.Duration;
            m_Tween = transform.DOMoveX(transform.position.x + Dir * RDistance, t2 - ROffset).SetEase(REase);
            yield return new WaitForSeconds(Anim.AnimationState.GetCurrent(0).Animation.Duration + RDelay);
        }

        StartCoroutine(PrepareBomb());
    }

    private IEnumerator PrepareBomb()
    {
        if (XuLiEffect != null)
        {
            XuLiEffect.SetActive(false);
            XuLiEffect.SetActive(true);
        }

        // Stored so Die and OnDestroy can stop the sound and return it to AudioMgr.
        m_XuliAudio = AudioMgr.PlaySound(XuLiClip, AudioMgr.AudioType.EnemyAttack);

        // The second animation is queued on the first one's completion, independent of XuLiTime.
        Anim.state.SetAnimation(0, "down", false).Complete += a =>
        {
            Anim.state.SetAnimation(0, "2887", false);
        };

        yield return new WaitForSeconds(XuLiTime);

        // Stops here if m_Die was set during the charge, so no explosion follows.
        if (m_Die)
        {
            yield break;
        }

        StartCoroutine(Bomb());
    }

    private IEnumerator Bomb()
    {
        if (BombEffect != null)
        {
            BombEffect.SetActive(false);
            BombEffect.SetActive(true);
            // Detached so it survives the Destroy(gameObject) below; it is destroyed on its own
            // after 5 seconds.
            BombEffect.transform.parent = null;
            Destroy(BombEffect, 5);
        }

        // Zero scale hides the robot during the short wait before it is destroyed.
        transform.localScale = Vector3.zero;
        AudioMgr.PlaySound(BombClip, AudioMgr.AudioType.Sound, true);
        yield return new WaitForSeconds(0.02f);

        if (m_Die)
        {
            yield break;
        }

        // Skipped when a restart is already in progress, so a second explosion does not start
        // another.
        if (!BattleManager.Instance.ReStarting)
        {
            // Delays are 50 × i² ms, giving 0, 50, 200 and 450 ms, each queued on both the scaled
            // and the unscaled timer.
            for (int i = 0; i < 4; i++)
            {
                TimeManager.Timer.AddTimeTask(a =>
                {
                    BattleManager.Instance.ClearEnemy();
                    BattleManager.Instance.ClearEvent();
                }, 50 * i * i);

                TimeManager.Timer.AddUnscaledTimeTask(a =>
                {
                    BattleManager.Instance.ClearEnemy();
                    BattleManager.Instance.ClearEvent();
                }, 50 * i * i);
            }

            // Run on GameManager because this object is destroyed next, which would end a
            // coroutine started on it.
            GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart(true));
        }

        Destroy(gameObject);
    }

    public override void OnDestroy()
    {
        if (m_XuliAudio != null)
        {
            m_XuliAudio.Stop();
            AudioMgr.RecyleAudio(m_XuliAudio);
        }
        m_Tween.Kill();
        StopAllCoroutines();
        base.OnDestroy();
    }

    public override void Die(bool killDie = false, float scaleTime = 0.3F, bool dontAddExp = false)
    {
        if (m_Die)
        {
            return;
        }

        if (m_XuliAudio != null)
        {
            m_XuliAudio.Stop();
            AudioMgr.RecyleAudio(m_XuliAudio);
        }
        m_Tween.Kill();
        // Halts whichever of Move, PrepareBomb or Bomb is running, so a killed robot does not go
        // on to explode.
        StopAllCoroutines();

        base.Die(killDie, scaleTime, dontAddExp);

        // Fires this event on each first death, and the second event only when killDie is true.
        EventMgr.ExecuteEvent("陆行无人机");
        if (killDie)
        {
            EventMgr.ExecuteEvent("无人机4击破");
        }
    }
}

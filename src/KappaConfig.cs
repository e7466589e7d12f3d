/*
 * Holds the Kappa boss's inspector-tuned settings for bounce, pounce and effects, and exposes
 * itself through a static Instance that is set in Awake and cleared in OnDestroy. Start subscribes
 * five handlers to EventMgr by name, and OnDestroy removes the same five, so the two lists must
 * stay in step. Each frame Update counts down m_Finish and zeroes the boss's SkillTime when a
 * pounce carries it outside FinishSkillRange. It also halts a falling bounce when A and ExitBounce
 * are both set, and shows or hides Effects and Effects1 depending on whether the current Spine
 * animation is listed in EffectAnims. The CD handlers read the current stage as a KappaStage and
 * write its CurCD.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class KappaConfig : MonoBehaviour
{
    #region 跳跃扑倒光剑趴地的相关设置

    [EnumName("光剑趴地音效")] public EnumAudioClip ZhaDiClip;

    #endregion

    #region 反弹时音效旋转相关

    [Header("部分动画显示的特效")]
    public List<GameObject> Effects;

    [Header("部分动画显示的特效(关闭发射)")]
    public List<ParticleSystem> Effects1;

    [Header("显示特效的动画")]
    public List<string> EffectAnims;

    [HideInInspector] public bool A;

    [HideInInspector] public bool ExitBounce;

    /// <summary>
    /// KappaSkill.Exit snaps the boss to this Y after a bounce lands without A set.
    /// </summary>
    [FieldName("扑倒Y")] public float PuDaoY;
    #endregion
    /// <summary>
    /// KappaSkill and KappaSpine reach the config through this handle. If more than one KappaConfig
    /// exists, the last to Awake wins, and the handle is null after OnDestroy.
    /// </summary>
    public static KappaConfig Instance;
    private void Awake()
    {
        Instance = this;
    }

    [FieldName("结束技能的范围")] public Vector2 FinishSkillRange;

    private void Start()
    {
        EventMgr.RegisterEvent("反弹结束", AAA);
        EventMgr.RegisterEvent("CD", CDEvent);
        EventMgr.RegisterEvent("重置退出爆气CD", ResetExitCDEvent);
        EventMgr.RegisterEvent("重置进入爆气CD", ResetEnterCDEvent);
        EventMgr.RegisterEvent("爆气", BaoQiEvent);
        // Subscribes to the boss's Spine state events. The only case, "Test", has an empty body,
        // so no Spine event changes state here.
        Boss.Instance.Spine.Anim.state.Event += (a, b) =>
        {
            String eventName = b.ToString();
            switch (eventName)
            {
                case "Test":

                    break;
            }
        };
    }

    private void Update()
    {
        // Decreases by the frame time every frame with no lower bound, so it goes negative. Only
        // AAA and the bounce-stop branch below write it.
        m_Finish -= Time.deltaTime;
        if (PuDao)
        {
            // While PuDao is set, leaving the X range zeroes SkillTime. For example, with a range
            // of (-8, 8), x = 8.5 triggers it but x = 8 does not.
            if (transform.position.x > FinishSkillRange.y || transform.position.x < FinishSkillRange.x)
            {
                Boss.Instance.SkillTime = 0f;
            }
        }

        // Fires only while the boss moves downward and both flags are set. It sets m_Finish to 0.3
        // and clears Bounce and ExitBounce so the branch runs once. It then freezes the body by
        // removing gravity and velocity.
        if (A && ExitBounce && Boss.Instance.Rigidbody2.velocity.y < 0f)
        {
            m_Finish = 0.3f;
            Bounce = false;
            ExitBounce = false;
            Boss.Instance.Rigidbody2.gravityScale = 0f;
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
        }

        string curAnim = Boss.Instance.Spine.GetCurAnimName();
        // When the current animation is not in EffectAnims, every entry in Effects is hidden and
        // every playing particle system in Effects1 is stopped.
        bool showEffects = EffectAnims.Contains(curAnim);
        Effects.ForEach(effect => effect.SetActive(showEffects));
        // Play and Stop are called only when the state changes, so a running particle system is
        // not restarted each frame.
        Effects1.ForEach(particle =>
        {
            if (showEffects && !particle.isPlaying)
            {
                particle.Play();
            }
            else if (!showEffects && particle.isPlaying)
            {
                particle.Stop();
            }
        });
    }

    private void OnDestroy()
    {
        // Handlers are removed under the same event names they were registered with in Start.
        Instance = null;
        EventMgr.UnRegisterEvent("反弹结束", AAA);
        EventMgr.UnRegisterEvent("CD", CDEvent);
        EventMgr.UnRegisterEvent("重置退出爆气CD", ResetExitCDEvent);
        EventMgr.UnRegisterEvent("重置进入爆气CD", ResetEnterCDEvent);
        EventMgr.UnRegisterEvent("爆气", BaoQiEvent);
    }

    /// <summary>
    /// KappaSkill.Exit adds one for each skill whose SpecialSkill is false.
    /// </summary>
    [HideInInspector]public int CurSpecialSkillCD;

    /// <summary>
    /// KappaSpine reads this bone's Z rotation to choose Top, Middle or Bottom animations.
    /// </summary>
    [FieldName("要旋转的手臂骨骼")] public Transform Hand;

    [FieldName("进入爆气技能")] public BossSkillBase EnterBaoQiSkill;

    [FieldName("退出爆气技能")] public BossSkillBase ExitBaoQiSkill;

    /// <summary>
    /// This class reads and writes it only through the "爆气" handler.
    /// </summary>
    [HideInInspector]public int BaoQiState;


    private float m_Finish;
    /// <summary>
    /// Handler for "反弹结束". It passes the current m_Finish and a setter that writes back into
    /// m_Finish to ToolFun.EventTemplate, then returns null.
    /// </summary>
    object AAA(object[] arg)
    {
        ToolFun.EventTemplate(m_Finish, arg, x => { m_Finish = x; });
        return null;
    }

    object CDEvent(object[] arg)
    {
        // Precondition: the current stage must be a KappaStage. Otherwise the as cast yields null
        // and the access to stage.CurCD throws. The same rule holds in both reset handlers below.
        KappaStage stage = Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] as KappaStage;
        ToolFun.EventTemplate(stage.CurCD, arg, x => { stage.CurCD = x; });
        return null;
    }

    object ResetExitCDEvent(object[] arg)
    {
        KappaStage stage = Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] as KappaStage;
        // Picks a random cooldown between ExitCD.x and ExitCD.y from the current stage. The enter
        // variant below does the same with EnterCD.
        stage.CurCD = UnityEngine.Random.Range(stage.ExitCD.x, stage.ExitCD.y);
        return null;
    }
    object ResetEnterCDEvent(object[] arg)
    {
        KappaStage stage = Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] as KappaStage;
        stage.CurCD = UnityEngine.Random.Range(stage.EnterCD.x, stage.EnterCD.y);
        return null;
    }

    object BaoQiEvent(object[] arg)
    {
        // Unlike the other handlers, this one returns whatever EventTemplate returns, so "爆气" can
        // give its caller a result.
        return ToolFun.EventTemplate(BaoQiState, arg, x => { BaoQiState = x; });
    }
    #region 反弹效果数据

    [Header("反弹相关的设置")]
    [FieldName("起始速度")] public Vector2 StartVelocity;

    [FieldName("X与主角X差值小于多少触发瞄准")] public float Distance;

    [FieldName("不瞄准主角反弹力度范围")] public Vector2 NoAimForceRange;

    [FieldName("不瞄准主角反弹角度范围")] public Vector2 NoAimAngleRange;

    [FieldName("瞄准主角反弹力度范围")] public Vector2 AimForceRange;

    [FieldName("瞄准主角反弹角度范围")] public Vector2 AimAngleRange;

    [FieldName("距离和力度的系数，系数越大时，距离对力度的影响越大")]
    public float P1;

    [FieldName("距离和角度的系数，系数越大时，距离大时角度更贴近地面")]
    public float P2;

    /// <summary>
    /// KappaSkill.Exit checks this flag to decide how to end a bounce, and clears it there. Update
    /// also clears it when it stops a bounce.
    /// </summary>
    [HideInInspector] public bool Bounce;

    #endregion

    #region 反弹效果数据新

    /// <summary>
    /// These are templates. KappaSkill.Exit clones PuDaoYanChen at the template's own position, so
    /// the hidden scene copy decides where the smoke appears.
    /// </summary>
    [Header("-------新反弹效果参数--------")] [FieldName("撞地火花特效，身上放一个初始隐藏，我会以他为模板创建")]
    public GameObject ZhanDiHuoHua;

    [FieldName("扑倒烟尘特效，身上放一个初始隐藏，我会以他为模板创建")]
    public GameObject PuDaoYanChen;

    [FieldName("角度矫正度数上限")] public float AngleMax;

    [FieldName("反弹次数1")] public int Times1;

    [FieldName("反弹蓄力时长范围1")] public Vector2 XuLiTime1;

    [FieldName("起始速度1")] public Vector2 StartVelocity1;

    [FieldName("触发矫正距离1")] public float Distance1;

    [FieldName("矫正力度范围1")] public Vector2 AdjustForceRange1;

    [FieldName("距离与力度的系数1")] public float XiShu1;

    [FieldName("距离与角度的系数1")] public float AngleXiShu1;

    [FieldName("反弹力度范围1")] public Vector2 NoAimForceRange1;

    [FieldName("反弹角度范围1")] public Vector2 NoAimAngleRange1;

    [FieldName("反弹次数2")] public int Times2;

    [FieldName("反弹蓄力时长范围2")] public Vector2 XuLiTime2;

    [FieldName("起始速度2")] public Vector2 StartVelocity2;

    [FieldName("触发矫正距离2")] public float Distance2;

    [FieldName("矫正力度范围2")] public Vector2 AdjustForceRange2;

    [FieldName("距离与力度的系数2")] public float XiShu2;

    [FieldName("距离与角度的系数2")] public float AngleXiShu2;

    [FieldName("反弹力度范围2")] public Vector2 NoAimForceRange2;

    [FieldName("反弹角度范围2")] public Vector2 NoAimAngleRange2;

    [FieldName("反弹次数3")] public int Times3;

    [FieldName("反弹蓄力时长范围3")] public Vector2 XuLiTime3;

    [FieldName("起始速度3")] public Vector2 StartVelocity3;

    [FieldName("触发矫正距离3")] public float Distance3;

    [FieldName("矫正力度范围3")] public Vector2 AdjustForceRange3;

    [FieldName("距离与力度的系数3")] public float XiShu3;

    [FieldName("距离与角度的系数3")] public float AngleXiShu3;

    [FieldName("反弹力度范围3")] public Vector2 NoAimForceRange3;

    [FieldName("反弹角度范围3")] public Vector2 NoAimAngleRange3;

    [FieldName("反弹次数4")] public int Times4;

    [FieldName("反弹蓄力时长范围4")] public Vector2 XuLiTime4;

    [FieldName("起始速度4")] public Vector2 StartVelocity4;

    [FieldName("触发矫正距离4")] public float Distance4;

    [FieldName("矫正力度范围4")] public Vector2 AdjustForceRange4;

    [FieldName("距离与力度的系数4")] public float XiShu4;

    [FieldName("距离与角度的系数4")] public float AngleXiShu4;

    [FieldName("反弹力度范围4")] public Vector2 NoAimForceRange4;

    [FieldName("反弹角度范围4")] public Vector2 NoAimAngleRange4;

    [FieldName("反弹特效Y")] public float FanTanEffectY = 0.02f;

    /// <summary>
    /// KappaSkill.Exit plays this animation when a bounce ends without A set.
    /// </summary>
    [FieldName("反弹扑倒动画")] public string FallAnim = "妖梦A/插地半跪";

    /// <summary>
    /// KappaSkill.OnEnter clears it. While it is true, Update ends the skill once the boss leaves
    /// FinishSkillRange.
    /// </summary>
    [HideInInspector] public bool PuDao;


    [HideInInspector] public int CurTimes;

    [HideInInspector] public int Index;

    [HideInInspector] public float CurDistance;

    [HideInInspector] public float CurXiShu;

    [HideInInspector] public Vector2 CurAdjustForceRange = Vector2.zero;

    #endregion
}

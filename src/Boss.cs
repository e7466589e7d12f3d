/*
 * Drives one boss fight as a Unity component. It is the boss's health and damage target, its stage
 * timer, its movement and facing logic, and the screen-edge marker that points at it. Damage comes
 * in through `Hit`, `IndirectHit` or the `EnemyHP` event and all goes through the `CurHP` setter.
 * When health reaches zero, or the stage countdown in `Update` runs out, that path raises
 * stage-end events and starts the `Next` coroutine, which clears the field and hands over to
 * `Performance`. Outside systems drive the boss through string-keyed `EventMgr` events registered
 * in `Start` and removed in `OnDestroy`. `FixedUpdate` applies the follow settings stored by
 * `FollowSetting` each physics step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Random = UnityEngine.Random;

/// <summary>
/// Most data members without comments here are interface properties from IEnemy and IBuffOwner and
/// are only stored.
/// </summary>
public class Boss : MonoBehaviour, IEnemy, IBuffOwner
{
    [FieldName("特效数组")]
    public List<GameObject> Effects;


    [Header("特效数组1")]
    public List<EffectList> Effects1;

    /// <summary>
    /// One of the four flags OR-ed into `Invincible`. `Start` and `Next` set it to true; nothing in
    /// this class sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool Inv;
    /// <summary>
    /// Created on first access by the `BuffContainer` property and detached in `OnDestroy`.
    /// </summary>
    private BuffContainer _buffContainer;

    [Header("阶段配置")]
    public List<BossStageBase> Stages;

    [Header("手动调用的发射器")]
    public List<Emitter> Emitters;

    [Header("演出配置")]
    public BossPerformanceBase Performance;

    [Header("UI资源配置")]
    [FieldName("名字图片")]
    public string NameSprite;
    [FieldName("名字背景图片")]
    public string NameBgSprite;
    [FieldName("头像图片")]
    public string Portrait;

    [Header("护盾相关")]
    [FieldName("护盾受击特效")]
    public GameObject ShieldHitEffect;
    [FieldName("护盾收缩特效")]
    public GameObject ShieldShrink;
    [FieldName("护盾破碎特效")]
    public GameObject ShieldDes;
    [FieldName("护盾大破碎特效")]
    public GameObject ShieldBigDes;
    [FieldName("有护盾子弹受击特效距离")]
    public float Distance1;
    [FieldName("无护盾子弹受击特效距离")]
    public float Distance2;
    [FieldName("护盾受击特效与中心点距离")]
    public float ShieldDistance;

    [Header("预热相关")]
    [EnumName("预热音效")]
    public EnumAudioClip PreheatClip;
    [FieldName("预热时长")]
    public float PreheatTimeUsed = 1f;
    [FieldName("预热特效")]
    public GameObject PreheatEffect;

    [Header("相机相关设置")]
    [FieldName("Fov范围")]
    public Vector2 FovRange;
    /// <summary>
    /// `BattleStartEvent` always passes this vector to `CreateTempAirWall`, including when it is
    /// zero.
    /// </summary>
    [Header("如果这个值不为零会动态创建上下左右四堵空气墙")]
    public Vector4 PlayerMoveRange;
    [FieldName("内框跟随平滑")]
    public float CameraFollowSmoothInner;
    [FieldName("外框跟随平滑")]
    public float CameraFollowSmoothOuter;

    [Header("物理组件")]
    [FieldName("刚体组件")]
    public Rigidbody2D Rigidbody2;
    [FieldName("BOSS的碰撞器，一些情况下需要禁用一下")]
    public Collider2D Collider2;
    [Header("Boss的碰撞器数组")]
    public List<Collider2D> Colliders;

    [Header("其他设置")]
    [FieldName("开战动画预制体")]
    public GameObject StartSpine;
    [FieldName("开战动画位置")]
    public Vector3 StartSpinePos;
    [FieldName("外观物体")]
    public GameObject Facade;
    [FieldName("判定中心")]
    public Transform 中心点;
    public bool AsTarget = true;
    [FieldName("法阵特效")]
    public GameObject FaZhen;
    [FieldName("嘲讽对话ID")]
    public int SneerId;
    [FieldName("检测范围")]
    public Vector2 CheckBoxSize;
    [FieldName("检测层级")]
    public LayerMask LayerMask;

    [Header("敌人被作为攻击目标的范围")]
    public Vector4 AttackRange;

    /// <summary>
    /// Filled when ghost state turns on: each child collider maps to 1 if it was enabled then, else
    /// 0. Ghost-off reads it to restore only the colliders that were enabled before.
    /// </summary>
    private Dictionary<Collider2D, int> m_ColliderStateDic = new Dictionary<Collider2D, int>();

    #region SORA代码
    public GameObject Self { set; get; }
    #endregion

    #region 临时搬过来的代码
    public Vector3 DeltaPos { get; set; }
    public Vector3 OldPos { get; set; }
    #endregion


    #region 动态数值
    private float m_MaxHP;
    private Tween m_HPTween;
    private Tween m_HPTween1;
    [HideInInspector]
    public int Hand = 3;
    [HideInInspector]
    public int BaoQiState = 0;
    [HideInInspector]
    public int CurDes = -1;
    /// <summary>
    /// 特殊技能索引（-1表示没有）
    /// </summary>
    [HideInInspector]
    public int SpecialSkillIndex = -1;
    public bool ShowHitAnim = true;
    #endregion

    #region 隐藏属性
    [HideInInspector]
    public BossSpine Spine;
    [HideInInspector]
    public Animator Animator;
    [HideInInspector]
    public Animation Animation;
    [HideInInspector]
    public Transform Flux;
    [HideInInspector]
    public bool Nexting;
    [HideInInspector]
    public bool m_CanContinue;
    [HideInInspector]
    public bool StageDuration;
    [HideInInspector]
    public bool SkillDuration;
    [HideInInspector]
    public bool InvincibleStage;
    [HideInInspector]
    public bool CommonState;
    [HideInInspector]
    public bool DontAutoSetDir;
    [HideInInspector]
    public bool Die;
    [HideInInspector]
    public bool InCombat;
    [HideInInspector]
    public bool CameraAdjust;
    [HideInInspector]
    public bool BossIsOut;
    [HideInInspector]
    public bool JiPoStage;
    [HideInInspector]
    public bool AutoAdjustDirInStayTime;
    [HideInInspector]
    public bool AutoAdjustDirInPoint;
    [HideInInspector]
    public bool Move;
    public bool Ghost;
    [HideInInspector]
    public bool CantHitPlayer;
    [HideInInspector]
    public bool FollowMode2;
    [HideInInspector]
    public float MaxSpeed;
    [HideInInspector]
    public float SpeedDownRadius;
    [HideInInspector]
    public float AcceSpeed;
    [HideInInspector]
    public int BossInvincible;

    [HideInInspector]
    public string SpineAnimNameRecord;

    private float m_MaxDurationTime;
    private float m_CurrentDurationTime;

    /// <summary>
    /// Write-only. Routes through the `CurrentDurationTime` setter, which ignores the value unless
    /// `StageDuration` is already true. Set that flag first or the countdown will not start.
    /// </summary>
    public float MaxDurationTime
    {
        set
        {
            m_MaxDurationTime = value;
            CurrentDurationTime = value;
            // Shows the backing field, so if the setter above refused the value, the text shows
            // the previous countdown.
            BattlePanel.Instance.CountDownText.text = Mathf.RoundToInt(m_CurrentDurationTime).ToString();
        }
    }

    [HideInInspector]
    public int CurrentStageIndex;

    [HideInInspector]
    public Vector4 CurTraceRange;

    /// <summary>
    /// Gathers frame time in `Update` until it passes one second, then resets to 0 so the countdown
    /// drops by one whole second.
    /// </summary>
    private float m_CountDownTime;
    /// <summary>
    /// 击中保护间隔
    /// </summary>
    private float m_HitCD;
    /// <summary>
    /// Turns on only the collider at `colliderIndex` and turns off all others. An index outside the
    /// list turns every collider off.
    /// </summary>
    public void ChangeCollider(int colliderIndex = 0)
    {
        for (var i = 0; i < Colliders.Count; i++)
        {
            Colliders[i].enabled = i == colliderIndex;
        }
    }

    #endregion

    #region 位移跟随静态
    /// <summary>
    /// 是否X轴跟随玩家移动
    /// </summary>
    private bool m_Follow_X;
    /// <summary>
    /// 是否Y轴跟随玩家移动
    /// </summary>
    private bool m_Follow_Y;
    /// <summary>
    /// 跟随玩家移动平滑值
    /// </summary>
    private Vector2 m_FollowSmooth;
    /// <summary>
    /// 跟随玩家的位置偏移
    /// </summary>
    private Vector2 m_Offset;
    [FieldName("X活动范围")]
    public Vector2 MoveRange;
    /// <summary>
    /// 移动速度
    /// </summary>
    private float m_CurSpeed;
    [HideInInspector]
    public Vector2 CurMoveRange;

    #endregion
    #region OwnerType常量
    /// <summary>
    /// Returned by `IsBoss`. `Owner` is a fixed value and does not read it.
    /// </summary>
    private bool m_IsBoss = true;

    #endregion

    #region EnemyType常量
    private float m_Weight = 9999f;
    #endregion

    /// <summary>
    /// Assigned in `Start`, so if more than one boss starts, the one that started last is held
    /// here.
    /// </summary>
    public static Boss Instance;
    [HideInInspector]
    public float SkillTime;
    [HideInInspector]
    public bool SkipSkillAfterDelay;
    [HideInInspector]
    public bool Performancing;

    [Header("需要动态控制是否对主角造成伤害的碰撞器")]
    public List<Collider2D> Collider2Ds;

    [HideInInspector]
    public int YuanPing;
    public int Fist;
    [HideInInspector]
    public bool HandDes;
    [HideInInspector]
    public bool Closing;
    [HideInInspector]
    public Transform Fa;

    public bool IsBoss
    {
        get { return m_IsBoss; }
        set { m_IsBoss = value; }
    }
    #region EnemyType相关===========================================

    public float Weight
    {
        get { return m_Weight; }
        set { m_Weight = value; }
    }

    #endregion]
    #region BuffOwner相关==================================
    public OwnerType Owner { get { return OwnerType.Boss; } }

    /// <summary>
    /// Created lazily so the container is attached to this owner only when something first asks for
    /// it.
    /// </summary>
    public BuffContainer BuffContainer
    {
        get
        {
            if (_buffContainer == null)
            {
                _buffContainer = new BuffContainer();
                _buffContainer.Attach(this);
            }
            return _buffContainer;
        }
    }

    public MonoBehaviour Mono { get { return this; } }
    #endregion

    #region Boss相关==============================
    public float InvincibleTime { get; set; }

    public float InitialHP { get; set; }

    public int MaxLevel { get; set; }

    public float DamageRate { get; set; }

    public float SkillCDRate { get; set; }

    public float MoveSpeedRate { get; set; }

    public float FlySpeedRate { get; set; }

    public float XiaoDanExpAward { get; set; }

    public float HitInvincible { get; set; }

    #region ICanHit相关

    /// <summary>
    /// 最大血量
    /// </summary>
    public float MaxHP
    {
        get
        {
            return m_MaxHP;
        }
        // Setting the maximum also fills current health through the `CurHP` setter. The four bar
        // images are then tweened to full over 0.3 s so a new stage's bar refills visibly.
        set
        {
            m_MaxHP = value;
            CurHP = value;
            DOTween.To(() => BattlePanel.Instance.BossHPImage.fillAmount, x => BattlePanel.Instance.BossHPImage.fillAmount = x, 1f, 0.3f);
            DOTween.To(() => BattlePanel.Instance.BossHPDelayImage.fillAmount, x => BattlePanel.Instance.BossHPDelayImage.fillAmount = x, 1f, 0.3f);
            DOTween.To(() => BattlePanel.Instance.BossHPImage1.fillAmount, x => BattlePanel.Instance.BossHPImage1.fillAmount = x, 1f, 0.3f);
            DOTween.To(() => BattlePanel.Instance.BossHPDelayImage1.fillAmount, x => BattlePanel.Instance.BossHPDelayImage1.fillAmount = x, 1f, 0.3f);
        }
    }

    /// <summary>
    /// 当前血量
    /// </summary>
    public float CurHP
    {
        get
        {
            return m_CurHP;
        }
        set
        {
            //你无敌可以直接返回
            if (BaseSingleTon<BattleManager>.Instance.Invincible()) return;

            // Holds a reduced change for one special case. A value of 0 means "apply the requested
            // value as is".
            float Value = 0;
            // Each hit tagged "A49" increments `Strom`. If the object's name contains "大机器人" and
            // health is dropping, only 30% of the loss is kept. For example, current 1000 and
            // requested 900 gives Value -30, so health becomes 970.
            if (BaseSingleTon<BattleManager>.Instance.CurDamageTag == "A49")
            {
                BaseSingleTon<BattleManager>.Instance.Strom++;
                if (name.Contains("大机器人") && value < m_CurHP)
                {
                    Value = (value - m_CurHP) * 0.3f;
                }
            }

            if (Value != 0)
            {
                // Both branches clamp health to 0..1e9, so overkill damage stops at 0 instead of
                // going negative.
                m_CurHP = Mathf.Clamp(m_CurHP + Value, 0, 1000000000);
            }
            else
            {
                m_CurHP = Mathf.Clamp(value, 0, 1000000000);
            }

            // While health stays positive, the main bars jump at once to the new ratio. The delay
            // bars tween to it over 0.5 s. Killing the previous tween first stops overlapping
            // tweens from fighting over the fill.
            if (m_CurHP > 0)
            {
                BattlePanel.Instance.BossHPImage.fillAmount = m_CurHP / MaxHP;
                BattlePanel.Instance.BossHPImage1.fillAmount = m_CurHP / MaxHP;
                m_HPTween.Kill();
                m_HPTween = BattlePanel.Instance.BossHPDelayImage.DOFillAmount(m_CurHP / MaxHP, 0.5f);
                m_HPTween1.Kill();
                m_HPTween1 = BattlePanel.Instance.BossHPDelayImage1.DOFillAmount(m_CurHP / MaxHP, 0.5f);
            }
            else
            {
                // The zero-health branch ends the stage by "JiPo": it flags the stage and resets
                // the all-stages no-kill counter. When the player took no hit this stage, it also
                // raises the no-hit events.
                JiPoStage = true;

                Player.AllStageNoKill = 0;

                if (Player.Instance.StageNoHit == 1)
                {
                    GameManager.StatisticsMgr.TotalStage2++;
                    //全局无双成就
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageWuShang, new object[] { Player.Instance });
                    //击破无双
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageJiPoWuShang, new object[] { Player.Instance });
                }

                GameManager.StatisticsMgr.TotalStage1++;
                //阶段完成
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageEnd, new object[] { Player.Instance });

                //第几阶段完成
                EventId eventId = (EventId)Enum.Parse(typeof(EventId), "StageEnd" + (CurrentStageIndex + 1));
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(eventId, new object[] { Player.Instance });

                //击破阶段完成
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageJiPo, new object[] { Player.Instance });


                BattlePanel.Instance.BossHPImage.fillAmount = 0;
                BattlePanel.Instance.BossHPImage1.fillAmount = 0;

                m_HPTween.Kill();
                // `m_CurHP` is 0 here, so the delay bars tween down to empty.
                m_HPTween = BattlePanel.Instance.BossHPDelayImage.DOFillAmount(m_CurHP / MaxHP, 0.5f);
                m_HPTween1.Kill();
                m_HPTween1 = BattlePanel.Instance.BossHPDelayImage1.DOFillAmount(m_CurHP / MaxHP, 0.5f);

                if (BaseSingleTon<BattleManager>.Instance.CurDamageTag == "冰雪飞行")
                {
                    BaseSingleTon<BattleManager>.Instance.TieKao++;
                }
                if (BaseSingleTon<BattleManager>.Instance.CurDamageTag == "冰霜大炮弹" && CurrentStageIndex == Stages.Count - 1)
                {
                    print("冰霜大炮弹");
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.IceDash);
                }



                // `Next` sets `Inv`, so later `Hit` calls fall into the shielded branch while the
                // stage transition runs.
                StartCoroutine(Next());
            }
            // The damage tag only applies to the single change that carried it, so it is cleared
            // after every write, whatever the branch.
            BaseSingleTon<BattleManager>.Instance.CurDamageTag = "";
            BattlePanel.Instance.BossHp.text = m_CurHP.ToString();
        }
    }
    private float m_CurHP;


    #endregion

    #region 特殊阶段

    /// <summary>
    /// The timeout path for a stage. It raises the same stage-end statistics and events as the
    /// zero-health branch of `CurHP`, but uses the not-JiPo event instead, and does not touch the
    /// health bars.
    /// </summary>
    public void EnterNextStage()
    {
        BattlePanel.Instance.CountDownText.gameObject.SetActive(false);

        if (Player.Instance.StageNoHit == 1)
        {
            GameManager.StatisticsMgr.TotalStage3++;
            //全局无双成就
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageWuShang, new object[] { Player.Instance });
            //全部无双
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageQuanBiWuShang, new object[] { Player.Instance });
        }

        GameManager.StatisticsMgr.TotalStage1++;
        //阶段完成
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageEnd, new object[] { Player.Instance });

        //第几阶段完成
        EventId eventId = (EventId)Enum.Parse(typeof(EventId), "StageEnd" + (CurrentStageIndex + 1));
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(eventId, new object[] { Player.Instance });


        //非击破完成阶段
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.StageNotJiPo, new object[] { Player.Instance });


        StartCoroutine(Next());
    }

    public float CurrentDurationTime
    {
        get
        {
            return m_CurrentDurationTime;
        }
        // `Update` calls this once per elapsed second with the value lowered by 1. A write is
        // ignored during battle-wide invincibility or when the stage has no duration.
        set
        {
            // 无视持续时间

            if (BaseSingleTon<BattleManager>.Instance.Invincible()) return;


            if (!StageDuration)
                return;
            m_CurrentDurationTime = value;
            BattlePanel.Instance.CountDownText.text = Mathf.RoundToInt(m_CurrentDurationTime).ToString();

            // At 8 seconds or less, every tick plays the countdown sound again.
            if (value <= 8)
                AudioMgr.PlaySound(EnumBind.CountDown, AudioMgr.AudioType.Sound, true);

            // The countdown text is always visible in invincible stages; other stages show it only
            // in the last 8 seconds.
            if (Stages[CurrentStageIndex].IsInvincible || value <= 8)
                BattlePanel.Instance.CountDownText.gameObject.SetActive(true);
            // Reaching zero ends the stage by timeout. `Update` stops ticking once the value is no
            // longer positive, so this fires once per countdown.
            if (m_CurrentDurationTime <= 0)
            {
                EnterNextStage();
            }
        }
    }
    /// <summary>
    /// BOSS是否能开启下一阶段
    /// </summary>
    public bool CanContinue
    {
        get { return m_CanContinue; }
        set { m_CanContinue = value; }
    }
    #endregion

    public Transform Trans
    {
        get { return transform; }
    }
    #region CanHit相关
    public bool Invincible
    {
        // Any one of the four sources blocks normal damage in `Hit`. `InvincibleTime` is counted
        // down in `Update`, so it only protects while it stays above zero.
        get { return InvincibleStage || InvincibleTime > 0 || Ghost || Inv; }
    }

    public bool IsGround
    {
        // True when a collider on `LayerMask` overlaps an axis-aligned box of `CheckBoxSize`
        // centred on 中心点. The Collider2D result converts to bool by being non-null.
        get { return Physics2D.OverlapBox(中心点.transform.position, CheckBoxSize, 0, LayerMask); }
    }
    #endregion

    #endregion

    #region ICanHit相关
    public int Dir { get; set; }
    #endregion

    #region BuffOwner相关

    public int OneHP { get; set; }

    public int Fumo { get; set; }

    public float SprintCostRate { get; set; }

    public float NormalDamageRate { get; set; }

    public float PropDamageRate { get; set; }

    public float SpellCardDamageRate { get; set; }

    public float TurnDirSpeedDownTime { get; set; }

    public float SpeedDownTime { get; set; }
    public float SpeedDownTimeAir { get; set; }

    public float FlyMinusSpeed { get; set; }

    public float SpeedUpTime { get; set; }

    public float JiaoXie { get; set; }

    #endregion
    #region Player相关

    public float InitHP { get; set; }

    public int InitLevel { get; set; }

    public float ShootIntervalFK { get; set; }

    public int NewFumo { get; set; }
    public float InitHPFragment { get; set; }

    public float MaxEnergy { get; set; }

    public int FreeSpellCardTimes { get; set; }
    #endregion

    /// <summary>
    /// Initialises the boss. It caches components and child transforms used by later methods (`Fa`
    /// by `Hit`, `Spine` by `FixedUpdate` and `Next`), publishes `Instance`, and starts with `Inv`
    /// set. It also subscribes to all boss events.
    /// </summary>
    private void Start()
    {
        BaseSingleTon<BattleManager>.Instance.BattleAfter = false;
        if (Effects1 != null && Effects1.Count > 0)
        {
            // All particle groups in `Effects1` start without emission; `ShowEffect1` turns them
            // on by index.
            Effects1.ForEach(a => { a.Effects.ForEach(b => { b.enableEmission = false; }); });
        }
        Fa = transform.Find("外观");
        Instance = this;
        Self = 中心点.gameObject;
        DeltaPos = Vector2.zero;
        OldPos = 中心点.position;
        Player.AllStageNoHit = 1;
        Player.AllStageNoKill = 1;
        Inv = true;
        Spine = GetComponentInChildren<BossSpine>();
        Animator = GetComponent<Animator>();
        Animation = GetComponent<Animation>();
        Flux = transform.Find("Fluxs");

        // Falls back to the first CircleCollider2D among the children when none is assigned.
        if (Collider2 == null)
        {
            Collider2 = GetComponentInChildren<CircleCollider2D>();
        }

        RegisterEvent();
        BaseSingleTon<BattleManager>.Instance.ResetCount();
    }


    private void Update()
    {
        // Runs even outside combat. The lower bound of -0.001 keeps the timer just below zero, so
        // `Invincible` reads false instead of drifting far negative.
        InvincibleTime = Mathf.Clamp(InvincibleTime - Time.deltaTime, -0.001f, 10000000000000f);

        if (!InCombat)
            return;

        #region 血量Mark位置
        SetMarkPos();
        #endregion

        // Shared cooldown for `Hit` calls that pass a non-zero hit interval. It only counts down
        // during combat.
        m_HitCD -= Time.deltaTime;

        #region 时间走动这块

        if (CurrentDurationTime > 0)
        {
            m_CountDownTime += Time.deltaTime;
            // The remainder past one second is dropped when the accumulator resets. With 60 fps
            // frames this gives about one tick per 61 frames.
            if (m_CountDownTime > 1)
            {
                m_CountDownTime = 0;
                CurrentDurationTime -= 1;
            }
        }
        #endregion


        // `DeltaPos` is the judgement centre's movement during the last frame, measured before
        // `OldPos` is moved up.
        DeltaPos = 中心点.transform.position - OldPos;
        OldPos = 中心点.transform.position;

    }

    /// <summary>
    /// Stores the follow mode for `FixedUpdate`. A non-zero component of `axis` turns on following
    /// on that axis. Current speed is reset so a new follow mode starts from rest.
    /// </summary>
    public virtual void FollowSetting(Vector2 axis, Vector2 smooth, Vector2 offset, float maxSpeed = 0, float speedDownRadius = 0, bool followmode2 = false, float acceSpeed = 0, float speed = 0)
    {
        m_Follow_X = axis.x != 0;
        m_Follow_Y = axis.y != 0;
        m_FollowSmooth = smooth;
        m_Offset = offset;
        FollowMode2 = followmode2;
        m_CurSpeed = 0;
        MaxSpeed = maxSpeed;
        SpeedDownRadius = speedDownRadius;
        AcceSpeed = acceSpeed;
    }

    private void FixedUpdate()
    {
        // Adjusts camera size from the boss's viewport position. Both bounds of each range apply
        // to x and y alike.
        if (CameraAdjust)
        {
            if (CameraFollow.Instance.IsFollow)
            {
                Vector2 pos = Camera.main.WorldToViewportPoint(transform.position);
                if (pos.x < SettingMgr.Instance.BossOuterRange.x || pos.x > SettingMgr.Instance.BossOuterRange.y ||
                    pos.y < SettingMgr.Instance.BossOuterRange.x || pos.y > SettingMgr.Instance.BossOuterRange.y)
                {
                    // Outside the outer box, the growth rate is the larger distance from viewport
                    // centre times the smoothing, capped at the max speed. For example, pos (0.95,
                    // 0.5) gives distance 0.45, and with smoothing 2 the rate is 0.9 per second
                    // until `Size` reaches `FovRange.y`.
                    float distanceX = Mathf.Abs(pos.x - 0.5f);
                    float distanceY = Mathf.Abs(pos.y - 0.5f);
                    float distance = distanceX > distanceY ? distanceX : distanceY;

                    distance = SettingMgr.Instance.FovEnlargeMaxSpeed < distance * SettingMgr.Instance.FovEnlargeSmooth ? SettingMgr.Instance.FovEnlargeMaxSpeed : distance * SettingMgr.Instance.FovEnlargeSmooth;
                    if (SettingMgr.Instance.Size < CameraFollow.Instance.FovRange.y)
                    {
                        SettingMgr.Instance.Size += Time.fixedDeltaTime * distance;
                    }
                }

                if (pos.x > SettingMgr.Instance.BossInnerRange.x && pos.x < SettingMgr.Instance.BossInnerRange.y &&
                    pos.y > SettingMgr.Instance.BossInnerRange.x && pos.y < SettingMgr.Instance.BossInnerRange.y)
                {
                    float distanceX = Mathf.Abs(pos.x - 0.5f);
                    float distanceY = Mathf.Abs(pos.y - 0.5f);
                    // Inside the inner box, the rate uses 1 minus the smaller centre offset, so a
                    // boss near the centre shrinks the view fastest. For example, pos (0.5, 0.6)
                    // gives 1 - 0 = 1 before the cap.
                    float distance = distanceX < distanceY ? 1 - distanceX : 1 - distanceY;
                    distance = SettingMgr.Instance.FovReduceSpeed < distance * SettingMgr.Instance.FovReduceSmooth ? SettingMgr.Instance.FovReduceSpeed : distance * SettingMgr.Instance.FovReduceSmooth;
                    if (SettingMgr.Instance.Size > CameraFollow.Instance.FovRange.x)
                    {
                        SettingMgr.Instance.Size -= Time.fixedDeltaTime * distance;
                    }
                }
            }
        }
        // On this config, a grounded boss playing one of the `KappaSpine` listed animations is
        // carried by the shared movement delta. The cast relies on `Spine` being a `KappaSpine`
        // whenever `KappaConfig` exists.
        if (KappaConfig.Instance != null && IsGround && (Spine as KappaSpine).Anims.Contains(Spine.Anim.AnimationName))
        {
            transform.position += Singleton<OtherMoveManager>.Instance.MoveDeltaFixed();
        }
        #region 弹跳
        if (KappaConfig.Instance != null && KappaConfig.Instance.Bounce && Mathf.Abs(Instance.中心点.position.x - Player.Heart.position.x) < KappaConfig.Instance.CurDistance)
        {
            Vector3 dir = Player.Heart.position - Instance.中心点.position;
            Vector2 forceRange = KappaConfig.Instance.CurAdjustForceRange;
            // Force falls off inversely with horizontal distance and is clamped to the configured
            // range. For example, coefficient 10 at dx 2 gives 5. At dx 0 the division gives
            // infinity, which the clamp caps at `forceRange.y`.
            float realForce = Mathf.Clamp(KappaConfig.Instance.CurXiShu / Mathf.Abs(dir.x), forceRange.x, forceRange.y);
            Vector2 finalForce = new Vector2((dir.x > 0 ? 1 : -1) * realForce, 0);
            Rigidbody2.AddForce(finalForce);
        }

        #endregion
        // Acceleration-based follow. Near the player the speed is pushed toward zero; farther away
        // it accelerates toward the player, always clamped to ±`MaxSpeed`.
        if (FollowMode2)
        {
            if (Performance is BossPerformance_Suika && Spine.Anim.AnimationName != Spine.GetMove(MaxSpeed))
            {
                Spine.SetAnimForce(Spine.GetMove(MaxSpeed));
            }
            if (Mathf.Abs(transform.position.x - Player.Instance.transform.position.x) < SpeedDownRadius)
            {
                // Braking step opposes the current sign. A speed of 0 or less is pushed positive.
                float v = (m_CurSpeed > 0 ? -1 : 1) * AcceSpeed * Time.fixedDeltaTime;
                m_CurSpeed = Mathf.Clamp(m_CurSpeed + v, -MaxSpeed, MaxSpeed);
                // Inside the radius, the boss only moves while its speed is positive and above 1.5
                // steps of acceleration.
                if (m_CurSpeed > AcceSpeed * Time.fixedDeltaTime * 1.5f)
                {
                    float realX = m_Follow_X ? transform.position.x + m_CurSpeed * Time.fixedDeltaTime : transform.position.x;
                    transform.position = new Vector3(realX, transform.position.y, transform.position.z);
                }
            }
            else
            {
                int realDir = Player.Transform.position.x > transform.position.x ? 1 : -1;
                m_CurSpeed = Mathf.Clamp(m_CurSpeed + realDir * AcceSpeed * Time.fixedDeltaTime, -MaxSpeed, MaxSpeed);
                float realX = m_Follow_X ? transform.position.x + m_CurSpeed * Time.fixedDeltaTime : transform.position.x;
                transform.position = new Vector3(realX, transform.position.y, transform.position.z);
            }
        }
        else
        {
            // Smoothed follow. Each axis lerps toward the player's position plus offset by
            // fixedDeltaTime / smooth. For example, dt 0.02 and smooth 0.2 close 10% of the gap
            // per step.
            if (m_Follow_X || m_Follow_Y)
            {
                Vector3 playerPos = transform.position;
                if (m_Follow_X)
                {
                    Vector2 pVec = new Vector2(m_Offset.x + Player.Transform.position.x, transform.position.y);
                    playerPos = Vector3.Lerp(transform.position, pVec, Time.fixedDeltaTime / m_FollowSmooth.x);
                }
                Vector3 enemyPos = transform.position;
                if (m_Follow_Y)
                {
                    var ePos = new Vector2(transform.position.x, m_Offset.y + Player.Transform.position.y);
                    enemyPos = Vector3.Lerp(transform.position, ePos, Time.fixedDeltaTime / m_FollowSmooth.y);
                }
                // Only the x from the first lerp and the y from the second are kept. The
                // two-argument constructor sets z to 0.
                transform.position = new Vector3(playerPos.x, enemyPos.y);
            }
        }
        // The sprite faces the player (y rotation 180 when the player is to the right) while
        // following or standing still. It does not when direction is locked or a performance is
        // running.
        if (m_Follow_X || m_Follow_Y || !Move)
        {
            if (CommonState && !DontAutoSetDir && !Performancing)
                Spine.Trans.eulerAngles = new Vector3(0, Player.Transform.position.x > transform.position.x ? 180 : 0, 0);
        }
        if (AutoAdjustDirInStayTime || AutoAdjustDirInPoint)
        {
            if (!Performancing)
            {
                // Turns the whole boss toward the player and zeroes the spine's local rotation, so
                // the facing is not applied twice.
                Trans.eulerAngles = new Vector3(Trans.eulerAngles.x, Player.Instance.transform.position.x > Trans.position.x ? 180 : 0,
                    transform.eulerAngles.z);
                Spine.transform.localEulerAngles = Vector3.zero;
            }
        }

        // A zero range means no limit. Otherwise x is clamped after all movement this step, so the
        // clamp wins over following and bouncing.
        if (CurMoveRange != Vector2.zero)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, CurMoveRange.x, CurMoveRange.y), transform.position.y, transform.position.z);
        }
    }


    /// <summary>
    /// Releases everything `Start` and the buff property attached. Each event registered in
    /// `RegisterEvent` has a matching removal in `UnRegisterEvent`.
    /// </summary>
    protected void OnDestroy()
    {
        _buffContainer?.Dettach();
        BaseSingleTon<BattleManager>.Instance.RemoveEnemy(GetInstanceID());
        UnRegisterEvent();
    }

    /// <summary>
    /// Every handler reads its payload from arg[1]; some also read arg[2]. The names must match
    /// exactly the strings or constants that other code raises.
    /// </summary>
    private void RegisterEvent()
    {
        EventMgr.RegisterEvent("特殊技能索引", SpecialSkillIndexEvent);

        EventMgr.RegisterEvent("显示Boss身上特效", ShowEffect);
        EventMgr.RegisterEvent("关闭Boss身上特效", HideEffect);
        EventMgr.RegisterEvent("显示Boss身上特效1", ShowEffect1);
        EventMgr.RegisterEvent("关闭Boss身上特效1", HideEffect1);
        EventMgr.RegisterEvent(EventName.BossInvincible, BossInvincibleEvent);
        EventMgr.RegisterEvent("Boss血量比例", HPRateEvent);
        EventMgr.RegisterEvent(EventName.CurHP, CurHPEvent);
        EventMgr.RegisterEvent(EventName.InvincibleTime, InvincibleTimeEvent);
        EventMgr.RegisterEvent(EventName.BattleStart, BattleStartEvent);
        EventMgr.RegisterEvent(EventName.BossPerformance, BossPerformanceEvent);
        EventMgr.RegisterEvent(EventName.EnemyHP, EnemyHP);
        EventMgr.RegisterEvent(EventName.Hand, HandEvent);
        EventMgr.RegisterEvent("不能对玩家造成伤害", CantHitPlayerEvent);
        EventMgr.RegisterEvent("灵体状态", GhostState);
        EventMgr.RegisterEvent("不对玩家造成伤害状态", CantHitPlayerStateEvent);


    }

    /// <summary>
    /// Marks or unmarks the colliders in `Collider2Ds` through their names. "0" strips every copy
    /// of the suffix with `Replace`; any other value appends it once more, so repeated "on" calls
    /// stack the suffix.
    /// </summary>
    private object CantHitPlayerStateEvent(object[] arg)
    {

        if (arg[1].ToString() == "0")
        {
            Collider2Ds.ForEach(a =>
            {
                a.name = a.name.Replace("不对主角造成伤害", "");
            });
        }
        else
        {

            Collider2Ds.ForEach(a =>
            {
                a.name += "不对主角造成伤害";
            });

        }
        return null;
    }

    /// <summary>
    /// Deactivating before activating restarts the effect object even if it is already shown.
    /// arg[1] must parse as an int index into `Effects`, or an exception is thrown.
    /// </summary>
    private object ShowEffect(object[] arg)
    {
        Effects[int.Parse(arg[1].ToString())].SetActive(false);
        Effects[int.Parse(arg[1].ToString())].SetActive(true);
        return null;
    }

    private object HideEffect(object[] arg)
    {
        Effects[int.Parse(arg[1].ToString())].SetActive(false);
        return null;
    }

    /// <summary>
    /// Turns on emission for every particle system in the indexed group. Like `HideEffect1`, it
    /// throws on a non-integer or out-of-range index.
    /// </summary>
    private object ShowEffect1(object[] arg)
    {
        Effects1[int.Parse(arg[1].ToString())].Effects.ForEach(a =>
        {
            a.enableEmission = true;
        });
        return null;
    }

    private object HideEffect1(object[] arg)
    {
        Effects1[int.Parse(arg[1].ToString())].Effects.ForEach(a =>
        {
            a.enableEmission = false;
        });
        return null;
    }

    private object BossInvincibleEvent(object[] arg)
    {
        print("Boss无敌事件");
        // The read or write behaviour comes from `ToolFun.EventTemplate`; the lambda is how it
        // stores a new value.
        return ToolFun.EventTemplate<int>(BossInvincible, arg, x => BossInvincible = x, Owner);
    }

    private object HPRateEvent(object[] arg)
    {
        // The ratio is computed fresh on each call and the setter only changes the local, so
        // callers can read but not change health through this event.
        float rate = CurHP / MaxHP;
        return ToolFun.EventTemplate(rate, arg, x => rate = x, Owner);
    }

    private object CantHitPlayerEvent(object[] arg)
    {
        CantHitPlayer = arg[1].ToString() == "1";
        return null;
    }

    /// <summary>
    /// 灵体状态
    /// </summary>
    private object GhostState(object[] arg)
    {
        // "1" enters ghost state: it records each child collider's enabled state, then disables
        // them all. Other values re-enable the ones recorded as enabled and leave the record in
        // place.
        if (arg[1].ToString() == "1")
        {
            m_ColliderStateDic.Clear();
            var coll2Ds = GetComponentsInChildren<Collider2D>().ToList();
            foreach (var coll2D in coll2Ds)
            {
                print("碰撞器名字:" + coll2D.name);
                m_ColliderStateDic[coll2D] = coll2D.enabled ? 1 : 0;
                coll2D.enabled = false;
            }
        }
        else
        {
            m_ColliderStateDic.ForEach(a =>
            {
                if (a.Value == 1)
                {
                    a.Key.enabled = true;
                }
            });
        }
        // Ghost feeds `Invincible` and also removes the boss from targeting. For Robot
        // performances that have the "变亮" animation, the matching 变暗/变亮 animation is forced.
        Ghost = arg[1].ToString() == "1";
        AsTarget = !(arg[1].ToString() == "1");

        if (Performance is BossPerformanceRobot && Spine.Anim.skeleton.Data.FindAnimation("变亮") != null)
        {
            Spine.SetAnimForce(Ghost ? "变暗" : "变亮", false, true, null, 27);
        }

        return null;
    }

    private object HandEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(Hand, arg, x => Hand = x, Owner);
    }

    /// <summary>
    /// Non-negative values heal through `CurHP`. Negative values are routed through `Hit` as damage
    /// of the opposite sign. Angle 999 means no shield effect is spawned, and interval 0 skips the
    /// hit cooldown. arg[2] picks the damage type, defaulting to normal.
    /// </summary>
    private object EnemyHP(object[] arg)
    {
        float value = ToolFun.TortabexToFloat(arg[1].ToString());
        if (value >= 0)
            CurHP += value;
        else
        {
            DamageType type = DamageType.Normal;
            if (arg[2].ToString() == "道具")
                type = DamageType.Prop;
            if (arg[2].ToString() == "符卡")
                type = DamageType.SpellCard;
            Hit(-value, 0, 999, true, 0, type);
        }
        return null;
    }

    private void UnRegisterEvent()
    {
        EventMgr.UnRegisterEvent("特殊技能索引", SpecialSkillIndexEvent);

        EventMgr.UnRegisterEvent("显示Boss身上特效", ShowEffect);
        EventMgr.UnRegisterEvent("关闭Boss身上特效", HideEffect);
        EventMgr.UnRegisterEvent("显示Boss身上特效1", ShowEffect1);
        EventMgr.UnRegisterEvent("关闭Boss身上特效1", HideEffect1);
        EventMgr.UnRegisterEvent(EventName.BossInvincible, BossInvincibleEvent);
        EventMgr.UnRegisterEvent("Boss血量比例", HPRateEvent);
        EventMgr.UnRegisterEvent(EventName.CurHP, CurHPEvent);
        EventMgr.UnRegisterEvent(EventName.InvincibleTime, InvincibleTimeEvent);
        EventMgr.UnRegisterEvent(EventName.BattleStart, BattleStartEvent);
        EventMgr.UnRegisterEvent(EventName.BossPerformance, BossPerformanceEvent);
        EventMgr.UnRegisterEvent(EventName.EnemyHP, EnemyHP);
        EventMgr.UnRegisterEvent(EventName.Hand, HandEvent);
        EventMgr.UnRegisterEvent("灵体状态", GhostState);
        EventMgr.UnRegisterEvent("不能对玩家造成伤害", CantHitPlayerEvent);
        EventMgr.UnRegisterEvent("不对玩家造成伤害状态", CantHitPlayerStateEvent);
    }

    private object SpecialSkillIndexEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(SpecialSkillIndex, arg, x => SpecialSkillIndex = x, Owner);
    }

    private object InvincibleTimeEvent(object[] arg)
    {
        // During an invincible stage, the timer is raised to at least 0.1 before the template
        // runs, so reads see a positive value.
        if (InvincibleStage && InvincibleTime <= 0)
            InvincibleTime = 0.1f;
        return ToolFun.EventTemplate(InvincibleTime, arg, x => InvincibleTime = x, Owner);
    }

    private object CurHPEvent(object[] arg)
    {
        return ToolFun.EventTemplate(CurHP, arg, x => CurHP = x, Owner);
    }

    /// <summary>
    /// Starts combat: it clears the pre-battle flag, raises the battle start events and asks for
    /// temporary air walls. Once `InCombat` is set, `Update` and the countdown run. After a 2000 ms
    /// timer it starts the opening performance, "StageBefore_0" on a restart and "BattleBefore"
    /// otherwise.
    /// </summary>
    public virtual object BattleStartEvent(object[] arg)
    {
        BaseSingleTon<BattleManager>.Instance.BattleBefore = false;
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BattleStart, new object[] { Player.Instance });
        EventMgr.ExecuteEvent(EventName.CreateTempAirWall, new object[] { PlayerMoveRange });

        // A hidden scene mask is shown and faded from alpha 0 up to its target alpha over 1.5 s.
        // The tween is stored in `GameManager.Tweens`.
        if (BaseSingleTon<BattleManager>.Instance.SceneMask != null && !BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().enabled)
        {
            BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().enabled = true;
            var color = BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().color;


            if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 6)
            {
                color = new Color(1, 1, 1, 140f / 255f);
            }

            BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0);
            GameManager.Tweens.Add(BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().DOFade(color.a, 1.5f));
        }
        else if (BaseSingleTon<BattleManager>.Instance.SceneMask != null)
        {
            if (BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 6 || BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 331)
            {
                if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 66)
                {
                    print(222222222);
                    BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().enabled = true;
                    var color = new Color(1, 1, 1, 200f / 255f);
                    BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0);
                    GameManager.Tweens.Add(BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().DOFade(color.a, 1.5f));
                }
                else
                {
                    print(333333333);
                    BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().enabled = true;
                    var color = new Color(1, 1, 1, 140f / 255f);
                    BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0);
                    GameManager.Tweens.Add(BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>().DOFade(color.a, 1.5f));
                }
            }
        }
        InCombat = true;
        TimeManager.Timer.AddTimeTask(a =>
        {
            if (BaseSingleTon<BattleManager>.Instance.AlreadyReStart)
            {
                Performance.ExecutePerformance("StageBefore_0");
            }
            else
            {
                Performance.ExecutePerformance("BattleBefore");
            }
        }, 2000, TimeUnit.Millisecond);
        return null;
    }

    public virtual object BossPerformanceEvent(object[] arg)
    {
        Performance.ExecutePerformance(arg[1].ToString());
        return null;
    }

    #region 阶段相关

    /// <summary>
    /// Stage transition. It blocks damage, flags `Nexting` and `Closing`, starts clearing bullets
    /// in parallel and plays the shield break effect. It then waits for the current stage's `Exit`
    /// before awarding exp and running the "StageAfter_" performance for the same index. `Die` is
    /// set when this is the last stage.
    /// </summary>
    private IEnumerator Next()
    {
        Debug.Log(string.Format("{0}阶段结束，尝试进入下一阶段", CurrentStageIndex));
        m_CurSpeed = 0;
        Inv = true;
        Nexting = true;
        Closing = true;

        StartCoroutine(ClearAndClose());

        MonoSingleton<CameraShakeMgr>.Instance.ClearAllShake();
        CameraShakeMgr.SetVibration(EnumBind.StageEndCameraShake);
        // Deactivate then activate restarts the shield break effect.
        ShieldDes.SetActive(false);
        ShieldDes.SetActive(true);
        if (CurrentStageIndex == Stages.Count - 1)
            Die = true;
        // Stops the stage's running coroutines before `Exit` so old skill routines cannot keep
        // firing during the transition.
        Stages[CurrentStageIndex].StopAllCoroutines();
        yield return StartCoroutine(Stages[CurrentStageIndex].Exit());
        Player.Instance.CurExp += Stages[CurrentStageIndex].AwardExp;
        if (string.IsNullOrEmpty(Stages[CurrentStageIndex].StageEndSpineAnim))
        {
            Spine.SetAnimForce(Spine.GetBreath());
        }
        Performance.ExecutePerformance("StageAfter_" + CurrentStageIndex);
    }
    #endregion

    public bool Miss { get; set; }

    public int SnowflakeFragment { get; set; }
    public int Coin { get; set; }

    public float CurExp { get; set; }

    public int CurLevel { get; set; }

    public float ShootInterval { get; set; }

    public float ShootIntervalRate { get; set; }

    public int WoundHPDecrease { get; set; }

    public int WoundLevelDecrease { get; set; }

    public float ExitSprintInvincible { get; set; }

    public float ExitFlyInvincible { get; set; }

    public float ShortSprintCost { get; set; }

    public float LongSprintCost { get; set; }

    public float FlyCost { get; set; }

    public float FlyDurationCost { get; set; }

    public float FlyDurationCostRate { get; set; }

    public int FlyTimes { get; set; }

    public float EnergyRecover { get; set; }

    public float EnergyRecoverRate { get; set; }

    public float EnergyRecoverRateAir { get; set; }

    public float CoinGetRate { get; set; }

    public float SSBSSDJGL { get; set; }

    public int IceEliminateBullet { get; set; }

    public int CanSprint { get; set; }

    public int CanFly { get; set; }

    public float AimStrength { get; set; }

    public float PlayerBulletScaleRate { get; set; }

    public float EnemyBulletScaleRate { get; set; }

    public float EnemyBulletSpeedRate { get; set; }

    public float PlayerBulletSpeedRate { get; set; }

    public float SpecialInvincibleTime { get; set; }

    public float Energy { get; set; }

    public int SprintEliminateBullet { get; set; }

    public int GhostDash { get; set; }

    public int TransferDash { get; set; }

    public float FlyDamage { get; set; }

    public float FlyDamageCD { get; set; }

    public float RoleScaleRate { get; set; }

    public float SpellCardFail_P { get; set; }

    public int Kasa { get; set; }

    public int FKSLYJYHQSL { get; set; }

    public int GDFJ { get; set; }

    public int SprintNoCost { get; set; }

    public int FlyNoCost { get; set; }

    public float EnemyBulletSpeedDownRange { get; set; }

    public float EnemyBulletSppedDownRate { get; set; }

    public int CanRecoverEnergy { get; set; }

    public float PlayerCanTurnDir { get; set; }

    public float ExpRate { get; set; }

    public float ExtraQPRadius { get; set; }

    public float SpellCardInvincibleTimeRate { get; set; }

    public int LevelProtect { get; set; }

    public float SprintDistanceRate { get; set; }

    public float MoveSpeed { get; set; }

    public float JumpPowerRate { get; set; }

    public int JumpTimes { get; set; }

    public float FKSFBKDJGL { get; set; }

    public float DBSLYSH { get; set; }

    public int CanTurnDir { get; set; }

    /// <summary>
    /// A non-zero `hitInterval` makes the hit obey the shared cooldown: a hit is dropped while
    /// `m_HitCD` is still positive, and an accepted hit restarts it.
    /// </summary>
    public virtual void Hit(float damage, float exp, float angle, bool sound = true, float hitInterval = 0, DamageType type = DamageType.Normal, bool sword = false)
    {
        if (hitInterval != 0)
        {
            if (m_HitCD > 0)
                return;
            m_HitCD = hitInterval;
        }


        // The hit lands only when no invincibility source is active and `BossInvincible` is not 1.
        // Damage is scaled by the player's damage rate and the per-type rate.
        if (!Invincible && BossInvincible != 1)
        {
            if (ShowHitAnim)
                Animator.Play("受击");
            Player.Instance.CurExp += exp;
            CurHP -= damage * Player.Instance.DamageRate * ToolFun.GetDamageRate(type);
            // The hit sound is chosen after damage: above 30% health plays the high-HP clip,
            // otherwise the low-HP clip.
            var clip = CurHP / MaxHP > 0.3 ? EnumBind.BossHighHpHit : EnumBind.BossLowerHpHit;
            if (sound)
                AudioMgr.PlaySoundGP(clip, 0, AudioMgr.AudioType.Sound);
        }
        else
        {

            if (sound)
                AudioMgr.PlaySoundGP(EnumBind.BossInvincibleHit, 0, AudioMgr.AudioType.Sound);

            // Angle 999 suppresses the shield effect, and angle 0 keeps the prefab's own rotation.
            // A sword hit uses the shared `BossHit` prefab instead of `ShieldHitEffect`.
            if (angle != 999)
            {
                var risePower = Instantiate(sword ? SettingMgr.Instance.BossHit : ShieldHitEffect);


                if (angle != 0)
                    risePower.transform.eulerAngles = new Vector3(0, 0, angle);

                // Places the effect `ShieldDistance` along its own right vector from the centre,
                // scaled by the facade's x scale. It is then parented to the spine, scaled the
                // same way, and flattened to local z 0. It is destroyed after 1 s.
                risePower.transform.position = 中心点.transform.position + risePower.transform.right * ShieldDistance * Fa.transform.localScale.x;

                risePower.transform.SetParent(Spine.transform);
                risePower.transform.localScale = risePower.transform.localScale * Fa.transform.localScale.x;
                risePower.transform.localPosition = new Vector3(risePower.transform.localPosition.x, risePower.transform.localPosition.y, 0f);
                Destroy(risePower, 1);
            }
        }
    }

    /// <summary>
    /// Damage with no sound, animation, cooldown or exp. `wushiwudi` skips the `Invincible` check,
    /// but the battle-wide check inside `CurHP` still applies.
    /// </summary>
    public virtual void IndirectHit(float damage, bool wushiwudi = false)
    {

        if (!Invincible || wushiwudi)
        {

            CurHP -= damage * Player.Instance.DamageRate;
        }
    }

    private float ClosingTime;

    /// <summary>
    /// Sends the clear events once, waits 0.15 s, then repeats them every 0.15 s while
    /// `ClosingTime` lasts. The loop ends early once `Closing` is cleared or the battle ends. From
    /// 2.5 s that is about 17 more rounds, which catches bullets and summons spawned during the
    /// transition.
    /// </summary>
    public IEnumerator ClearAndClose(bool closeAll = false)
    {
        if (closeAll)
            EventMgr.ExecuteEvent(EventName.StopAllEmitter, null);
        EventMgr.ExecuteEvent(EventName.DesAllBossSummon, null);
        EventMgr.ExecuteEvent(EventName.StopEnemyAllEmitter, null);
        EventMgr.ExecuteEvent(EventName.DesAllEnemyBullets, null);
        yield return new WaitForSeconds(0.15f);
        // Reset on every call, so a second concurrent call also refreshes the window for the first
        // one.
        ClosingTime = 2.5f;
        while (ClosingTime > 0 && Closing && !BaseSingleTon<BattleManager>.Instance.BattleAfter)
        {
            ClosingTime -= 0.15f;
            if (closeAll)
                EventMgr.ExecuteEvent(EventName.StopAllEmitter, null);
            EventMgr.ExecuteEvent(EventName.DesAllBossSummon, null);
            EventMgr.ExecuteEvent(EventName.StopEnemyAllEmitter, null);
            EventMgr.ExecuteEvent(EventName.DesAllEnemyBullets, null);

            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// Draws the line from screen centre to the boss's screen position and tests it against the
    /// right, left and top edges, with `Vector3.zero` meaning no crossing. The first edge crossed,
    /// in that order, decides `BossIsOut`. The crossing point is mapped to the canvas reference
    /// resolution. For example, a right-edge hit at y 540 on a 1080-pixel screen with reference
    /// height 900 puts the marker at y 450.
    /// </summary>
    public void SetMarkPos()
    {
        var vecA = new Vector3(Screen.width / 2, Screen.height / 2);
        var vecB = Camera.main.WorldToScreenPoint(中心点.transform.position);
        var mulit1 = ToolFun.GetIntersection(vecB, vecA, new Vector3(Screen.width, 0, 0), new Vector3(Screen.width, Screen.height, 0));
        var mulit2 = ToolFun.GetIntersection(vecB, vecA, new Vector3(0, 0, 0), new Vector3(0, Screen.height, 0));
        var mulit3 = ToolFun.GetIntersection(vecB, vecA, new Vector3(0, Screen.height, 0), new Vector3(Screen.width, Screen.height, 0));
        Vector2 size = BaseMonoSingleTon<GameManager>.Instance.CanvasScaler.referenceResolution;
        if (mulit1 != Vector3.zero)
        {
            BossIsOut = true;
            BattlePanel.Instance.Right.anchoredPosition = new Vector2(size.x, size.y * mulit1.y / Screen.height);
        }
        else if (mulit2 != Vector3.zero)
        {
            BossIsOut = true;
            BattlePanel.Instance.Left.anchoredPosition = new Vector2(0, size.y * mulit2.y / Screen.height);
        }
        else if (mulit3 != Vector3.zero)
        {
            BossIsOut = true;
            BattlePanel.Instance.Up.anchoredPosition = new Vector2(size.x * mulit3.x / Screen.width, size.y);
        }
        else
        {
            BossIsOut = false;
        }

        // Each marker's visibility is set on its own, so more than one can show at once even
        // though only the first sets a position.
        BattlePanel.Instance.Up.gameObject.SetActive(mulit3 != Vector3.zero);
        BattlePanel.Instance.Left.gameObject.SetActive(mulit2 != Vector3.zero);
        BattlePanel.Instance.Right.gameObject.SetActive(mulit1 != Vector3.zero);
    }

}

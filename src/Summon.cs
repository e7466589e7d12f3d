/*
 * Runs a summoned boss-side combatant that extends Patrol: it tracks a per-stage countdown,
 * invincibility, facing, horizontal clamping and damage intake, and hosts a lazily created buff
 * container. Start caches child components, publishes the instance through the static Instance and
 * registers three EventMgr handlers, which OnDestroy removes again. Update ticks invincibility
 * down every frame and, while in combat, ticks the stage countdown once per accumulated second.
 * FixedUpdate turns the body or the Spine toward the player and clamps x to CurMoveRange. Hit
 * either applies scaled damage with experience and sound, or plays shield feedback while
 * invincible; in both cases it then checks for death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class Summon : Patrol, IBuffOwner
{
    #region 字段

    [HideInInspector] public bool Inv;
    /// <summary>
    /// Stays null until BuffContainer is first read, so OnDestroy only detaches a container that
    /// was actually created.
    /// </summary>
    private BuffContainer _buffContainer;
    /// <summary>
    /// Owner is passed to ToolFun.EventTemplate by the HP and invincibility event handlers, which
    /// tags these events as coming from a boss-type owner.
    /// </summary>
    public OwnerType Owner => OwnerType.Boss;
    public BuffContainer BuffContainer
    {
        get
        {
            // The container is created on first access and attached to this object once, so every
            // later read returns the same instance.
            if (_buffContainer == null)
            {
                _buffContainer = new BuffContainer();
                _buffContainer.Attach(this);
            }
            return _buffContainer;
        }
    }
    public MonoBehaviour Mono => this;

    [Header("阶段配置")] public List<SummonStageBase> Stages;
    [Header("手动调用的发射器")] public List<Emitter> Emitters;
    [Header("演出配置")] public SummonPerformanceBase Performance;

    #region UI资源配置

    [Header("UI资源配置")]
    [FieldNameAttribute("名字图片")] public string NameSprite;
    [FieldNameAttribute("名字背景图片")] public string NameBgSprite;
    [FieldNameAttribute("头像图片")] public string Portrait;

    #endregion

    #region 护盾相关

    [Header("护盾相关")]
    [FieldNameAttribute("护盾受击特效")] public GameObject ShieldHitEffect;
    [FieldNameAttribute("护盾收缩特效")] public GameObject ShieldShrink;
    [FieldNameAttribute("护盾破碎特效")] public GameObject ShieldDes;
    [FieldNameAttribute("护盾大破碎特效")] public GameObject ShieldBigDes;
    [FieldNameAttribute("有护盾子弹受击特效距离")] public float Distance1;
    [FieldNameAttribute("无护盾子弹受击特效距离")] public float Distance2;
    [FieldNameAttribute("护盾受击特效与中心点距离")] public float ShieldDistance;

    #endregion

    #region 预热相关

    [Header("预热相关")]
    [EnumNameAttribute("预热音效")] public EnumAudioClip PreheatClip;
    [FieldNameAttribute("预热特效")] public GameObject PreheatEffect;
    [FieldNameAttribute("预热时长")] public float PreheatTimeUsed = 1f;

    #endregion

    #region 相机相关设置

    [Header("相机相关设置")]
    [FieldNameAttribute("Fov范围")] public Vector2 FovRange;
    [Header("如果这个值不为零会动态创建上下左右四堵空气墙")] public Vector4 PlayerMoveRange;
    [FieldNameAttribute("内框跟随平滑")] public float CameraFollowSmoothInner;
    [FieldNameAttribute("外框跟随平滑")] public float CameraFollowSmoothOuter;
    #endregion

    #region 物理组件

    [Header("物理组件")]
    [FieldNameAttribute("刚体组件")] public Rigidbody2D Rigidbody2;
    [FieldNameAttribute("BOSS的碰撞器，一些情况下需要禁用一下")] public Collider2D Collider2; //当前碰撞器
    [Header("Boss的碰撞器数组")] public List<Collider2D> Colliders;
    /// <summary>
    /// Raised for the whole session; no logic in this class reads or changes it.
    /// </summary>
    [HideInInspector] public bool AsTarget = true; //玩家是否作为目标

    #endregion

    #region 其他设置

    [Header("其他设置")]
    [FieldNameAttribute("开战动画预制体")] public GameObject StartSpine;
    [FieldNameAttribute("开战动画位置")] public Vector3 StartSpinePos;
    [FieldNameAttribute("外观物体")] public GameObject Facade;
    [FieldNameAttribute("判定中心")] public Transform 中心点;
    [FieldNameAttribute("法阵特效")] public GameObject FaZhen;
    [FieldNameAttribute("嘲讽对话ID")] public int SneerId;
    [FieldNameAttribute("检测范围")] public Vector2 CheckBoxSize;
    [FieldNameAttribute("检测层级")] public LayerMask LayerMask;

    #endregion

    #region 敌人被作为攻击目标的范围
    [Header("敌人被作为攻击目标的范围")] public Vector4 AttackRange;
    #endregion

    #region 持续时间

    private float m_MaxDurationTime;
    /// <summary>
    /// Counts down in whole seconds from Update; reaching zero through the setter kills the summon.
    /// </summary>
    private float m_CurrentDurationTime;

    #endregion

    /*缓存引用*/

    public BossSpine Spine;
    [HideInInspector] public Animator Animator;
    [HideInInspector] public Animation Animation;
    [HideInInspector] public Transform Flux;
    [HideInInspector] public bool Nexting;
    public bool m_CanContinue;

    /*有效使用的字段*/

    [HideInInspector] public bool StageDuration;
    [HideInInspector] public bool SkillDuration;
    [HideInInspector] public bool InvincibleStage;
    [HideInInspector] public bool CommonState;
    [HideInInspector] public bool DontAutoSetDir;
    [HideInInspector] public bool InCombat;
    [HideInInspector] public bool CameraAdjust;
    [HideInInspector] public bool BossIsOut;
    [HideInInspector] public bool JiPoStage;
    [HideInInspector] public bool AutoAdjustDirInStayTime;
    [HideInInspector] public bool AutoAdjustDirInPoint;
    [HideInInspector] public bool Move;
    [HideInInspector] public bool Ghost;
    [HideInInspector] public bool FollowMode2;
    [HideInInspector] public float MaxSpeed;
    [HideInInspector] public float SpeedDownRadius;
    [HideInInspector] public float AcceSpeed;
    [HideInInspector] public string SpineAnimNameRecord;
    [HideInInspector] public int CurrentStageIndex;
    /// <summary>
    /// Accumulates frame time until it passes one second, then resets to zero so that one second
    /// comes off the countdown.
    /// </summary>
    private float m_CountDownTime;
    private float m_CurSpeed;
    private bool m_Follow_X;
    private bool m_Follow_Y;
    private Vector2 m_FollowSmooth;
    private Vector2 m_Offset;

    /*活动范围*/
    [FieldNameAttribute("X活动范围")]
    public Vector2 MoveRange;
    /// <summary>
    /// This is the range FixedUpdate clamps against: x is the minimum and y the maximum world x;
    /// leaving it at (0,0) turns clamping off.
    /// </summary>
    [HideInInspector] public Vector2 CurMoveRange;

    public bool Performancing;
    public bool Closing;
    [FieldNameAttribute("外观")] public Transform Fa;
    
    /// <summary>
    /// Enables only the collider at colliderIndex and disables every other one; an index outside
    /// the list leaves all of them disabled.
    /// </summary>
    public void ChangeCollider(int colliderIndex)
    {
        for (int i = 0; i < Colliders.Count; i++)
        {
            Colliders[i].enabled = i == colliderIndex;
        }
    }

    public float MaxDurationTime
    {
        // Setting the maximum also resets the remaining time and writes it, rounded, to the battle
        // panel's countdown text.
        set
        {
            m_MaxDurationTime = value;
            CurrentDurationTime = value;
            // Shows m_CurrentDurationTime after the setter has run, and that setter only changes
            // it while the battle is not invincible and StageDuration is set.
            BattlePanel.Instance.CountDownText.text = Mathf.RoundToInt(m_CurrentDurationTime).ToString();
        }
    }

    public float CurrentDurationTime
    {
        get => m_CurrentDurationTime;
        // Writes are ignored while the battle manager reports invincibility or when StageDuration
        // is off, so the countdown freezes then; a value of zero or below calls Die(false).
        set
        {
            if (BattleManager.Instance.Invincible()) return;
            if (!StageDuration) return;
            m_CurrentDurationTime = value;
            if (m_CurrentDurationTime <= 0f)
            {
                Die(false);
            }
        }
    }

    public bool CanContinue
    {
        get { return m_CanContinue; }
        set
        {
            m_CanContinue = value;
            print(m_CanContinue);
        }
    }
    /// <summary>
    /// True if any of four sources holds: an invincible stage, remaining InvincibleTime, Ghost
    /// mode, or the Inv flag that Start sets and Flash toggles.
    /// </summary>
    public bool Invincible => InvincibleStage || InvincibleTime > 0 || Ghost || Inv;
    public bool IsGround => 
        Physics2D.OverlapBox(中心点.transform.position, CheckBoxSize, 0, LayerMask);
    public static Summon Instance;
    public float SkillTime;

    #endregion

    #region 开战

    /// <summary>
    /// Stages must hold at least one entry, because the fight always begins with the first stage.
    /// </summary>
    public override void EnterStage()
    {
        base.EnterStage();
        Stages[0].Enter();
    }

    #endregion

    #region 属性设置
    /// <summary>
    /// Lowered by Update every frame and clamped at -0.001, so any positive value grants timed
    /// invincibility until it runs out.
    /// </summary>
    public float InvincibleTime { get; set; }
    public float InitialHP { get; set; }
    public float MaxHP { get; set; }
    public int MaxLevel { get; set; }
    public float DamageRate { get; set; }
    public float SkillCDRate { get; set; }
    public float MoveSpeedRate { get; set; }
    public float FlySpeedRate { get; set; }
    public float XiaoDanExpAward { get; set; }
    public float HitInvincible { get; set; }
    public bool Miss { get; set; }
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
    public int SnowflakeFragment { get; set; }
    public int Coin { get; set; }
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
    public float SpellCardFail_P { get; set; }
    public float SpellCardInvincibleTimeRate { get; set; }
    public int LevelProtect { get; set; }
    public float SprintDistanceRate { get; set; }
    public float MoveSpeed { get; set; }
    public float JumpPowerRate { get; set; }
    public int JumpTimes { get; set; }
    public float FKSFBKDJGL { get; set; }
    public float DBSLYSH { get; set; }
    public int CanTurnDir { get; set; }

    #endregion

    #region 初始化

    protected override void Start()
    {
        base.Start();
        // Fa supplies the x scale that Hit uses for the size and offset of the shield effect, so a
        // child with this name has to exist.
        Fa = transform.Find("外观");
        Instance = this;
        // The summon starts invincible through Inv, and stays so until some other code clears the
        // flag.
        Inv = true;
        Spine = GetComponentInChildren<BossSpine>();
        Animator = GetComponent<Animator>();
        Animation = GetComponent<Animation>();
        Flux = transform.Find("Fluxs");
        if (!Collider2)
        {
            // Falls back to the first CircleCollider2D among the children when no collider was
            // assigned in the inspector.
            Collider2 = GetComponentInChildren<CircleCollider2D>();
        }
        RegisterEvent();
        // MaxHP is taken from the starting HP, so the health ratio in Hit is measured against the
        // HP the summon spawned with.
        MaxHP = HP;
    }

    #endregion

    public override void Update()
    {
        base.Update();
        // Clamping at -0.001 keeps the value just below zero rather than drifting further down, so
        // Invincible's check of > 0 stays false until a new positive time is set.
        InvincibleTime = Mathf.Clamp(InvincibleTime - Time.deltaTime, -0.001f, 1e13f);
        if (!InCombat) return;
        if (CurrentDurationTime > 0)
        {
            m_CountDownTime += Time.deltaTime;
            // Any overshoot is dropped on reset: at 0.02 s per frame the counter reaches 1.02
            // after 51 frames, 0.02 is lost, and each countdown second lasts slightly longer than
            // real time.
            if (m_CountDownTime > 1)
            {
                m_CountDownTime = 0;
                CurrentDurationTime -= 1;
            }
        }
    }

    #region 移动

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Auto-facing applies when following on an axis or when not moving, and only in the common
        // state, not during a performance, and not when DontAutoSetDir is set.
        if (m_Follow_X || m_Follow_Y || !Move)
        {
            if (CommonState && !DontAutoSetDir && !Performancing)
            {
                // Only the Spine is turned here: a yaw of 180 when the player is to the right, 0
                // otherwise.
                Spine.Trans.eulerAngles = new Vector3(0f, Player.Transform.position.x > transform.position.x ? 180 : 0, 0);
            }
        }
        if (AutoAdjustDirInStayTime || AutoAdjustDirInPoint)
        {
            if (!Performancing)
            {
                // Here the whole transform is turned toward the player instead, so the Spine's
                // local rotation is reset to stop a second flip stacking on top.
                transform.eulerAngles =
                    new Vector3(transform.eulerAngles.x,
                        Player.Instance.transform.position.x > transform.position.x ? 180 : 0, transform.eulerAngles.z);
                Spine.transform.localEulerAngles = Vector3.zero;
            }
        }
        if (CurMoveRange != Vector2.zero)
        {
            // For example, with CurMoveRange (-5, 5) and x at 7, the summon is moved back to x =
            // 5, and y and z are kept.
            transform.position = new Vector3(
                Mathf.Clamp(transform.position.x, CurMoveRange.x, CurMoveRange.y),
                transform.position.y,
                transform.position.z);
        }
    }


    #endregion

    #region 销毁

    public override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
        // The null-conditional skips detaching when BuffContainer was never read.
        _buffContainer?.Dettach();
    }

    #endregion

    #region 事件

    private void RegisterEvent()
    {
        // Every handler registered here must also be removed in UnRegisterEvent, or EventMgr would
        // keep calling into a destroyed object.
        EventMgr.RegisterEvent(EventName.CurHP, CurHPEvent);
        EventMgr.RegisterEvent(EventName.InvincibleTime, InvincibleTimeEvent);
        EventMgr.RegisterEvent(EventName.BossPerformance, BossPerformanceEvent);
    }

    private object EnemyHP(object[] arg)
    {
        float num = ToolFun.TortabexToFloat(arg[1].ToString());

        if (num >= 0f)
        {
            this.CurHP += num;
        }
        else
        {
            DamageType type = DamageType.Normal;
            if (arg[2].ToString() == "道具")
            {
                type = DamageType.Prop;
            }
            if (arg[2].ToString() == "符卡")
            {
                type = DamageType.SpellCard;
            }
            Hit(-num, 0f, 999f, true, 0f, type);
        }

        return null;
    }

    private void UnRegisterEvent()
    {
        EventMgr.UnRegisterEvent(EventName.CurHP, CurHPEvent);
        EventMgr.UnRegisterEvent(EventName.InvincibleTime, InvincibleTimeEvent);
        EventMgr.UnRegisterEvent(EventName.BossPerformance, BossPerformanceEvent);
    }

    private object InvincibleTimeEvent(object[] arg)
    {
        // During an invincible stage, an exhausted timer is raised to 0.1 before it is reported,
        // so queries through this event see a positive invincibility time.
        if (InvincibleStage)
        {
            if (InvincibleTime <= 0f)
            {
                InvincibleTime = 0.1f;
            }
        }
        return ToolFun.EventTemplate(InvincibleTime, arg,
            (x) => { InvincibleTime = x; },
            Owner);
    }
    private object CurHPEvent(object[] arg)
    {
        return ToolFun.EventTemplate(CurHP, arg, (x) => { CurHP = x; }, Owner);
    }

    public virtual object BossPerformanceEvent(object[] arg)
    {
        // arg[1] is read as the name of the performance to run; arg must therefore hold at least
        // two entries.
        Performance.ExecutePerformance(arg[1].ToString());
        return null;
    }

    #endregion

    public override void Hit(float damage, float exp, float angle, bool sound = true, float hitInterval = 0f,
        DamageType type = DamageType.Normal, bool sword = false, bool isBullet = false)
    {
        // A nonzero hitInterval turns on a per-source cooldown: while m_HitCD is still positive
        // the hit is ignored completely; otherwise the cooldown restarts at hitInterval.
        if (hitInterval != 0)
        {
            if (m_HitCD > 0) return;
            m_HitCD = hitInterval;
        }
        if (!Invincible)
        {
            Animator.Play("受击");
            Player.Instance.CurExp += exp * base.ExpRate;
            print("增加经验:" + exp * base.ExpRate);
            // Damage is multiplied by the player's DamageRate and by the rate for the damage type;
            // experience is scaled by the inherited ExpRate.
            HP -= damage * Player.Instance.DamageRate * ToolFun.GetDamageRate(type);
            // A nonzero ChuanDaoXiShu passes a share of the type-scaled damage on to the main boss
            // through IndirectHit.
            if (ChuanDaoXiShu != 0)
            {
                Boss.Instance.IndirectHit(damage * ToolFun.GetDamageRate(type) * ChuanDaoXiShu, WuShiWuDi);
            }
            // The hit sound depends on remaining health: with HP 250 of MaxHP 1000 the ratio is
            // 0.25, which is not above 0.3, so the low-HP clip plays.
            var clip = HP / MaxHP > 0.3 ? EnumBind.BossHighHpHit : EnumBind.BossLowerHpHit;
            if (sound)
            {
                AudioMgr.PlaySoundGP(clip, 0f, AudioMgr.AudioType.Sound, true);
            }
        }
        else
            {
                print("无敌不增加经验");
                if (sound)
                {
                    AudioMgr.PlaySoundGP(EnumBind.BossInvincibleHit, 0f, AudioMgr.AudioType.Sound, true);
                }
                // An angle of 999 means no shield effect is spawned; an angle of 0 keeps the
                // prefab's own rotation.
                if (angle != 999f)
                {
                    GameObject sheild = Instantiate(sword ? SettingMgr.Instance.BossHit : ShieldHitEffect);
                    if (angle != 0)
                    {
                        sheild.transform.eulerAngles = new Vector3(0, 0, angle);
                    }
                    // The effect sits ShieldDistance along its own right axis from the judgement
                    // centre, scaled by the facade's x scale, and is then parented to the Spine so
                    // it follows the body.
                    sheild.transform.position = 中心点.transform.position + sheild.transform.right * ShieldDistance * Fa.transform.localScale.x;
                    sheild.transform.SetParent(Spine.transform);
                    sheild.transform.localScale *= Fa.transform.localScale.x;
                    // The local z is set to zero after parenting, so the effect sits in the
                    // Spine's own plane.
                    sheild.transform.localPosition = new Vector3(sheild.transform.localPosition.x, sheild.transform.localPosition.y, 0f);
                    Destroy(sheild, 1f);
                }
            }
            // The death check runs whether or not the hit was blocked, so HP that is already zero
            // or below still leads to Die.
            if (HP <= 0)
            {
            if (ChildOne != null)
            {
                ToolFun.ShowEffect(ChildOne, transform.position, false);
            }
            ChildTwo = null;
                // A very large cooldown makes every later hit that uses a hit interval return
                // early after death.
                m_HitCD = 9999;
                Die();
            }
        }

}

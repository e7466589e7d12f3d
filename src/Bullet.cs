/*
 * Runs one pooled 2D bullet. Each physics step it moves the bullet and resolves trigger contacts
 * with the player, enemies, walls, ground and other bullets. When the bullet dies or its lifetime
 * ends, it is recycled through AssetUtil. Per-bullet behaviours are property components built from
 * the configured property ids and their data objects, and they are notified through ICanBeHit
 * whenever the bullet is hit. Global events registered in Start can damage or clear the bullet
 * from outside. ResetData runs on every spawn so HP, timers, runtime properties and the JuanRu
 * state start fresh before InitFinish applies the player's scale and speed rates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Pooled bullet entity. Awake builds the property maps once per instance. OnSpawn and ResetData
/// reinitialise per-life state because the same instance is reused after AssetUtil.Recycle.
/// </summary>
public class Bullet : ThingWithComps
{
    /// <summary>
    /// Optional HP settings. An HP of 0 makes ResetData mark the bullet as having no HP (curHp =
    /// -100), so nothing can shoot it down.
    /// </summary>
    [Serializable]
    public struct CanHit
    {
        [FieldName("子弹血量")]
        public float HP;

        /// <summary>
        /// Seconds copied into curHitCD after each damage taken. No further damage applies until
        /// curHitCD has counted down to zero or below.
        /// </summary>
        [FieldName("受击CD")]
        public float HitCD;
    }
    
    /// <summary>
    /// Set to -1 by ResetData and by every OnHit. The JuanRu release branch and its delayed destroy
    /// act only while it is not -1.
    /// </summary>
    public int OldParent;
    
    /// <summary>
    /// Condition tokens read by CanInteraction, separated by the full-width comma '，'. Null or
    /// empty means the bullet may always interact.
    /// </summary>
    [FieldName("解锁交互条件")]
    public string InteractionCondition;

    /// <summary>
    /// Seconds since the last ResetData, advanced in FixedUpdate and compared against
    /// CanInteraction's timing tokens.
    /// </summary>
    private float m_CurLifeTime;

    /// <summary>
    /// Gates most trigger interactions. With a non-empty condition it is false for the first 0.05
    /// s. A first token of "或" means any one later token suffices; otherwise every token must pass.
    /// Example: "或，Y轴速度小于0，开启倒计时1.5" becomes true once the rigidbody falls or after 1.5 s of life.
    /// Without "或", both conditions are needed. Unrecognised tokens never fail the all-of mode and
    /// never pass the any-of mode.
    /// </summary>
    public bool CanInteraction
    {
        get
        {
            if (string.IsNullOrEmpty(InteractionCondition))
            {
                return true;
            }
            if (m_CurLifeTime < 0.05f)
            {
                return false;
            }

            string[] strs;
            strs = InteractionCondition.Split('，');
            if (strs[0] == "或")
            {
                for (int i = 1; i < strs.Length; i++)
                {
                    if (strs[i] == "Y轴速度小于0" && Rigidbody2D.velocity.y < 0)
                    {
                        return true;
                    }

                    // The text after the token, parsed by ToolFun.TortabexToFloat, is a lifetime
                    // threshold in seconds. In any-of mode, exceeding it passes.
                    if (strs[i].Contains("开启倒计时") && m_CurLifeTime > ToolFun.TortabexToFloat(strs[i].Replace("开启倒计时", "")))
                    {
                        return true;
                    }
                }

                return false;
            }

            for (int i = 0; i < strs.Length; i++)
            {
                if (strs[i] == "Y轴速度小于0" && Rigidbody2D.velocity.y >= 0)
                {
                    return false;
                }

                // In all-of mode the lifetime must be strictly greater than the threshold, so
                // being exactly equal still fails.
                if (strs[i].Contains("开启倒计时") && m_CurLifeTime <= ToolFun.TortabexToFloat(strs[i].Replace("开启倒计时", "")))
                {
                    return false;
                }
            }
                
            return true;
        }
    }
    
    /// <summary>
    /// Enum values 82–99 select slash-type handling in OnTriggerEnter2D, PlaySlashSound and
    /// InitFinish.
    /// </summary>
    [HideInInspector] public EnumBullet BulletType;

    /// <summary>
    /// Selects which player damage rate applies when another bullet damages this one, and is passed
    /// on to boss and enemy Hit calls.
    /// </summary>
    public DamageType DamageType;
    
    [Header("血量配置")]
    [SerializeField]
    private CanHit hp;
    
    /// <summary>
    /// Remaining hit cooldown in seconds. It is decremented each FixedUpdate and refilled from
    /// hp.HitCD by every damage.
    /// </summary>
    [HideInInspector] public float curHitCD;

    /// <summary>
    /// -100 marks a bullet without HP. Every HP damage path checks it first, so such bullets ignore
    /// EnemyHP events, stay-trigger damage and bullet-versus-bullet damage.
    /// </summary>
    private float curHp = -100;

    [FieldName("能被敌人消弹器清除，已弃用")]
    [SerializeField]
    private bool canDestoryByEnemyLaser = true;

    [FieldName("能被主角消弹器清除，已弃用")]
    [SerializeField]
    private bool canBeDestoryByPlayerLaser = true;

    [FieldName("能被地面阻挡")]
    [SerializeField]
    private bool canBeBlockByGround = true;

    [FieldName("能被主角阻挡")]
    [SerializeField]
    private bool canBeBlockByPlayer = true;

    [FieldName("能被消弹墙阻挡")]
    [SerializeField]
    private bool canBeBlockEliminateWall1 = true;

    [FieldName("能被环绕物消除")]
    [SerializeField]
    private bool canBeBlockAux = true;

    [FieldName("能命中目标，取消勾选将不会与攻击目标交互")]
    [SerializeField]
    private bool canHitTarget = true;

    [FieldName("能被道具符卡冲击波清除")]
    [SerializeField]
    private bool canBeDestoryByShockwave = true;

    [FieldName("命中敌人播放敌人受击音效")]
    [SerializeField]
    private bool needPlayHitSound = true;

    [FieldName("受全局速度缩放影响")]
    [SerializeField]
    private bool affectedBySpeedRate = true;

    [FieldName("伤害", "#CE0000")]
    [SerializeField]
    private float damage;
    
    [FieldName("经验", "#FF00FF")]
    [SerializeField]
    private float exp;

    [FieldName("速度")]
    [SerializeField]
    private float velocity;

    [FieldName("自动回收时间")]
    [SerializeField]
    private float recycleTime;
    
    /// <summary>
    /// Cached in Awake; JuanRu, ResetData and the drag logic write to it directly.
    /// </summary>
    [HideInInspector] public Rigidbody2D Rigidbody2D;
    
    [FieldName("斩击小怪经验系数，仅对小怪生效")]
    private List<float> Decrease = new List<float>() { 0.3f, 0.25f, 0.15f, 0.1f, 0.1f, 0.05f };
    
    [Header("表现层")]
    [EnumName("销毁特效")]
    public EnumEffect destoryEffectId;
    [EnumName("命中音效")]
    public EnumAudioClip hitClipId;
    [EnumName("销毁音效")]
    public EnumAudioClip destoryClipId;
    [EnumName("接触特效")]
    public EnumEffect reachEffectId;
    
    /// <summary>
    /// Child named "Toil" found in Awake; ClearToil resets its TrailRenderers.
    /// </summary>
    private GameObject _objToil;
    
    /// <summary>
    /// Set once the bullet has been hit or cleared. Most trigger handling and the later part of
    /// FixedUpdate stop acting after it, and ResetData clears it.
    /// </summary>
    [HideInInspector]
    public bool isDestoryed;

    [Header("控制层")]
    [HideInInspector] public bool isMovable = true;
    /// <summary>
    /// Starts true on each reset and is cleared in FixedUpdate once MoveDelay reaches zero, which
    /// holds Move back for the configured delay.
    /// </summary>
    [HideInInspector] public bool isPausing = true;
    /// <summary>
    /// True for enemy bullets, false for player bullets. ResetData always restores true, so a
    /// player bullet needs this set to false after OnSpawn.
    /// </summary>
    [HideInInspector] public bool isFromEnemy = true;

    [Header("子母弹数据")]
    public BulletPropertySubData bulletPropertySubData;
    [Header("加速弹数据")]
    public BulletPropertyAcceleratingData bulletPropertyAcceleratingData;
    [Header("追踪弹数据")]
    public BulletPropertyTrackingData bulletPropertyTrackingData;
    [Header("反弹弹数据")]
    public BulletPropertyReflectionData bulletPropertyReflectionData;
    [Header("可插弹数据")]
    public BulletPropertyInsertingData bulletPropertyInsertingData;
    [Header("重力弹数据")]
    public BulletPropertyGravityData bulletPropertyGravityData;
    [Header("中途重力弹数据")]
    public BulletPropertyGravityMidwayData bulletPropertyGravityMidwayData;
    [Header("自毁弹数据")]
    public BulletPropertyDestoryData bulletPropertyDestoryData;
    [Header("欧皇弹数据")]
    public BulletPropertyLuckData bulletPropertyLuckData;
    [Header("缩放弹数据")]
    public BulletPropertyScaleData bulletPropertyScaleData;
    [Header("伤害渐变弹数据")]
    public BulletPropertyDamageLerpData bulletPropertyDamageLerpData;
    [Header("自转弹(外观)数据")]
    public BulletPropertySelfRotationShowData bulletPropertySelfRotationShowData;
    [Header("自转弹(本体)数据")]
    public BulletPropertySelfRotationLogicData bulletPropertySelfRotationLogicData;
    [Header("链球弹数据")]
    public BulletPropertyWeightThrowData bulletPropertyWeightThrowData;

    [Header("条件子母弹数据")]
    public BulletPropertySubData_1 bulletPropertySubData_1;
    [Header("条件加速弹数据")]
    public BulletPropertyAcceleratingData_1 bulletPropertyAcceleratingData_1;
    [Header("条件追踪弹数据")]
    public BulletPropertyTrackingData_1 bulletPropertyTrackingData_1;
    [Header("条件反弹弹数据")]
    public BulletPropertyReflectionData_1 bulletPropertyReflectionData_1;
    [Header("条件可插弹数据")]
    public BulletPropertyInsertingData_1 bulletPropertyInsertingData_1;
    [Header("条件重力弹数据")]
    public BulletPropertyGravityData_1 bulletPropertyGravityData_1;
    [Header("条件中途重力弹数据")]
    public BulletPropertyGravityMidwayData_1 bulletPropertyGravityMidwayData_1;
    [Header("条件自毁弹数据")]
    public BulletPropertyDestoryData_1 bulletPropertyDestoryData_1;
    [Header("条件欧皇弹数据")]
    public BulletPropertyLuckData_1 bulletPropertyLuckData_1;
    [Header("条件缩放弹数据")]
    public BulletPropertyScaleData_1 bulletPropertyScaleData_1;
    [Header("条件伤害渐变弹数据")]
    public BulletPropertyDamageLerpData_1 bulletPropertyDamageLerpData_1;
    [Header("条件自转弹(外观)数据")]
    public BulletPropertySelfRotationShowData_1 bulletPropertySelfRotationShowData_1;
    [Header("条件自转弹(本体)数据")]
    public BulletPropertySelfRotationLogicData_1 bulletPropertySelfRotationLogicData_1;
    
    private bool m_JuanRu;

    /// <summary>
    /// Setting true freezes the rigidbody (no gravity, zero velocity) and disables an accelerating
    /// component. Setting false releases the bullet, but only once initialised and while OldParent
    /// is not -1. On release it turns to face its velocity, stops Move, falls with gravity scale 4,
    /// and keeps 0.4 of its last per-step motion as velocity. Example: JuanRuMoveDelta (0.1, 0)
    /// with fixedDeltaTime 0.02 gives velocity (2, 0). A 250 ms timer then destroys it, unless
    /// OnHit has already set OldParent to -1.
    /// </summary>
    public bool JuanRu
    {
        get => m_JuanRu;
        set
        {
            m_JuanRu = value;

            if (m_JuanRu)
            {
                Rigidbody2D.gravityScale = 0;
                Rigidbody2D.velocity = Vector2.zero;
                // Only one accelerating variant is disabled; the plain component is checked before
                // the _1 variant.
                if (TryGetComp<BulletPropertyAcceleratingComp>() != null)
                {
                    TryGetComp<BulletPropertyAcceleratingComp>().OnDisable();
                }
                else if (TryGetComp<BulletPropertyAcceleratingComp_1>() != null)
                {
                    TryGetComp<BulletPropertyAcceleratingComp_1>().OnDisable();
                }
            }
            else
            {
                if (m_InitFinish && OldParent != -1)
                {
                    m_AutoAdjustAngle = true;
                    isMovable = false;
                    Rigidbody2D.gravityScale = 4;
                    Rigidbody2D.velocity = 0.4f * JuanRuMoveDelta / Time.fixedDeltaTime;
                    if (TryGetComp<BulletPropertyDestoryComp>() != null)
                    {
                        TryGetComp<BulletPropertyDestoryComp>().data.Delay = 999;
                    }
                    else if (TryGetComp<BulletPropertyDestoryComp_1>() != null)
                    {
                        TryGetComp<BulletPropertyDestoryComp_1>().data.Delay = 999;
                    }
                    // The task id is kept so ResetData can delete the task if the bullet is
                    // recycled and reused before it fires.
                    m_JuanRuDelayTask = TimeManager.Timer.AddTimeTask(a =>
                    {
                        if (OldParent != -1)
                        {
                            OnHit(transform.position, destoryEffectId, destoryClipId, true);
                        }
                    }, 250, TimeUnit.Millisecond, 1);
                }
            }
        }
    } 
    /// <summary>
    /// Position change over the last FixedUpdate, written at the start of every step. The JuanRu
    /// release uses it as the throw direction and speed.
    /// </summary>
    public Vector2 JuanRuMoveDelta;

    /// <summary>
    /// Position from the previous FixedUpdate, used only to compute JuanRuMoveDelta.
    /// </summary>
    private Vector3 OldPos;
    
    /// <summary>
    /// When set, FixedUpdate rotates the bullet so its up axis follows the rigidbody velocity.
    /// </summary>
    private bool m_AutoAdjustAngle;

    private int m_JuanRuDelayTask;

    /// <summary>
    /// False while ResetData runs, so the JuanRu = false assignment inside it cannot trigger the
    /// release branch. It becomes true as the reset's last step.
    /// </summary>
    private bool m_InitFinish;

    #region 策划配置上的属性

    /// <summary>
    /// Runtime copies of the serialized settings, reloaded by ResetData on each spawn. Components
    /// and other code may change them for one life without touching the serialized values.
    /// </summary>
    [UsedImplicitly] public float Damage { get; set; }
    
    [UsedImplicitly] public float Exp { get; set; }

    [UsedImplicitly] public float Velocity { get; set; }

    [UsedImplicitly] public float RecycleTime { get; set; }
    
    [UsedImplicitly] public bool CanDestoryByEnemyLaser { get; set; }
    
    [UsedImplicitly] public bool CanBeDestoryByPlayerLaser { get; set; }
    
    [UsedImplicitly] public bool CanBeBlockByGround { get; set; }
    
    [UsedImplicitly] public bool CanBeBlockByPlayer { get; set; }

    [UsedImplicitly] public bool CanBeBlockEliminateWall1 { get; set; }

    [UsedImplicitly] public bool CanBeBlockAux { get; set; }

    [UsedImplicitly] public bool CanHitTarget { get; set; }

    [UsedImplicitly] public bool CanBeDestoryByShockwave { get; set; }

    [UsedImplicitly] public bool NeedPlayHitSound { get; set; }

    [UsedImplicitly] public bool AffectedBySpeedRate { get; set; }

    /// <summary>
    /// Seconds before Move starts. It is counted down in FixedUpdate and reset to 0 by ResetData.
    /// </summary>
    [UsedImplicitly] public float MoveDelay { get; set; }
    
    #endregion

    /// <summary>
    /// Subscribes the global handlers once per instance, so pooled bullets stay subscribed between
    /// lives. OnDestroy removes the same set under the same canBeDestoryByShockwave check, and the
    /// two lists have to stay in step.
    /// </summary>
    private void Start()
    {
        EventMgr.RegisterEvent(EventName.EnemyHP, EnemyHp);
        EventMgr.RegisterEvent(EventName.DesAllBullets, OnDestoryAllBullets);
        EventMgr.RegisterEvent(EventName.DesAllEnemyBullets, OnDestoryEnemyBullets);
        if (canBeDestoryByShockwave)
        {
            EventMgr.RegisterEvent(EventName.DesPlayerRadiusEnemyBullets, OnDestoryEnemyBulletsByRadius);
        }
        EventMgr.RegisterEvent(EventName.JueDuiLingDu, JueDuiLingDu);
        EventMgr.RegisterEvent(EventName.QLBJZD, QLBJZD);
    }

    /// <summary>
    /// Applies an HP change from arg[1] to enemy bullets that have HP. Non-negative values heal.
    /// Negative ones are scaled by ToolFun.GetDamageRate for the tag in arg[2] and can destroy the
    /// bullet. Example: arg[1] = -2 with tag "符卡" subtracts 2 times the spell-card rate.
    /// </summary>
    private object EnemyHp(object[] arg)
    {
        if (isFromEnemy)
        {
            var val = ToolFun.TortabexToFloat(arg[1].ToString());
            if (curHp != -100)
            {
                if (val >= 0)
                {
                    curHp += val;
                }
                else
                {
                    var tag = DamageType.Normal;
                    if (arg[2].ToString() == "道具")
                        tag = DamageType.Prop;
                    if (arg[2].ToString() == "符卡")
                        tag = DamageType.SpellCard;
                    // val is negative here, so adding rate × val lowers curHp.
                    curHp += ToolFun.GetDamageRate(tag) * val;
                    if (curHp <= 0)
                    {
                        OnHit(transform.position, destoryEffectId, destoryClipId, true);
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Clears a bullet of either side with its destroy effect. It goes straight to Recycle rather
    /// than OnHit, so no sound plays and components get no ICanBeHit call.
    /// </summary>
    private object OnDestoryAllBullets(object[] obj)
    {
        // Subscriptions outlive a pooled bullet's active life, so inactive instances are ignored.
        if (!gameObject.activeInHierarchy) return null;
        isDestoryed = true;
        AssetUtil.SpawnEffectAsync(destoryEffectId, transform.position);
        AssetUtil.Recycle(this);
        return null;
    }

    private object OnDestoryEnemyBullets(object[] obj)
    {
        // By operator precedence this returns for inactive bullets and for player bullets not in
        // JuanRu, so a player bullet held in JuanRu is cleared along with enemy bullets.
        if (!isFromEnemy && !JuanRu || !gameObject.activeInHierarchy) return null;
        isDestoryed = true;
        AssetUtil.SpawnEffectAsync(destoryEffectId, transform.position);
        AssetUtil.Recycle(this);
        return null;
    }

    private object OnDestoryEnemyBulletsByRadius(object[] obj)
    {
        if (!isFromEnemy && !JuanRu || !gameObject.activeInHierarchy) return null;
        // The radius comes from the second argument when present, else the first. The player's
        // ExtraQPRadius is added, and distance is measured from Player.Heart. Example: radius 3
        // with ExtraQPRadius 0.5 clears bullets closer than 3.5.
        int index = obj.Length > 1 ? 1 : 0;
        if (Vector2.Distance(transform.position, Player.Heart.position) <
            ToolFun.TortabexToFloat(obj[index].ToString()) + Player.Instance.ExtraQPRadius)
        {
            isDestoryed = true;
            AssetUtil.SpawnEffectAsync(destoryEffectId, transform.position);
            AssetUtil.Recycle(this);
        }
        return null;
    }

    /// <summary>
    /// Replaces an enemy bullet that allows shockwave clearing with a newly spawned A2004 bullet at
    /// the same position, without a destroy effect.
    /// </summary>
    private object JueDuiLingDu(object[] obj)
    {
        if (!isFromEnemy || !gameObject.activeInHierarchy) return null;
        if (!CanBeDestoryByShockwave)
        {
            return null;
        }
        AssetUtil.SpawnBulletSync(EnumBullet.A2004).transform.position = transform.position;
        isDestoryed = true;
        AssetUtil.Recycle(this);
        return null;
    }

    /// <summary>
    /// arg[0] is a world position cast to Vector3 and arg[1] a radius. Active enemy bullets
    /// strictly inside that radius are cleared with their destroy effect.
    /// </summary>
    private object QLBJZD(object[] arg)
    {
        if (!gameObject.activeInHierarchy) return null;
        if (!isFromEnemy) return null;
        if (Vector2.Distance(transform.position, (Vector3)arg[0]) < ToolFun.TortabexToFloat(arg[1].ToString()))
        {
            isDestoryed = true;
            AssetUtil.SpawnEffectAsync(destoryEffectId, transform.position);
            AssetUtil.Recycle(this);
        }

        return null;
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.EnemyHP, EnemyHp);
        EventMgr.UnRegisterEvent(EventName.DesAllBullets, OnDestoryAllBullets);
        EventMgr.UnRegisterEvent(EventName.DesAllEnemyBullets, OnDestoryEnemyBullets);
        if (canBeDestoryByShockwave)
        {
            EventMgr.UnRegisterEvent(EventName.DesPlayerRadiusEnemyBullets, OnDestoryEnemyBulletsByRadius);
        }
        EventMgr.UnRegisterEvent(EventName.JueDuiLingDu, JueDuiLingDu);
        EventMgr.UnRegisterEvent(EventName.QLBJZD, QLBJZD);
    }

    #region 碰撞

    /// <summary>
    /// Applies repeated damage only to bullets with HP, paced by curHitCD so a long overlap costs
    /// one hit per cooldown. Enemy bullets take damage from player attacks and player lasers.
    /// Player bullets take one point each from enemy clones, the boss core and enemy lasers.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (isDestoryed)
            return;
        // Player bullets held in JuanRu take no damage.
        if (JuanRu && !isFromEnemy)
            return;
        if (curHp == -100 || curHitCD > 0)
            return;

        if (isFromEnemy)
        {
            if (collision.CompareTag("PlayerAttack"))
            {
                // The attack object's name carries the damage. "道具-3" means 3 prop damage, "符卡-3"
                // means 3 spell-card damage, and any other prefix before '-' is normal damage. A
                // name without '-' is read whole as a normal damage value.
                string objName = collision.gameObject.name;
                string[] nameParts = objName.Split('-');
                var damageTag = DamageType.Normal;
                if (nameParts[0] == "道具")
                    damageTag = DamageType.Prop;
                if (nameParts[0] == "符卡")
                    damageTag = DamageType.SpellCard;
                float damageValue = ToolFun.TortabexToFloat(objName.Contains("-") ? nameParts[1] : objName);
                TakeHitDamage(damageValue * ToolFun.GetDamageRate(damageTag));
            }
            else if (collision.CompareTag("PlayerLaser"))
            {
                TakeHitDamage(1);
            }
        }
        else if (collision.CompareTag("EnemyClone") || collision.CompareTag("EnemyClone1") || collision.CompareTag("BossCore"))
        {
            TakeHitDamage(1);
        }
        else if (collision.CompareTag("EnemyLaser"))
        {
            TakeHitDamage(1);
        }
    }

    /// <summary>
    /// Subtracts the amount, restarts the cooldown, and destroys the bullet with its effect once HP
    /// reaches zero or below. Callers check the cooldown before calling.
    /// </summary>
    private void TakeHitDamage(float amount)
    {
        curHp -= amount;
        curHitCD = hp.HitCD;
        if (curHp <= 0)
        {
            OnHit(transform.position, destoryEffectId, destoryClipId, true);
        }
    }

    /// <summary>
    /// Resolves one new contact by testing rules in a fixed priority order; the first matching
    /// branch acts and returns.
    /// </summary>
    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (JuanRu && !isFromEnemy)
            return;

        // Types 82–99 are handled entirely here. They hit each collider at most once per life via
        // m_Targets and are never destroyed by the contact. They deal zero damage themselves, only
        // granting Exp where allowed and triggering a hit reaction. They skip the isDestoryed
        // check and every wall, ground and bullet rule below.
        if ((int)BulletType >= 82 && (int)BulletType <= 99 && !m_Targets.Contains(collision))
        {
            m_Targets.Add(collision);
            if (collision.CompareTag("BossCore") && !isFromEnemy && CanInteraction && CanHitTarget && !Boss.Instance.Ghost)
            {
                if (!Boss.Instance.Invincible)
                {
                    // highHp picks the first sound of each pair while the boss is above 30% HP.
                    PlaySlashSound(Boss.Instance.CurHP / Boss.Instance.MaxHP > 0.3);
                    Player.Instance.CurExp += Exp;
                    AssetUtil.SpawnEffectAsync(reachEffectId, collision.gameObject.transform.position, 5f, Boss.Instance.中心点);
                }
                Vector3 bossDir = transform.position - Boss.Instance.中心点.position;
                float bossAngle = Vector2.SignedAngle(Vector2.right, bossDir);
                Boss.Instance.Hit(0f, 0f, bossAngle, NeedPlayHitSound, 0f, DamageType, true);
                return;
            }

            if ((collision.CompareTag("EnemyClone") || collision.CompareTag("EnemyClone1")) && !isFromEnemy && CanInteraction && CanHitTarget)
            {
                PlaySlashSound(false);
                var patrol = collision.transform.GetComponentInParent<Patrol>();
                if (patrol != null)
                {
                    // Example: Exp 10, patrol.ExpRate 1 and DecreaseIndex 2 give 10 × 0.15 = 1.5
                    // exp. The index grows with each clone hit and resets on spawn.
                    Player.Instance.CurExp += Exp * Decrease[Mathf.Clamp(DecreaseIndex, 0, Decrease.Count - 1)] * patrol.ExpRate;
                    DecreaseIndex++;
                    AssetUtil.SpawnEffectAsync(reachEffectId, collision.gameObject.transform.position, 5f, collision.transform);
                    Vector3 patrolDir = transform.position - collision.transform.position;
                    float patrolAngle = Vector2.SignedAngle(Vector2.right, patrolDir);
                    patrol.Hit(0f, 0f, patrolAngle, NeedPlayHitSound, 0f, DamageType, false, true);
                }
                else
                {
                    var bossPart = collision.GetComponentInParent<BossPart>();
                    // BossPart.CanHit receives this bullet's collider instance id, and exp is
                    // granted only when the part accepts it.
                    if (bossPart.CanHit(GetComponentInChildren<Collider2D>().GetInstanceID()))
                    {
                        Player.Instance.CurExp += Exp;
                        AssetUtil.SpawnEffectAsync(reachEffectId, bossPart.Center.transform.position, 5f, bossPart.Center.transform);
                    }
                }
            }
            return;
        }

        if (isDestoryed)
            return;

        // The neutral eliminate tag removes bullets of both sides; the side-specific tags remove
        // only matching bullets.
        if (CanBeBlockEliminateWall1 && CanInteraction)
        {
            if (collision.CompareTag("EliminateBullet")
                || isFromEnemy && collision.CompareTag("EliminateEnemyBullet")
                || !isFromEnemy && collision.CompareTag("EliminatePlayerBullet"))
            {
                OnHitDissapearWall(collision.tag);
                return;
            }
        }

        // Aux eliminators remove only enemy bullets.
        if (CanBeBlockAux && CanInteraction && isFromEnemy && collision.CompareTag("EliminateAux"))
        {
            OnHitDissapearWall(collision.tag);
            return;
        }

        // Fly and sprint clearing counts in BattleManager.Eat and awards the player
        // XiaoDanExpAward before removing the bullet.
        if (CanBeDestoryByShockwave && isFromEnemy
            && (collision.CompareTag("FlyEliminate") || collision.CompareTag("SprintEliminate")))
        {
            AudioMgr.PlaySoundGP(EnumBind.FlyEatClip, 0f, AudioMgr.AudioType.Sound, true);
            BaseSingleTon<BattleManager>.Instance.Eat++;
            Player.Instance.CurExp += Player.Instance.XiaoDanExpAward;
            OnHitDissapearWall(collision.tag);
            return;
        }

        // A reflection wall consumes the contact only when a reflection component accepts it.
        // Otherwise the contact falls through to the checks below.
        if ((TryGetComp<BulletPropertyReflectionComp>() != null
             || TryGetComp<BulletPropertyReflectionComp_1>() != null
             || TryGetComp<BulletPropertyReflectionComp_2>() != null)
            && (collision.CompareTag("ReflectionWallH") || collision.CompareTag("ReflectionWallV"))
            && OnHitReflectionWall(collision.tag))
        {
            return;
        }

        if (collision.CompareTag("Ground") && CanBeBlockByGround && CanInteraction)
        {
            OnHitGround(collision.tag);
            return;
        }

        // Enemy bullets hit the player only in the Normal state and while the player is not
        // invincible.
        if (collision.CompareTag("PlayerCore") && isFromEnemy && Player.CurrentState.State == State.Normal
            && !Player.Instance.Invincible && CanInteraction && CanHitTarget)
        {
            OnHitPlayer(collision.tag);
            return;
        }

        if (collision.CompareTag("BossCore") && !isFromEnemy && CanInteraction && CanHitTarget && !Boss.Instance.Ghost)
        {
            OnHitEnemy(collision.tag);
            return;
        }

        if ((collision.CompareTag("EnemyClone") || collision.CompareTag("EnemyClone1")) && !isFromEnemy && CanInteraction && CanHitTarget)
        {
            OnHitEnemyClone(collision.tag, collision);
            return;
        }

        // Bullet versus bullet: a bullet with HP takes the other's Damage when they are on
        // opposite sides and its cooldown has run out. The damage is scaled by the player rate for
        // this bullet's DamageType. Example: other Damage 4 with NormalDamageRate 1.5 removes 6
        // HP.
        if (collision.CompareTag("Bullet") || collision.GetComponentInParent<Bullet>() != null)
        {
            var other = collision.GetComponentInParent<Bullet>();
            if (other == null)
                return;

            if (curHp != -100 && other.isFromEnemy != isFromEnemy && curHitCD <= 0)
            {
                curHitCD = hp.HitCD;
                switch (DamageType)
                {
                    case DamageType.Normal:
                        curHp -= other.Damage * Player.Instance.NormalDamageRate;
                        break;
                    case DamageType.Prop:
                        curHp -= other.Damage * Player.Instance.PropDamageRate;
                        break;
                    case DamageType.SpellCard:
                        curHp -= other.Damage * Player.Instance.SpellCardDamageRate;
                        break;
                }
                if (curHp <= 0)
                {
                    OnHit(transform.position, destoryEffectId, destoryClipId, true, collision.tag);
                }
                return;
            }

            // Reached when the cooldown blocks damage or the sides match. If this bullet has HP,
            // the other has none and is on the opposite side, the other is removed, unless it is a
            // type 82–99 bullet.
            if (curHp != -100 && other.curHp == -100 && other.isFromEnemy != isFromEnemy
                && ((int)other.BulletType < 82 || (int)other.BulletType > 99))
            {
                other.OnHitDissapearWall("Bullet");
            }
        }
    }

    /// <summary>
    /// Types come in runs of six per sound pair, and highHp picks the first of each pair. Any other
    /// type plays nothing.
    /// </summary>
    private void PlaySlashSound(bool highHp)
    {
        switch (BulletType)
        {
            case EnumBullet.A82:
            case EnumBullet.A83:
            case EnumBullet.A84:
            case EnumBullet.A85:
            case EnumBullet.A86:
            case EnumBullet.A87:
                AudioMgr.PlaySoundGP(highHp ? EnumBind.A1 : EnumBind.A2, 0f, AudioMgr.AudioType.Sound, true);
                break;
            case EnumBullet.A88:
            case EnumBullet.A89:
            case EnumBullet.A90:
            case EnumBullet.A91:
            case EnumBullet.A92:
            case EnumBullet.A93:
                AudioMgr.PlaySoundGP(highHp ? EnumBind.B1 : EnumBind.B2, 0f, AudioMgr.AudioType.Sound, true);
                break;
            case EnumBullet.A94:
            case EnumBullet.A95:
            case EnumBullet.A96:
            case EnumBullet.A97:
            case EnumBullet.A98:
            case EnumBullet.A99:
                AudioMgr.PlaySoundGP(highHp ? EnumBind.C1 : EnumBind.C2, 0f, AudioMgr.AudioType.Sound, true);
                break;
        }
    }

    /// <summary>
    /// Wall removal plays the destroy sound but spawns no destroy effect.
    /// </summary>
    private void OnHitDissapearWall(string collisionTag)
    {
        OnHit(transform.position, destoryEffectId, destoryClipId, false, collisionTag);
    }

    /// <summary>
    /// Tries each reflection variant in order and returns true only when one is valid and accepts
    /// the wall. The accepted hit goes to OnSpecialHit, so the bullet survives.
    /// </summary>
    private bool OnHitReflectionWall(string collisionTag)
    {
        var reflection = TryGetComp<BulletPropertyReflectionComp>();
        if (reflection != null && reflection.IsValid() && reflection.CanHitReflectionWall())
        {
            OnSpecialHit(transform.position, collisionTag);
            return true;
        }

        var reflection1 = TryGetComp<BulletPropertyReflectionComp_1>();
        if (reflection1 != null && reflection1.IsValid() && reflection1.CanHitReflectionWall())
        {
            OnSpecialHit(transform.position, collisionTag);
            return true;
        }

        var reflection2 = TryGetComp<BulletPropertyReflectionComp_2>();
        if (reflection2 != null && reflection2.IsValid() && reflection2.CanHitReflectionWall())
        {
            OnSpecialHit(transform.position, collisionTag);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Inserting and reflecting bullets survive the ground through OnSpecialHit. Any other bullet
    /// is destroyed with its effect.
    /// </summary>
    private void OnHitGround(string collisionTag)
    {
        bool special = TryGetComp<BulletPropertyInsertingComp>()?.IsActive() == true
                       || TryGetComp<BulletPropertyInsertingComp_1>()?.IsActive() == true
                       || TryGetComp<BulletPropertyInsertingComp_2>()?.IsActive() == true
                       || TryGetComp<BulletPropertyReflectionComp>()?.IsValid() == true
                       || TryGetComp<BulletPropertyReflectionComp_1>()?.IsValid() == true
                       || TryGetComp<BulletPropertyReflectionComp_2>()?.IsValid() == true;
        if (special)
        {
            OnSpecialHit(transform.position, collisionTag);
            return;
        }

        OnHit(transform.position, destoryEffectId, destoryClipId, true, collisionTag);
    }

    /// <summary>
    /// Damages the player immediately. A bullet that cannot be blocked by the player keeps flying.
    /// Otherwise it waits 20 ms, then destroys itself only if the player is still hittable and
    /// nothing else destroyed the bullet meanwhile. As an async void method, control returns to the
    /// trigger callback at the await.
    /// </summary>
    private async void OnHitPlayer(string collisionTag)
    {
        Player.Instance.Hit(null);
        if (!CanBeBlockByPlayer)
            return;

        await Task.Delay(20);
        if (Player.Instance.Invincible || Player.CurrentState.State != State.Normal)
            return;
        if (isDestoryed)
            return;

        AudioMgr.PlaySound(hitClipId, AudioMgr.AudioType.Sound, true, false);
        Vector3 hitPos = transform.position;
        AssetUtil.SpawnEffectAsync(reachEffectId, hitPos, 5f, null);
        OnHit(hitPos, destoryEffectId, destoryClipId, true, collisionTag);
    }

    /// <summary>
    /// Places the effect and destroy point on a circle around the boss centre in the bullet's
    /// direction. The radius is Distance1 while the boss is invincible and Distance2 otherwise.
    /// Example: centre (0,0), bullet at (3,4) and Distance2 2 give hit point (1.2, 1.6). The bullet
    /// is destroyed before Boss.Hit receives Damage, Exp and the direction angle.
    /// </summary>
    private void OnHitEnemy(string collisionTag)
    {
        Vector3 dir = transform.position - Boss.Instance.中心点.position;
        float angle = Vector2.SignedAngle(Vector2.right, dir);
        AudioMgr.PlaySound(hitClipId, AudioMgr.AudioType.Sound, true, false);
        float distance = Boss.Instance.Invincible ? Boss.Instance.Distance1 : Boss.Instance.Distance2;
        Vector3 hitPos = Boss.Instance.中心点.position + dir.normalized * distance;
        AssetUtil.SpawnEffectAsync(reachEffectId, hitPos, 5f, null);
        OnHit(hitPos, destoryEffectId, destoryClipId, true, collisionTag);
        // For the default enum value, CurDamageTag keeps its previous value.
        if (BulletType != default(EnumBullet))
        {
            BaseSingleTon<BattleManager>.Instance.CurDamageTag = BulletType.ToString();
        }
        Boss.Instance.Hit(Damage, Exp, angle, NeedPlayHitSound, 0f, DamageType, false);
    }

    /// <summary>
    /// For a Patrol parent, the hit point lies patrol.Radius from its centre in the bullet's
    /// direction; otherwise the bullet's own position is used. A bullet with zero Damage skips the
    /// target's Hit and grants Exp directly, scaled by ExpRate for patrols.
    /// </summary>
    private void OnHitEnemyClone(string collisionTag, Collider2D collision)
    {
        Vector3 dir = transform.position - collision.transform.position;
        float angle = Vector2.SignedAngle(Vector2.right, dir);
        AudioMgr.PlaySound(hitClipId, AudioMgr.AudioType.Sound, true, false);
        var patrol = collision.transform.GetComponentInParent<Patrol>();
        if (patrol != null)
        {
            Vector3 hitPos = patrol.Center.transform.position + dir.normalized * patrol.Radius;
            AssetUtil.SpawnEffectAsync(reachEffectId, hitPos, 5f, null);
            OnHit(hitPos, destoryEffectId, destoryClipId, true, collisionTag);
        }
        else
        {
            AssetUtil.SpawnEffectAsync(reachEffectId, transform.position, 5f, null);
            OnHit(transform.position, destoryEffectId, destoryClipId, true, collisionTag);
        }

        if (patrol != null)
        {
            if (Damage != 0)
            {
                patrol.Hit(Damage, Exp, angle, NeedPlayHitSound, 0f, DamageType, false, true);
                return;
            }
            Player.Instance.CurExp += Exp * patrol.ExpRate;
            return;
        }

        var bossPart = collision.transform.GetComponentInParent<BossPart>();
        if (bossPart != null)
        {
            if (Damage != 0)
            {
                bossPart.Hit(Damage, Exp, angle, NeedPlayHitSound, 0f, DamageType, false, BulletType);
                return;
            }
            Player.Instance.CurExp += Exp;
        }
    }

    /// <summary>
    /// Shortcut that uses the configured destroy effect and sound with the effect shown.
    /// </summary>
    public void OnHit(Vector3 pos, string collisionTag = null)
    {
        if (name.Contains("河城荷取炮台抛射弹_水下"))
        {
            print(pos.ToString());
        }
        OnHit(pos, destoryEffectId, destoryClipId, true, collisionTag);
    }

    /// <summary>
    /// Standard death path. It clears OldParent so a pending JuanRu timer does nothing, marks the
    /// bullet destroyed, and lets each ICanBeHit component react and possibly move hitPoint by ref.
    /// It then spawns the effect at the final point, plays the sound and recycles.
    /// </summary>
    public void OnHit(Vector2 hitPoint, EnumEffect effectId, EnumAudioClip audioClipId, bool showEffect = true, string collisionTag = null)
    {
        OldParent = -1;
        isDestoryed = true;
        foreach (var comp in compDict.Values)
        {
            if (comp is ICanBeHit canBeHit)
            {
                canBeHit.OnHit(ref hitPoint, collisionTag);
            }
        }

        if (showEffect)
        {
            AssetUtil.SpawnEffectAsync(effectId, hitPoint, 5f, null);
        }
        AudioMgr.PlaySound(audioClipId, AudioMgr.AudioType.Sound, true, false);
        AssetUtil.Recycle(this);
    }

    /// <summary>
    /// Same component notification as OnHit, but without marking the bullet destroyed or recycling
    /// it, so reflecting and inserting bullets stay alive.
    /// </summary>
    private void OnSpecialHit(Vector2 hitPoint, string collisionTag = null)
    {
        foreach (var comp in compDict.Values)
        {
            if (comp is ICanBeHit canBeHit)
            {
                canBeHit.OnHit(ref hitPoint, collisionTag);
            }
        }
    }

    #endregion
    
    /// <summary>
    /// Maps default and _1 property ids to their data objects; filled once in MakeMap.
    /// </summary>
    private readonly Dictionary<BulletPropertyId, BaseBulletPropertyData> _idToDataDict = new Dictionary<BulletPropertyId, BaseBulletPropertyData>();

    /// <summary>
    /// Ids enabled for this bullet, deduplicated from propertyTypeList by FetchProperty.
    /// </summary>
    private readonly HashSet<BulletPropertyId> _propertyIdSet = new HashSet<BulletPropertyId>();
    [Header("非默认条件弹特性")]
    public List<BulletPropertyType> propertyTypeList = new List<BulletPropertyType>();
    
    /// <summary>
    /// Same id-to-data pair for the _2 property family.
    /// </summary>
    private readonly Dictionary<BulletPropertyId_2, BaseBulletPropertyData> _idToDataDict_2 = new Dictionary<BulletPropertyId_2, BaseBulletPropertyData>();

    private readonly HashSet<BulletPropertyId_2> _propertyIdSet_2 = new HashSet<BulletPropertyId_2>();
    [Header("OOOO条件弹特性")]
    List<BulletPropertyType_2> propertyTypeList_2 = new List<BulletPropertyType_2>();

    [Header("OOOO子母弹数据")]
    public BulletPropertySubData_2 bulletPropertySubData_2 = new BulletPropertySubData_2()
    {
        IsFollowParentRotate = true,
        IsGenerateOnHitPoint = false,
        Offset = Vector3.zero,
        SubObjAsset = null,
        Condition = TriggerLevel.Level1,
        RemoveAll = true,
        RemoveNormalAll = false,
        Removes = null
    };
    
    [Header("OOOO条件加速弹")]
    public BulletPropertyAcceleratingData_2 bulletPropertyAcceleratingData_2 = new BulletPropertyAcceleratingData_2()
    {
        AccTime = 3,
        MaxVelocity= 30,
        Condition = TriggerLevel.Level1,
        RemoveAll = true,
        RemoveNormalAll = false,
        Removes = null
    };
    
    [Header("OOOO追踪弹数据")]
    public BulletPropertyTrackingData_2 bulletPropertyTrackingData_2 = new BulletPropertyTrackingData_2()
    {
        TrackLevel = 5f,
        TrackOffset = Vector3.zero,
        Condition = TriggerLevel.Level1,
        RemoveAll = true,
        RemoveNormalAll = false,
        Removes = null
    };
    
    [Header("OOOO反弹弹数据")]
    public BulletPropertyReflectionData_2 bulletPropertyReflectionData_2 = new BulletPropertyReflectionData_2()
    {
        CanReflectionWall = false,
        ClipId = EnumBind.ReflectionClip,
        GravityReflectFactor = Vector2.one,
        ReflectFactor = 1f,
        SubObjAsset = null,
        Offset = Vector3.zero,
        IsFollowParentRotate = true,
        ReflectCount = 5,
        Condition = TriggerLevel.Level1,
        RemoveAll = true,
        RemoveNormalAll = false,
        Removes = null
    };
    
    [Header("OOOO可插弹数据")]
    public BulletPropertyInsertingData_2 bulletPropertyInsertingData_2 = new BulletPropertyInsertingData_2()
    {
        CanExploseWhenInsert = false,
        ExplosionClipId = EnumBind.InsertingExplosionClip,
        ExplosionEffectId = EnumBind.InsertingExplosionEffect,
        InsertDeep = 1,
        InsertDelay = 0.1f,
        ExplosionRadius = 2f,
        Condition = TriggerLevel.Level1,
        RemoveAll = true,
        RemoveNormalAll = false,
        Removes = null
    };
    
    [Header("OOOO重力弹数据")]
    public BulletPropertyGravityData_2 bulletPropertyGravityData_2 = new BulletPropertyGravityData_2();
    
    [Header("OOOO缩放弹数据")]
    public BulletPropertyScaleData_2 bulletPropertyScaleData_2 = new BulletPropertyScaleData_2()
    {
        TargetMultiper = 2f,
        IsPlayDesEffectAfterScale = false,
        IsDissapearAfterScale = true,
        Duration = 3f,
        Condition = TriggerLevel.Level1,
        RemoveAll = true,
        RemoveNormalAll = false,
        Removes = null
    };

    /// <summary>
    /// Colliders already touched this life by a type 82–99 bullet; cleared in ResetData.
    /// </summary>
    private List<Collider2D> m_Targets = new List<Collider2D>();

    #region Unity回调

    /// <summary>
    /// Rebuilds both id sets from their lists, logging and skipping duplicates so each property's
    /// component is created at most once.
    /// </summary>
    private void FetchProperty()
    {
        _propertyIdSet.Clear();
        foreach (var propertyType in propertyTypeList)
        {
            if (_propertyIdSet.Contains(propertyType.bulletPropertyId))
            {
                LogUtil.Error($"重复的特性id:{propertyType.bulletPropertyId}");
            }
            else
            {
                _propertyIdSet.Add(propertyType.bulletPropertyId);
            }
        }

        _propertyIdSet_2.Clear();
        foreach (var propertyType in propertyTypeList_2)
        {
            if (_propertyIdSet_2.Contains(propertyType.bulletPropertyId))
            {
                LogUtil.Error($"重复的特性id:{propertyType.bulletPropertyId}");
            }
            else
            {
                _propertyIdSet_2.Add(propertyType.bulletPropertyId);
            }
        }
    }

    /// <summary>
    /// Runs once per instance. It caches the Toil child, the optional Body and the rigidbody, then
    /// builds the id sets and id-to-data maps that OnCreateComps reads.
    /// </summary>
    protected void Awake()
    {
        _objToil = transform.Find("Toil").gameObject;
        if (transform.Find("Facade").Find("Body") != null)
        {
            Body = transform.Find("Facade").Find("Body").gameObject;
        }
        Rigidbody2D = GetComponent<Rigidbody2D>();
        FetchProperty();
        MakeMap();
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so this map can be built only once per instance, as
    /// Awake does.
    /// </summary>
    private void MakeMap()
    {
        _idToDataDict.Add(BulletPropertyId.Sub, bulletPropertySubData);
        _idToDataDict.Add(BulletPropertyId.Accelerating, bulletPropertyAcceleratingData);
        _idToDataDict.Add(BulletPropertyId.Tracking, bulletPropertyTrackingData);
        _idToDataDict.Add(BulletPropertyId.Reflection, bulletPropertyReflectionData);
        _idToDataDict.Add(BulletPropertyId.Inserting, bulletPropertyInsertingData);
        _idToDataDict.Add(BulletPropertyId.Gravity, bulletPropertyGravityData);
        _idToDataDict.Add(BulletPropertyId.GravityMidway, bulletPropertyGravityMidwayData);
        _idToDataDict.Add(BulletPropertyId.Destory, bulletPropertyDestoryData);
        _idToDataDict.Add(BulletPropertyId.Luck, bulletPropertyLuckData);
        _idToDataDict.Add(BulletPropertyId.Scale, bulletPropertyScaleData);
        _idToDataDict.Add(BulletPropertyId.DamageLerp, bulletPropertyDamageLerpData);
        _idToDataDict.Add(BulletPropertyId.SelfRotationShow, bulletPropertySelfRotationShowData);
        _idToDataDict.Add(BulletPropertyId.SelfRotationLogic, bulletPropertySelfRotationLogicData);
        _idToDataDict.Add(BulletPropertyId.WeightThrow, bulletPropertyWeightThrowData);
        
        _idToDataDict.Add(BulletPropertyId.Sub_1, bulletPropertySubData_1);
        _idToDataDict.Add(BulletPropertyId.Accelerating_1, bulletPropertyAcceleratingData_1);
        _idToDataDict.Add(BulletPropertyId.Tracking_1, bulletPropertyTrackingData_1);
        _idToDataDict.Add(BulletPropertyId.Reflection_1, bulletPropertyReflectionData_1);
        _idToDataDict.Add(BulletPropertyId.Inserting_1, bulletPropertyInsertingData_1);
        _idToDataDict.Add(BulletPropertyId.Gravity_1, bulletPropertyGravityData_1);
        _idToDataDict.Add(BulletPropertyId.GravityMidway_1, bulletPropertyGravityMidwayData_1);
        _idToDataDict.Add(BulletPropertyId.Destory_1, bulletPropertyDestoryData_1);
        _idToDataDict.Add(BulletPropertyId.Luck_1, bulletPropertyLuckData_1);
        _idToDataDict.Add(BulletPropertyId.Scale_1, bulletPropertyScaleData_1);
        _idToDataDict.Add(BulletPropertyId.DamageLerp_1, bulletPropertyDamageLerpData_1);
        _idToDataDict.Add(BulletPropertyId.SelfRotationShow_1, bulletPropertySelfRotationShowData_1);
        _idToDataDict.Add(BulletPropertyId.SelfRotationLogic_1, bulletPropertySelfRotationLogicData_1);
        
        _idToDataDict_2.Add(BulletPropertyId_2.Sub_2, bulletPropertySubData_2);
        _idToDataDict_2.Add(BulletPropertyId_2.Accelerating_2, bulletPropertyAcceleratingData_2);
        _idToDataDict_2.Add(BulletPropertyId_2.Tracking_2, bulletPropertyTrackingData_2);
        _idToDataDict_2.Add(BulletPropertyId_2.Reflection_2, bulletPropertyReflectionData_2);
        _idToDataDict_2.Add(BulletPropertyId_2.Inserting_2, bulletPropertyInsertingData_2);
        _idToDataDict_2.Add(BulletPropertyId_2.Gravity_2, bulletPropertyGravityData_2);
        _idToDataDict_2.Add(BulletPropertyId_2.Scale_2, bulletPropertyScaleData_2);
    }

    /// <summary>
    /// Creates one component per enabled id from the factory and binds it to this bullet and its
    /// data; compDict is keyed by component type. An id with no data entry logs an error and ends
    /// the method, so later ids get no component.
    /// </summary>
    protected override void OnCreateComps()
    {
        foreach (var id in _propertyIdSet)
        {
            var comp = BulletPropertyCompFactory.Create(id);
            if (!_idToDataDict.ContainsKey(id))
            {
                LogUtil.Error($"未识别的子弹特性id:{id}");
                return;
            }
            comp.SetData(this, _idToDataDict[id]);
            compDict.Add(comp.GetType(),comp);
        }
        
        foreach (var id in _propertyIdSet_2)
        {
            var comp = BulletPropertyCompFactory.Create_2(id);
            if (!_idToDataDict_2.ContainsKey(id))
            {
                LogUtil.Error($"未识别的子弹特性id:{id}");
                return;
            }
            comp.SetData(this, _idToDataDict_2[id]);
            compDict.Add(comp.GetType(),comp);
        }
    }

    public void ClearToil()
    {
        foreach (var renderer in _objToil.GetComponentsInChildren<TrailRenderer>())
        {
            renderer.Clear();
        }
    }

    protected override void FixedUpdate()
    {
        // Measured before anything moves the bullet this step, so it holds the previous step's
        // motion.
        JuanRuMoveDelta = transform.position - OldPos;
        OldPos = transform.position;
        
        m_CurLifeTime += Time.fixedDeltaTime;
        RecycleTime -= Time.fixedDeltaTime;
        MoveDelay -= Time.fixedDeltaTime;
        curHitCD -= Time.deltaTime;
        # region 钩子行为(注意顺序)
        // Lifetime end recycles directly, without OnHit, effects or component notification.
        if (RecycleTime <= 0)
        {
            AssetUtil.Recycle(this);
            return;
        }
        
        if (MoveDelay <= 0)
        {
            isPausing = false;
        }
        
        // If the base step destroys the bullet, rotation, movement and drag are skipped.
        base.FixedUpdate();
        if (isDestoryed)
            return;
        if (m_AutoAdjustAngle)
        {
            // Move travels along transform.up, so subtracting 90° aligns up with the velocity
            // direction.
            transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Rigidbody2D.velocity) - 90f);
        }
        Move();
        // Gravity-driven bullets are slowed through rigidbody drag as well as Move. Drag is
        // 1/rate² − 1, clamped to 0..9999. A rate of 0.5 gives 3, a rate of 1 or more gives 0, and
        // 0 gives infinity, clamped to 9999.
        if (Rigidbody2D.gravityScale != 0 && Player.Instance != null)
        {
            float speedDownRate = 1f;
            // Enemy bullets within EnemyBulletSpeedDownRange of the player's heart are slowed by
            // EnemyBulletSppedDownRate; a value of 0.3 leaves a factor of 0.7.
            if (Player.CurrentState.State == State.Normal && Player.Instance.EnemyBulletSpeedDownRange > 0
                && isFromEnemy && affectedBySpeedRate)
            {
                if (Vector3.Distance(Player.Heart.transform.position, transform.position) <= Player.Instance.EnemyBulletSpeedDownRange)
                {
                    speedDownRate = 1 - Player.Instance.EnemyBulletSppedDownRate;
                }
            }
            
            float speedRate = 1f;
            if (affectedBySpeedRate)
            {
                speedRate = isFromEnemy ? Player.Instance.EnemyBulletSpeedRate : Player.Instance.PlayerBulletSpeedRate;
            }

            float rate = speedDownRate * speedRate;
            Rigidbody2D.drag = Mathf.Clamp( 1 / (rate * rate) -1, 0, 9999);
        }
        #endregion
    }

    /// <summary>
    /// Resets first so the base spawn runs on fresh state. Scale returns to 1 until InitFinish
    /// applies the player rates.
    /// </summary>
    public override void OnSpawn()
    {
        ResetData();
        base.OnSpawn();
        transform.localScale = Vector3.one;        
    }
    
    /// <summary>
    /// Applies player-dependent scale and drag after spawning and passes the source transform to a
    /// WeightThrow component. Types 82–99 get half of the player's scale bonus: a rate of 1.4 gives
    /// 1.2.
    /// </summary>
    public void InitFinish(Transform source)
    {
        if (Player.Instance != null)
        {
            var playerScalerate = (int) BulletType >= 82 && (int) BulletType <= 99
                    ? 1 + (Player.Instance.PlayerBulletScaleRate - 1) * 0.5f
                    : Player.Instance.PlayerBulletScaleRate;
            transform.localScale = Vector3.one * (isFromEnemy ? Player.Instance.EnemyBulletScaleRate : playerScalerate);
            if (affectedBySpeedRate)
            {
                // Example: speed rate 0.8 gives drag 2, and rate 1 gives 0. For gravity bullets,
                // FixedUpdate overwrites this drag every step.
                Rigidbody2D.drag = (1 - (isFromEnemy ? Player.Instance.EnemyBulletSpeedRate : Player.Instance.PlayerBulletSpeedRate)) * 10;
            }
        }

        if (TryGetComp<BulletPropertyWeightThrowComp>() != null)
        {
            TryGetComp<BulletPropertyWeightThrowComp>().Source = source;
        }
    }

    /// <summary>
    /// Stops coroutines so none keeps running on the pooled instance.
    /// </summary>
    public override void OnRecycle()
    {
        base.OnRecycle();
        StopAllCoroutines();
    }

    #endregion

    #region hook可修改的方法

    /// <summary>
    /// Translates along transform.up at Velocity scaled by the speed rate and the slow-down rate.
    /// Example: Velocity 10, speedRate 0.5 and fixedDeltaTime 0.02 move 0.1 per step. Without a
    /// Player instance nothing moves.
    /// </summary>
    private void Move()
    {
        if (JuanRu)
        {
            return;
        }
        if (!isMovable || isPausing)
            return;
        
        if (Player.Instance != null)
        {
            float speedDownRate = 1f;
            if (Player.CurrentState.State == State.Normal && Player.Instance.EnemyBulletSpeedDownRange > 0
                && isFromEnemy && affectedBySpeedRate)
            {
                if (Vector3.Distance(Player.Heart.transform.position, transform.position) <= Player.Instance.EnemyBulletSpeedDownRange)
                {
                    speedDownRate = 1 - Player.Instance.EnemyBulletSppedDownRate;
                }
            }
            
            float speedRate = 1f;
            if (affectedBySpeedRate)
            {
                speedRate = isFromEnemy ? Player.Instance.EnemyBulletSpeedRate : Player.Instance.PlayerBulletSpeedRate;
            }
            transform.Translate(speedDownRate * transform.up * (Time.fixedDeltaTime * Velocity * speedRate), Space.World);
        }
    }

    public override void ResetData()
    {
        // OldParent and m_InitFinish are cleared before JuanRu = false so the setter skips the
        // release branch. The pending JuanRu timer is deleted so it cannot destroy the reused
        // bullet.
        OldParent = -1;
        TimeManager.Timer.DeleteTimeTask(m_JuanRuDelayTask);
        m_InitFinish = false;
        m_AutoAdjustAngle = false;
        JuanRu = false;
        if (GetComponent<TransformFollow>() != null)
        {
            GetComponent<TransformFollow>().Enable = false;
        }
        
        base.ResetData();
        m_CurLifeTime = 0f;
        m_Targets.Clear();
        // An HP of 0 means no HP and becomes the -100 marker.
        curHp = hp.HP == 0 ? -100 : hp.HP;
        // Cooldowns of 999 or more survive the reset; smaller ones restart at 0.
        if (curHitCD < 999)
        {
            curHitCD = 0;
        }

        if (Body != null)
        {
            Body.SetActive(true);
        }
        
        Damage = damage;
        Exp = exp;
        Velocity = velocity;
        // A recycle time of 0 falls back to 15 seconds.
        RecycleTime = recycleTime == 0 ? 15 : recycleTime;
        CanDestoryByEnemyLaser = canDestoryByEnemyLaser;
        CanBeDestoryByPlayerLaser = canBeDestoryByPlayerLaser;
        CanBeBlockByGround = canBeBlockByGround;
        CanBeBlockByPlayer = canBeBlockByPlayer;
        CanBeBlockEliminateWall1 = canBeBlockEliminateWall1;
        CanBeBlockAux = canBeBlockAux;
        CanHitTarget = canHitTarget;
        CanBeDestoryByShockwave = canBeDestoryByShockwave;
        NeedPlayHitSound = needPlayHitSound;
        AffectedBySpeedRate = affectedBySpeedRate;
        Rigidbody2D.gravityScale = 0;
        Rigidbody2D.velocity = Vector2.zero;
        MoveDelay = 0;
        isMovable = true;
        isPausing = true;
        isFromEnemy = true;
        isDestoryed = false;
        DecreaseIndex = 0;
        // Set last so the JuanRu release logic only works on a fully reset bullet.
        m_InitFinish = true;
    }

    /// <summary>
    /// Counts clone hits by a type 82–99 bullet this life and indexes Decrease.
    /// </summary>
    private int DecreaseIndex;

    /// <summary>
    /// Optional child found under Facade in Awake and reactivated on every reset.
    /// </summary>
    public GameObject Body;
    #endregion
}

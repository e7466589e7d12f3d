/*
 * Drives an enemy or summon through its life: it appears, optionally becomes hittable, runs a
 * looping waypoint and emitter script, takes damage, and dies. Start registers three event
 * handlers and, with AutoInit, runs the Init coroutine. Init is guarded by m_Init and waits
 * BornDelay before it does its setup. It then sets m_InitFinish, which Update waits for, and
 * starts AICo. Damage comes from player-attack triggers, whose damage is read from the collider's
 * object name, or from Hit and the EnemyHP event, and part of it can be forwarded to the Boss. Die
 * runs once thanks to m_Die, and OnDestroy undoes the event and BattleManager registrations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

#pragma warning disable

// 巡逻敌人
public class Patrol : TortabexMono,IEnemy
{
    /// <summary>
    /// When non-zero, Die calls DieReady and destroys the object after this many seconds instead of
    /// after the scale time.
    /// </summary>
    [FieldName("死亡延时")] public float DieDelay;
    /// <summary>
    /// Passed as the second argument of every Boss.Instance.IndirectHit call made from this class.
    /// </summary>
    [FieldName("无视无敌传递")] public bool WuShiWuDi;
    /// <summary>
    /// Skips the shrink tween on death; with DieDelay at zero the object is then destroyed with no
    /// delay.
    /// </summary>
    [FieldName("死亡时不缩放")] public bool DontScale;
    /// <summary>
    /// Checked only in Hit when isBullet is true; trigger damage in OnTriggerStay2D does not
    /// consult it.
    /// </summary>
    [FieldName("无视子弹伤害")] public bool IgnoreBulletDamage;
    /// <summary>
    /// Set to this object's own transform in Start when left empty; used as Self once the enemy is
    /// hittable.
    /// </summary>
    public Transform Center;
    [Header("出生设置")]

    [FieldName("出生方式")]
    public BornType BornType = BornType.Zoon;

    [Header("基础设置")]
    [FieldName("自动初始化")]
    public bool AutoInit;
    [FieldName("小怪经验系数")]
    public float ExpRate = 1;

    /// <summary>
    /// AICo sets the Y Euler angle to 180 + Offset when the next waypoint lies to the right, and to
    /// Offset otherwise.
    /// </summary>
    [FieldName("需要改变朝向")]
    public bool NeedAdjustDir;
    [FieldName("改朝向的偏移，一般是0或180")]
    public float Offset;
    /// <summary>
    /// Seconds, counted from the end of BornDelay; the timer calls Die only when the value is below
    /// 1000, so 1000 or more disables it.
    /// </summary>
    [FieldName("自毁时间")] public float AutoDesTime;
    [FieldName("销毁特效")]
    public GameObject DestroyEffect;
    [EnumName("死亡音效")]
    public EnumAudioClip DesClip;
    [FieldName("出生效果用时")]
    public float BornTime;
    /// <summary>
    /// Init waits this long before it re-enables following, registers the enemy, starts the
    /// auto-destroy timer, spawns emitters and starts AI.
    /// </summary>
    [FieldName("等待多久开始出生以外效果的初始化")]
    public float BornDelay;

    [EnumName("受击音效")]
    public EnumAudioClip HitClip = EnumBind.BossHighHpHit;

    [Header("AI")]
    public List<ChildPointData> AI = new List<ChildPointData>();

    [Header("可被攻击召唤物的相关设置")]
    [FieldName("可被攻击")]
    public bool CanHit;

    /// <summary>
    /// The EnemyHP event is ignored while HP is exactly 0.
    /// </summary>
    [FieldName("血量")] public float HP;
    [FieldName("死亡经验奖励，不受小怪经验系数影响")] public float DesExp;
    /// <summary>
    /// Spawned at most once, because m_Go1 remembers the instance, and only when HP drops to zero
    /// or below.
    /// </summary>
    [FieldName("击杀死亡创建的子物体")] public GameObject ChildOne;
    /// <summary>
    /// Spawned by Die only on deaths that are not HP kills, since both kill paths null this field
    /// first.
    /// </summary>
    [FieldName("非击杀死亡创建的子物体")] public GameObject ChildTwo;

    [FieldName("受击闪红")]
    public bool HitAnim;

    [FieldName("受击缩放")]
    public bool HitScale;
    [FieldName("受击特效")]
    public GameObject HitEffectSelf;
    [FieldName("受击特效，不跟随")]
    public GameObject HitEffect;
    [FieldName("伤害传导系数")]
    public float ChuanDaoXiShu;

  
    [FieldName("命中特效距离")]
    public float Radius;

    [Header("发射器相关预制体")]
    public List<GameObject> EmitterPrefabs = new List<GameObject>();

    [HideInInspector]
    public bool DelayDes;

    [FieldName("召唤物权重")]
    public float m_Weight = 1;

    bool m_IsBoss;
    [HideInInspector]
    public bool ShootEffectEnable;
    [HideInInspector]
    public Track Track;

    /// <summary>
    /// Stops Init from running twice, for example when AutoInit and an outside caller both start
    /// it.
    /// </summary>
    protected bool m_Init;
    /// <summary>
    /// Set at the end of Init; Update does nothing until then.
    /// </summary>
    protected bool m_InitFinish;
    protected List<Emitter> m_Emitters = new List<Emitter>();
    protected bool m_Die;
    /// <summary>
    /// Boss stage index captured in Start; Update kills this enemy once the boss moves to another
    /// stage.
    /// </summary>
    protected int m_Stage;
    /// <summary>
    /// Counts down in Update; Hit calls with a non-zero hitInterval are dropped while it is
    /// positive, and death sets it to 9999.
    /// </summary>
    protected float m_HitCD;
    protected Tween m_MoveTween;
    protected Tween m_HitTween;
    /// <summary>
    /// Maps a collider instance ID to its remaining re-hit cooldown in seconds; OnTriggerStay2D
    /// fills it and Update decays it.
    /// </summary>
    protected Dictionary<int, float> m_History = new Dictionary<int, float>();
    protected Animator m_Animator;
    #region 召唤物相关


    public GameObject Self { get; set; }

    /// <summary>
    /// Per-frame displacement, recomputed in Update from OldPos.
    /// </summary>
    public Vector3 DeltaPos { get; set; }
    public Vector3 OldPos { get; set; }

    public float Weight { get => m_Weight; set => m_Weight = value; }

    public bool IsBoss { get => m_IsBoss; set => m_IsBoss = value; }
    #endregion

    /// <summary>
    /// Runs before Init, so Center and m_Stage are already set when Init and Update use them.
    /// </summary>
    protected virtual void Start()
    {
        if (Center == null)
        {
            Center = transform;
        }
        if(Boss.Instance != null)
        {
            m_Stage = Boss.Instance.CurrentStageIndex;
        }
       
        // OnDestroy unregisters these same three handlers.
        EventMgr.RegisterEvent(EventName.DesAllBossSummon, DesAllBossSummonEvent);
        EventMgr.RegisterEvent(EventName.DelayDesPatrol, DelayDesPatrol);
        EventMgr.RegisterEvent(EventName.EnemyHP, EnemyHP);
        if (HitAnim)
        {
            m_Animator = GetComponent<Animator>();
        }
        // 自动初始化
        if (AutoInit)
        {
            StartCoroutine(Init());
        }
    }

    #region 监听事件
    // 延迟同归
    private object DelayDesPatrol(object[] arg)
    {
        // Must be set before Die so Die takes the delayed-disappearance branch.
        DelayDes = true;
        Die();
        return null;
    }
    private object EnemyHP(object[] arg)
    {
        // arg[1] is the amount; a value of zero or more is added to HP as healing, and a negative
        // one becomes damage through Hit with the sign flipped. arg[2] selects Prop or SpellCard,
        // otherwise Normal. Hit still multiplies by the player's DamageRate.
        float damage = ToolFun.TortabexToFloat(arg[1].ToString());
        if (HP != 0)
        { 
        
                if (damage >= 0)
                {
                    HP += damage;
                }
                else
                {
                    DamageType damageType = DamageType.Normal;
                    if (arg[2].ToString() == "道具")
                    {
                        damageType = DamageType.Prop;
                    }
                    if (arg[2].ToString() == "符卡")
                    {
                        damageType = DamageType.SpellCard;
                    }
                    Hit(-damage, 0, 999, true, 0, damageType);
                }
        
        }
        return null;
    }

    #endregion


    public IEnumerator Init()
    {
        if (m_Init)
        {
            yield break;
        }
        m_Init = true;
        // 渐现
        switch (BornType)
        {
            case BornType.Zoon:
                if (BornTime != 0)
                {
                    // The configured scale is captured before zeroing so the tween grows back to
                    // it.
                    var scale = transform.localScale;
                    transform.localScale = Vector3.zero;
                    Tweens.Add(transform.DOScale(scale, BornTime));
                }
                break;

            default:
                break;
        }

        // Following is switched off for the BornDelay wait and switched back on afterwards.
        var follow = GetComponent<TransformFollow>();
        if (follow != null)
        {
            follow.Enable = false;
        }

        yield return new WaitForSeconds(BornDelay);
        if (follow != null)
        {
            follow.Enable = true;
        }
        // 可被攻击
        if (CanHit)
        {
            if (Center != null)
            {
                Self = Center.gameObject;
            }
            else
            {
                Self = gameObject;
            }
            DeltaPos = Vector2.zero;
            OldPos = transform.position;


            // Registered under the instance ID; OnDestroy removes the same ID.
            BattleManager.Instance.AddEnemy(GetInstanceID(), this);
        }
        // 自动销毁
        if (AutoDesTime != 0)
        {

            // A one-shot timer that fires after AutoDesTime * 1000 ms, kept in DelayTasks, which
            // Die clears through ClearTasks.
            DelayTasks.Add(TimeManager.Timer.AddTimeTask(
                (a) =>
                {
                    if (AutoDesTime < 1000)
                    {
                        Die();
                    }
                },
                AutoDesTime * 1000, TimeUnit.Millisecond, 1));
        }
        foreach (var item in EmitterPrefabs)
        {
            // Each prefab becomes a child at the local origin, and its Emitter is kept so AICo can
            // trigger it by ID.
            var go = Instantiate(item);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            m_Emitters.Add(go.GetComponent<Emitter>());
        }
        m_InitFinish = true;
        // AI starts before the EnterStage hook runs.
        StartCoroutine(AICo());
        EnterStage();
    }

    public virtual void EnterStage()
    {
      
    }

    private object DesAllBossSummonEvent(object[] arg)
    {
        Die();
        return null;
    }

    public IEnumerator AICo()
    {
        // Each pass visits every waypoint; with an empty list the coroutine ends at once.
        while (AI.Count > 0)
        {
            foreach (var item in AI)
            {
                var pointData = item;
                // A non-zero WorldPos wins, and 9999 in either axis is replaced by the boss's
                // current coordinate. For example, (9999, 3) with the boss at (1, 5) gives (1, 3).
                // Otherwise a non-zero ViewPos is converted to world space. Zero means this
                // waypoint has no move.
                Vector2 pos = pointData.WorldPos != Vector2.zero ? new Vector2(pointData.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : pointData.WorldPos.x, pointData.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : pointData.WorldPos.y) : pointData.ViewPos != Vector2.zero ? ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero;
                if (pos != Vector2.zero)
                {
                    // With no fixed MoveTime, time is distance over speed: 6 units at speed 2
                    // gives 3 seconds.
                    var time = pointData.MoveTime != 0 ? pointData.MoveTime : Vector2.Distance(transform.position, pos) / pointData.MoveSpeed;
                    // Kills any earlier move so two tweens never drive the position at once.
                    m_MoveTween.Kill();
                    if (NeedAdjustDir)
                    {
                        transform.eulerAngles = new Vector3(0, pos.x - transform.position.x > 0 ? 180 + Offset : 0 + Offset, transform.eulerAngles.z);
                    }
                    m_MoveTween = transform.DOMove(pos, time).SetEase(pointData.Curve).SetUpdate(UpdateType.Fixed);
                    // The whole move finishes before this waypoint's emitters fire.
                    yield return new WaitForSeconds(time);
                }
                // Each entry's x is an emitter ID and its y goes to StartShoot; every active
                // emitter with a matching ID fires.
                if (pointData.EmitterIDAndDelay != null && pointData.EmitterIDAndDelay.Count > 0 && m_Emitters != null)
                {
                    pointData.EmitterIDAndDelay.ForEach(
                        (a) => m_Emitters.ForEach(
                            (emitter) =>
                            {
                                if (emitter.ID == (int)a.x && emitter.gameObject.activeInHierarchy)
                                {
                                    emitter.StartShoot(a.y);
                                }
                            }
                            )
                        );
                }
                // 停留时间
                yield return new WaitForSeconds(pointData.StayTime);
            }
        }

    }
    public virtual void Update()
    {
        if (!m_InitFinish)
        {
            return;
        }
        // Decays the Hit cooldown by frame time.
        m_HitCD -= Time.deltaTime;
        if(Boss.Instance != null)
        {
            // Dies when the boss changes stage, reports StageDuration false, or is dead.
            if (m_Stage != Boss.Instance.CurrentStageIndex || !Boss.Instance.StageDuration || Boss.Instance.Die)
            {
                Die();
            }
        }
        
        DeltaPos = transform.position - OldPos;
        OldPos = transform.position;
        // Each entry loses deltaTime, but removal tests the value from before the subtraction. A
        // 0.2 s entry at 0.1 s frames goes 0.1, then 0.0, then -0.1, and is removed on that third
        // frame.
        for (int i = 0; i < m_History.Count; i++)
        {
            var item = m_History.ElementAt(i);
            m_History[item.Key] = item.Value - Time.deltaTime;
            if (item.Value <= 0)
            {
                m_History.Remove(item.Key);
                i--;
            }
        }
    }
    protected virtual void FixedUpdate()
    {
    }
    /// <summary>
    /// Only colliders tagged PlayerAttack or PlayerAttackEnemyClone damage this enemy. A collider's
    /// first contact hits immediately, and a repeat contact hits only once its history value is
    /// below zero.
    /// </summary>
    public virtual void OnTriggerStay2D(Collider2D collision)
    {
       
        if (collision.tag == "PlayerAttack" || collision.tag == "PlayerAttackEnemyClone")
        {
            if (CanHit)
            {
                if(collision.tag == "PlayerAttackEnemyClone")
                {
                    print("碰到了特别碰撞器1");
                }
                if (m_History.ContainsKey(collision.GetInstanceID()))
                {
                    if (collision.tag == "PlayerAttackEnemyClone")
                    {
                        print("碰到了特别碰撞器2");
                    }
                    if (m_History[collision.GetInstanceID()] < 0)
                    {
                        if (collision.tag == "PlayerAttackEnemyClone")
                        {
                            print("碰到了特别碰撞器3");
                        }
                        // #DamageType-100-0.2
                        if (collision.gameObject.name.Contains("-"))
                        {
                            DamageType damageType = DamageType.Normal;
                            if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                            {
                                damageType = DamageType.Prop;
                            }
                            if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                            {
                                damageType = DamageType.SpellCard;
                            }
                            // 空投武器
                            if(collision.gameObject.name.Split('-').Length > 3 && collision.gameObject.name.Split('-')[3] == "空投")
                            {
                                AudioMgr.PlaySound(EnumAudioClip.A10003);
                            }
                            // Example with "符卡-100-0.5": HP loses SpellCard rate × player
                            // DamageRate × 100. The boss receives 100 × rate × ChuanDaoXiShu,
                            // without the player rate.
                            HP -= ToolFun.GetDamageRate(damageType) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1]);
                            if (ChuanDaoXiShu != 0)
                            {
                                Boss.Instance.IndirectHit(ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1])* ToolFun.GetDamageRate(damageType) * ChuanDaoXiShu,WuShiWuDi);
                            }
                            // The third name segment sets how long this collider must wait before
                            // it hits again.
                            m_History[collision.GetInstanceID()] = ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[2]);
                        }
                        else
                        {
                            DamageType damageType = DamageType.Normal;
                            if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                            {
                                damageType = DamageType.Prop;
                            }
                            if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                            {
                                damageType = DamageType.SpellCard;
                            }
                            // With no '-' in the name, the whole object name is parsed as the
                            // damage value.
                            HP -= ToolFun.GetDamageRate(damageType) *  Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name);
                            if (ChuanDaoXiShu != 0)
                            {
                                Boss.Instance.IndirectHit(ToolFun.TortabexToFloat(collision.gameObject.name)* ToolFun.GetDamageRate(damageType) * ChuanDaoXiShu,WuShiWuDi);
                            }
                            // Names without a cooldown segment use a fixed 0.2 s.
                            m_History[collision.GetInstanceID()] = 0.2f;
                        }

                    }
                }
                else
                {

                    if (collision.tag == "PlayerAttackEnemyClone")
                    {
                        print("碰到了特别碰撞器4");
                    }
                    // #DamageType-100-0.2
                    if (collision.gameObject.name.Contains("-"))
                    {
                        DamageType damageType = DamageType.Normal;
                        if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                        {
                            damageType = DamageType.Prop;
                        }
                        if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                        {
                            damageType = DamageType.SpellCard;
                        }
                        // 空投武器
                        if (collision.gameObject.name.Split('-').Length > 3 && collision.gameObject.name.Split('-')[3] == "空投")
                        {
                            AudioMgr.PlaySound(EnumAudioClip.A10003);
                        }
                        HP -= ToolFun.GetDamageRate(damageType) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1]);
                        if (ChuanDaoXiShu != 0)
                        {
                            Boss.Instance.IndirectHit(ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1])* ToolFun.GetDamageRate(damageType) * ChuanDaoXiShu,WuShiWuDi);
                        }
                        m_History[collision.GetInstanceID()] = ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[2]);
                    }
                    else
                    {
                        DamageType damageType = DamageType.Normal;
                        if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                        {
                            damageType = DamageType.Prop;
                        }
                        if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                        {
                            damageType = DamageType.SpellCard;
                        }
                        HP -= ToolFun.GetDamageRate(damageType) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name);
                        if (ChuanDaoXiShu != 0)
                        {
                            Boss.Instance.IndirectHit(ToolFun.TortabexToFloat(collision.gameObject.name)* ToolFun.GetDamageRate(damageType) * ChuanDaoXiShu,WuShiWuDi);
                        }
                        m_History[collision.GetInstanceID()] = 0.2f;
                    }

                }
                // A kill through a trigger; hits from a PlayerAttackEnemyClone collider grant no
                // DesExp.
                if (HP <= 0)
                {
                    if (ChildOne != null && m_Go1 == null)
                    {
                        m_Go1 = ChildOne.ShowEffect(transform.position, false);
                    }
                    // Cleared so Die does not also spawn the non-kill child.
                    ChildTwo = null;
                    // 9999 blocks any later interval-based Hit until the object is gone.
                    m_HitCD = 9999;
                    Die(true, dontAddExp: collision.tag == "PlayerAttackEnemyClone");
                }
            }
        }

    }

    private GameObject m_Go1;
    /// <summary>
    /// Applies damage from code, unlike the trigger path. type picks the damage-rate multiplier,
    /// and exp is granted on every accepted hit. angle and sword are not read here.
    /// </summary>
    public virtual void Hit(float damage, float exp, float angle, bool sound = true, float hitInterval = 0,DamageType type = DamageType.Normal,bool sword = false,bool isBullet = false)
    {
        if (!CanHit)
        {
            return;
        }
        if(IgnoreBulletDamage&&isBullet)
        {
            return;
        }
        // A zero hitInterval skips the cooldown entirely and leaves m_HitCD unchanged.
        if (hitInterval != 0)
        {
            if(m_HitCD > 0)
            {
                return;
            }
            m_HitCD = hitInterval;
        }
       
        // Exp is granted before the HP check, so the killing hit also pays out.
        Player.Instance.CurExp += exp * ExpRate;
        HP -= damage * Player.Instance.DamageRate*ToolFun.GetDamageRate(type);
        if (ChuanDaoXiShu != 0)
        {
            // The forwarded amount leaves out the player's DamageRate, as the trigger path does.
            Boss.Instance.IndirectHit(damage * ToolFun.GetDamageRate(type) * ChuanDaoXiShu,WuShiWuDi);
        }
        if (sound)
        {
            AudioMgr.PlaySoundGP(HitClip);
        }
        if (m_Animator != null)
        {
            m_Animator.Play("受击");
        }

        // 受击缩放
        if (HitScale)
        {
            // A new shake starts only when there is none or the last one has completed, so rapid
            // hits do not stack scale tweens.
            if (m_HitTween == null || m_HitTween.IsComplete())
            {
                m_HitTween.Kill();
                if (name.Contains("风墙"))
                {
                    m_HitTween = transform.DOShakeScale(0.1f,1,10,90,true);
                }
                else
                {
                    m_HitTween = transform.DOShakeScale(0.1f,1,10,90,true);
                }
            }
        }
        // 打击特效
        if (HitEffect != null)
        {
            HitEffect.ShowEffect(transform.position, true);
        }
        if(HitEffectSelf != null)
        {
            // Turning the object off and on again restarts its effect on every hit.
            HitEffectSelf.SetActive(false);
            HitEffectSelf.SetActive(true);
        }
        if (HP <= 0)
        {
            if (ChildOne != null && m_Go1 == null)
            {
               m_Go1 = ChildOne.ShowEffect(transform.position, false);
            }
            ChildTwo = null;
            m_HitCD = 9999;
            Die(true);
        }

    }
    public virtual void Die(bool killDie = false, float scaleTime = 0.3f, bool dontAddExp = false)
    {
        // Runs before the m_Die guard, so even a repeat call stops the coroutines, including AICo.
        StopAllCoroutines();
        if (m_Die)
        {
            return;
        }
        m_Die = true;
        ClearTasks();
        m_MoveTween.Kill();


        #region 特殊处理
        // Every emitter under this object stops, both the spawned ones and any already in the
        // hierarchy.
        GetComponentsInChildren<Emitter>().ForEach(
           (emitter) =>
           {
               emitter.StopShoot();
           }

       );

        // 直冲敌机后就销毁，防止出现中间舞的怪物
        if (GetComponent<TransformFollow>() != null && GetComponent<TransformFollow>().Target != null)
        {
            // Clears the parent's Child reference only when it points at this object.
            var parent = GetComponent<TransformFollow>().Target.GetComponent<PatrolParent>();
            if (parent != null && parent.Child == gameObject)
            {
                parent.Child = null;
            }
        }
        #endregion
        // Only HP kills play the death sound, raise EnemySummonDie and grant DesExp, unless
        // dontAddExp is set.
        if (killDie)
        {
            EventManager.Instance.ExecuteEvent(EventId.EnemySummonDie, Player.Instance);
            AudioMgr.PlaySoundGP(DesClip);
            if (!dontAddExp)
            {
                Player.Instance.CurExp += DesExp;
            }
        }
        // Disabling colliders stops further trigger damage while the object waits to be destroyed.
        GetComponentsInChildren<Collider2D>().ForEach(
            (c) => c.enabled = false
            );
        if (!DelayDes)
        {
            ToolFun.ShowEffect(DestroyEffect, transform.position, true);
            if (!DontScale)
            {
                Tweens.Add(transform.DOScale(Vector3.zero, 0.2f));
            }

            if (ChildTwo != null)
            {
                ChildTwo.ShowEffect(transform.position, true);
            }
            // With DieDelay set, DieReady runs and destruction waits DieDelay seconds. Otherwise
            // it waits scaleTime (0.3 s by default, longer than the 0.2 s shrink), or no time at
            // all with DontScale.
            if (DieDelay != 0)
            {
                DieReady();
                Destroy(gameObject, DieDelay);
            }
            else
            {
                Destroy(gameObject, DontScale ? 0f : scaleTime);
            }
        }
        else
        {
            // This branch needs an Animator on the same object.
            GetComponent<Animator>().Play("延迟消失");
            Destroy(gameObject, 1);
        }
    }

    /// <summary>
    /// Hook called from Die only when DieDelay is non-zero, before the delayed Destroy.
    /// </summary>
    public virtual void DieReady()
    {
        
    }
    /// <summary>
    /// Removes the BattleManager entry even when CanHit never registered one.
    /// </summary>
    public override void OnDestroy()
    {
        m_MoveTween.Kill();
        m_HitTween.Kill();

        EventMgr.UnRegisterEvent(EventName.DelayDesPatrol, DelayDesPatrol);
        EventMgr.UnRegisterEvent(EventName.DesAllBossSummon, DesAllBossSummonEvent);
        EventMgr.UnRegisterEvent(EventName.EnemyHP, EnemyHP);
        BattleManager.Instance.RemoveEnemy(GetInstanceID());

        base.OnDestroy();
    }
}

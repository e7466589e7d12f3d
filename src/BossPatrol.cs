/*
 * Adds boss state on top of Patrol: physics and collider references, a ground probe, an
 * invincibility timer and automatic facing toward the player. Start caches the Spine, Animator,
 * Animation and the "Fluxs" child, then subscribes to BossPerformance; OnDestroy unsubscribes.
 * Each such event passes its second argument to Performance.ExecutePerformance. Update counts
 * InvincibleTime down before the base update, and FixedUpdate turns the boss toward the player in
 * the states that allow it.
 */
using System.Collections.Generic;
using UnityEngine;
public class BossPatrol : Patrol
{
    public SummonStageBase StageBase;
    public SummonPerformanceBase Performance;
    [Header("预热相关") , EnumName("预热音效")]
    public EnumAudioClip PreheatClip;
    [FieldName("预热时长")]
    public float PreheatTimeUsed = 1;
    [FieldName("预热特效")]
    public GameObject PreheatEffect;
    [Header("物理组件"), FieldName("刚体组件")]
    public Rigidbody2D Rigidbody2;
    [FieldName("BOSS的碰撞器，一些情况下需要禁用一下")]
    public Collider2D Collider2;
    [Header("Boss的碰撞器数组")]
    public List<Collider2D> Colliders;
    [FieldName("外观物体")]
    public GameObject Facade;
    [FieldName("判定中心")]
    public Transform 中心点;
    [FieldName("检测范围")]
    public Vector2 CheckBoxSize;
    [FieldName("检测层级")]
    public LayerMask LayerMask;
    [HideInInspector]
    public bool AsTarget = true;

    /// <summary>
    /// 改变碰撞器
    /// </summary>
    public void ChangeCollider(int colliderIndex)
    {
        for(int i = 0; i < Colliders.Count; i++)
        {
            // Enables only the collider at colliderIndex; an index outside the list disables them
            // all.
            Colliders[i].enabled = (i == colliderIndex);
        }
    }

    private BossSpine m_Spine;
    [HideInInspector]
    public Animator Animator;
    [HideInInspector]
    public Animation Animation;
    public BossSpine Spine { get {
            print(8888888888);
            return m_Spine;
        } }
    [HideInInspector]
    public Transform Flux;
    [HideInInspector]
    public bool CanContinue;
    [HideInInspector]
    public bool StageDuration;
    [HideInInspector]
    public bool SkillDuration;
    [HideInInspector]
    public bool CommonState;
    [HideInInspector]
    public bool DontAutoSetDir;
    [HideInInspector]
    public bool InCombat;
    [HideInInspector]
    public bool AutoAdjustDirInStayTime;
    [HideInInspector]
    public bool Move;
    [HideInInspector]
    public bool Ghost;
    public float InvincibleTime { get; set; }
    public bool Invincible { get { return InvincibleTime > 0 || Ghost; } }
    public Transform Trans
    {
        get { return transform; }
    }
    /// <summary>
    /// 是否在地面
    /// </summary>
    public bool IsGround
    {
        get
        {
            // True when any collider on LayerMask overlaps an unrotated CheckBoxSize box centred
            // on 中心点.
            return Physics2D.OverlapBox(中心点.transform.position, CheckBoxSize, 0, LayerMask) == null ? false : true;
        }
    }
    public override void EnterStage()
    {
        base.EnterStage();
        StageBase.Enter();
    }
    protected override void Start()
    {
        base.Start();
        m_Spine = GetComponentInChildren<BossSpine>();
        Animator = GetComponent<Animator>();
        Animation = GetComponent<Animation>();
        Flux = transform.Find("Fluxs");
        if (Collider2 == null)
            Collider2 = GetComponentInChildren<CircleCollider2D>();
        EventMgr.RegisterEvent(EventName.BossPerformance, BossPerformanceEvent);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        EventMgr.UnRegisterEvent(EventName.BossPerformance, BossPerformanceEvent);
    }
    public virtual object BossPerformanceEvent(object[] arg)
    {
        // Uses arg[1] as the performance name; arg[0] is not read here.
        Performance.ExecutePerformance(arg[1].ToString());
        return null;
    }
    public override void Update()
    {
        // The floor of -0.001 stops the timer just below zero, so Invincible ends without the
        // value drifting further negative.
        InvincibleTime = Mathf.Clamp(InvincibleTime - Time.deltaTime, -0.001f, 1e+13f);
        base.Update();
        
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // When idle in the common state and not locked, only the Spine child turns to face the
        // player; AutoAdjustDirInStayTime instead turns the whole boss and clears the Spine's
        // local rotation, so the two rotations don't stack.
        if (!Move && CommonState && !DontAutoSetDir)
        {
            Spine.Trans.eulerAngles = new Vector3(0, Player.Transform.position.x > transform.position.x ?180 : 0);
        }
        if(AutoAdjustDirInStayTime)
        {
            Trans.eulerAngles = new Vector3(Trans.eulerAngles.x, Player.Instance.transform.position.x > Trans.position.x ? 180 : 0, transform.eulerAngles.z);
            Spine.transform.localEulerAngles = Vector3.zero;
        }
    }
}

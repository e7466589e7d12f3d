/*
 * Runs the player's special attack state, picked by the AttackType passed into OnEnter. Only
 * IceDash does anything; the other types pass through every switch unchanged. An ice dash launches
 * the player at a fixed speed along the current aim angle, with gravity off, the model hidden and
 * a bouncy collider swapped in. OnTriggerEnter2D counts bounces off tagged targets and spawns hit
 * effects. OnFixedUpdate holds the speed up and enters the Normal state when time or bounces run
 * out, and OnExit resets what OnEnter changed, with fixed values for gravity and layer;
 * m_IceDashTime above zero marks a running dash.
 */
using System.Collections.Generic;
using UnityEngine;

/* 作用 各种攻击的开始时机 内部逻辑开始于
 * 主要区分攻击的类型action
 * 锁二段跳 琵琶拨弦锁定
 */

public enum AttackType
{
    //五灵擂击 手里剑 线切割 地落惊天 冰雪飞行
    YaYa, SLeiJI, SLineCut, SDown, IceDash
}

public class PlayerAttack : PlayerStateBase 
{
    #region 字段
    [Header("冰雪撞击数据")]
    public IceDash IceDashData;

    //私有
    private float m_IceDashTime;
    /// <summary>
    /// Bounces left. It starts at IceDashData.MaxTimes, and reaching zero or below ends the dash.
    /// </summary>
    private int m_CurTimes;
    /// <summary>
    /// Last collider that counted as a bounce. Touching that same collider again spends nothing
    /// until a different collider has been hit.
    /// </summary>
    private Collider2D m_OldCol;
    private AttackType m_CurAttackType;
    public LayerMask LayerMask;
    /// <summary>
    /// True when the dash began inside the ground overlap box, which makes the first Ground contact
    /// free.
    /// </summary>
    private bool m_Ground;
    #endregion

    #region 生命周期
    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        // args[0] must hold an AttackType; an empty args array throws here.
        m_CurAttackType = (AttackType)args[0];
        Player.CurrentState = this;

        switch (m_CurAttackType)
        {
            case AttackType.YaYa:
                break;
            case AttackType.SLeiJI:
                break;

            case AttackType.SLineCut:
                break;

            case AttackType.SDown:
                break;

            case AttackType.IceDash:

                //清空
                m_OldCol = null;
                //设置反弹系数
                IceDashData.Material.bounciness = IceDashData.Bounce;
                //反弹次数
                m_CurTimes = IceDashData.MaxTimes;

                //初始角度
                float angle = Player.Instance.GetAngle(0);
                // Turns the aim angle from degrees into a unit vector, e.g. 90 gives (0, 1) and
                // 180 gives (-1, 0).
                Vector2 dir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                //根据角度设置朝向
                transform.eulerAngles = new Vector3(0, Mathf.Abs(angle) > 90 ? 0 : 180, 0);

                //取消重力方便安排移动方向
                Player.Rigidbody2D.gravityScale = 0;
                //隐藏模型
                transform.Find("SpineParent").Find("Spine").gameObject.GetComponent<MeshRenderer>().enabled = false;
                //取消当前的速度
                Player.Rigidbody2D.velocity = Vector2.zero;
                 //播放攻击音效
                AudioMgr.PlaySound(IceDashData.EnterCilp);
                EventMgr.ExecuteEvent(EventName.EnterFly);
                //展示消弹模块
                IceDashData.Eliminate.SetActive(true);
                //展示攻击模块
                IceDashData.Attack.SetActive(true);
                //展示持续特效
                IceDashData.DurationEffect.SetActive(false);
                // Switching the effect off before on re-runs its activation even if it was still
                // active from the last dash.
                IceDashData.DurationEffect.SetActive(true);
                //施加作用力
                Player.Rigidbody2D.velocity = dir * IceDashData.Speed;
                //强制赋值攻击时间
                m_IceDashTime = IceDashData.DurationTime;
                //修改胶囊碰撞体
                IceDashData.C1.enabled = false;
                IceDashData.C2.enabled = true;
                //修改Lay避免和Ground 和Destroy冲突
                gameObject.layer = 17;
                //检测当前状态是否在地面上
                if(Physics2D.OverlapBox(transform.position,new Vector2(0.5f,1),0, LayerMask) != null)
                {
                    m_Ground = true;
                }
                else
                {
                    m_Ground = false;
                }
                break;

            default:
                break;
        }
    }
    public override void OnExit()
    {
        base.OnExit();

        switch (m_CurAttackType)
        {
            case AttackType.YaYa:
         
                break;

            case AttackType.SLeiJI:

                break;

            case AttackType.SLineCut:
         
                break;


            case AttackType.SDown:

                break;

            case AttackType.IceDash:
                // Gravity comes back as 1 and the layer as 11, no matter what they were before the
                // dash.
                AudioMgr.PlaySound(IceDashData.ExitCilp);
                IceDashData.Eliminate.SetActive(false);
                IceDashData.Attack.SetActive(false);
                IceDashData.DurationEffect.SetActive(false);
                // The player gets IceDashData.InvTime of invincibility once the dash ends.
                Player.Instance.SpecialInvincibleTime = IceDashData.InvTime;
                        //隐藏模型
                transform.Find("SpineParent").Find("Spine").gameObject.GetComponent<MeshRenderer>().enabled = true;
                // Clears the x and z rotation but keeps the current y facing.
                Player.Instance.transform.eulerAngles = new Vector3(0, Player.Instance.transform.eulerAngles.y, 0);
                Player.Rigidbody2D.gravityScale = 1;
                //取消当前的速度
                Player.Rigidbody2D.velocity = Vector2.zero;
                      //反弹
                IceDashData.Material.bounciness = 0;
                         //修改Lay避免和Ground 和Destroy冲突 
                gameObject.layer = 11;
                //修改胶囊碰撞体
                IceDashData.C1.enabled = true;
                IceDashData.C2.enabled = false;
                m_OldCol = null;
                // Zeroing the timer stops the trigger and fixed-update handlers from treating the
                // dash as active.
                m_IceDashTime = 0;
                //剩余次数归零
                m_CurTimes = 0;
                EventMgr.ExecuteEvent(EventName.ExitFly);
                break;
            default:
                break;
        }
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Collisions outside an active dash are ignored entirely.
        if (m_IceDashTime > 0)
        {

            if (collision.tag == "BossCore" || collision.tag == "EnemyClone")
            {
                AudioMgr.PlaySound(EnumAudioClip.A10003);
            }
            //可以打的目标
            foreach (TagEnum tag in IceDashData.Tags)
            {
                // This check sits inside the loop but does not depend on the tag, so a collider on
                // any layer other than 10 or 16 ends the whole handler at once.
                if (collision.gameObject.layer != 10 && collision.gameObject.layer != 16) return;
                if (tag.ToString() == collision.tag)
                {
                    //避免重复反弹
                    if (m_OldCol == collision) { return; }
                    //设置碰撞体啊
                    m_OldCol = collision;

                    //第一下不反弹 专用于水晶
                    if (m_Ground && collision.tag == "Ground")
                    {
                        // The flag is cleared here, so this skip happens at most once per dash and
                        // costs no bounce. m_OldCol is already set, so the same ground collider
                        // also can't count on its next touch.
                        m_Ground = false;
                        return;
                    }

                    //剩余反弹次数
                    m_CurTimes--;
                    //使用发射器制造飞刀
                    if (IceDashData.Emitter != null)
                    {
                        // Each counted bounce fires the emitter once, when one is assigned.
                        IceDashData.Emitter.StartShoot();
                    }
                      //播放撞击音效
                    AudioMgr.PlaySound(IceDashData.HitClip);
                    //生成特效
                    if (collision.tag == "Ground")
                    {
                        // Ground hits place the effect at the nearest bounds point, with no offset
                        // or rotation argument. Other targets are sorted by x position: left of
                        // -5, right of 5, or in between. The effect is pushed half a unit left,
                        // right or up and rotated 270, 90 or 180.
                        ToolFun.ShowEffect(collision.bounds.ClosestPoint(transform.position), IceDashData.HitEffect);
                    }
                    else if(collision.transform.position.x < -5)
                    {
                        ToolFun.ShowEffect((Vector2)collision.bounds.ClosestPoint(transform.position) + Vector2.left * 0.5f, IceDashData.HitEffect, 270);
                    }
                    else if (collision.transform.position.x > 5)
                    {
                        ToolFun.ShowEffect((Vector2)collision.bounds.ClosestPoint(transform.position) + Vector2.right * 0.5f, IceDashData.HitEffect, 90);
                    }
                    else 
                    {
                        ToolFun.ShowEffect((Vector2)collision.bounds.ClosestPoint(transform.position) + Vector2.up * 0.5f, IceDashData.HitEffect, 180);
                    }
                   
                }
            }
        }
    }
    public override void OnFixedUpdate()
    {
        base.OnUpdate();
        switch (m_CurAttackType)
        {
            case AttackType.YaYa:
                break;
            case AttackType.SLeiJI:
                break;
            case AttackType.SLineCut:
                break;
            case AttackType.SDown:
                break;
            case AttackType.IceDash:
                if (m_IceDashTime > 0)
                {
                    // Restores speed when it drops below half of Speed and keeps the direction.
                    // With Speed 20, a velocity of (0, -8) becomes (0, -20), and a full stop
                    // becomes straight up at 20.
                    if (Player.Rigidbody2D.velocity.magnitude < IceDashData.Speed / 2)
                    {
                        if(Player.Rigidbody2D.velocity == Vector2.zero)
                        {
                            Player.Rigidbody2D.velocity = Vector2.up * IceDashData.Speed;
                        }
                        else
                        {
                            Player.Rigidbody2D.velocity = Player.Rigidbody2D.velocity.normalized * IceDashData.Speed;
                        }
                    }
                    // Counts down by the physics step. Dropping below zero, or running out of
                    // bounces, enters the Normal state.
                    m_IceDashTime -= Time.fixedDeltaTime;
                    if (m_IceDashTime < 0)
                    {
                        Player.StateDic[State.Normal].OnEnter();
                    }
                    if (m_CurTimes <= 0)
                    {
                        Player.StateDic[State.Normal].OnEnter();
                    }
                   
                }
                break;
            default:
                break;
        }
    }
    #endregion
    /// <summary>
    /// Inspector settings for the ice dash. C1 is the normal collider and C2 the one used while
    /// dashing, and Material's bounciness is set to Bounce on entry and 0 on exit. A MaxTimes of
    /// zero or less ends the dash on the first physics step, and Speed is both the launch speed and
    /// the speed restored when the dash slows.
    /// </summary>
    [System.Serializable]
    public struct IceDash
    {
        [Header("反弹标签")]
        public List<TagEnum> Tags;
        [FieldName("冰雪撞击消弹墙")]
        public GameObject Eliminate;
        [FieldName("冰雪撞击伤害器")]
        public GameObject Attack;
        [EnumName("冰雪撞击进入音效")]
        public EnumAudioClip EnterCilp;
        [EnumName("冰雪撞击退出音效")]
        public EnumAudioClip ExitCilp;
        [FieldName("冰雪撞击持续特效")]
        public GameObject DurationEffect;
        [FieldName("最大反弹次数")]
        public int MaxTimes;
        [FieldName("冰雪撞击结束无敌时长")]
        public float InvTime;
        [FieldName("冰雪撞击速度")]
        public float Speed;
        [FieldName("冰雪撞击持续时长")]
        public float DurationTime;
        [FieldName("冰雪撞击反弹系数")]
        public float Bounce;
        [FieldName("冰雪撞击撞击发射器")]
        public Emitter Emitter;
        [EnumName("冰雪撞击撞击音效")]
        public EnumAudioClip HitClip;
        [FieldName("冰雪撞击撞击特效")]
        public GameObject HitEffect;
        [FieldName("反弹材质球")]
        public PhysicsMaterial2D Material; 
        [FieldName("原先的碰撞器")]
        public Collider2D C1; 
        [FieldName("反弹用的碰撞器")]
        public Collider2D C2; 
    }
}

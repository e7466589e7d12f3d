/*
 * Runs an assist summon that trails the player and fires its emitters at the nearest enemy. Start
 * creates a follow point under the player's anchor and keeps the summon at scale zero. It stays
 * inert until the InitAux event enables it, scales it in and enters the attack state. Update then
 * alternates two states: in attack (m_State 0) it shoots whenever the interval has run out and a
 * target exists, until the shot count or the attack duration is used up; in idle (m_State 1) it
 * waits IdleTime and then returns to attack. Loss of owner, BossDes or DesPlayerSummon destroys
 * it.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 跟随玩家并自动攻击敌人的辅助召唤物
/// </summary>
public class GJWO : MonoBehaviour
{
    /// <summary>
    /// Tween变量
    /// </summary>
    private Tween m_Tween;
    /// <summary>
    /// 是否攻击无人机
    /// </summary>
    [FieldName("攻击无人机")]
    public bool Robot;
    /// <summary>
    /// 射击音效
    /// </summary>
    [EnumName("射击音效")]
    public EnumAudioClip ShootClip;

    /// <summary>
    /// 模型动画
    /// </summary>
    [FieldName("小人Spine")]
    public SkeletonAnimation Anim;

    /// <summary>
    /// 休息时继续跟随玩家
    /// </summary>
    [FieldName("休息时跟随")]
    public bool IdleFollow;
    /// <summary>
    /// 攻击停留
    /// </summary>
    [FieldName("攻击停留时长")]
    public float AttackStayTime;

    /// <summary>
    /// 发射器数组
    /// </summary>
    [Header("攻击用发射器数组")]
    public List<Emitter> Emitters;

    /// <summary>
    /// 攻击持续时长，完备到这个数值之后或者攻击达到上限之后，就休息
    /// </summary>
    [FieldName("最长攻击时长")]
    public float AttackDuraion;
    /// <summary>
    /// 攻击次数
    /// </summary>
    [FieldName("攻击次数")]
    public int AttackTimes;
    /// <summary>
    /// 攻击间隔
    /// </summary>
    [FieldName("攻击间隔")]
    public int AttackInterval;


    /// <summary>
    /// 休息时长
    /// </summary>
    [FieldName("休息时长")]
    public float IdleTime;

    /// <summary>
    /// 休息态动画
    /// </summary>
    [FieldName("休息动画")]
    public string IdleAnim;

    /// <summary>
    /// 攻击态动画
    /// </summary>
    [FieldName("攻击动画")]
    public string AttackAnim;

    /// <summary>
    /// 攻击准备动画
    /// </summary>
    [FieldName("攻击准备动画")]
    public string AttackReadyAnim;
    /// <summary>
    /// 归属玩家的ID
    /// </summary>
    private int OwnerID;

    /// <summary>
    /// 是否已经死掉
    /// </summary>
    private bool m_Die;
    /// <summary>
    /// 是否可用
    /// </summary>
    private bool m_Enable;
    /// <summary>
    /// 当前状态
    /// </summary>
    private int m_State;

    /// <summary>
    /// 距离下次射击的间隔
    /// </summary>
    float m_AttackInterval;
    /// <summary>
    /// 最大射击持续时长
    /// </summary>
    float m_AttackDuraion;
    /// <summary>
    /// 剩余攻击次数
    /// </summary>
    int m_AttackTimes;
    /// <summary>
    /// 休息时长
    /// </summary>
    float m_IdleTime;

    /// <summary>
    /// Holds the scale-in tween started by InitAux; it is killed in OnDestroy.
    /// </summary>
    Tween tween1;

    // Start is called before the first frame update
    public void Start()
    {
        GameObject go = new GameObject("跟随物跟随点");
        go.transform.SetParent(Player.Instance.FumoFollowTrans);
        GetComponent<TransformFollow>().Target = go.transform;
        transform.localScale = Vector3.zero;
        transform.position = go.transform.position;

        // InitAux is what enables the summon; until it fires, m_Enable is false and Update returns
        // early.
        EventMgr.RegisterEvent(EventName.InitAux, InitAux);
        EventMgr.RegisterEvent(EventName.BossDes, BossDes);
        EventMgr.RegisterEvent(EventName.DesPlayerSummon, DesPlayerSummon);

        OwnerID = Player.Instance.gameObject.GetInstanceID();

        if (Robot)
        {
            // Only Robot summons react to the player being hit, and they react by flying off.
            BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.PlayerHitAndMinusHP, OnPlayerHit);
        }
    }

    private void OnPlayerHit(object[] obj)
    {
        m_Enable = false;
        // Tweening to the current position acts as a one-second wait. After it, the summon moves
        // 40 units along a unit vector built from an angle between 45 and 134 over 8 seconds, then
        // is destroyed. m_Enable stays false throughout, so it no longer attacks.
        transform.DOMove(transform.position, 1f).onComplete += () =>
        {
            transform.DOMove(transform.position + (Vector3)ToolFun.GetUnitVectorByAngle(UnityEngine.Random.Range(45, 135)) * 40, 8f).
            onComplete += () =>
            {
                Destroy(this.gameObject);
            }; ;
        };
    }

    private object DesPlayerSummon(object[] arg)
    {
        Destroy(this.gameObject);
        return null;
    }

    private object BossDes(object[] arg)
    {
        Destroy(this.gameObject);
        return null;
    }

    private object InitAux(object[] arg)
    {
        // m_Hide is cleared here, and m_InitFinish is only set after the 0.25 s scale-in. This
        // keeps the hide logic in Update from shrinking the summon while it is still appearing.
        m_Enable = true;
        m_Hide = false;
        tween1 = transform.DOScale(Vector3.one, 0.25f);

        tween1.onComplete += () =>
        {
            m_Hide = false;
            m_InitFinish = true;
        };
        EnterAttack();
        return null;
    }

    /// <summary>
    /// 更新刷新，放置攻击，归属
    /// </summary>
    void Update()
    {
        //判定归属
        if (Player.Instance == null || Player.Instance.gameObject == null || Player.Instance.gameObject.GetInstanceID() != OwnerID)
        {
            if (!m_Die)
            {
                Destroy(this.gameObject);
            }
        }

        if (!m_Enable)
        {
            return;
        }

        //判定一下玩家状态，是否要隐藏
        if (m_InitFinish)
        {
            // While the player is in State.Static the summon shrinks over 0.5 s, and it regrows
            // over 0.25 s afterwards; m_Hide keeps each tween from restarting every frame.
            if (Player.CurrentState.State == State.Static)
            {
                if (!m_Hide)
                {
                    m_Hide = true;
                    transform.DOScale(Vector3.zero, 0.5f);
                }
            }
            else
            {
                if (m_Hide)
                {
                    m_Hide = false;
                    transform.DOScale(Vector3.one, 0.25f);
                }
            }
        }

        // Before the battle starts, unless ZZZP1 is set, the timers are frozen and nothing fires.
        if (!BattleManager.Instance.ZZZP1 && BattleManager.Instance.BattleBefore)
        {
            return;
        }

        //玩家处于静止状态时不攻击
        if (Player.CurrentState.State == State.Static)
        {
            return;
        }

        // All three timers count down every frame in either state. Each state reads only the
        // timers it needs and resets them on entry, so leftover negative values have no effect.
        m_IdleTime -= Time.deltaTime;
        m_AttackInterval -= Time.deltaTime;
        m_AttackDuraion -= Time.deltaTime;
        //判定射击
        if (m_State == 0)
        {
            // Attack relies on this non-null result from the same frame when it reads the target's
            // position.
            if (m_AttackInterval < 0f && GetAttackTargetTrans() != null)
            {
                Attack();
            }
        }
        else if (m_State == 1)
        {
            if (m_IdleTime <= 0f)
            {
                EnterAttack();
            }
        }

        if (m_State == 0)
        {
            // m_AttackDuraion only falls below 0 after the first shot has replaced the 1e8
            // placeholder, so the duration limit counts from the first shot, not from entering
            // attack.
            if (m_AttackDuraion < 0f)
            {
                EnterIdle();
            }
        }


        if (m_State == 1)
        {
            // In idle the whole summon takes yaw 180 when the player is to the right and 0
            // otherwise; during attack, Attack flips only Anim, toward the target.
            transform.eulerAngles = new Vector3(0, Player.Instance.transform.position.x > transform.position.x ? 180 : 0, 0);
        }
    }

    /// <summary>
    /// 获取一个最近的敌人位置，但是太远不会获取
    /// </summary>
    /// <returns></returns>
    Transform GetAttackTargetTrans()
    {
        // Enemies farther than 9999 units are never chosen; if there is no candidate, the result
        // is null.
        Transform Target = null;
        float distance = 9999f;
        //遍历敌人
        foreach (var item in BattleManager.Instance.EnemyDict)
        {
            if (Boss.Instance != null)
            {
                // A zero AttackRange means no limit. Otherwise x and y are the upper and lower y
                // bounds and z and w the left and right x bounds, and enemies outside that box are
                // skipped. For example, with a range of (5, -5, -10, 10), an enemy at (12, 0) is
                // skipped.
                if (Boss.Instance.AttackRange != Vector4.zero)
                {
                    Vector2 vec2 = item.Value.Self.transform.position;
                    if (vec2.y > Boss.Instance.AttackRange.x ||
                       vec2.y < Boss.Instance.AttackRange.y ||
                       vec2.x < Boss.Instance.AttackRange.z ||
                       vec2.x > Boss.Instance.AttackRange.w)
                    {
                        continue;
                    }
                }
            }

            if (Vector2.Distance(transform.position, item.Value.Self.transform.position) < distance)
            {
                distance = Vector2.Distance(transform.position, item.Value.Self.transform.position);
                Target = item.Value.Self.transform;
            }
        }
        return Target;
    }

    /// <summary>
    /// 射击
    /// </summary>
    void Attack()
    {
        // The 1e8 value set by EnterAttack marks that no shot has happened yet, and the first shot
        // replaces it with AttackDuraion. For example, an AttackDuraion of 3 lets shots continue
        // for 3 s after the first one.
        if (m_AttackDuraion > 99999f)
        {
            m_AttackDuraion = AttackDuraion;
        }

        // With AttackTimes 3, the third shot brings this count to 0, and idle begins when that
        // shot's animation completes.
        m_AttackTimes--;

        // AttackInterval is an int, so intervals are whole seconds.
        m_AttackInterval = AttackInterval;

        if (AttackStayTime != 0)
        {
            //停止移动
            GetComponent<TransformFollow>().Enable = false;
            // TransformFollow is paused for AttackStayTime seconds, converted to milliseconds for
            // the timer, so the summon holds still while firing.
            TimeManager.Timer.AddTimeTask((int a) =>
            {
                GetComponent<TransformFollow>().Enable = true;
            }, AttackStayTime * 1000, TimeUnit.Millisecond, 1);
        }

        //播放动画然后隔那么一段时间后发射
        Anim.AnimationState.SetAnimation(0, AttackAnim, false).Complete += (TrackEntry trackEntry) =>
        {
            if (m_AttackTimes <= 0)
            {
                EnterIdle();
            }
        };

        if (GetAttackTargetTrans().position.x > transform.position.x)
        {
            Anim.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            Anim.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        AudioMgr.PlaySound(ShootClip);

        foreach (var item in Emitters)
        {
            item.StartShoot();
        }
    }

    /// <summary>
    /// 进入休息
    /// </summary>
    void EnterIdle()
    {
        m_IdleTime = IdleTime;
        Anim.AnimationName = IdleAnim;
        m_State = 1;
        // Unless IdleFollow is set, following stops while idle; EnterAttack turns it back on.
        if (!IdleFollow)
            GetComponent<TransformFollow>().Enable = false;
    }
    /// <summary>
    /// 进入攻击
    /// </summary>
    void EnterAttack()
    {
        GetComponent<TransformFollow>().Enable = true;

        m_AttackTimes = AttackTimes;
        // 1e8 is a placeholder above the 99999 check in Attack, so the duration countdown cannot
        // end the attack before the first shot.
        m_AttackDuraion = 1e8f;
        // An interval of 0 lets the first shot fire on the next Update that finds a target.
        m_AttackInterval = 0;
        Anim.AnimationName = AttackReadyAnim;
        m_State = 0;
    }

    private void OnDestroy()
    {
        if (Robot)
        {
            BaseSingleTon<EventManager>.Instance.UnRegisterEvent(EventId.PlayerHitAndMinusHP, OnPlayerHit);
        }
        tween1.Kill();
        // The follow point belongs to this summon and is deleted with it.
        if (GetComponent<TransformFollow>() != null && GetComponent<TransformFollow>().Target != null)
        {
            Destroy(GetComponent<TransformFollow>().Target.gameObject);
        }
        EventMgr.UnRegisterEvent(EventName.BossDes, BossDes);
        EventMgr.UnRegisterEvent(EventName.InitAux, InitAux);
        EventMgr.UnRegisterEvent(EventName.DesPlayerSummon, DesPlayerSummon);
    }

    /// <summary>
    /// 动画是否已经播放完成
    /// </summary>
    private bool m_InitFinish;

    /// <summary>
    /// Starts true to match the zero scale set in Start; InitAux clears it.
    /// </summary>
    private bool m_Hide = true;
}

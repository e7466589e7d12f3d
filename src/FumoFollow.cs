/*
 * Keeps a companion figure beside the player and decides when it leaves. Start scales it in, plays
 * the breathing animation and gives its TransformFollow a new empty target parented under the
 * player's FumoFollowTrans. Update checks every frame whether the recorded owner still holds it.
 * The OldFumo variant is flung away by Die when the player's Fumo count drops below 1, the other
 * variant when NewFumoCD is above 0, and any other loss of owner makes it shrink to zero and be
 * destroyed. Once flung, a physics body carries it off screen, where it unlocks an achievement and
 * is destroyed, and the BossDes event destroys it at any time.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;

/// <summary>
/// 跟随玩家道具Fumo的脚本
/// </summary>
public class FumoFollow : MonoBehaviour
{
    /// <summary>
    /// 是否是字节Fumo，可以出现就是了
    /// </summary>
    public bool OldFumo;
    /// <summary>
    /// 呼吸动画
    /// </summary>
    [FieldName("呼吸动画")]
    public string Breath;
    /// <summary>
    /// 死亡动画
    /// </summary>
    [FieldName("死亡动画")]
    public string Death;
    /// <summary>
    /// 死亡抛飞的力度
    /// </summary>
    [FieldName("死亡时抛射出去的力度范围")]
    public Vector2 PowerRange;
    /// <summary>
    /// 死亡抛飞的力度
    /// </summary>
    private float m_Power;
    /// <summary>
    /// 死亡抛飞的角速度
    /// </summary>
    [FieldName("死亡时抛射出去的角速度")]
    public float AngleV = 300f;

    /// <summary>
    /// 指定玩家
    /// </summary>
    private int m_OwnerID;
    /// <summary>
    /// 是否已经死亡
    /// </summary>
    [HideInInspector]
    public bool m_Die;

    // Start is called before the first frame update
    public void Start()
    {
        // Paired with the unregister in OnDestroy; Des destroys the figure whenever BossDes is
        // raised.
        EventMgr.RegisterEvent(EventName.BossDes, Des);
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear);
        GetComponentInChildren<SkeletonAnimation>().AnimationName = Breath;

        // The follow point sits at the anchor's local origin, so the figure trails FumoFollowTrans
        // itself. It is a separate object so Die and OnDestroy can delete it without touching the
        // player.
        GameObject go = new GameObject("跟随物跟随点");
        go.transform.SetParent(Player.Instance.FumoFollowTrans);
        go.transform.localPosition = Vector3.zero;
        GetComponent<TransformFollow>().Target = go.transform;

        // Stored so Update can tell when Player.Instance has become a different object, which
        // counts as losing the owner.
        m_OwnerID = Player.Instance.gameObject.GetInstanceID();
    }

    private object Des(object[] arg)
    {
        Destroy(this.gameObject);
        return null;
    }

    /// <summary>
    /// 刷新移除判定，判定角度
    /// </summary>
    private void Update()
    {
        //这是老Fumo，需要等到玩家的Fumo不存在的情况下且这个脚本是老Fumo脚本才会销毁
        if (OldFumo)
        {
            //如果玩家被销毁了或者玩家的ID不一样，那么直接删掉，如果玩家的Fumo数量为0了也会销毁，但是有动画
            if (Player.Instance == null || Player.Instance.gameObject == null || Player.Instance.gameObject.GetInstanceID() != m_OwnerID || Player.Instance.Fumo < 1)
            {
                //如果是玩家Fumo死亡的情况，那么就正常演出
                if (Player.Instance != null && Player.Instance.Fumo < 1)
                {
                    // m_Die makes Die run once; later frames with Fumo still below 1 skip it.
                    if (!m_Die)
                    {
                        //被玩家处决Fumo
                        Die();
                    }
                }
                else
                {
                    //直接销毁的话，那么就没有被击杀的效果，应该是本体死亡，换新本体了，逃跑了
                    if (!m_Die)
                    {
                        // Setting m_Die before the tween starts keeps later frames from starting a
                        // second shrink tween.
                        m_Die = true;
                        transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).onComplete += () =>
                        {
                            Destroy(this.gameObject);
                        };
                    }
                }
            }
        }
        else
        {
            //自己不是字节Fumo，玩家存在，但是玩家的召唤Fumo冷却大于0
            //此时Fumo存在玩家召唤冷却第一，玩家还没有死掉，不过玩家代号变了，如果其他Fumo召唤出来，那么此Fumo也会死掉
            if (Player.Instance == null || Player.Instance.gameObject == null || Player.Instance.gameObject.GetInstanceID() != m_OwnerID || Player.Instance.NewFumoCD > 0f)
            {
                // NewFumoCD above 0 with a player present is the flung case; a missing or changed
                // owner falls to the shrink-out branch below.
                if (Player.Instance != null && Player.Instance.NewFumoCD > 0f)
                {
                    if (!m_Die)
                    {
                        Die();
                    }
                }
                else
                {
                    if (!m_Die)
                    {
                        m_Die = true;
                        transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).onComplete += () =>
                        {
                            Destroy(this.gameObject);
                        };
                    }
                }
            }
        }

        //面向玩家
        if (!m_Die && Player.Instance != null && Player.Instance.gameObject != null)
        {
            // Yaw is 0 when the player is to the right and 180 otherwise; this is skipped once
            // m_Die is set.
            transform.eulerAngles =
                new Vector3(
                    transform.eulerAngles.x,
                    Player.Instance.transform.position.x > transform.position.x ? 0 : 180,
                    transform.eulerAngles.z);
        }

        if (m_Die)
        {
            //飞出屏幕左右两侧后销毁
            Vector2 viewPos = Camera.main.WorldToViewportPoint(transform.position);
            // Viewport x runs from 0 to 1 across the screen, so the figure must be a fifth of a
            // screen width past either edge. For example, a viewport x of 1.25 passes and 1.1 does
            // not.
            if (viewPos.x > 1.2f || viewPos.x < -0.2f)
            {
                print("解锁踢Fumo成就");
                //解锁踢走Fumo成就
                GameManager.Instance.UnlockedAchievement(EventName.Fumo);
                Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// 死亡，被抛飞出去
    /// </summary>
    public void Die()
    {
        if (GetComponent<BuffTool>() != null) GetComponent<BuffTool>().enabled = false;
        GetComponentInChildren<SkeletonAnimation>().AnimationName = null;
        m_Die = true;
        // A new Rigidbody2D together with a non-trigger collider turns the figure into a falling
        // physical body.
        this.gameObject.AddComponent<Rigidbody2D>();
        this.gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
        // Random.Range with float bounds can return either end of PowerRange.
        m_Power = UnityEngine.Random.Range(PowerRange.x, PowerRange.y);
        if (Player.Instance != null)
        {
            // The angle is drawn from 30 to 59 when the figure is right of the player and from 120
            // to 149 otherwise, because integer Range excludes its upper bound. The vector is
            // normalized and then scaled by m_Power.
            if (this.transform.position.x > Player.Instance.transform.position.x)
            {
                this.GetComponent<Rigidbody2D>().AddForce(ToolFun.GetUnitVectorByAngle(UnityEngine.Random.Range(30, 60)).normalized * m_Power, ForceMode2D.Force);
            }
            else
            {
                this.GetComponent<Rigidbody2D>().AddForce(ToolFun.GetUnitVectorByAngle(UnityEngine.Random.Range(120, 150)).normalized * m_Power, ForceMode2D.Force);
            }
            this.GetComponent<Rigidbody2D>().angularVelocity = AngleV;
        }
        else
        {
            // Without a player, Range(0,2) yields 0 or 1, giving a push of (1,1) or (-1,1) times
            // m_Power; no spin is set in this case.
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1, 1) * m_Power, ForceMode2D.Force);
        }

        // The follow point is deleted so it is not left behind under the player's anchor.
        if (GetComponent<TransformFollow>() != null && GetComponent<TransformFollow>().Target != null)
        {
            Destroy(GetComponent<TransformFollow>().Target.gameObject);
        }

        gameObject.layer = 10;
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.BossDes, Des);

        // Target can already be gone after Die; Unity's null check on a destroyed object makes
        // this guard skip it.
        if (GetComponent<TransformFollow>() != null && GetComponent<TransformFollow>().Target != null)
        {
            Destroy(GetComponent<TransformFollow>().Target.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //撞到空气墙
        if (collision.collider.tag == "AirWall")
        {
            // Turning the collider back into a trigger lets the flung figure pass through the
            // AirWall instead of bouncing off it, so it can reach the off-screen check in Update.
            this.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        }
    }
}

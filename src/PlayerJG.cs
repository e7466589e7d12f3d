/*
 * Drives a beam that follows the player's shoot angle plus an Offset read from the parent
 * PlayerLaserEmitter. Each frame it sets the shoot state's angle follow speed to Smooth and
 * matches its y scale to the player's bullet scale. When a hit effect prefab is set, it also
 * raycasts along the beam, stretches its x scale to the first tagged enemy and places the effect
 * there. While a tagged collider stays in its trigger, it damages the Boss, a Patrol or a
 * BossPart. The FZXS and FZCX events switch ShowEffectFZ off and on.
 */
using Spine.Unity.Examples;
using UnityEngine;

/// <summary>
/// 锁和绷弦的核心
/// </summary>
public class PlayerJG : MonoBehaviour
{
    /// <summary>
    /// Passed as the damage type in every Hit call.
    /// </summary>
    public DamageType DamageType;
    /// <summary>
    /// 跟踪速度
    /// </summary>
    [HideInInspector]
    public float Smooth;
    public bool ShowEffectSelf;
    public bool ShowEffectFZ;
    #region 字段
    /// <summary>
    /// 伤害 is passed as damage. 伤害间隔 is divided by Player.Instance.ShootIntervalRate before being
    /// passed as the interval, so 0.2 at rate 2 gives 0.1.
    /// </summary>
    public float 伤害 ,伤害间隔 ;
    public bool Big;
    /// <summary>
    /// 经验 goes in as the second Hit argument.
    /// </summary>
    public float 经验;
    float m_Time;
    private bool m_CanDamage = true;
    float Offset;
    public float HitEffectDistance;
    [FieldName("受击特效")]
    public GameObject HitEffectPrefab;
    GameObject hitEffect;
    #endregion

    #region 生命周期

    private void Start()
    {
        // Needs a PlayerLaserEmitter on this object or a parent. The value is copied once, so
        // later changes to that Offset are not picked up.
        Offset = GetComponentInParent<PlayerLaserEmitter>().Offset;
        //拂止消失特效
        EventMgr.RegisterEvent(EventName.FZXS, FZXS);
        //拂止出现特效
        EventMgr.RegisterEvent(EventName.FZCX, FZCX);

    }
          //拂止消失特效
    object FZXS(object[] arg) {
        ShowEffectFZ = false;
        return null;
    }
    //拂止出现特效
    object FZCX(object[] arg) {
        ShowEffectFZ =true ;
        return null;
    }
    private void OnDestroy()
    {
        //拂止消失特效
        EventMgr.UnRegisterEvent(EventName.FZXS, FZXS);
        //拂止出现特效
        EventMgr.UnRegisterEvent(EventName.FZCX, FZCX);
        
        this.DestroySafe(hitEffect);
    }
    private void OnDisable()
    {
        //手动关闭Timer的原因为每秒大量开启关闭锁定 导致大量Timer累积
        TimeManager.Timer.AddTimeTask((result) =>
        {
            ((Player.StateDic[State.Shoot] as PlayerShoot).ShootDataSetting) .ShootAngleFollowSpeed = 0;
        }, 500, TimeUnit.Millisecond, 1);


        this.DestroySafe(hitEffect);
    }

    private void Update()
    {
        //锁定角色修改子弹角度的跟随速度 由于激光为独立的存在 随移动而移动 所以独立存储 不受影响
        (Player.StateDic[State.Shoot] as PlayerShoot).ShootDataSetting.ShootAngleFollowSpeed = Smooth;

		// Only y follows the player's bullet scale; x is left to AdjustScale.
		transform.localScale = new Vector3(transform.localScale.x, Player.Instance.PlayerBulletScaleRate, transform.localScale.z);
        // Without a prefab AdjustScale is skipped, so the x scale keeps its last value.
        if (HitEffectPrefab == null)
        {
            return;
        }
        AdjustScale();

    }
    #endregion
    #region 其他
    /// <summary>
    /// 缩放以及排除不应该约束体积的障碍物
    /// </summary>
    public void AdjustScale()
    {
        #region 调整
        // Turns degrees into a direction. The ray reaches 40 units, and the mask -1 - (1 << 14)
        // takes every layer except 14.
        float angle = (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle + Offset;

        //本质东西
        Vector2 dir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
        //所有碰撞体
        RaycastHit2D[] results = Physics2D.RaycastAll(transform.position, dir, 40, -1 - (1 << 14));

        // DefaultDef.Vector3 marks that no target was found.
        Vector3 result = DefaultDef.Vector3;

        //层级信息以及碰撞
        foreach (RaycastHit2D item in results)
        {
            // The first hit in the returned array with one of these tags sets the end point.
            if (item.collider.tag == "BossCore" || item.collider.tag == "EnemyClone1" || item.collider.tag == "EnemyClone" || item.collider.tag == "EliminatePlayerBullet")
            {
                result = item.point;

                break;
            }
        }

        if (result != DefaultDef.Vector3)
        {
            //实例化子弹
            if (hitEffect == null)
            {
                hitEffect = Instantiate(HitEffectPrefab);
            }
			
            if (hitEffect != null)
            {
                hitEffect.transform.position = result;
            }

            // Length is the distance to the hit times ScaleRate, e.g. 8 units at ScaleRate 0.5
            // gives an x scale of 4.
            transform.localScale = new Vector3(Vector2.Distance(transform.position, result) * ScaleRate, transform.localScale.y, 1);
        }

        if (result == DefaultDef.Vector3)
        {
            // With nothing found, the beam goes back to x scale 1 and the effect is destroyed.
            transform.localScale = new Vector3(1, transform.localScale.y, 1);
            if (hitEffect != null)
            {
                Destroy(hitEffect);
            }
        }
        #endregion
    }


    public float ScaleRate = 1;



    /// <summary>
    /// Both branches try a Patrol and then a BossPart for EnemyClone tags with no return in
    /// between, so an object with both parents takes both hits. BossCore goes to Boss.Instance.
    /// </summary>
    public virtual void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == ("BossCore") || collision.tag == ("EnemyClone") || collision.tag == ("EnemyClone1"))
        {
            #region 主要伤害函数
            // With a prefab, damage also needs the ray to report a target; a miss destroys the
            // effect instead.
            if (HitEffectPrefab != null)
            {
                //角度确定
                float angle = (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle + Offset;
                //本质东西
                Vector2 dir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                //所有碰撞体
                RaycastHit2D[] results = Physics2D.RaycastAll(transform.position, dir, 40, -1 - (1 << 14));
                Vector3 result = DefaultDef.Vector3;

                foreach (RaycastHit2D item in results)
                {
                    if (item.collider.tag == "BossCore" || collision.tag == ("EnemyClone") || collision.tag == ("EnemyClone1"))
                    {
                        result = item.point;
                        break;
                    }
                }

                if (result != DefaultDef.Vector3)
                {
                    //伤害
                    if (collision.tag == ("EnemyClone") || collision.tag == ("EnemyClone1"))
                    {
                        // The hit angle points from the target toward the beam origin; for the
                        // Boss it is measured from Boss.Instance.中心点.
                        dir = (transform.position - collision.transform.position);
                        angle = Vector2.SignedAngle(Vector2.right, dir);
                        if (hitEffect == null)
                        {
                            hitEffect = Instantiate(HitEffectPrefab);
                        }

                        var patrol = collision.transform.GetComponentInParent<Patrol>();
                        if (patrol != null)
                        {
                            patrol.Hit(伤害, 经验, angle, true, 伤害间隔 / Player.Instance.ShootIntervalRate, DamageType, false, false);
                        }
                        var part2 = collision.transform.GetComponentInParent<BossPart>();
                        if (part2 != null)
                        {
                            part2.Hit(伤害, 经验, angle, true, 伤害间隔 / Player.Instance.ShootIntervalRate, DamageType, false, EnumBullet.None);
                        }
                    }
                    else
                    {
                        dir = (transform.position - Boss.Instance.中心点.transform.position);
                        angle = Vector2.SignedAngle(Vector2.right, dir);
                        if (hitEffect == null)
                        {
                            hitEffect = Instantiate(HitEffectPrefab);
                        }


                        Boss.Instance.Hit(伤害, 经验, angle, true, 伤害间隔 / Player.Instance.ShootIntervalRate, DamageType, false);
                    }
                }
                else
                {
                    this.DestroySafe(hitEffect);
                }

            }
            #endregion
            else
            {
                print(77777777);
                // Without a prefab, the hit angle is the plain shoot angle, without Offset.
                float angle = (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle;
                if (collision.tag == ("EnemyClone") || collision.tag == ("EnemyClone1"))
                {
                    var patrol = collision.transform.GetComponentInParent<Patrol>();
                    if (patrol != null)
                    {
                        patrol.Hit(伤害, 经验, angle, true, 伤害间隔 / Player.Instance.ShootIntervalRate, DamageType, false, false);
                    }
                    var part2 = collision.transform.GetComponentInParent<BossPart>();
                    if (part2 != null)
                    {
                        // Big halves the damage only for a BossPart, so 伤害 10 becomes 5.
                        part2.Hit(Big ? 伤害 * 0.5f : 伤害, 经验, angle, true, 伤害间隔 / Player.Instance.ShootIntervalRate, DamageType, false, EnumBullet.None);
                    }
                }
                else
                {
                    Boss.Instance.Hit(伤害, 经验, angle, true, 伤害间隔 / Player.Instance.ShootIntervalRate, DamageType, false);
                }


            }
        }
    }
    #endregion
}

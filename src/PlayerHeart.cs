/*
 * Handles the player's hit area. In the Normal state it damages the player on touching enemy
 * bullets, bodies, lasers and bombs, except while the boss is flagged unable to hit. In the Fly
 * state, with FlyDamage above zero, it deals contact damage to the boss and its parts. Two
 * dictionaries keyed by GameObject instance ID pace that damage: TargetDic1 counts down and gates
 * hits on entry, and TargetDic2 counts up and repeats hits while the target stays. Update moves
 * both on each frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/* 作用 手上心心的脚本 
 * 造成伤害主函数
 */
public class PlayerHeart : MonoBehaviour
{
    #region 生命周期

    /// <summary>
    /// Reset to 0 by each entry hit and lowered by Update, so a later entry hits again once an
    /// Update has run.
    /// </summary>
    Dictionary<int, float> TargetDic1 = new Dictionary<int, float>();
    /// <summary>
    /// Time spent touching a target since its last stay hit. Entering resets it to 0, and leaving
    /// drops it to -9999999.
    /// </summary>
    Dictionary<int, float> TargetDic2 = new Dictionary<int, float>();
    private void OnTriggerStay2D(Collider2D collision)
    {
        //****受伤****
        if (Player.CurrentState.State == State.Normal)
        {
            //怪物子弹
            if (collision.CompareTag("EnemyAttack"))
            {
                //这么一个时候无法伤害玩家
                if(collision.GetComponentInParent<Boss>() != null && Boss.Instance.CantHitPlayer)
                {
                    return;
                }
                Player.Instance.Hit(collision);
            }
            //怪物碰撞
            else if (collision.CompareTag("BossCore") || collision.CompareTag("EnemyClone"))
            {
                //Boss角色 BossPart子类
                //不能碰撞伤害角色情况
                if (collision.name.Contains("不对主角造成伤害"))
                {
                    return;
                }
                if (collision.CompareTag("BossCore") && Boss.Instance.CantHitPlayer)
                {
                    return;
                }
                if (collision.CompareTag("EnemyClone") && collision.GetComponentInParent<BossPart>() != null && Boss.Instance.CantHitPlayer)
                {
                    return;
                }
                Player.Instance.Hit(collision);
            }
            //怪物激光
            else if (collision.CompareTag("EnemyLaser"))
            {
                Player.Instance.Hit(collision);
            }
            //飞行碰撞道具
            else if (collision.CompareTag("Bomb"))
            {
                Player.Instance.Hit(collision);
            }
        }
        //冰雪飞行
        if (Player.CurrentState.State == State.Fly && Player.Instance.FlyDamage > 0)
        {
            // With FlyDamageCD 0.5, entry hits at once, and staying then hits about every 0.5
            // seconds as the counter passes the cooldown and is reset.
            if (!TargetDic2.ContainsKey(collision.gameObject.GetInstanceID()))
            {
                TargetDic2[collision.gameObject.GetInstanceID()] = 0;
            }
            if (TargetDic2[collision.gameObject.GetInstanceID()] > Player.Instance.FlyDamageCD)
            {
                Hit(collision);
                TargetDic2[collision.gameObject.GetInstanceID()] = 0;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //冰雪飞行
        if (Player.CurrentState.State == State.Fly && Player.Instance.FlyDamage > 0)
        {
            //将物体添加到目标集合中 第一次
            if (!TargetDic1.ContainsKey(collision.gameObject.GetInstanceID()))
            {
                Hit(collision);
                TargetDic1[collision.gameObject.GetInstanceID()] = 0;
            }
            //再次进入 计时小于0时造成伤害
            else if (TargetDic1[collision.gameObject.GetInstanceID()] < 0)
            {
                Hit(collision);
                TargetDic1[collision.gameObject.GetInstanceID()] = 0;
            }
            //如果之前发生攻击的Obj再次发生 则直接覆盖之前的值认为重新加入了子弹
            TargetDic2[collision.gameObject.GetInstanceID()] = 0;

        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        //冰雪飞行
        if (Player.CurrentState.State == State.Fly && Player.Instance.FlyDamage > 0)
        {
            // Pushes the counter far below any cooldown; the next entry sets it back to 0 anyway.
            TargetDic2[collision.gameObject.GetInstanceID()] = -9999999;
        }
    }
    /// <summary>
    /// 飞行过程中碰到boss伤害计算
    /// </summary>
    void Hit(Collider2D collision)
    {
        Vector2 v = transform.position - collision.transform.position;
        // Signed angle from the right axis to the vector from target to heart. With the heart
        // straight above the target it is 90.
        float a = Vector2.SignedAngle(Vector2.right, v);

        if (collision.CompareTag("BossCore"))
        {
            //受击效果
            BaseSingleTon<BattleManager>.Instance.CurDamageTag = "冰雪飞行";
            Boss.Instance.Hit(Player.Instance.FlyDamage, 0, a, true, 0, DamageType.Prop, false);
        }
        if (collision.CompareTag("EnemyClone"))
        {
            //受击效果
            var part0 = collision.transform.GetComponentInParent<Patrol>();
            // For EnemyClone a Patrol parent is hit and the method returns. A BossPart parent is
            // only hit when no Patrol is found.
            if (part0 != null)
            {
                part0.Hit(Player.Instance.FlyDamage, 0, a, true, 0, DamageType.Prop, false, false);
                return;
            }
            var part = collision.transform.GetComponentInParent<BossPart>();
            if (part != null)
            {
                part.Hit(Player.Instance.FlyDamage, 0, a, true, 0, DamageType.Prop, false, EnumBullet.None);

            }
        }
    }
    private void Update()
    {
        //循环每个目标 更新计时
        for (int i = 0; i < TargetDic1.Count; i++)
        {
            // ElementAt fetches a fresh pair on each pass, so values can be written inside the
            // loop, where a foreach over the dictionary would throw.
            var item = TargetDic1.ElementAt(i);
            TargetDic1[item.Key] -= Time.deltaTime;
        }
        for (int i = 0; i < TargetDic2.Count; i++)
        {
            var item = TargetDic2.ElementAt(i);
            TargetDic2[item.Key] += Time.deltaTime;
        }
    }
    #endregion
}

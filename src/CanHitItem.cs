/*
 * Gives a 2D trigger object hit points, a hit cooldown and a lifetime. A contact matching Tags1
 * kills it at once, while a contact matching Tags calls Hit unless the cooldown is running. Hit
 * plays its animation, sound and effect, lowers HP and restarts the cooldown. Die runs only once,
 * stops MoveUp and schedules destruction after DieDelay. Update counts the cooldown and the
 * lifetime down, and a BossDes event also calls Die.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanHitItem : MonoBehaviour
{
    [FieldName("生命周期")]
    //生命周期
    public float LifeTime;

    [FieldName("受击动画")]
    //受击动画
    public string HitAnim;

    [EnumName("受击音效")]
    //受击音效
    public EnumAudioClip HitClip;

    [FieldName("受击特效")]
    //受击特效
    public GameObject HitEffect;

    [FieldName("死亡动画")]
    //死亡动画
    public string DieAnim;

    [EnumName("死亡音效")]
    //死亡音效
    public EnumAudioClip DieClip;

    [FieldName("死亡特效")]
    //死亡特效
    public GameObject DieEffect;

    [FieldName("死亡延时")]
    //死亡延时
    public float DieDelay;

    [FieldName("血量")]
    //血量
    public int HP;

    [FieldName("受击CD")]
    //受击CD
    public float HitCD;
    /// <summary>
    /// Seconds left before another hit counts; Hit sets it to HitCD and Update keeps lowering it,
    /// so it goes negative between hits.
    /// </summary>
    float m_HitCD;

    [FieldName("受击标签")]
    //受击标签
    public List<TagEnum> Tags;

    [FieldName("死亡标签")]
    //死亡标签
    public List<TagEnum> Tags1;

    bool m_Die;


    void Start()
    {
        // A LifeTime of zero means no limit in practice: it becomes 999999 seconds, so the
        // countdown in Update will not end it.
        if(LifeTime == 0)
        {
            LifeTime = 999999;
        }

        EventMgr.RegisterEvent(EventName.BossDes,AAA);
    }

    object AAA(params object[] arg)
    {
        Die();
        return null;
    }

    private void OnDestroy()
    {
        // Removes the same handler that Start registered, so later BossDes events no longer reach
        // this destroyed item.
        EventMgr.UnRegisterEvent(EventName.BossDes, AAA);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        foreach (var item in Tags1)
        {
            // A contact matches if the collider's tag equals the enum name, or if the entry is
            // Bullet and a Bullet found in the collider's parents has isFromEnemy set.
            if (item.ToString()== collision.tag || (item == TagEnum.Bullet && collision.GetComponentInParent<Bullet>() != null
                && collision.GetComponentInParent<Bullet>().isFromEnemy))
            {
                Die();
            }
        }

        if (m_HitCD > 0)
        {
            return;
        }
        foreach (var item in Tags)
        {
            if(item.ToString() == collision.tag || (item == TagEnum.Bullet && 
                collision.GetComponentInParent<Bullet>()!= null && collision.GetComponentInParent<Bullet>().isFromEnemy))
            {
                // Each matching entry calls Hit, and the cooldown is checked only before the loop,
                // so duplicate entries in Tags take more than one HP per contact.
                Hit();
            }
        }
    }

    public virtual void Hit()
    {
        if (!string.IsNullOrEmpty(HitAnim))
        {
            GetComponent<Animator>().Play(HitAnim);
        }
        AudioMgr.PlaySound(HitClip, AudioMgr.AudioType.Sound, true);
        ToolFun.ShowEffect(HitEffect, transform.position);
        HP--;
        m_HitCD = HitCD;
        if (HP <= 0)
        {
            Die();
        }
    }

    public virtual void Die()
    {
        // Hits, the lifetime timer and the BossDes event can all reach Die, and this flag lets
        // only the first one through.
        if (m_Die)
        {
            return;
        }
        m_Die = true;

        if(GetComponent<MoveUp>()!= null)
        {
            GetComponent<MoveUp>().enabled = false;
        }

        if (!string.IsNullOrEmpty(DieAnim))
        {
            GetComponent<Animator>().Play(DieAnim);
        }
        AudioMgr.PlaySound(DieClip, AudioMgr.AudioType.Sound, true);
        ToolFun.ShowEffect(DieEffect, transform.position);
        Destroy(gameObject, DieDelay);
    }

    private void Update()
    {
        m_HitCD -= Time.deltaTime;

        LifeTime -= Time.deltaTime;
        if(LifeTime<0 && !m_Die)
        {
            Die();
        }
    }
}

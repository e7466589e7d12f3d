/*
 * Fires an event string when a collider with a matching tag enters this object's trigger, then can
 * destroy the object and switch the collider off. OnEnable resets the lifetime, adds the boss and
 * clone tags when "Enemy" is a target, and can hold the collider off for Delay seconds.
 * OnTriggerEnter2D filters by tag, player state, boss condition and Patrol.CanHit before a
 * four-second cooldown. Update counts down the lifetime and the cooldown.
 */
using UnityEngine;
using System.Threading.Tasks;
using System.Collections.Generic;

//物体触碰后触发事件
public class TriggerEvent : MonoBehaviour
{
    [FieldName("触发后禁止操作")]
    public bool PlayerCantOprate;

    [FieldName("生命周期")]
    public float LifeTime;

    private float m_LifeTime;

    [FieldName("目标碰撞器")]
    public Collider2D Collider;

    [FieldName("碰撞器启用延时")]
    public float Delay;

    [FieldName("条件")]
    public string Condition;

    [FieldName("交互对象的Tag标签")]
    public string TargetTag; //对象tag

    [FieldName("交互对象的Tag数组")]
    public List<string> TargetTags = new List<string>();

    [FieldName("触碰之后要触发的事件")]
    public string EvnetStr;

    [FieldName("触碰之后自动销毁此物体")]
    public bool AutoDestyoy = true;

    [FieldName("销毁延时")]
    public float DestyoyDelay;

    [FieldName("延时一帧判断")]
    public bool DelayOneFrameJudge;

    private float m_CD;

    private int m_DelayVersion;

    private void Update()
    {
        // A LifeTime of 0 means no limit, because m_LifeTime starts at 0 and is never lowered.
        if (LifeTime != 0)
        {
            m_LifeTime -= Time.deltaTime;
        }
        if (m_LifeTime < 0)
        {
            Destroy(gameObject);
        }
        // m_CD keeps falling while idle, so a hit four seconds after the last fired one passes.
        m_CD -= Time.deltaTime;
    }
    async void OnEnable()
    {
        m_LifeTime = LifeTime;

        // Each enable appends these tags again, and the duplicates do not change CheckTag, which
        // only tests membership.
        if (TargetTag == "Enemy")
        {
            m_TargetTags.Add("BossCore");
            m_TargetTags.Add("EnemyClone");
            m_TargetTags.Add("EnemyClone1");
        }
        foreach (string item in TargetTags)
        {
            if (item == "Enemy")
            {
                m_TargetTags.Add("BossCore");
                m_TargetTags.Add("EnemyClone");
                m_TargetTags.Add("EnemyClone1");
            }
        }
        if (Collider == null)
        {
            Collider = GetComponent<Collider2D>();
        }
        if (Delay != 0)
        {
            // Bumping the version makes any earlier pending wait stale, so after a disable and
            // re-enable during the wait an old wait cannot turn the collider on.
            int version = ++m_DelayVersion;
            Collider.enabled = false;
            await Task.Delay((int)(Delay * 1000));
            if (this == null || version != m_DelayVersion || !isActiveAndEnabled)
            {
                return;
            }
            Collider.enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // This covers both the enable delay and the collider switched off after a fired hit.
        if (!Collider.enabled)
        {
            return;
        }
        if (CheckTag(collision.tag))
        {
            if (collision.tag == "Player" || collision.tag == "PlayerCore")
            {
                if (Player.CurrentState.State == State.Static)
                {
                    return;
                }
            }
            if (collision.tag == "BossCore" && !string.IsNullOrEmpty(Condition))
            {
                if (!ToolFun.ExecuteJudgeEvents(Condition))
                {
                    return;
                }
            }
            // The hit is refused if a Patrol on the collider, its children or its parents has
            // CanHit false.
            if (collision.GetComponent<Patrol>() != null)
            {
                if (!collision.GetComponent<Patrol>().CanHit)
                {
                    return;
                }
            }
            if (collision.GetComponentInChildren<Patrol>() != null)
            {
                if (!collision.GetComponentInChildren<Patrol>().CanHit)
                {
                    return;
                }
            }
            if (collision.GetComponentInParent<Patrol>() != null)
            {
                if (!collision.GetComponentInParent<Patrol>().CanHit)
                {
                    return;
                }
            }

            // The cooldown is checked after the filters, so refused contacts never start it.
            if (m_CD > 0)
            {
                return;
            }


            if (PlayerCantOprate)
            {
                Player.StateDic[State.Static].OnEnter();
            }
            m_CD = 4;
            ToolFun.ExecuteEvents(EvnetStr);
            if (AutoDestyoy)
            {
                Destroy(gameObject, DestyoyDelay);
            }
            if (AutoDisableCollider)
            {
                Collider.enabled = false;
            }
        }
    }

    private bool CheckTag(string tag)
    {
        return TargetTag == tag || TargetTags.Contains(tag) || m_TargetTags.Contains(tag);
    }

    public bool AutoDisableCollider = true;

    public List<string> m_TargetTags = new List<string>();
}

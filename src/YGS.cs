/*
 * Runs a hittable object that counts hits, dies and revives on timers, and heals when left alone.
 * Two global events are registered in Start and removed in OnDestroy. FZCX shows the object: it
 * enables the child colliders and plays the opening Spine animation. FZXS only records the hidden
 * state and plays the hide animation. OnTriggerEnter2D feeds OnHit, which spends HP and switches
 * the Spine look to DamagedAnim. Update drives the hit cooldown, the rebirth countdown that calls
 * Rebirth, and the refill of HP after NoHitTime without a hit.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class YGS : MonoBehaviour
{
    [FieldName("伞Spine")]
    /// <summary>
    /// 伞Spine
    /// </summary>
    public SkeletonAnimation Anim;
    [FieldName("开伞Spine动画名")]
    /// <summary>
    /// 开伞Spine动画名
    /// </summary>
    public string OpenKasaAnim;
    [FieldName("完好Spine动画名")]
    /// <summary>
    /// 完好Spine动画名
    /// </summary>
    public string FullAnim;
    [FieldName("有损Spine动画名")]
    /// <summary>
    /// 有损Spine动画名
    /// </summary>
    public string DamagedAnim;
    [FieldName("动画组件")]
    /// <summary>
    /// 动画组件
    /// </summary>
    public Animator Animator;
    [FieldName("受击动画名")]
    /// <summary>
    /// 受击动画名
    /// </summary>
    public string HitAnimName;
    [FieldName("死亡动画名")]
    /// <summary>
    /// 死亡动画名
    /// </summary>
    public string DieAnimName;
    [FieldName("出现动画名")]
    /// <summary>
    /// 出现动画名
    /// </summary>
    public string ShowAnimName;
    [FieldName("消失动画名")]
    /// <summary>
    /// 消失动画名
    /// </summary>
    public string HideAnimName;
    [EnumName("受击音效")]
    /// <summary>
    /// 受击音效
    /// </summary>
    public EnumAudioClip HitClip;
    [EnumName("死亡音效")]
    /// <summary>
    /// 死亡音效
    /// </summary>
    public EnumAudioClip DesClip;
    [EnumName("刷新血量音效")]
    /// <summary>
    /// 刷新血量音效
    /// </summary>
    public EnumAudioClip ReflashHP;
    /// <summary>
    /// A non-Bullet entry matches when the collider's tag equals the entry's name. The Bullet entry
    /// instead matches any collider whose parent chain holds a Bullet with isFromEnemy set,
    /// whatever its tag.
    /// </summary>
    [Header("受击标签")]
    public List<TagEnum> Tags;
    [FieldName("可受击次数")]
    /// <summary>
    /// 可受击次数
    /// </summary>
    public int HP;
    /// <summary>
    /// Remaining hits; set to HP in Start and Rebirth, and refilled by Update.
    /// </summary>
    private int m_CurHP;
    [FieldName("受击间隔")]
    /// <summary>
    /// 受击间隔
    /// </summary>
    public float HitCD;
    /// <summary>
    /// Counts down every frame and may go negative; hits are accepted only once it is at or below
    /// zero.
    /// </summary>
    private float m_CurHitCD;
    [FieldName("无伤多久刷新血量")]
    /// <summary>
    /// 无伤多久刷新血量
    /// </summary>
    public float NoHitTime;
    private float m_CurNoHitTime;
    [FieldName("复活时长")]
    /// <summary>
    /// 复活时长
    /// </summary>
    public float RebirthTime;
    private float m_CurBirthTime;
    /// <summary>
    /// m_Die blocks hits and the show and hide effects until Rebirth; m_Show keeps the last show or
    /// hide state and gates hits and the HP refill.
    /// </summary>
    private bool m_Die;
    private bool m_Show;

    private void Start()
    {
        m_CurHP = HP;
        EventMgr.RegisterEvent(EventName.FZCX, FZCX);
        EventMgr.RegisterEvent(EventName.FZXS, FZXS);
    }

    private object FZCX(object[] arg)
    {
        m_Show = true;
        // While dead only m_Show is recorded, so Rebirth can replay the show if the event arrived
        // during death.
        if (m_Die)
            return null;

        if (Animator != null && !string.IsNullOrEmpty(ShowAnimName))
            Animator.Play(ShowAnimName);

        GetComponentsInChildren<Collider2D>().ForEach(a =>
        {
            a.enabled = true;
        });


        // When the opening animation completes, the looping look is chosen from current HP: any
        // missing hit selects DamagedAnim.
        Anim.AnimationState.SetAnimation(0, OpenKasaAnim, false).Complete += (a) =>
        {
            Anim.AnimationName = m_CurHP != HP ? DamagedAnim : FullAnim;
        };

        return null;
    }

    private object FZXS(object[] arg)
    {
        m_Show = false;
        if (m_Die)
            return null;

        if (Animator != null && !string.IsNullOrEmpty(HideAnimName))
            Animator.Play(HideAnimName);

        return null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (m_Die || !m_Show)
            return;

        if (m_CurHitCD <= 0 && m_CurHP > 0)
        {
            foreach (var item in Tags)
            {
                if (item.ToString() == collision.tag && item != TagEnum.Bullet)
                {
                    OnHit();
                }
                else if (item == TagEnum.Bullet &&
                    collision.gameObject.GetComponentInParent<Bullet>() != null &&
                    collision.gameObject.GetComponentInParent<Bullet>().isFromEnemy)
                {
                    OnHit();
                }



            }
        }
    }

    private void OnHit()
    {
        m_CurHP--;
        m_CurHitCD = HitCD;
        m_CurNoHitTime = 0;
        // Reaching zero kills the object: child colliders go off and the rebirth countdown starts
        // from RebirthTime.
        if (m_CurHP <= 0)
        {
            if (Animator != null && !string.IsNullOrEmpty(DieAnimName))
                Animator.Play(DieAnimName);

            AudioMgr.PlaySound(DesClip, AudioMgr.AudioType.Sound);


            GetComponentsInChildren<Collider2D>().ForEach(a =>
            {
                a.enabled = false;
            });
            m_CurBirthTime = RebirthTime;
            m_Die = true;
        }
        else
        {
            if (Animator != null && !string.IsNullOrEmpty(HitAnimName))
                Animator.Play(HitAnimName);

            AudioMgr.PlaySound(HitClip, AudioMgr.AudioType.Sound);
        }

        // Any hit, fatal or not, switches the looping look to DamagedAnim.
        if (Anim.AnimationName != DamagedAnim)
        {
            Anim.AnimationName = DamagedAnim;
        }
    }

    private void Rebirth()
    {
        m_Die = false;
        m_CurHP = HP;
        // Restarting the cooldown gives a grace period of HitCD seconds after revival.
        m_CurHitCD = HitCD;
        // If hidden, the colliders stay disabled until the next FZCX event.
        if (m_Show)
            FZCX(null);
    }

    private void Update()
    {
        if (m_Die)
        {
            m_CurBirthTime -= Time.deltaTime;
            if (m_CurBirthTime <= 0)
            {
                Rebirth();
            }
        }
        m_CurHitCD -= Time.deltaTime;
        m_CurNoHitTime += Time.deltaTime;
        // Example: HP 3, NoHitTime 2. One hit leaves 2 hits; once more than 2 seconds pass with no
        // further hit, HP returns to 3 and the full look is restored.
        if (m_CurNoHitTime > NoHitTime && m_CurHP != HP && m_Show && !m_Die)
        {
            AudioMgr.PlaySound(ReflashHP, AudioMgr.AudioType.Sound);
            m_CurHP = HP;
            Anim.AnimationName = FullAnim;
            m_CurNoHitTime = 0;
        }
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.FZCX, FZCX);
        EventMgr.UnRegisterEvent(EventName.FZXS, FZXS);
    }

}

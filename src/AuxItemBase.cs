/*
 * Runs a scene helper object through visible, disabled, sleeping and banned states that are driven
 * by global events (InitAux, ShowAux, HideAux, BanAux, EnterFly, ExitFly). ShowOrHide handles the
 * visuals: it turns the child colliders on or off and tweens the scale. Enable and Disable turn
 * the configured emitters on or off. When they are not called for flight, they also restart
 * effects, play sounds and fire events. Trigger contacts reduce a hit counter, and at zero the
 * object falls asleep until a rebirth countdown in Update brings it back. Nothing ticks and no hit
 * counts until InitAux has set AlreadyInit.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
public class AuxItemBase : TortabexMono
{
    [FieldName("身份标签")]
    public string ID;

    [Header("能被攻击")]
    public CanBeHit CanHit;
    [Serializable]
    public struct CanBeHit
    {
        [FieldName("启用")]
        public bool Open;
        [FieldName("血量")]
        public float HP;
        [FieldName("受击CD")]
        public float HitCD;
        [FieldName("重生CD")]
        public float RebirthCD;
        [FieldName("受击标签")]
        public List<TagEnum> Tags;
        [FieldName("受击时事件")]
        public string HitEventStr;
        [FieldName("休眠时事件")]
        public string SleepingEventStr;
    }
    /// <summary>
    /// HP falls by one per counted hit, whatever hit it. The hit cooldown is a window during which
    /// hits are ignored. The rebirth countdown runs only while the object is sleeping.
    /// </summary>
    float m_CurHP;
    float m_CurHitCD;
    float m_CurRebirthCD;

    [Header("能攻击")]
    public CanAttack Attack;
    [Serializable]
    public struct CanAttack
    {
        [FieldName("启用")]
        public bool Open;
        [FieldName("发射器，Loop+不勾选自动开启")]
        public List<Emitter> Emitters;
    }

    [FieldName("启用特效")]
    public GameObject EnableEffect;

    [EnumName("启用音效")]
    public EnumAudioClip EnableClip;

    [FieldName("启用事件，重生时也会调用")]
    public string EnableEventStr;

    [FieldName("禁用特效")]
    public GameObject DisableEffect;

    [EnumName("禁用音效")]
    public EnumAudioClip DisableClip;

    [FieldName("禁用事件")]
    public string DisableEventStr;

    Vector3 m_Scale;
    Tween m_Tween;

    /// <summary>
    /// Only InitAux sets this. Until then, Update, the flight handlers and trigger contacts all
    /// return at once.
    /// </summary>
    protected bool AlreadyInit;

    /// <summary>
    /// IsDisabled makes Disable and Enable run once per change of state, and Ban makes ShowAux do
    /// nothing.
    /// </summary>
    protected bool IsSleeping;
    protected bool IsDisabled;
    protected bool IsFlying;
    protected bool Ban;
    [FieldName("冲击波特效")]
    public GameObject CJB;
    private void Start()
    {
        m_Scale = transform.localScale / Player.Instance.RoleScaleRate;
        EventMgr.RegisterEvent(EventName.InitAux, InitAux);
        EventMgr.RegisterEvent(EventName.BanAux, BanAux);
        EventMgr.RegisterEvent(EventName.OtherQingPing, OtherQingPing);
        EventMgr.RegisterEvent(EventName.EnterFly, EnterFly);
        EventMgr.RegisterEvent(EventName.ExitFly, ExitFly);
        EventMgr.RegisterEvent(EventName.ShowAux, ShowAux);
        EventMgr.RegisterEvent(EventName.HideAux, HideAux);
        EventMgr.RegisterEvent(EventName.DesPlayerSummon, DesPlayerSummon);
        // Outside combat the item starts hidden. Because IsDisabled starts false, this runs the
        // full Disable path: it sets the rebirth countdown, plays the disable clip and fires
        // DisableEventStr.
        if (Boss.Instance == null || !Boss.Instance.InCombat)
        {
            HideAux(null);
        }
    }

    private object BanAux(object[] arg)
    {
        // Ban is set before hiding, so a later ShowAux or ExitFly cannot bring the item back until
        // InitAux clears the flag.
        Ban = true;
        HideAux(null);
        return null;
    }

    private object DesPlayerSummon(object[] arg)
    {
        Destroy(gameObject);
        return null;
    }

    private object OtherQingPing(object[] arg)
    {
        // arg[1] is matched against this item's ID, and arg[2] is passed on together with this
        // item's position.
        if (arg[1].ToString() == ID)
        {
            // Switching the effect off and then on makes it enable again, so it plays from the
            // start even if it was already active.
            CJB.gameObject.SetActive(false);
            CJB.gameObject.SetActive(true);
            EventMgr.ExecuteEvent(EventName.QLBJZD, new object[] { transform.position, arg[2] });
            // Only the item whose ID equals this literal adds to the battle's Drum counter.
            if (ID == "太鼓")
            {
                BattleManager.Instance.Drum++;
            }
        }
        return null;
    }

    public override void OnDestroy()
    {
        // The scale tween is killed so it no longer drives this transform once the object is being
        // destroyed.
        m_Tween.Kill();
        base.OnDestroy();
        EventMgr.UnRegisterEvent(EventName.InitAux, InitAux);
        EventMgr.UnRegisterEvent(EventName.BanAux, BanAux);
        EventMgr.UnRegisterEvent(EventName.OtherQingPing, OtherQingPing);
        EventMgr.UnRegisterEvent(EventName.EnterFly, EnterFly);
        EventMgr.UnRegisterEvent(EventName.ExitFly, ExitFly);
        EventMgr.UnRegisterEvent(EventName.ShowAux, ShowAux);
        EventMgr.UnRegisterEvent(EventName.HideAux, HideAux);
        EventMgr.UnRegisterEvent(EventName.DesPlayerSummon, DesPlayerSummon);
    }
    private object InitAux(object[] arg)
    {
        // InitAux clears any ban before showing, so it is the only handler that can return a
        // banned item to play.
        Ban = false;
        AlreadyInit = true;
        ShowAux(null);
        return null;
    }

    private object EnterFly(object[] arg)
    {
        if (!AlreadyInit)
        {
            return null;
        }
        IsFlying = true;
        ShowOrHide(false);
        // Passing true stops the emitters only. It skips the effects, the sound, the event and the
        // rebirth countdown, so flying does not count as a real deactivation.
        Disable(true);
        return null;
    }

    private object ExitFly(object[] arg)
    {
        if (!AlreadyInit)
        {
            return null;
        }
        IsFlying = false;
        // A banned or sleeping item stays hidden and silent; ShowAux or Rebirth brings it back.
        if (!Ban && !IsSleeping)
        {
            ShowOrHide(true);
            Enable(true);
        }
       
        return null;
    }

    private object ShowAux(object[] arg)
    {
        if (Ban)
        {
            return null;
        }
        IsSleeping = false;
        ShowOrHide(true);
        // Passing false plays the enable effect and sound and fires EnableEventStr. This has an
        // effect only when the item was disabled before.
        Enable(false);

        return null;
    }

    private object HideAux(object[] arg)
    {
        // IsSleeping is set before Disable so that the disable effect plays.
        IsSleeping = true;
        ShowOrHide(false);
        Disable(false);
        
        return null;
    }

    public virtual void ShowOrHide(bool isShow)
    {
        // Turning the child colliders off stops trigger contacts while the item is hidden or
        // shrinking.
        gameObject.GetComponentsInChildren<Collider2D>().ForEach(a => a.enabled = isShow);
        m_Tween.Kill();
        m_Tween = transform.DOScale(isShow ? m_Scale : Vector3.zero, 0.15f);
        Tweens.Add(m_Tween);
    }

    public virtual void Disable(bool isExitFly = true)
    {
        // A second call stays silent until Enable has cleared the flag.
        if (IsDisabled)
        {
            return;
        }
        IsDisabled = true;
        if (Attack.Open)
        {
            Attack.Emitters.ForEach(a =>
            {
                a.StopShoot();
            });
        }

        // False means a real hide or death. It restarts the rebirth countdown and switches the
        // visuals from the enable look to the disable look.
        if (!isExitFly)
        {
            m_CurRebirthCD = CanHit.RebirthCD;
            // The disable effect is shown only when the item is going to sleep.
            if (DisableEffect != null && IsSleeping)
            {
                DisableEffect.SetActive(false);
                DisableEffect.SetActive(true);
            }

            if (EnableEffect != null)
            {
                EnableEffect.SetActive(false);
            }
            AudioMgr.PlaySound(DisableClip);
            EventMgr.ExecuteEvent(DisableEventStr);
        }
    }

    public virtual void Enable(bool isExitFly = true)
    {
        // A sleeping item cannot be enabled. ShowAux and Rebirth clear IsSleeping before calling
        // this.
        if (IsSleeping)
        {
            return;
        }

        if (!IsDisabled)
        {
            return;
        }

        // HP and the hit cooldown are refilled every time the item comes back, including after
        // flight.
        ResetData();
        IsDisabled = false;
        if (Attack.Open)
        {
            Attack.Emitters.ForEach(a =>
            {
                a.StartShoot(0, 0);
            });
        }
        if (!isExitFly)
        {
            if (EnableEffect != null)
            {
                EnableEffect.SetActive(false);
                EnableEffect.SetActive(true);
            }
            if (DisableEffect != null)
            {
                DisableEffect.SetActive(false);
            }
            AudioMgr.PlaySound(EnableClip);

            EventMgr.ExecuteEvent(EnableEventStr);
        }
    }

    public virtual void ResetData()
    {
        if (CanHit.Open)
        {
            // This refill happens only when hits are switched on. Otherwise m_CurHP stays at 0,
            // and the trigger check also needs HP above 0.
            m_CurHP = CanHit.HP;
            m_CurHitCD = 0;
        }
    }

    public void OnHit()
    {
        // Each hit takes exactly one point. With HP set to 3, the third hit (each at least HitCD
        // apart) puts the item to sleep.
        m_CurHP--;
        m_CurHitCD = CanHit.HitCD;
        CanHit.HitEventStr.ExecuteEvents(null);
        if (m_CurHP <= 0)
        {
            IsSleeping = true;
            // IsSleeping is set first so that Disable shows the disable effect and HideAux-style
            // sleep rules apply.
            Disable(false);
            CanHit.SleepingEventStr.ExecuteEvents(null);
        }
    }

    public virtual void Update()
    {
        if (!AlreadyInit)
        {
            return;
        }
        // The cooldown keeps falling below zero. Only the check for a value of 0 or less matters.
        m_CurHitCD -= Time.deltaTime;
        if (IsSleeping)
        {
            // With RebirthCD set to 5, the item calls Rebirth after about five seconds of sleep.
            m_CurRebirthCD -= Time.deltaTime;
            if (m_CurRebirthCD <= 0)
            {
                Rebirth();
            }
        }
    }

    public async void Rebirth()
    {
        // This large value stops Update from starting Rebirth again every frame while the loop
        // below waits for flight to end.
        m_CurRebirthCD = 9999999;
        // The item cannot come back in the middle of a flight. It polls every 50 ms until IsFlying
        // clears.
        while (IsFlying)
        {
            await Task.Delay(50);
        }
        IsSleeping = false;
        ShowAux(null);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!AlreadyInit)
        {
            return;
        }
        if (IsSleeping)
        {
            return;
        }
        // The cooldown is checked once before the loop. If several tags in the list match one
        // contact, OnHit runs once for each match.
        if (CanHit.Open && m_CurHitCD <= 0 && m_CurHP > 0)
        {
            foreach (var item in CanHit.Tags)
            {
                if (item == TagEnum.Bullet)
                {
                    // A Bullet tag counts only bullets found on this collider or a parent that are
                    // marked as coming from an enemy. Every other tag is compared by name with the
                    // collider's Unity tag.
                    if (collision.gameObject.GetComponentInParent<Bullet>() != null && collision.gameObject.GetComponentInParent<Bullet>().isFromEnemy)
                    {
                        OnHit();
                    }
                }
                else if (item.ToString() == collision.tag)
                {
                    OnHit();
                }
            }
        }
    }
}

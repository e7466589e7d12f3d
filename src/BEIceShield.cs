/*
 * Runs a shield buff that absorbs one hit for the player and then removes itself. OnAdd loads the
 * shield model and attaches it. It starts a countdown driven by GameManager's CommonUpdate and
 * listens for PlayerHit and DesShield. When the countdown runs out, ShanShuo flashes the model's
 * materials and, when the flash finishes, treats expiry like a hit. PlayerHit grants brief
 * invincibility and defers RealHit through the frame timer, where Player.Miss stops one hit from
 * being handled twice. OnRemove undoes every subscription and resets the spell-card cooldowns
 * flagged by the static IsQ and IsE.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 冰竹护盾
/// </summary>
public class BEIceShield : BaseBuffEffect
{
    private GameObject m_ShieldStay;
    /// <summary>
    /// Seconds left before flashing starts. It is Param[4] minus 2 because the flash tweens run 10
    /// loops of 0.2 s, so Param[4] = 8 gives 6 s steady plus 2 s flashing.
    /// </summary>
    private float m_Duration;
    private ShieldType ShieldType;
    private List<Material> m_Materials;
    /// <summary>
    /// Set once the break effect has been shown or suppressed; PoSui spawns nothing while it is
    /// true.
    /// </summary>
    private bool m_ShowPoSui;
    /// <summary>
    /// Static, so every shield shares it; when it is set, OnRemove resets the Q cooldown and clears
    /// the flag.
    /// </summary>
    public static bool IsQ;
    public static bool IsE;
    /// <summary>
    /// Set only when RealHit runs for a real hit; it stops the flash completion from calling
    /// PlayerHit again.
    /// </summary>
    private bool m_Hit;
    /// <summary>
    /// Filled in step with m_Colors and m_Materials in ShanShuo, so index i refers to the same
    /// material in all three lists.
    /// </summary>
    private List<Tween> m_Tweens = new List<Tween>();
    private List<Color> m_Colors = new List<Color>();
    /// <summary>
    /// Set by OnRemove so that an OnAdd still waiting on its asset load does not spawn a model
    /// afterwards.
    /// </summary>
    private bool m_Removed;

    public BEIceShield(string[] param)
    {
        Param = param;
    }

    public override async void OnAdd()
    {
        base.OnAdd();
        var shieldPrefab = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Param[2]], AssetLoadType.Temp);
        // OnRemove can run while the load is pending and has already unsubscribed, so continuing
        // would attach a model and handlers after removal.
        if (m_Removed)
        {
            return;
        }
        // Parented to the owner's ShieldPoint child so the model follows the owner.
        m_ShieldStay = Object.Instantiate(shieldPrefab,
            BaseBuff.Owner.Mono.GetComponentInChildren<ShieldPoint>().transform);
        m_ShieldStay.transform.localPosition = Vector3.zero;
        BaseMonoSingleTon<GameManager>.Instance.CommonUpdate += Update;
        // If Param[4] is 2 or less, the countdown starts at or below zero and Update never starts
        // the flash.
        m_Duration = ToolFun.TortabexToFloat(Param[4]) - 2;
        // A parameter list of six or fewer entries gives ShieldType.Empty; otherwise index 6 is
        // parsed as the enum's integer value.
        ShieldType = Param.Length <= 6 ? ShieldType.Empty : (ShieldType)int.Parse(Param[6]);
        BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.PlayerHit, PlayerHit);
        // The broadcast goes out before this shield registers its own DesShield handler, so it
        // reaches other shields of the same type but not this one.
        EventMgr.ExecuteEvent(EventName.DesShield, new object[] { ShieldType });
        EventMgr.RegisterEvent(EventName.DesShield, DesShield);
    }

    public override void OnRemove()
    {
        LogUtil.Log("护盾结束");
        m_Removed = true;
        if (Player.Instance != null && Player.Instance.PlayerNormal != null)
        {
            if (IsQ)
            {
                // Both the Q and E slots are reset from the same spell card entry, key 4, first cD
                // value.
                Player.Instance.PlayerNormal.FukaCdQ = DataMgr.SpellCardDic[4].cD[0];
                Player.Instance.PlayerNormal.FullCDQ = DataMgr.SpellCardDic[4].cD[0];
                IsQ = false;
            }

            if (IsE)
            {
                Player.Instance.PlayerNormal.FukaCdE = DataMgr.SpellCardDic[4].cD[0];
                Player.Instance.PlayerNormal.FullCDE = DataMgr.SpellCardDic[4].cD[0];
                IsE = false;
            }
        }

        ToolFun.DesSafe(m_ShieldStay);
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent(EventId.PlayerHit, PlayerHit);
        EventMgr.UnRegisterEvent(EventName.DesShield, DesShield);
        BaseMonoSingleTon<GameManager>.Instance.CommonUpdate -= Update;
        base.OnRemove();
    }

    private async void PoSui()
    {
        if (m_ShowPoSui == false)
        {
            var obj = Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Param[3]], AssetLoadType.Temp));
            if (BaseBuff != null && BaseBuff.Owner != null && BaseBuff.Owner.Mono != null)
            {
                obj.transform.position = BaseBuff.Owner.Mono.GetComponentInChildren<ShieldPoint>().transform.position;
                AudioMgr.PlaySound(EnumBind.ShildDes);
                Object.Destroy(obj, 2f);
                ToolFun.ExecuteEvents("【消弹冲击波，dfd，白光冲击波，10】", null);
            }
        }

        // The flag is set even when nothing was spawned, so the effect shows at most once per
        // shield.
        m_ShowPoSui = true;
    }

    private void Update()
    {
        // Once the countdown is used up it stays there, so ShanShuo runs only on the frame where
        // the value first drops below zero.
        if (m_Duration <= 0)
        {
            return;
        }

        m_Duration -= Time.deltaTime;
        if (m_Duration < 0)
        {
            ShanShuo();
        }
    }

    private void ShanShuo()
    {
        // Reads the materials from the model's Materials component, so the model must still exist
        // when the flash starts.
        m_Materials = m_ShieldStay.GetComponent<Materials>().MaterialList;
        m_Tweens = new List<Tween>();
        m_Colors = new List<Color>();
        m_Materials.ForEach(a =>
        {
            var color = a.color;
            // Each material fades its alpha to 0 over 0.2 s and restarts, 10 times, so the flash
            // lasts about 2 s.
            var b = a.DOColor(new Color(a.color.r, a.color.g, a.color.b, 0), 0.2f).SetLoops(10);
            // Runs once per material after the last loop. With several materials PlayerHit is
            // called several times, and RealHit's Miss check lets only the first through. Setting
            // m_ShowPoSui first suppresses the break effect on expiry.
            b.onComplete += delegate
            {
                a.color = color;
                if (m_ShieldStay != null && !m_Hit)
                {
                    m_ShowPoSui = true;
                    PlayerHit(null);
                }
            };
            m_Tweens.Add(b);
            m_Colors.Add(color);
        });
    }

    private object DesShield(object[] arg)
    {
        // Types are compared by their string names, so only a shield of the same ShieldType is
        // destroyed.
        if (arg[0].ToString() == ShieldType.ToString())
        {
            ToolFun.DesSafe(m_ShieldStay);
            PoSui();
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, BaseBuff.UniqueId);
        }
        return null;
    }

    private void PlayerHit(object[] obj)
    {
        if (Player.Instance != null)
        {
            Player.Instance.Miss = 2;
            // Clamp with the current time as its lower bound returns the larger of 0.1 and the
            // current value: 0 becomes 0.1, and 0.5 stays 0.5.
            Player.Instance.InvincibleTime = Mathf.Clamp(0.1f, Player.Instance.InvincibleTime, 9999f);
            Player.Instance.Invincible = true;
        }

        // RealHit is deferred through the frame timer, with the shield type's integer value passed
        // as its frame argument.
        TimeManager.Timer.AddFrameTask(a =>
        {
            RealHit(obj);
        }, (int)ShieldType, 1);
    }

    private async void RealHit(object[] obj)
    {
        // Miss is 1 once a RealHit has already run, so later calls for the same hit stop here.
        if (Player.Instance != null && Player.Instance.Miss == 1)
        {
            return;
        }
        CloseShanShuo();
        if (Player.Instance != null)
        {
            Player.Instance.Miss = 1;
        }
        GameManager.StatisticsMgr.TotalShieldDef += 1;
        ToolFun.DesSafe(m_ShieldStay);
        // A null argument means expiry from ShanShuo. In that case no hit is counted, no extra
        // invincibility is given and no break effect plays; only removal follows.
        if (obj != null)
        {
            m_Hit = true;
            BaseSingleTon<BattleManager>.Instance.IceShield += 1;
            if (Player.Instance != null)
            {
                // Same Clamp pattern as above: the result is the larger of Param[5] and the
                // current special invincibility time.
                Player.Instance.SpecialInvincibleTime = Mathf.Clamp(ToolFun.TortabexToFloat(Param[5]),
                    Player.Instance.SpecialInvincibleTime, 999999f);
            }

            m_ShowPoSui = true;
            var obj2 = Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Param[3]], AssetLoadType.Temp));
            if (BaseBuff != null && BaseBuff.Owner != null && BaseBuff.Owner.Mono != null)
            {
                obj2.transform.position = BaseBuff.Owner.Mono.GetComponentInChildren<ShieldPoint>().transform.position;
                AudioMgr.PlaySound(EnumBind.ShildDes);
                Object.Destroy(obj2, 2f);
                ToolFun.ExecuteEvents("【消弹冲击波，dfd，白光冲击波，10】", null);
            }
        }
        // Both the expiry path and the hit path end by requesting removal of this buff by its
        // unique id.
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, BaseBuff.UniqueId);
    }

    private void CloseShanShuo()
    {
        // There is nothing to undo if the flash never started. m_Tweens is cleared after use, so a
        // second call also returns here.
        if (m_Tweens.Count <= 0 || m_Colors.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < m_Colors.Count; i++)
        {
            m_Tweens[i].Kill();
            m_Materials[i].color = m_Colors[i];
        }
        m_Tweens.Clear();
    }
}

/*
 * Runs the player character in battle. It holds the player's stats, and most stat properties add a
 * bonus from a BuffContainer, created on first use, to a base value. Changes to HP, level,
 * experience and energy are pushed into the BattlePanel UI and into the game's event systems.
 * Start sets things up in a fixed order: it loads the save's PlayerData, fills the static
 * shortcuts, sets Instance, builds the state table from PlayerStateBase components, registers the
 * named event handlers and applies the buffs of equipped props in Init. Each frame, Update ticks
 * timers and invincibility, handles landing and dizziness, and then hands control to CurrentState.
 * Hit takes a collision through the miss, Fumo, level loss, HP loss and death or revive paths.
 */
using Dranelor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player : MonoBehaviour, IBuffOwner
{
    /// <summary>
    /// Killed in OnDestroy so a running tween stops along with the player.
    /// </summary>
    [HideInInspector] public Tween Tween1;
    public Vector2 Attraction;
    public SkeletonGhost SprintGhost;
    /// <summary>
    /// Skeleton data that SetCap puts on the player's Spine animation when the save's OpenCap flag
    /// is set.
    /// </summary>
    [FieldName("鸡鸡帽Spine")] public SkeletonDataAsset ChickenAnim;
    [FieldName("普通Spine")] public SkeletonDataAsset NormalAnim;
    /// <summary>
    /// 特殊效果容器
    /// </summary>
    BuffContainer _buffContainer;
    /// <summary>
    /// Created on first read and attached to this player, so every stat getter below can use it,
    /// even before Start. OnDestroy detaches it only if it was ever created.
    /// </summary>
    public BuffContainer BuffContainer
    {
        get
        {
            if (_buffContainer == null)
            {
                _buffContainer = new BuffContainer();
                _buffContainer.Attach(this);
            }

            return _buffContainer;
        }
    }
  
    #region 属性

    /// <summary>
    /// 雪花碎片
    /// </summary>
    int m_SnowflakeFragment;

    /// <summary>
    /// Three fragments make one HP. A value of 3 or more keeps the remainder as fragments and adds
    /// the quotient to CurHP. For example, setting 5 leaves 2 fragments and adds 1 HP, and setting
    /// 7 leaves 1 fragment and adds 2 HP.
    /// </summary>
    public int SnowflakeFragment
    {
        get { return m_SnowflakeFragment; }
        set
        {
            // Any increase is dropped outright once CurHP is 9 or more, so no fragments are gained
            // at that point. Decreases still go through.
            if (value > m_SnowflakeFragment && CurHP >= 9) return;
            // The statistic, event and sound happen only on an increase while the battle panel is
            // active, so assignments made during setup or outside battle stay silent.
            if (value > m_SnowflakeFragment && BattlePanel.Instance.gameObject.activeInHierarchy)
            {
                GameManager.StatisticsMgr.TotalGetSnowflakeFragment++;
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.GainSnowflakeFragment,this);
                AudioMgr.PlaySound(EnumBind.GetSnowflakeFragment, AudioMgr.AudioType.Sound);
            }

            if (value >= 3)
            {
                m_SnowflakeFragment = value % 3;
                CurHP += value / 3;
            }
            else
            {
                m_SnowflakeFragment = value;
            }

            // The partly filled HP icon depends on the fragment count, so the icons are redrawn on
            // every change.
            UpdateHpShow();
        }
    }

    /// <summary>
    /// 当前血量
    /// </summary>
    float m_CurHP = 0;

    /// <summary>
    /// Every assignment fires the threshold events, not only the ones where a threshold is crossed.
    /// HpEqual1 fires at exactly 1. HpGreater{i} fires for each i from 1 to 8 that is below the new
    /// value, and HpLess{i} fires for each i from 9 down to 2 that is above it. For example, HP 3
    /// fires HpGreater1, HpGreater2 and HpLess4 through HpLess9.
    /// </summary>
    public float CurHP
    {
        get { return m_CurHP; }
        set
        {
            // The comparison uses the unclamped value, so a raise that gets clamped back to MaxHP
            // still counts as a gain and plays the sound.
            if (value > m_CurHP && BattlePanel.Instance.gameObject.activeInHierarchy )
            {
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.GainSnowflake,this);
                AudioMgr.PlaySound(EnumBind.GetSnowflake, AudioMgr.AudioType.Sound);
            }

            // MaxHP includes buff bonuses, so a smaller MaxHP pulls HP down on the next
            // assignment.
            m_CurHP = Mathf.Clamp(value, 0, MaxHP);
            if (m_CurHP == 1)
            {
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.HpEqual1,Instance);
            }

            for (int i = 1; i < 9; i++)
            {
                if (m_CurHP > i)
                {
                    EventId id1;
                    // The member name is built from the loop index, so EventId must contain
                    // HpGreater1 to HpGreater8 or Enum.Parse throws. Instance is passed as the
                    // ignoreCase argument through UnityEngine.Object's implicit bool conversion.
                    id1 = (EventId)Enum.Parse(typeof(EventId), "HpGreater" + i, Instance);
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(id1,Instance);
                }
            }

            for (int i = 9; i > 1; i--)
            {
                if (m_CurHP < i)
                {
                    EventId id1;
                    // Same lookup for HpLess9 down to HpLess2.
                    id1 = (EventId)Enum.Parse(typeof(EventId), "HpLess" + i, Instance);
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(id1, Instance);
                }
            }

            UpdateHpShow();
        }
    }

    /// <summary>
    /// Each child of PlayerHPParent is one HP icon. A child whose index is below CurHP gets the
    /// full sprite, and the child whose index equals CurHP gets the none, one or two fragment
    /// sprite. All others get the empty sprite. With CurHP 2 and 1 fragment, icons 0 and 1 are
    /// full, icon 2 shows HP1 and the rest are empty. A fractional HP never equals an index, so no
    /// fragment icon shows then.
    /// </summary>
    void UpdateHpShow()
    {
        var parent = BattlePanel.Instance.PlayerHPParent;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (m_CurHP > i)
                parent.GetChild(i).GetComponent<TransImage>().SetSpriteAsync(DataMgr.SpritePathDic[EnumBind.HP3], true, AssetLoadType.Permanent);
            else if (m_CurHP == i)
                parent.GetChild(i)
                    .GetComponent<TransImage>()
                    .SetSpriteAsync(DataMgr.SpritePathDic[
                        m_SnowflakeFragment == 0 ? EnumBind.HPNone :
                        m_SnowflakeFragment == 1 ? EnumBind.HP1 : EnumBind.HP2], true, AssetLoadType.Permanent);
            else
                parent.GetChild(i).GetComponent<TransImage>().SetSpriteAsync(DataMgr.SpritePathDic[EnumBind.HPNone], true, AssetLoadType.Permanent);
        }
    }

    /// <summary>
    /// 当前气流
    /// </summary>
    float m_CurExp = 0;

    /// <summary>
    /// An increase is scaled by ExpRate before it is added, and a decrease is assigned directly.
    /// Whole levels are then drained from the pool. For example, at level 0 with the default
    /// NeedExp[0] of 12, ExpRate 1.5 and current 10, setting 16 adds (16-10)*1.5 = 9 for a total of
    /// 19. That levels up once and leaves 7, which is less than NeedExp[1] of 25.
    /// </summary>
    public float CurExp
    {
        get { return m_CurExp; }
        set
        {
            // At or above MaxLevel, every assignment is ignored and the stored experience is left
            // as it is.
            if (CurLevel >= MaxLevel) return;
            if (value > m_CurExp)
                m_CurExp += (value - m_CurExp) * ExpRate;
            else
                m_CurExp = value;
            // Because the comparison is strictly greater, an amount exactly equal to the
            // requirement does not level up yet. CurLevel++ goes through the CurLevel setter, so
            // level-up events, sound and icon updates fire once for each level gained.
            while (m_CurExp > NeedExp[CurLevel])
            {
                m_CurExp -= NeedExp[CurLevel];
                CurLevel++;
            }
            // Drives the experience bar shader. The value is 1.8 at max level; otherwise it maps
            // linearly from -2.52 when empty to 1.30 when full. For example, half full gives -2.52
            // + 3.82*0.5 = -0.61.
            BattlePanel.Instance.ExpMaterial.SetFloat("Value", CurLevel >= MaxLevel ? 1.8f : -2.52f + 3.82f * m_CurExp / NeedExp[CurLevel]);
        }
    }


    /// <summary>
    /// 当前等级
    /// </summary>
    int m_CurLevel = 0;

    /// <summary>
    /// A higher value fires LevelUp and is clamped to MaxLevel, and reaching the cap also fires
    /// LevelUpToMax and fills the bar. Any other value, including the current level, fires
    /// LevelDown and moves the bar's fill fraction over to the new level's requirement.
    /// </summary>
    public int CurLevel
    {
        get { return m_CurLevel; }
        set
        {
            if (value > m_CurLevel)
            {
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.LevelUp, this);
                if (BattlePanel.Instance.gameObject.activeInHierarchy) AudioMgr.PlaySound(EnumBind.LevelUp, AudioMgr.AudioType.Sound);
                m_CurLevel = Mathf.Clamp(value, 0, MaxLevel);
                if (m_CurLevel >= MaxLevel)
                {
                    CurExp = 0;
                    BattlePanel.Instance.ExpMaterial.SetFloat("Value", 1.8f);
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.LevelUpToMax, this);
                }
            }
            else
            {
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.LevelDown, this);
                // For example, 10 of 25 at level 1 is a fraction of 0.4. Dropping to level 0,
                // where 12 is needed, sets CurExp to 4.8 through its setter, which assigns the
                // value directly because it is a decrease.
                float cur = CurExp / NeedExp[m_CurLevel];
                m_CurLevel = Mathf.Clamp(value, 0, MaxLevel);
                CurExp = cur * NeedExp[m_CurLevel];
                if (m_CurLevel == 0)
                {
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.LevelDownToZero, this);
                }
            }

            // The level number sprite is looked up by a name built from the clamped level.
            BattlePanel.Instance.PlayerLevelNum.SetSpriteAsync("主角等级数字图片" + m_CurLevel, false, AssetLoadType.Permanent);
            BattlePanel.Instance.PlayerLevelIcon.SetSpriteAsync("主角等级水晶图片", false, AssetLoadType.Permanent);
            // The icon's resting position is captured only the first time a level changes.
            // DefaultDef.Vector2 means it has not been captured yet, and the shake below snaps
            // back to this position.
            if (m_LevelNumbIconInitialPos == DefaultDef.Vector2)
            {
                m_LevelNumbIconInitialPos = BattlePanel.Instance.PlayerLevelIcon.GetComponent<RectTransform>()
                    .anchoredPosition;
            }

            // Each change shakes the icon for 0.1 s and then puts it back at the stored position,
            // so it ends where it started even if shakes overlap.
            BattlePanel.Instance.PlayerLevelIcon.GetComponent<RectTransform>()
                .DOShakeAnchorPos(0.1f, 25f, 10, 90, false, true)
                .onComplete = () =>
                {
                    BattlePanel.Instance.PlayerLevelIcon.GetComponent<RectTransform>().anchoredPosition =
                        m_LevelNumbIconInitialPos;
                };
        }
    }

    private Vector2 m_LevelNumbIconInitialPos = DefaultDef.Vector2;

    /// <summary>
    /// 当前能量
    /// </summary>
    float m_Energy = 0;

    /// <summary>
    /// Tween for the trailing energy bar. It is killed on every change, so only the latest target
    /// is animated.
    /// </summary>
    Tween m_EnergyDelayTween;

    /// <summary>
    /// Gains are refused while CanRecoverEnergy is below 1, but drains always apply. The value is
    /// clamped to 0 to MaxEnergy and the main bar jumps at once. The trailing bar tweens over 0.5 s
    /// for changes larger than 0.6 and snaps for smaller ones.
    /// </summary>
    public float Energy
    {
        get { return m_Energy; }
        set
        {
            if (value > m_Energy && CanRecoverEnergy<1) return;
            float old = m_Energy;
            m_Energy = Mathf.Clamp(value, 0, MaxEnergy);
            BattlePanel.Instance.PlayerEnergyImage.fillAmount = m_Energy / MaxEnergy;
            m_EnergyDelayTween.Kill();
            // The size of the jump is measured from the requested value, not the clamped one. For
            // example, a request of 20 with old energy 10 and a maximum of 10 still starts the
            // tween.
            if (Mathf.Abs(old-value) > 0.6f)
            {
                m_EnergyDelayTween =
                    BattlePanel.Instance.PlayerEnergyDelayImage.DOFillAmount(m_Energy / MaxEnergy, 0.5f);
            }
            else
            {
                BattlePanel.Instance.PlayerEnergyDelayImage.fillAmount = m_Energy / MaxEnergy;
            }
        }
    }

    /// <summary>
    /// 当前无敌时间
    /// </summary>
    float m_InvincibleTime = 0;

    /// <summary>
    /// Clamped at 0 so that Update's per-frame subtraction stops at zero instead of going negative.
    /// </summary>
    public float InvincibleTime
    {
        get { return m_InvincibleTime; }
        set
        {
            m_InvincibleTime = Mathf.Clamp(value, 0, 99999);
        }
    }

    /// <summary>
    /// 符卡无敌时间
    /// </summary>
    float m_SpecialInvincibleTime = 0;

    /// <summary>
    /// Same 0 to 99999 clamp as InvincibleTime. GZZY, Hit and Update add to it and count it down.
    /// </summary>
    public float SpecialInvincibleTime
    {
        get { return m_SpecialInvincibleTime; }
        set
        {
            m_SpecialInvincibleTime = Mathf.Clamp(value, 0, 99999);

        }
    }

    /// <summary>
    /// 硬币数量
    /// </summary>
    public int Coin { get; set; }

    /// <summary>
    /// Hit sets this to 0 before raising PlayerHit. If anything raises it during that event, Hit
    /// returns without any damage.
    /// </summary>
    public int Miss { get; set; }

    /// <summary>
    /// 最大血量
    /// </summary>
    public float MaxHP
    {
        // The base lives in the save's PlayerData, so the setter writes through to Data and
        // truncates to int. The buff bonus is added only on read.
        get { return Data.MaxHP + this.BuffContainer.MaxHP; }
        set { Data.MaxHP = (int)value; }
    }

    /// <summary>
    /// 能升最大等级
    /// </summary>
    int m_MaxLevel = 5;
    public int MaxLevel
    {
        // Base of 5 plus the buff bonus. CurLevel and CurExp both stop at this total.
        get { return m_MaxLevel + this.BuffContainer.MaxLevel; }
        set { m_MaxLevel = value; }
    }

    /// <summary>
    /// 普通雪子伤害减少雪花层数
    /// </summary>
    int m_WoundHPDecrease = 1;
    /// <summary>
    /// HP removed by each damaging hit in Hit, base 1.
    /// </summary>
    public int WoundHPDecrease
    {
        get { return m_WoundHPDecrease + this.BuffContainer.WoundHPDecrease; }
        set { m_WoundHPDecrease = value; }
    }

    /// <summary>
    /// 普通雪子伤害减少气流等级层数
    /// </summary>
    int m_WoundLevelDecrease = 1;
    /// <summary>
    /// Levels removed by a damaging hit when the level-loss roll succeeds, base 1.
    /// </summary>
    public int WoundLevelDecrease
    {
        get { return m_WoundLevelDecrease + this.BuffContainer.WoundLevelDecrease; }
        set { m_WoundLevelDecrease = value; }
    }

    /// <summary>
    /// 受击雪子时减少气流几率
    /// </summary>
    private float m_SSBSSDJGL;
    /// <summary>
    /// Hit uses this as a threshold: a level is lost only when a uniform roll in 0 to 1 is above
    /// it. At 0 a level is almost always lost, and at 1 or more it never is.
    /// </summary>
    public float SSBSSDJGL
    {
        get { return m_SSBSSDJGL + this.BuffContainer.SSBSSDJGL; }
        set { m_SSBSSDJGL = value; }
    }

    /// <summary>
    /// 受击无敌时长
    /// </summary>
    [FieldName("受击无敌时长")]
    public float m_HitInvincible = 2f;
    public float HitInvincible
    {
        // Seconds of invincibility after a damaging hit, base 2 from the inspector. Hit also uses
        // it as the delay before the Animator returns to Default.
        get { return m_HitInvincible + this.BuffContainer.HitInvincible; }
        set { m_HitInvincible = value; }
    }

    /// <summary>
    /// 伤害倍率
    /// </summary>
    float m_DamageRate = 1;
    public float DamageRate
    {
        get
        {
            // When DBSLYSH is at least 1, adds the DaiBiShuLiangZengJiaShangHai entry picked by
            // coins in whole hundreds. For example, 250 coins reads index 2. The list therefore
            // needs an entry for each hundred the coin count can reach.
            return m_DamageRate + this.BuffContainer.DamageRate + (DBSLYSH >= 1 ? DaiBiShuLiangZengJiaShangHai[Coin/100] : 0);
        }
        set { m_DamageRate = value; }
    }

    private float m_ShootInterval;
    private float m_ShootIntervalFK;

    /// <summary>
    /// 射击间隔
    /// </summary>
    public float ShootInterval
    {
        // The base is stored in PlayerShoot's settings, so assigning this changes that component's
        // data. The buff part is added only on read.
        get { return PlayerShoot.ShootDataSetting.AttackInterval + this.BuffContainer.ShootInterval; }
        set { PlayerShoot.ShootDataSetting.AttackInterval = value; }
    }

    /// <summary>
    /// 符卡射击间隔
    /// </summary>
    public float ShootIntervalFK
    {
        get { return PlayerShoot.ShootDataSetting.AttackIntervalFK + this.BuffContainer.ShootIntervalFK; }
        set { PlayerShoot.ShootDataSetting.AttackIntervalFK = value; }
    }

    /// <summary>
    /// 射击间隔倍率
    /// </summary>
    float m_ShootIntervalRate = 1;
    public float ShootIntervalRate
    {
        get { return m_ShootIntervalRate + this.BuffContainer.ShootIntervalRate; }
        set { m_ShootIntervalRate = value; }
    }
    /// <summary>
    /// 是否能冲刺
    /// </summary>
    int m_CanSprint = 1;

    /// <summary>
    /// Int switches in this class are the base plus a buff sum. Where this class reads them
    /// (CanRecoverEnergy, CanTurnDir), a total of 1 or more means on, so a buff of -1 cancels the
    /// base of 1.
    /// </summary>
    public int CanSprint
    {
        get { return m_CanSprint + this.BuffContainer.CanSprint; }
        set { m_CanSprint = value; }
    }

    /// <summary>
    /// 普通冲刺消耗
    /// </summary>
    private float m_ShortSprintCost;
    public float ShortSprintCost
    {
        get { return m_ShortSprintCost + this.BuffContainer.ShortSprintCost; }
        set { m_ShortSprintCost = value; }
    }

    /// <summary>
    ///冲刺消耗
    /// </summary>
    private float m_LongSprintCost;
    public float LongSprintCost
    {
        get { return m_LongSprintCost + this.BuffContainer.LongSprintCost; }
        set { m_LongSprintCost = value; }
    }

    /// <summary>
    /// 冲刺消弹
    /// </summary>
    [FieldName("冲刺消弹器")]
    public Collider2D SprintEliminate;
    int m_SprintEliminateBullet = 0;

    /// <summary>
    /// The setter enables the collider from the base value alone. A bonus that comes only from
    /// buffs shows in the getter but leaves the collider's enabled state as it was.
    /// </summary>
    public int SprintEliminateBullet
    {
        get { return m_SprintEliminateBullet + this.BuffContainer.SprintEliminateBullet; }
        set
        {
            m_SprintEliminateBullet = value;
            SprintEliminate.enabled = m_SprintEliminateBullet > 0;
        }
    }

    /// <summary>
    /// 冲刺结束进入无敌
    /// </summary>
    public float ExitSprintInvincible
    {
        // Writes through to PlayerSprint's settings. The buff bonus is added on read.
        get { return PlayerSprint.SprintDataSetting.SprintInvincibleTime + this.BuffContainer.ExitSprintInvincible; }
        set { PlayerSprint.SprintDataSetting.SprintInvincibleTime = value; }
    }

    /// <summary>
    /// 替身冲刺倍率
    /// </summary>
    int m_GhostDash = 0;

    public int GhostDash
    {
        get { return m_GhostDash + this.BuffContainer.GhostDash; }
        set { m_GhostDash = value; }
    }

    /// <summary>
    /// 传送门冲刺倍率
    /// </summary>
    int m_TransferDash = 0;

    public int TransferDash
    {
        get { return m_TransferDash + this.BuffContainer.TransferDash; }
        set { m_TransferDash = value; }
    }

    /// <summary>
    /// 冲刺不消耗
    /// </summary>
    int m_SprintNoCost = 0;

    public int SprintNoCost
    {
        get { return m_SprintNoCost + this.BuffContainer.SprintNoCost; }
        set { m_SprintNoCost = value; }
    }

    /// <summary>
    /// 是否能飞
    /// </summary>
    int m_CanFly = 1;

    public int CanFly
    {
        get { return m_CanFly + this.BuffContainer.CanFly; }
        set { m_CanFly = value; }
    }

    /// <summary>
    /// 飞行消耗
    /// </summary>
    public float FlyCost
    {
        // The base lives in PlayerFly's settings, like FlyDurationCost and ExitFlyInvincible
        // below.
        get { return PlayerFly.FlyDataSetting.FlyCost + this.BuffContainer.FlyCost; }
        set { PlayerFly.FlyDataSetting.FlyCost = value; }
    }

    /// <summary>
    /// 飞行持续消耗
    /// </summary>
    public float FlyDurationCost
    {
        get { return PlayerFly.FlyDataSetting.FlyDurationCost + this.BuffContainer.FlyDurationCost; }
        set { PlayerFly.FlyDataSetting.FlyDurationCost = value; }
    }

    /// <summary>
    /// 飞行持续消耗倍率
    /// </summary>
    float m_FlyDurationCostRate = 1;

    public float FlyDurationCostRate
    {
        get { return m_FlyDurationCostRate + this.BuffContainer.FlyDurationCostRate; }
        set { m_FlyDurationCostRate = value; }
    }

    /// <summary>
    /// 飞行次数
    /// </summary>
    int m_FlyTimes = 1;

    /// <summary>
    /// Fall reads this to refill the fly state's FlyChance on landing.
    /// </summary>
    public int FlyTimes
    {
        get { return m_FlyTimes + this.BuffContainer.FlyTimes; }
        set { m_FlyTimes = value; }
    }

    /// <summary>
    /// 冰封冲刺弹数量
    /// </summary>
    [FieldName("飞行消弹器")]
    public Collider2D FlyEliminate;
    private int m_IceEliminateBullet = 0;
    /// <summary>
    /// As with SprintEliminateBullet, the setter switches FlyEliminate from the base value only.
    /// </summary>
    public int IceEliminateBullet
    {
        get { return m_IceEliminateBullet + this.BuffContainer.IceEliminateBullet; }
        set
        {
            m_IceEliminateBullet = value;
            FlyEliminate.enabled = m_IceEliminateBullet > 0;
        }
    }

    /// <summary>
    /// 飞行结束进入无敌
    /// </summary>
    public float ExitFlyInvincible
    {
        get { return PlayerFly.FlyDataSetting.SprintInvincibleTime + this.BuffContainer.ExitFlyInvincible; }
        set { PlayerFly.FlyDataSetting.SprintInvincibleTime = value; }
    }

    /// <summary>
    /// 方向键飞行倍率
    /// </summary>
    float m_FlySpeedRate = 1;

    public float FlySpeedRate
    {
        get { return m_FlySpeedRate + this.BuffContainer.FlySpeedRate; }
        set { m_FlySpeedRate = value; }
    }

    /// <summary>
    /// 飞行撞墙伤害
    /// </summary>
    float m_FlyDamage = 0;

    public float FlyDamage
    {
        get { return m_FlyDamage + this.BuffContainer.FlyDamage; }
        set { m_FlyDamage = value; }
    }

    /// <summary>
    /// 飞行撞墙伤害CD
    /// </summary>
    float m_FlyDamageCD = 0;

    public float FlyDamageCD
    {
        get { return m_FlyDamageCD + this.BuffContainer.FlyDamageCD; }
        set { m_FlyDamageCD = value; }
    }

    /// <summary>
    /// 飞行不消耗
    /// </summary>
    int m_FlyNoCost = 0;

    public int FlyNoCost
    {
        get { return m_FlyNoCost + this.BuffContainer.FlyNoCost; }
        set { m_FlyNoCost = value; }
    }

     /// <summary>
    /// 能量恢复
    /// </summary>
    public float EnergyRecover
    {
        // (speed + buff bonus) * EnergyRecoverRate. For example, speed 2, a bonus of 0.5 and a
        // rate of 1.2 give 3.
        get { return (Data.EnergyRecoverSpeed +this.BuffContainer.EnergyRecover) * EnergyRecoverRate; }
        set { Data.EnergyRecoverSpeed = value; }
    }

    /// <summary>
    /// 能量恢复倍率
    /// </summary>
    float m_EnergyRecoverRate = 1;

    public float EnergyRecoverRate
    {
        get { return m_EnergyRecoverRate + this.BuffContainer.EnergyRecoverRate; }
        set { m_EnergyRecoverRate = value; }
    }

    /// <summary>
    /// 空中能量恢复倍率
    /// </summary>
    float m_EnergyRecoverRateAir;

    public float EnergyRecoverRateAir
    {
        get { return m_EnergyRecoverRateAir + this.BuffContainer.EnergyRecoverRateAir; }
        set { m_EnergyRecoverRateAir = value; }
    }

    /// <summary>
    /// 能否恢复能量
    /// </summary>
    int m_CanRecoverEnergy = 1;

    /// <summary>
    /// The Energy setter refuses increases while this total is below 1.
    /// </summary>
    public int CanRecoverEnergy
    {
        get { return m_CanRecoverEnergy + this.BuffContainer.CanRecoverEnergy; }
        set { m_CanRecoverEnergy = value; }
    }

    /// <summary>
    /// 玩家弹幕大小倍率
    /// </summary>
    float m_PlayerBulletScaleRate = 1;

    public float PlayerBulletScaleRate
    {
        get { return m_PlayerBulletScaleRate + this.BuffContainer.PlayerBulletScaleRate; }
        set { m_PlayerBulletScaleRate = value; }
    }

    /// <summary>
    /// 玩家弹幕速度倍率
    /// </summary>
    float m_PlayerBulletSpeedRate = 1;

    public float PlayerBulletSpeedRate
    {
        get { return m_PlayerBulletSpeedRate + this.BuffContainer.PlayerBulletSpeedRate; }
        set { m_PlayerBulletSpeedRate = value; }
    }

    /// <summary>
    /// 敌人弹幕大小倍率
    /// </summary>
    float m_EnemyBulletScaleRate = 1;
    public float EnemyBulletScaleRate
    {
        get { return m_EnemyBulletScaleRate + this.BuffContainer.EnemyBulletScaleRate; }
        set { m_EnemyBulletScaleRate = value; }
    }

    /// <summary>
    /// 敌人弹幕速度倍率
    /// </summary>
    float m_EnemyBulletSpeedRate = 1;

    public float EnemyBulletSpeedRate
    {
        get { return m_EnemyBulletSpeedRate + this.BuffContainer.EnemyBulletSpeedRate; }
        set { m_EnemyBulletSpeedRate = value; }
    }

    /// <summary>
    /// 主角大小倍率
    /// </summary>
    float m_RoleScaleRate = 1;

    public float RoleScaleRate
    {
        get { return m_RoleScaleRate + this.BuffContainer.RoleScaleRate; }
        set { m_RoleScaleRate = value; }
    }

    /// <summary>
    /// 硬币获得倍率
    /// </summary>
    float m_CoinGetRate = 1;

    public float CoinGetRate
    {
        get { return m_CoinGetRate + this.BuffContainer.CoinGetRate; }
        set { m_CoinGetRate = value; }
    }

    /// <summary>
    /// 技能CD倍率
    /// </summary>
    float m_SkillCDRate;

    public float SkillCDRate
    {
        get { return m_SkillCDRate + this.BuffContainer.SkillCDRate; }
        set { m_SkillCDRate = value; }
    }
    /// <summary>
    /// 经验倍率
    /// </summary>
    float m_ExpRate = 1;

    public float ExpRate
    {
        // When FKSLYJYHQSL is 1 or more, adds the FukaShuLiangHeYongQiDengJi entry at the count of
        // equipped real spell cards minus one. Three cards read index 2.
        get { return m_ExpRate + this.BuffContainer.ExpRate + (FKSLYJYHQSL>=1? FukaShuLiangHeYongQiDengJi[BaseSingleTon<SaveManager>.Instance.CurSave1Data.Data.CurRealEquipSpellCards.Count-1]:0); }
        set { m_ExpRate = value; }
    }

    /// <summary>
    /// 符卡吸收加愈气几率
    /// </summary>
    public float FukaShuLiangYuYongQiHuoQuLvKaiGuan;
    [FieldName("符卡数量增加勇气获取比率")]
    public List<float> FukaShuLiangHeYongQiDengJi;

    /// <summary>
    /// Same table lookup as the ExpRate bonus, but gated by FukaShuLiangYuYongQiHuoQuLvKaiGuan and
    /// read from the static Data. Returns 0 when that flag is below 1.
    /// </summary>
    public float Add()
    {
        if (!(FukaShuLiangYuYongQiHuoQuLvKaiGuan >= 1)) return 0;
        return FukaShuLiangHeYongQiDengJi[Data.CurRealEquipSpellCards.Count - 1];
    }
    
    /// <summary>
    /// 移动速度倍率
    /// </summary>
    float m_PlayerMoveSpeedRate = 1;

    public float MoveSpeedRate
    {
        get { return m_PlayerMoveSpeedRate + this.BuffContainer.MoveSpeedRate; }
        set { m_PlayerMoveSpeedRate = value; }
    }

    /// <summary>
    /// 冲刺距离倍率
    /// </summary>
    float m_SprintDistanceRate = 1;
    public float SprintDistanceRate
    {
        get { return m_SprintDistanceRate + this.BuffContainer.SprintDistanceRate; }
        set { m_SprintDistanceRate = value; }
    }

    /// <summary>
    /// 移动速度
    /// </summary>
    public float MoveSpeed
    {
        get { return PlayerMove.MoveDataSetting.MaxMoveSpeed + this.BuffContainer.MoveSpeed; }
        // Writes through to PlayerMove's settings. The buff bonus is added on read.
        set { PlayerMove.MoveDataSetting.MaxMoveSpeed = value; }
    }

    /// <summary>
    /// 跳跃力度倍率
    /// </summary>
    float m_JumpPowerRate = 1;

    public float JumpPowerRate
    {
        get { return m_JumpPowerRate + this.BuffContainer.JumpPowerRate; }
        set { m_JumpPowerRate = value; }
    }

    /// <summary>
    /// 跳跃次数
    /// </summary>
    int m_JumpTimes = 1;

    public int JumpTimes
    {
        // Fall copies this into PlayerJump.JumpTimes when grounded and not starting a jump.
        get { return m_JumpTimes + this.BuffContainer.JumpTimes; }
        set { m_JumpTimes = value; }
    }

    /// <summary>
    /// 符卡防挡降低几率
    /// </summary>
    private float m_FKSFBKDJGL;
    public float FKSFBKDJGL
    {
        get { return m_FKSFBKDJGL + this.BuffContainer.FKSFBKDJGL; }
        set { m_FKSFBKDJGL = value; }
    }
    
    /// <summary>
    /// 火力瞄准倍率
    /// </summary>
    float m_AimStrength = 1;

    public float AimStrength
    {
        get { return m_AimStrength + this.BuffContainer.AimStrength; }
        set { m_AimStrength = value; }
    }

    int m_Dir;
    /// <summary>
    /// Only the parity of the total matters in this class. An odd total mirrors how MoveDir maps to
    /// facing in SetPlayerDir, and Init uses it to start the 贱笑 animation. A negative odd total
    /// gives a remainder of -1 and counts as even in both places.
    /// </summary>
    public int Dir
    {
        get { return m_Dir + this.BuffContainer.Dir; }
        set { m_Dir = value; }
    }

    /// <summary>
    /// 是否可回头
    /// </summary>
    int m_PlayerCanTurnDir = 1;
    /// <summary>
    /// While the total is below 1, changing MoveDir no longer turns the player.
    /// </summary>
    public int CanTurnDir
    {
        get { return m_PlayerCanTurnDir + this.BuffContainer.CanTurnDir; }
        set { m_PlayerCanTurnDir = value; }
    }
    
    /// <summary>
    /// 额外喵雨半径
    /// </summary>
    float m_ExtraQPRadius;
    public float ExtraQPRadius
    {
        get { return m_ExtraQPRadius + this.BuffContainer.ExtraQPRadius; }
        set { m_ExtraQPRadius = value; }
    }

    /// <summary>
    /// 符卡无敌时长倍率
    /// </summary>
    float m_SpellCardInvincibleTimeRate = 1;
    public float SpellCardInvincibleTimeRate
    {
        get { return m_SpellCardInvincibleTimeRate + this.BuffContainer.SpellCardInvincibleTimeRate; }
        set { m_SpellCardInvincibleTimeRate = value; }
    }

     /// <summary>
    /// 符卡失败几率
    /// </summary>
    float m_SpellCardFail_P;
    public float SpellCardFail_P
    {
        get { return m_SpellCardFail_P + this.BuffContainer.SpellCardFail_P; }
        set { m_SpellCardFail_P = value; }
    }
    
    /// <summary>
    /// 子弹击中经验奖励
    /// </summary>
    float m_XiaoDanExpAward;
    public float XiaoDanExpAward
    {
        get { return m_XiaoDanExpAward + this.BuffContainer.XiaoDanExpAward; }
        set { m_XiaoDanExpAward = value; }
    }
    
    /// <summary>
    /// 气流保护
    /// </summary>
    int m_LevelProtect = 1;
    /// <summary>
    /// Hit loses a level only while CurLevel is above this, and it never takes the level below it.
    /// </summary>
    public int LevelProtect
    {
        get { return m_LevelProtect + this.BuffContainer.LevelProtect; }
        set { m_LevelProtect = value; }
    }

    /// <summary>
    /// 妖怪伞
    /// </summary>
    [FieldName("妖怪伞")]
    public GameObject MonsterKasa;
    int m_Kasa = 0;
    public int Kasa
    {
        get { return m_Kasa + this.BuffContainer.Kasa; }
        set { m_Kasa = value;}
    }

    /// <summary>
    /// 格挡反击
    /// </summary>
    [FieldName("格挡反击")]
    public GameObject GDFJGo;
    int m_GDFJ = 0;
    public int GDFJ
    {
        get { return m_GDFJ + this.BuffContainer.GDFJ; }
        set { m_GDFJ = value; }
    }

    /// <summary>
    /// 代币数量增加符卡数量
    /// </summary>
    private int m_FKSLYJYHQSL;
    /// <summary>
    /// ExpRate reads this, and a total of 1 or more turns on its per-card bonus.
    /// </summary>
    public int FKSLYJYHQSL
    {
        get { return m_FKSLYJYHQSL + this.BuffContainer.FKSLYJYHQSL; }
        set { m_FKSLYJYHQSL = value; }
    }

    /// <summary>
    /// 代币数量增加伤害比率
    /// </summary>
    [FieldName("代币数量增加伤害比率")]
    public List<float> DaiBiShuLiangZengJiaShangHai;

    /// <summary>
    /// 代币数量增加濒死伤害
    /// </summary>
    private float m_DBSLYSH;
    /// <summary>
    /// A total of 1 or more turns on the coin-based bonus in DamageRate.
    /// </summary>
    public float DBSLYSH
    {
        get { return m_DBSLYSH + this.BuffContainer.DBSLYSH; }
        set { m_DBSLYSH = value; }
    }

    /// <summary>
    /// 敌方子弹速度递减范围
    /// </summary>
    float m_EnemyBulletSpeedDownRange = 0;
    public float EnemyBulletSpeedDownRange
    {
        get { return m_EnemyBulletSpeedDownRange + this.BuffContainer.EnemyBulletSpeedDownRange; }
        set { m_EnemyBulletSpeedDownRange = value; }
    }

    /// <summary>
    /// 敌方子弹速度递减倍率
    /// </summary>
    float m_EnemyBulletSppedDownRate;
    public float EnemyBulletSppedDownRate
    {
        get { return m_EnemyBulletSppedDownRate + this.BuffContainer.EnemyBulletSppedDownRate; }
        set { m_EnemyBulletSppedDownRate = value; }
    }
    #endregion
    /// <summary>
    /// Inspector table that Start assigns to the static NeedExp, replacing the default list.
    /// </summary>
    public List<int> NeedExp1;
    public Transform ShootPoint;
    /// <summary>
    /// Experience needed to leave each level, indexed by CurLevel. This default list is in effect
    /// during InitStaticVariable, because Start replaces it only afterwards.
    /// </summary>
    public static List<int> NeedExp=new List<int>(){12,25,32,36,40, 45, 50};
    #region 参数

    
    /// <summary>
    /// 当前状态字典
    /// </summary>
    public static Dictionary<State, PlayerStateBase> StateDic = new Dictionary<State, PlayerStateBase>();
    /// <summary>
    /// Backing field for the static CanOpenPause property, which prints each new value.
    /// </summary>
    static bool m_CanOpenPause;
    /// <summary>
    /// stage没被击中生命计数
    /// </summary>
    public int StageNoHit = 1;
    /// <summary>
    /// 射击时间
    /// </summary>
    public static float IsShooting = -0.1f;
    #endregion

    #region 事件
    public int Buff;
    int BuffId;

    public int TestEventId;
    /// <summary>
    /// Static, so in hero mode Init raises EnterLevelScene only until this has been set to false.
    /// </summary>
    public static bool FirstEnterScene = true;
    /// <summary>
    /// Test mode's F9 key switches this between "B" and "A".
    /// </summary>
    public static string A = "";
    /// <summary>
    /// While dizzy, each directional input plays a sound and lowers Dizzy by MinusDizzy. Update
    /// ends the dizziness once Dizzy is at or below 0. The int argument is not used.
    /// </summary>
    void ShakeOffDizzy(int obj)
    {
        if (PlayerCantOprate>0)
        {
            AudioMgr.PlaySound(EnumAudioClip.A1,AudioMgr.AudioType.Sound);
            Dizzy -= MinusDizzy;
        }
    }
    /// <summary>
    /// Subscribes every named handler on EventMgr and ShakeOffDizzy on the input events.
    /// UnRegisterEvent removes the same pairs on destroy, so the two lists have to stay in step.
    /// </summary>
    private void RegisterEvent()
    {
        EventRegister();
        EventMgr.RegisterEvent("急冻气泡",FreezeBubbleEvent);
        EventMgr.RegisterEvent("阶段数单数",StageIndexOddEvent);
        EventMgr.RegisterEvent("最终阶段",FinalStageEvent);
        EventMgr.RegisterEvent("阶段数",StageIndexEvent);
        // Each long-press event gets ShakeOffDizzy added three times, and the same three removals
        // happen in UnRegisterEvent. Every delegate copy runs, so one long press lowers Dizzy
        // three times.
        InputMgr.PlayerVActionLong += ShakeOffDizzy;
        InputMgr.PlayerHActionLong += ShakeOffDizzy;
        InputMgr.PlayerVActionLong += ShakeOffDizzy;
        InputMgr.PlayerHActionLong += ShakeOffDizzy;
        InputMgr.PlayerVActionLong += ShakeOffDizzy;
        InputMgr.PlayerHActionLong += ShakeOffDizzy;
        InputMgr.PlayerVAction += ShakeOffDizzy;
        InputMgr.PlayerHAction += ShakeOffDizzy;
        EventMgr.RegisterEvent("更新绘本",UpdateE);
        EventMgr.RegisterEvent("眩晕时长",DizzyEvent);
        EventMgr.RegisterEvent(EventName.PlayerLevel, PlayerLevelEvent);
        EventMgr.RegisterEvent(EventName.PlayerHp, PlayerHpEvent);
        EventMgr.RegisterEvent(EventName.DMZ, DMZ);
        EventMgr.RegisterEvent(EventName.ZMZ, ZMZ);
        EventMgr.RegisterEvent(EventName.SpecialAttack, SpecialAttack);
        EventMgr.RegisterEvent(EventName.PlayerState, PlayerStateEvent);
        EventMgr.RegisterEvent(EventName.XDCJB, XDCJBEvent);
        EventMgr.RegisterEvent(EventName.CurExp, CurExpEvent);
        EventMgr.RegisterEvent(EventName.CurLevel, CurLevelEvent);
        EventMgr.RegisterEvent(EventName.CurHP, CurHPEvent);
        EventMgr.RegisterEvent(EventName.SnowflakeFragment, SnowflakeFragmentEvent);
        EventMgr.RegisterEvent(EventName.Coin, CoinEvent);
        EventMgr.RegisterEvent(EventName.InvincibleTime, InvincibleTimeEvent);
        EventMgr.RegisterEvent(EventName.EffectInvincibleTime, EffectInvincibleTimeEvent);
        EventMgr.RegisterEvent(EventName.CreateAndOpenEmitter, CreateAndOpenEmitter);
        EventMgr.RegisterEvent(EventName.PlayerTriggerNextEvent, PlayerTriggerNextEvent);
        EventMgr.RegisterEvent(EventName.AllStageNoHit, AllStageNoHitEvent);
        EventMgr.RegisterEvent(EventName.AllStageNoKill, AllStageNoKillEvent);
        EventMgr.RegisterEvent(EventName.Miss, MissEvent);
        EventMgr.RegisterEvent(EventName.RemoveItem, RemoveItemEvent);
        print("注册事件");
        EventMgr.RegisterEvent(EventName.PlayerFree, PlayerFreeEvent);
    }

    /// <summary>
    /// Loads the bubble prefab, places it at the SkillPoint child and rotates it to the aim angle.
    /// An aim of exactly 0 or 180, which is purely horizontal, becomes 90.
    /// </summary>
    async void SpawnFreezeBubble()
    {
        var b = Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic["急冻气泡"], AssetLoadType.Temp));
        b.transform.position = GetComponentInChildren<SkillPoint>().transform.position;
        float angle = Player.Instance.GetAngle();
        if (angle == 0 || angle == 180)
        {
            angle = 90;
        }
        // An angle equal to the DefaultDef.Float sentinel also falls back to 90.
        b.transform.eulerAngles = new Vector3(b.transform.eulerAngles.x,b.transform.eulerAngles.y,angle==DefaultDef.Float?90:angle);
    }
    /// <summary>
    /// Returns at once, before the asynchronous spawn has finished.
    /// </summary>
    object FreezeBubbleEvent(object[] arg)
    {
        SpawnFreezeBubble();
        return default;
    }

    /// <summary>
    /// Reports 1 when the one-based boss stage number is odd, which is stage index 0, 2 and so on,
    /// and 0 otherwise. The setter lambda only changes the local copy, so writes through this event
    /// never touch the boss.
    /// </summary>
    object StageIndexOddEvent(object[] arg)
    {
        print(88888);
        int dis = (Boss.Instance.CurrentStageIndex + 1) % 2 == 1 ? 1 : 0;
        return ToolFun.EventTemplate(dis, arg,_=>dis=_,Owner);
    }

    /// <summary>
    /// Reports 1 only when the current index is the last index of Boss.Stages.
    /// </summary>
    object FinalStageEvent(object[] arg)
    {
        print(99999);
        int dis = Boss.Instance.CurrentStageIndex == Boss.Instance.Stages.Count-1 ? 1 : 0;
         return ToolFun.EventTemplate(dis, arg,_=>dis=_,Owner);
    }

    /// <summary>
    /// Passes the one-based stage number. Writes land in a local variable that is then discarded.
    /// </summary>
    object StageIndexEvent(object[] arg)
    {
        print(77777);
        int dis = 0;
        return ToolFun.EventTemplate(Boss.Instance.CurrentStageIndex + 1, arg,_=>dis=_,Owner);
    }
    
   /// <summary>
   /// Handles the book props with IDs 143 to 149. During an intermission with the unlock flag set,
   /// it removes them all from the knapsack, then adds back 143 plus the number of tasks 101 to 106
   /// whose state is above 0, unless task 107's state is already above 0. Equipped copies in both
   /// equip lists are then replaced: with -1 when task 107's state is above 0, otherwise with that
   /// computed ID. Outside that intermission branch the computed ID stays -1, so equipped copies
   /// become -1 either way.
   /// </summary>
   object UpdateE(object[] arg)
    {
        int a = -1;
        print(88888);
        bool flag = ToolFun.IsQueue(arg);
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission &&
            BaseMonoSingleTon<GameManager>.Instance.解锁绘本 == 1)
        {
            for (int i = 143; i < 150; i++)
            {
                if (Data.m_Knapsack.Contains(i))
                {
                    Data.m_Knapsack.Remove(i);
                }
            }

            // For example, with tasks 101 and 102 started, ly is 2 and the prop ID becomes 145.
            int ly = 0;
            for (int i = 101; i < 107; i++)
            {
                if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[i].State > 0)
                {
                    ly++;
                }
            }
            a = 143 + ly;
            if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[107].State == 0)
            {
                Data.m_Knapsack.Add(143 + ly);
            }
            Data.UpdateKnapsack();
        }

        if (flag)
        {
            ToolFun.QueueIndex++;
        }

        for (int i = 0; i < Data.CurEquipProps.Count; i++)
        {
            if (Data.CurEquipProps[i].ID>=143&& Data.CurEquipProps[i].ID <= 149)
            {
                if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[107].State > 0)
                {
                    Data.CurEquipProps[i] = new Prop(-1, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);
                }
               else
                 Data.CurEquipProps[i] = new Prop(a, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);
            }
        }
        for (int i = 0; i < Data.CurRealEquipProps.Count; i++)
        {
            if (Data.CurRealEquipProps[i].ID>=143&& Data.CurRealEquipProps[i].ID <= 149)
            {
                if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[107].State > 0)
                {
                    Data.CurRealEquipProps[i] = new Prop(-1, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);

                }
                else
                    Data.CurRealEquipProps[i] = new Prop(a, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);

            }

        }
        return null;
    }
    object PlayerHpEvent(object[] arg)
    {
        // Same as CurHPEvent but uses the static Owner1.
        return ToolFun.EventTemplate( CurHP,arg,_=>CurHP=_,Owner1);
    }
    object PlayerLevelEvent(object[] arg)
    {
        return ToolFun.EventTemplate( CurLevel,arg,_=>CurLevel=_,Owner1);
    }

    /// <summary>
    /// Rebuilds the Spine skeleton with overwrite on, which also discards the track 2 animation
    /// that DMZ started.
    /// </summary>
    object ZMZ(object[] arg)
    {
        Spine.Anim.Initialize(true, true);
        return null;
    }

    object DMZ(object[] arg)
    {
        // Loops 兜帽演出 on track 2, which plays layered over the lower tracks.
        Spine.Anim.state.SetAnimation(2, "兜帽演出",true);
        return null;
    }

    /// <summary>
    /// 红白冰雪
    /// </summary>
    object SpecialAttack(object[] arg)
    {
        // Either branch enters the attack state with IceDash, so arg[1] only has to exist and be
        // convertible to a string.
        string pms = arg[1].ToString();
        if (pms == "冰雪撞击")
        {
            StateDic[State.Attack].OnEnter(AttackType.IceDash);
        }
        else
        {
            StateDic[State.Attack].OnEnter(AttackType.IceDash);
        }

        return null;
    }

    /// <summary>
    /// If an NPC dialogue is open, this first signals the bubble dialogue to finish and frees the
    /// player 500 ms later. Otherwise it frees the player at once. The NPCDialogue flag is cleared
    /// right before Free in both paths.
    /// </summary>
    public object PlayerFreeEvent(object[] arg)
    {
        if (DialogueMgr.Instance.NPCDialogue)
        {
            EventMgr.ExecuteEvent(EventName.BubbleDialogueFinish,null);
            TimeManager.Timer.AddTimeTask((a)=>
            {
                DialogueMgr.Instance.NPCDialogue = false;
                Free();
            }, 500, TimeUnit.Millisecond, 1);
        }
        else
        {
            DialogueMgr.Instance.NPCDialogue = false;
            Free();
        }

        return default;
    }
    //销毁事件
    private void UnRegisterEvent()
    {
        // Mirrors RegisterEvent entry by entry, including three removals for each long-press
        // input.
        EventUnRegister();
        EventMgr.UnRegisterEvent("急冻气泡",FreezeBubbleEvent);
        EventMgr.UnRegisterEvent("阶段数单数",StageIndexOddEvent);
        EventMgr.UnRegisterEvent("最终阶段",FinalStageEvent);
        EventMgr.UnRegisterEvent("阶段数",StageIndexEvent);
        InputMgr.PlayerVActionLong -= ShakeOffDizzy;
        InputMgr.PlayerHActionLong -= ShakeOffDizzy;
        InputMgr.PlayerVActionLong -= ShakeOffDizzy;
        InputMgr.PlayerHActionLong -= ShakeOffDizzy;
        InputMgr.PlayerVActionLong -= ShakeOffDizzy;
        InputMgr.PlayerHActionLong -= ShakeOffDizzy;
        InputMgr.PlayerVAction -= ShakeOffDizzy;
        InputMgr.PlayerHAction -= ShakeOffDizzy;
        EventMgr.UnRegisterEvent("更新绘本",UpdateE);
        EventMgr.UnRegisterEvent("眩晕时长",DizzyEvent);
        EventMgr.UnRegisterEvent(EventName.PlayerLevel, PlayerLevelEvent);
        EventMgr.UnRegisterEvent(EventName.PlayerHp, PlayerHpEvent);
        EventMgr.UnRegisterEvent(EventName.DMZ, DMZ);
        EventMgr.UnRegisterEvent(EventName.ZMZ, ZMZ);
        EventMgr.UnRegisterEvent(EventName.SpecialAttack, SpecialAttack);
        EventMgr.UnRegisterEvent(EventName.PlayerState, PlayerStateEvent);
        EventMgr.UnRegisterEvent(EventName.XDCJB, XDCJBEvent);
        EventMgr.UnRegisterEvent(EventName.CurHP, CurHPEvent);
        EventMgr.UnRegisterEvent(EventName.SnowflakeFragment, SnowflakeFragmentEvent);
        EventMgr.UnRegisterEvent(EventName.Coin, CoinEvent);
        EventMgr.UnRegisterEvent(EventName.CurExp, CurExpEvent);
        EventMgr.UnRegisterEvent(EventName.InvincibleTime, InvincibleTimeEvent);
        EventMgr.UnRegisterEvent(EventName.EffectInvincibleTime, EffectInvincibleTimeEvent);
        EventMgr.UnRegisterEvent(EventName.CurLevel, CurLevelEvent);
        EventMgr.UnRegisterEvent(EventName.CreateAndOpenEmitter, CreateAndOpenEmitter);
        EventMgr.UnRegisterEvent(EventName.PlayerTriggerNextEvent, PlayerTriggerNextEvent);
        EventMgr.UnRegisterEvent(EventName.AllStageNoHit, AllStageNoHitEvent);
        EventMgr.UnRegisterEvent(EventName.AllStageNoKill, AllStageNoKillEvent);
        EventMgr.UnRegisterEvent(EventName.Miss, MissEvent);
        EventMgr.UnRegisterEvent(EventName.RemoveItem, RemoveItemEvent);
        EventMgr.UnRegisterEvent(EventName.PlayerFree, PlayerFreeEvent);
    }

    /// <summary>
    /// 无伤过关数事件
    /// </summary>
    static object AllStageNoHitEvent(object[] arg)
    {
        // Static handler for the static counter. Every damaging hit resets the counter to 0.
        return ToolFun.EventTemplate(AllStageNoHit, arg, _=>AllStageNoHit=_,Owner1);
    }
    /// <summary>
    /// 一击必杀过关数事件
    /// </summary>
    static object AllStageNoKillEvent(object[] arg)
    {
        // Static handler for the static AllStageNoKill counter, using Owner1 because static code
        // cannot read Owner.
        return ToolFun.EventTemplate(AllStageNoKill, arg, _=>AllStageNoKill=_,Owner1);
    }

    object PlayerStateEvent(object[] arg)
    {
        // Writing through this event changes the State value on the current state object. It does
        // not call OnEnter on another state.
        return ToolFun.EventTemplate(CurrentState.State, arg, _=>CurrentState.State=_,Owner);
    }

    /// <summary>
    /// arg[2] is a key into AssetPathDic and arg[3] is a radius string. Once the prefab is loaded
    /// it is placed at Heart, and DesPlayerRadiusEnemyBullets is raised with the converted radius.
    /// </summary>
    object XDCJBEvent(object[] arg)
    {
        BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[arg[2].ToString()], a =>
        {
            Instantiate(a).transform.position = Heart.position;
            print(ToolFun.TortabexToFloat(arg[3].ToString()));
            EventMgr.ExecuteEvent(EventName.DesPlayerRadiusEnemyBullets, new object[] { ToolFun.TortabexToFloat(arg[3].ToString()) });
        }, AssetLoadType.Temp);
        return null;
    }

    //删除道具事件
    object RemoveItemEvent(object[] arg)
    {
        int.Parse(arg[1].ToString());
        return null;
    }
    /// <summary>
    /// miss分数计算事件
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    object MissEvent(object[] arg)
    {
        // Routes Miss through the event template with a setter. This is how outside handlers can
        // raise Miss during Hit's PlayerHit event.
        return ToolFun.EventTemplate(Miss, arg, _=>Miss=_,Owner);
    }

    /// <summary>
    /// Holds the player in the Static state and optionally sets the facing: arg[1] of "-1" gives
    /// yaw 0, and any other value gives 180. Exceptions from these steps are swallowed, so the
    /// landing coroutine always starts.
    /// </summary>
    object PlayerTriggerNextEvent(object[] arg)
    {
        try
        {
            StateDic[State.Static].OnEnter();
            if (arg.Length>1) transform.eulerAngles = new Vector3(0,arg[1].ToString()=="-1"?0:180,0);
        }
        catch (Exception)
        {
        }
        StartCoroutine(PlayerTriggerNextEvent());
        
        return null;
    }

    /// <summary>
    /// Re-enters Static every 0.05 s while airborne, for at most 25 checks (1.25 s). It then does
    /// ten more 0.05 s holds before raising NextAction, so the next action follows after 0.5 to
    /// 1.75 s of scaled time.
    /// </summary>
    public IEnumerator PlayerTriggerNextEvent()
    {
        int index = 0;
        while (!IsGround && index < 25)
        {
            index++;
            StateDic[State.Static].OnEnter();
            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 0;i < 10;i++)
        {
            StateDic[State.Static].OnEnter();
            yield return new WaitForSeconds(0.05f);
        }
        EventMgr.ExecuteEvent(EventName.NextAction);
    }

    object CurHPEvent(object[] arg)
    {
        return ToolFun.EventTemplate( CurHP,arg,_=>CurHP=_,Owner);
    }
    public float CantOparate;
    /// <summary>
    /// Seconds of dizziness, made static so the static SetPlayerDir can read it. While it is above
    /// 0, Update runs the dizzy branch, and FixedUpdate, LateUpdate and the state's OnUpdate are
    /// skipped.
    /// </summary>
    [HideInInspector]
    public static float PlayerCantOprate = 0;
    object DizzyEvent(object[] arg)
    {
        // Lets events set or read the dizziness time. A value above 0 enters the dizzy branch in
        // Update.
        return ToolFun.EventTemplate( PlayerCantOprate,arg,_=>PlayerCantOprate=_,Owner);
    }

    object SnowflakeFragmentEvent(object[] arg)
    {
        // Goes through the SnowflakeFragment setter, so the three-fragments-to-HP conversion and
        // the HP icons apply.
        return ToolFun.EventTemplate( SnowflakeFragment,arg,_=>SnowflakeFragment=_,Owner);
    }

    object CoinEvent(object[] arg)
    {
        return ToolFun.EventTemplate( Coin,arg,_=>Coin=_,Owner);
    }

    object CurExpEvent(object[] arg)
    {
        // Reads and writes the backing field directly, so writes from events skip ExpRate scaling,
        // level-ups and the bar update.
        return ToolFun.EventTemplate( m_CurExp,arg,_=>m_CurExp=_,Owner);
    }

    object InvincibleTimeEvent(object[] arg)
    {
        // Goes through the setter, so negative values are clamped to 0.
        return ToolFun.EventTemplate( InvincibleTime,arg,_=>InvincibleTime=_,Owner);
    }

    object EffectInvincibleTimeEvent(object[] arg)
    {
        return ToolFun.EventTemplate( SpecialInvincibleTime,arg,_=>SpecialInvincibleTime=_,Owner);
    }

    object CurLevelEvent(object[] arg)
    {
        // Goes through the CurLevel setter, so level events, sounds and the icon shake fire.
        return ToolFun.EventTemplate( CurLevel,arg,_=>CurLevel=_,Owner);
    }

    /// <summary>
    /// Acts only when arg[0] is 主角 or 玩家. The prefab named by arg[2] is created as a child of the
    /// ShootPoint component at local zero, so it moves with the player.
    /// </summary>
    object CreateAndOpenEmitter(object[] arg)
    {
        if (arg[0].ToString() != "主角" && arg[0].ToString() != "玩家") return null;
        BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[arg[2].ToString()],
            a => { Instantiate(a, GetComponentInChildren<ShootPoint>().transform).transform.localPosition = Vector3.zero; }, AssetLoadType.Temp);
        return null;
    }

    public void EventRegister()
    {
        EventMgr.RegisterEvent(EventId.AuxItem_P.ToString(), PlayerAuxItem);
    }

    public void EventUnRegister()
    {
        EventMgr.UnRegisterEvent(EventId.AuxItem_P.ToString(), PlayerAuxItem);
    }

    /// <summary>
    /// An args[1] of "+" adds the aux item whose id is parsed from the name in args[2]. Any other
    /// sign removes it. A name that is not an AuxItemId member makes Enum.Parse throw.
    /// </summary>
    object PlayerAuxItem(object[] args)
    {
        AuxItemId id = (AuxItemId)Enum.Parse(typeof(AuxItemId), args[2].ToString());
        if (args[1].ToString() == "+")
            AuxItemMgr.Add(SettingMgr.Instance.AuxItemDic[id]);
        else
            AuxItemMgr.Remove(SettingMgr.Instance.AuxItemDic[id]);
        return null;
    }

    #endregion
    #region Unity其他方法
    /// <summary>
    /// Unity creates the component itself. All setup is done in Start, not here.
    /// </summary>
    public Player()
    {
    }

    /// <summary>
    /// Fills the static shortcuts that static members such as IsGround and SetPlayerDir rely on,
    /// and resets flags and stats for a new scene. The first PlayerSpine, Animator and Animation
    /// found among the children are taken, and indexing throws if one is missing. Data must already
    /// be loaded, because MaxHP, MaxEnergy and the initial values come from it.
    /// </summary>
    private void InitStaticVariable()
    {
        Transform = transform;
        Rigidbody2D = this.GetComponent<Rigidbody2D>();
        Spine = gameObject.GetComponentsInChildren<PlayerSpine>()[0];
        Animator =gameObject.GetComponentsInChildren<Animator>()[0];
        Animation = gameObject.GetComponentsInChildren<Animation>()[0];
        this.AuxItemMgr = this.GetComponent<AuxItemMgr>();
        Heart = transform.FindTransInChildrens("Heart");
        Hand = transform.FindTransInChildrens("Hand");
        CheckPoint = this.m_CheckPoint;
        CheckBoxSize = this.m_CheckBoxSize;
        LayerMask = this.m_LayerMask;
        CanFukaShoot = true;
        CanLevelShoot = true;
        CanShoot = true;
        IsPerformancing = false;
        InvincibleTime = 0;
        SpecialInvincibleTime = 0;
        // Stats are set through their setters, so the UI and events fire. Init repeats the HP and
        // level setup 500 ms later, after equipped props have added their InitHP and InitLevel
        // buffs.
        CurHP = Data.InitialHP + InitHP;
        SnowflakeFragment = (int)InitHPFragment;
        Energy = MaxEnergy;
        CurLevel = Data.InitialLevel + InitLevel;
        CurExp = 0;
        
    }

    /// <summary>
    /// Replaces the static state table with this object's PlayerStateBase components, keeping the
    /// first one found for each State. It calls OnInit on all of them and then enters Static, which
    /// also sets a CurrentState for the update loops.
    /// </summary>
    void InitPlayerFsm()
    {
        StateDic = new Dictionary<State, PlayerStateBase>();
        GetComponents<PlayerStateBase>().ForEach(a =>
        {
            if(!StateDic.ContainsKey(a.State)) StateDic.Add(a.State,a);
        });
        StateDic.ToList().ForEach(a=>a.Value.OnInit());
        
        StateDic[State.Static].OnEnter();
    }
    
    /// <summary>
    /// Data has to be set before InitStaticVariable reads MaxHP and the initial stats. Instance is
    /// assigned only after that step, and the state table exists before RegisterEvent and Init,
    /// whose handlers use StateDic.
    /// </summary>
    private void Start()
    {
        //关闭特效
        InvincibleEffect.gameObject.SetActive(false);
        CanOpenPause = false;
        Data = BaseSingleTon<SaveManager>.Instance.CurSave1Data.Data;
        InitStaticVariable();
        Instance = this;
        // Global 2D physics setting: raycasts and overlaps ignore colliders that they start
        // inside.
        Physics2D.queriesStartInColliders = false;
        InitPlayerFsm();
        RegisterEvent();
        Init();
        BattlePanel.Instance.PropItem.Show(Data.CurEquipProps);
        BattlePanel.Instance.SpellChange.Init();
        // Assigns the inspector list itself. Level and experience set earlier in
        // InitStaticVariable were measured against the default table.
        NeedExp = NeedExp1;
        // OnDestroy removes this subscription.
        InputMgr.SelectD += Skip;
        SetCap();
    }
    
    /// <summary>
    /// Tweens the root to a uniform RoleScaleRate over 0.5 s and sets every Trans entry to that
    /// scale at once. m_DuringScaleAnim stops Update from restarting the tween midway. After the
    /// tween, the scale differs from the recorded m_OldScale once more, so a second call records
    /// the new scale and the two then match.
    /// </summary>
    private void DoScaleAnim()
    {
        m_OldScale = transform.localScale;
        m_DuringScaleAnim = true;
        transform.DOScale(RoleScaleRate, 0.5f).onComplete = () => { m_DuringScaleAnim = false; };
        Trans.ForEach(a => { a.localScale = Vector3.one * RoleScaleRate; });
    }

    #endregion
    #region 个人变量方法

    /// <summary>
    /// Static shortcuts to the live player's components. InitStaticVariable refills them each time
    /// a player starts.
    /// </summary>
    public static Transform Transform;
    public static Rigidbody2D Rigidbody2D;
    public static PlayerSpine Spine;
    public static Animator Animator;
    public static Animation Animation;
    public static Transform Heart;
    public static Transform Hand;
    public static Transform CheckPoint;
    public static Vector2 CheckBoxSize;
    public static LayerMask LayerMask;

    /// <summary>
    /// 射击方向 -1为向左反之向右
    /// </summary>
    static int m_ShootDir;

    /// <summary>
    /// Instance property over a static field. Every assignment recalculates the facing.
    /// </summary>
    public int ShootDir
    {
        get
        {
            return m_ShootDir;
        }
        set
        {
            m_ShootDir = value;
            SetPlayerDir();
        }
    }

    /// <summary>
    /// Starts at 1, facing right. The MoveDir setter recalculates the facing only while CanTurnDir
    /// is 1 or more.
    /// </summary>
    static int m_MoveDir = 1;

    /// <summary>
    /// 移动方向 -1为向左反之向右
    /// </summary>
    public int MoveDir
    {
        get { return m_MoveDir; }
        set
        {
            m_MoveDir = value;
            //回头
            if (CanTurnDir >= 1)
                SetPlayerDir();
        }
    }

    /// <summary>
    /// A value of 0 means no sprint direction. SetPlayerDir uses it only when it is non-zero, and
    /// Free and ResetStateData clear it.
    /// </summary>
    static int m_SprintDir;

    /// <summary>
    /// 冲刺方向 -1为向左反之向右
    /// </summary>
    public static int SprintDir
    {
        get { return m_SprintDir; }
        set
        {
            m_SprintDir = value;
            SetPlayerDir();
        }
    }


    /// <summary>
    /// 受伤雪花
    /// </summary>
    [FieldName("受伤雪花")]
    public GameObject HitSnowflake;

    /// <summary>
    /// 主角死时特效
    /// </summary>
    public GameObject PlayerDieEffect;
    /// <summary>
    /// 主角复活时特效
    /// </summary>
    public GameObject PlayerResurgenceEffect;
    
  
    /// <summary>
    /// 落地烟尘特效
    /// </summary>
    [FieldName("落地烟尘特效")]
    public GameObject FallEffect;

    /// <summary>
    /// Update enables this particle emission only on frames where the player is grounded.
    /// </summary>
    [FieldName("移动气流")]
    public ParticleSystem MoveAirflow;

    /// <summary>
    /// 与地面碰撞检测点
    /// </summary>
    [FieldName("与地面碰撞检测点")]
    public Transform m_CheckPoint;
    /// <summary>
    /// 检测范围
    /// </summary>
    [FieldName("检测范围")]
    public Vector2 m_CheckBoxSize;
    /// <summary>
    /// 检测层级
    /// </summary>
    [FieldName("检测层级")]
    public LayerMask m_LayerMask;

    /// <summary>
    /// Returns the aim angle in degrees. While shooting it uses the shoot component's angle. On
    /// keyboard it uses the mouse direction from ShootPoint, counterclockwise from the right in 0
    /// to 360. Otherwise it uses 180 or 0 based on the player's yaw.
    /// </summary>
    public float GetAngle(int index=0)
    {
        if (InputMgr.PlayerIsShoot1)
        {
            return GetComponent<PlayerShoot>().m_ShootAngle;
        }
        else if (InputMgr.IsKeyboard)
        {
           // The mouse depth is the player's z minus the camera's z, so the world point lands on
           // the player's plane. Adding 360 and taking modulo 360 turns -90, a point straight
           // below, into 270.
           Vector3 mousedd =Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Transform.position.z - Camera.main.transform.position.z));
            return (Vector2.SignedAngle(Vector2.right, mousedd - ShootPoint.transform.position) + 360) % 360;
        }
        else
        {
            // Yaw 0 is LeftAngle, so facing left aims at 180 and any other yaw aims at 0.
            return transform.eulerAngles.y == 0 ? 180 : 0;
        } 
    }

    /// <summary>
    /// 辅助物管理器
    /// </summary>
    [FieldName("辅助物管理器")]
    public AuxItemMgr AuxItemMgr;

    [HideInInspector]
    public bool Flying;


    /// <summary>
    /// Static gate for the pause input and Skip. Every assignment is printed.
    /// </summary>
    public static bool CanOpenPause
    {
        get => m_CanOpenPause;
        set
        {
            print(value);
            m_CanOpenPause = value;
        }
    }

    #region 物体运动状态
    /// <summary>
    /// 脚下是否为地面
    /// </summary>
    public static bool IsGround => Physics2D.OverlapBox(CheckPoint.position, CheckBoxSize, 0, LayerMask);

    /// <summary>
    /// Fall plays the landing animation, sound and dust only while this is true, and then clears
    /// it, so they happen once per landing.
    /// </summary>
    public static bool IsAir;

    public static bool CanFukaShoot;
    public static bool CanLevelShoot;

    /// <summary>
    /// 能否射击
    /// </summary>
    public static bool CanShoot;

    public static bool IsPerformancing;

    /// <summary>
    /// 死亡
    /// </summary>
    bool m_Die;
    /// <summary>
    /// Hit sets this on death and GZZY clears it. While it is set, a second death cannot start and
    /// the pause panel does not open.
    /// </summary>
    public bool Die;


    /// <summary>
    /// 是否正在冲刺
    /// </summary>
    public static float Sprinting;
    #endregion

    #endregion

    #region 属性

    int m_OneHP;
    /// <summary>
    /// When the total is above 0, every damaging hit raises PlayerDying and goes down the death
    /// path.
    /// </summary>
    public int OneHP
    {
        get { return m_OneHP + this.BuffContainer.OneHP; }
        set { m_OneHP = value; }
    }

    /// <summary>
    /// After a block, Hit sets this base to -99, so the total stays at or below 0 unless buffs add
    /// at least 100.
    /// </summary>
    int m_Fumo;
    /// <summary>
    /// 敌人击中几率归一
    /// </summary>
    public int Fumo
    {
        get { return m_Fumo+BuffContainer.Fumo; }
        set { m_Fumo = value; }
    }
    private float m_SprintCostRate = 1;

    public float SprintCostRate
    {
        get { return m_SprintCostRate + this.BuffContainer.SprintCostRate; }
        set { m_SprintCostRate = value; }
    }
    /// <summary>
    /// 符卡间变换时间
    /// </summary>
    [HideInInspector]
    public float SpellCardChangeCd;

    /// <summary>
    /// Static counter that every damaging hit resets to 0.
    /// </summary>
    public static int AllStageNoHit;

    public static int AllStageNoKill;
    /// <summary>
    /// 兜帽图标
    /// </summary>
    public GameObject InvincibleEffect;

    /// <summary>
    /// 装备数据
    /// </summary>
    public static PlayerData Data;

    /// <summary>
    /// 当前状态类型
    /// </summary>
    public static PlayerStateBase CurrentState;

    /// <summary>
    /// True while either invincibility timer is running or m_In is set. Update rewrites m_In from
    /// the timers every frame, so a manual true lasts only until the next Update.
    /// </summary>
    public bool Invincible
    {
        get { return InvincibleTime > 0 || SpecialInvincibleTime > 0||m_In; }
        set { m_In = value; }
    }

    private bool m_In;

    private float m_JiaoXie = 0;

    public float JiaoXie
    {
        get { return m_JiaoXie + this.BuffContainer.JiaoXie; }
        set { m_JiaoXie = value; }
    }

    /// <summary>
    /// InitHP is added to Data.InitialHP in InitStaticVariable and in Init's delayed setup.
    /// </summary>
    private float m_InitHP;

    /// <summary>
    /// 额外初始血量
    /// </summary>
    public float InitHP
    {
        get { return m_InitHP + this.BuffContainer.InitHP; }
        set { m_InitHP = value; }
    }

    private int m_InitLevel;

    /// <summary>
    /// 额外初始气流
    /// </summary>
    public int InitLevel
    {
        get { return m_InitLevel + this.BuffContainer.InitLevel; }
        set { m_InitLevel = value; }
    }

    /// <summary>
    /// When the total is above 0 and no cooldown is running, a damaging hit starts NewFumoCD.
    /// Update calls CreateNewFumo when the cooldown runs out.
    /// </summary>
    private int m_NewFumo;

    /// <summary>
    /// 符卡无敌i时间需要几个符卡
    /// </summary>
    public int NewFumo
    {
        get { return m_NewFumo + this.BuffContainer.NewFumo; }
        set { m_NewFumo = value; }
    }

    /// <summary>
    /// 制裁后替身冷却时间
    /// </summary>
    [SerializeField]
    private float m_NewFumoCD;

    /// <summary>
    /// Live countdown. m_NewFumoCD is the serialized duration copied into it each time the cooldown
    /// starts.
    /// </summary>
    [HideInInspector]
    public float NewFumoCD;

    private float m_InitHPFragment;

    public float InitHPFragment
    {
        get { return m_InitHPFragment + this.BuffContainer.InitHPFragment; }
        set { m_InitHPFragment = value; }
    }

    /// <summary>
    /// Writes through to the save's PlayerData. Energy clamps to this total.
    /// </summary>
    public float MaxEnergy
    {
        get { return Data.MaxEnergy + this.BuffContainer.MaxEnergy; }
        set { Data.MaxEnergy = value; }
    }



    public int m_FreeSpellCardTimes;

    public int FreeSpellCardTimes
    {
        get { return m_FreeSpellCardTimes + this.BuffContainer.FreeSpellCardTimes; }
        set { m_FreeSpellCardTimes = value; }
    }

    /// <summary>
    /// Free clears this flag.
    /// </summary>
    public static bool InTheInteraction = false;

    /// <summary>
    /// Assigned in Start after setup and cleared in OnDestroy. SetPlayerDir, CreateNewFumo and the
    /// CurHP threshold events read it.
    /// </summary>
    public static Player Instance;


    /// <summary>
    /// Counted down in Update by TimeManager.DeltaTime.
    /// </summary>
    [HideInInspector]
    public float Jumping;

    #endregion

    #region 需跟随主角大小缩放的元素
    Vector3 m_OldScale;
    /// <summary>
    /// Counted down in Update by Time.deltaTime, so it does not drop while time is paused.
    /// </summary>
    [HideInInspector] public float CantJump;
    public string AnimName;
    /// <summary>
    /// 死亡检测时间
    /// </summary>
    float m_CheckTime;

    private bool m_DuringScaleAnim;
    /// <summary>
    /// Each entry is set to RoleScaleRate whenever DoScaleAnim runs.
    /// </summary>
    [Header("需要跟着主角一起缩放的元素")]
    public List<Transform> Trans;
    #endregion


    #region 快捷调用组件


    /// <summary>
    /// Each of these accessors calls GetComponent again on every access, because nothing is cached.
    /// </summary>
    [HideInInspector]
    public PlayerStatic PlayerStatic => GetComponent<PlayerStatic>();
    [HideInInspector]
    public PlayerFly PlayerFly => GetComponent<PlayerFly>();
    [HideInInspector]
    public PlayerSprint PlayerSprint => GetComponent<PlayerSprint>();
    [HideInInspector]
    public PlayerShoot PlayerShoot => GetComponent<PlayerShoot>();
    [HideInInspector]
    public PlayerNormal PlayerNormal => GetComponent<PlayerNormal>();
    [HideInInspector]
    public PlayerJump PlayerJump => GetComponent<PlayerJump>();
    [HideInInspector]
    public PlayerFlow PlayerFlow => GetComponent<PlayerFlow>();
    [HideInInspector]
    public PlayerMove PlayerMove => GetComponent<PlayerMove>();

    #endregion

  

    #region 交互方法

    /// <summary>
    /// Counted down in Update. The pause panel opens only once it is below 0.
    /// </summary>
    public float CanOpenPauseTime;

    [HideInInspector]
    public bool AutoShoot;

    /// <summary>
    /// Edges of the interaction box in world space: the position plus the offset, with half the
    /// range on either side. With y 0, a height of 2 and an offset of 0.5, Top is 1.5 and Bottom is
    /// -0.5.
    /// </summary>
    public float Top
    {
        get { return transform.position.y + interactRange.y / 2 + interactRangeOffset.y; }
    }

    public float Bottom
    {
        get { return transform.position.y - interactRange.y / 2 + interactRangeOffset.y; }
    }
    public float Left
    {
        get { return transform.position.x - interactRange.x / 2 + interactRangeOffset.x; }
    }
    public float Right
    {
        get { return transform.position.x + interactRange.x / 2 + interactRangeOffset.x; }
    }
    public Vector2 Center
    {
        get { return new Vector2(transform.position.x + interactRangeOffset.x, transform.position.y + interactRangeOffset.y); }
    }

    /// <summary>
    /// 物体的取值范围
    /// </summary>
    [SerializeField, FieldName("交互范围")]
    private Vector2 interactRange;
    /// <summary>
    /// 物体的取值范围偏移
    /// </summary>
    [SerializeField, FieldName("交互范围偏移")]
    private Vector2 interactRangeOffset;

    /// <summary>
    /// 绘制内容
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        // Draws the same box that Top, Bottom, Left and Right describe, with z at 0, when the
        // object is selected in the editor.
        Gizmos.color = Color.cyan;
        var pos = transform.position;
        Gizmos.DrawCube(new Vector3(pos.x + interactRangeOffset.x, pos.y + interactRangeOffset.y), interactRange);
    }
    #endregion

    /// <summary>
    /// IBuffOwner members. Owner1 is a static copy of Owner for the static event handlers.
    /// </summary>
    public MonoBehaviour Mono => this;

    public OwnerType Owner => OwnerType.Player;

    public static OwnerType Owner1 => OwnerType.Player;

    /// <summary>
    /// Y rotations that SetPlayerDir uses for facing left (0) and right (180).
    /// </summary>
    public static float LeftAngle = 0;
    public static float RightAngle = 180;

    public bool PauseOpen;
    public bool BattleStart;
    static int index;

    /// <summary>
    /// Update hides both dizzy prompts on every frame where the player is not dizzy.
    /// </summary>
    public GameObject KeyboardDizzy;
    public GameObject GamepadDizzy;
    /// <summary>
    /// Played both when a Fumo block happens in Hit and when CreateNewFumo spawns a new one.
    /// </summary>
    [EnumName("Fumo抵挡音效")]
    public EnumAudioClip FumoClip;
    [FieldName("Fumo抵挡特效")]
    public GameObject FumoEffect;
    /// <summary>
    /// Set while Hit is running, including its 20 ms wait. Update does not open the pause panel
    /// while it is true.
    /// </summary>
    bool m_Hiting;
    /// <summary>
    /// Holds the value returned by the timer task that sets the Animator back to Default after a
    /// hit.
    /// </summary>
    [HideInInspector]
    public int AnimTaskDelay;
    public Transform FumoFollowTrans;
    public GameObject FumoPrefab;


    /// <summary>
    /// Forwards to the current state unless time is paused or the player is dizzy. CurrentState
    /// must already exist, and InitPlayerFsm sets it in Start.
    /// </summary>
    void LateUpdate()
    {
        if (Time.timeScale == 0)
            return;

        if (PlayerCantOprate > 0)
        {
            return;
        }

        CurrentState.OnLateUpdate();
    }

    #region Unity回调方法

    /// <summary>
    /// Same guards as LateUpdate, then the state's physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (Time.timeScale == 0)
            return;

        if (PlayerCantOprate > 0)
        {
            return;
        }

        CurrentState.OnFixedUpdate();
    }

    #endregion

   

    /// <summary>
    /// Undoes Start's event and input subscriptions and clears Instance. It detaches the buff
    /// container only if it was ever created, then raises HideAux.
    /// </summary>
    private void OnDestroy()
    {
        UnRegisterEvent();
        Tween1.Kill();
        InputMgr.SelectD -= Skip;
        Instance = null;
        if (_buffContainer != null) _buffContainer.Dettach();
        EventMgr.ExecuteEvent(EventName.HideAux);
    }
    /// <summary>
    /// Clears the sprint direction and the shooting timer and calls FZXS(false) on the shoot state.
    /// </summary>
    public void ResetStateData()
    {
        SprintDir = 0;
        (StateDic[State.Shoot] as PlayerShoot).FZXS(false);
        IsShooting = 0;
    }
    /// <summary>
    /// Runs on SelectD input. Nothing happens while pause is locked or during an intermission, and
    /// an open dialog frame is dismissed instead. Three confirmations can appear: level 0 in task 1
    /// while the boss is alive, a pre-battle skip for levels in BattleStartLevels or in boss-make
    /// mode, and an after-battle skip when the current task's state is above 0 outside level 66.
    /// </summary>
    async void Skip(float a)
    {
        if(!CanOpenPause) return;
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission) return;
        if (DynamicPanel.Instance.ExistFrame)
        {
            DynamicPanel.Instance.No();
            return;
        }

        bool confirmShown = false;
        // confirmShown stops the pre-battle confirmation from also appearing on the same press.
        // The after-battle check further down does not look at it.
        if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 0 &&
            BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 1)
        {
            if (Boss.Instance == null || !Boss.Instance.Die)
            {
                if (!DynamicPanel.Instance.ExistTC)
                {
                    DynamicPanel.Instance.ShowComfirm(100010, () =>
                    {
                        CanOpenPause = false;
                        BaseMonoSingleTon<GameManager>.Instance.CanOparte = false;
                        StateDic[State.Static].OnEnter();
                        LoadingPanel.Instance.Type = 0;
                        BaseMonoSingleTon<GameManager>.Instance.StepIndex++;
                        BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex++;
                        // Reads the level at the index that was just advanced, so CurTaskLevels
                        // needs an entry after the current one. With ZhanHui set, the level config
                        // is looked up by the id modulo 100; for example, 205 reads entry 5.
                        int index1 = BaseMonoSingleTon<GameManager>.Instance.CurTaskLevels[BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex];
                        BattlePanel.Instance.TimeStart = false;
                        UIMgr.Instance.Mask1.color = new Color(0, 0, 0, 1);
                        UIMgr.Instance.Mask1.gameObject.SetActive(true);
                        UIMgr.Instance.Mask1.DOFade(1, 0.25f);
                        BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>(
                            "GamePrucedure",
                            false, BaseSingleTon<ConfigManager>.Instance.cfgLevel[
                                BaseMonoSingleTon<GameManager>.Instance.ZhanHui
                                    ? index1 % 100
                                    : index1]);
                    });
                    confirmShown = true;
                }
            }
        }

        if (!confirmShown && BaseSingleTon<BattleManager>.Instance.BattleBefore && !PausePanel.Instance.gameObject.activeInHierarchy &&
            !BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            // The skip is offered if it has not been used yet, or while Step is still below 1.
            if (!BaseSingleTon<BattleManager>.Instance.AreadySkip || BaseSingleTon<BattleManager>.Instance.Step < 1)
            {
                if ((BaseMonoSingleTon<GameManager>.Instance.CurTaskId != 324 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.BattleStartLevels
                        .Contains(
                            BaseSingleTon<BattleManager>.Instance._currentLevelId)) ||
                    BaseMonoSingleTon<GameManager>.Instance.BossMake)
                {
                    DynamicPanel.Instance.ShowComfirm(100020, () =>
                    {
                        CanOpenPause = false;
                        BaseMonoSingleTon<GameManager>.Instance.CanOparte = false;
                        EventMgr.ExecuteEvent(EventName.BGMClose);
                        EventMgr.ExecuteEvent("清理战场");
                        StateDic[State.Static].OnEnter();
                        // 关闭人物对话框
                        DialoguePanel.Instance.Hide();
                        int next = BaseSingleTon<BattleManager>.Instance._currentLevelId;
                        // Level 66, once level 6 is in BattleStartLevels, goes to level 6 instead.
                        // This advances the level index and queues an animation event 500 ms
                        // later.
                        if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 66 &&
                            BaseSingleTon<SaveManager>.Instance.CurSave2Data.BattleStartLevels.Contains(6))
                        {
                            BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex++;
                            TimeManager.Timer.AddTimeTask((_)=>ToolFun.ExecuteEvents("【播放动画，阿文关场景切换】", null), 500, TimeUnit.Millisecond, 1);
                            next = 6;
                        }

                        LoadingPanel.Instance.Type = 1;
                        BaseSingleTon<BattleManager>.Instance.Skip = true;
                        BaseMonoSingleTon<GameManager>.Instance.StepIndex++;
                        UIMgr.Instance.ZhuanChangMask.color = new Color(0, 0, 0, 0);
                        UIMgr.Instance.ZhuanChangMask.gameObject.SetActive(true);
                        UIMgr.Instance.ZhuanChangMask.DOFade(1, 0.45f);
                        // The 1200 ms delay is longer than the 0.45 s mask fade, so the scene
                        // changes after the screen has gone black.
                        TimeManager.Timer.AddTimeTask((a) =>
                        {
                            BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure",false, BaseSingleTon<ConfigManager>.Instance
                                .cfgLevel[
                                    BaseMonoSingleTon<GameManager>.Instance.ZhanHui ? next % 100 : next]);
                        }, 1200, TimeUnit.Millisecond, 1);
                    });
                }
            }
        }

        // After-battle skip: the current task must have a state above 0, and the game must be
        // outside an intermission and outside level 66.
        if (!BaseSingleTon<BattleManager>.Instance.IsIntermission &&
            BaseSingleTon<BattleManager>.Instance.BattleAfter && BaseSingleTon<SaveManager>.Instance.CurSave1Data
                .TaskStateDic[BaseMonoSingleTon<GameManager>.Instance.CurTaskId].State > 0 &&
            BaseSingleTon<BattleManager>.Instance._currentLevelId != 66)
        {
            DynamicPanel.Instance.ShowComfirm(100029, () =>
            {
                BaseMonoSingleTon<GameManager>.Instance.CanOparte = false;
                BaseMonoSingleTon<GameManager>.Instance.StepIndex++;
                StateDic[State.Static].OnEnter();
                CanOpenPause = false;
                ActionManager.Instance.ActionQueueExecuteFinish();
            });
        }
    }

    /// <summary>
    /// 出关戏之后调用玩家从新变为可控状态
    /// </summary>
    public async void Free(bool canOpenPause=true)
    {
        // Gives control back to the player after a cutscene. It refills energy, resets the
        // shooting and sprint state and camera following, and 50 ms later enters Normal and
        // notifies the intermission manager and the position listeners.
        BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;
        Spine.ResetState();
        CameraFollow.Instance.Performance = false;
        InTheInteraction = false;
        IsShooting = 0;
        CameraFollow.Instance.IsFollow = true;
        Energy = MaxEnergy;
        SprintDir = 0;
        // IsShooting ends at -0.1, the same as its starting value.
        IsShooting = -0.1f;
        IsPerformancing = false;
        CanOpenPause = canOpenPause;
        // Free returns to its caller at this await, so code that reads CurrentState right after
        // calling Free still sees the old state.
        await Task.Delay(50);
        StateDic[State.Normal].OnEnter();
        BaseSingleTon<IntermissionManager>.Instance.UpdateState();
        BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnPlayerPositionChanged);
    }

    /// <summary>
    /// 玩家使用道具初始化
    /// </summary>
    public void Init()
    {
        // Book props are refreshed first, so the equipped list below already holds the updated
        // IDs. Init passes null as the event arguments.
        UpdateE(null);
        // Reads the first two equipped spell cards, so the list needs at least two entries.
        Data.Q = Data.CurEquipSpellCards[0].ID;
        Data.E = Data.CurEquipSpellCards[1].ID; 
        // Existing effects are cleared before the props add theirs again. During an intermission
        // no prop buffs are added.
        BuffContainer.ClearEffectList();
        if(!BaseSingleTon<BattleManager>.Instance.IsIntermission) Data.CurEquipProps.ForEach(a =>
        {
            if (a.ID != -1)
            {
                DataMgr.PropsDic[a.ID].effect.ForEach(b => BuffContainer.TryAddBuff(b, Instance));
                // Props 116 and 117 also set the Heart collider's radius to 3 and 2.
                if (a.ID == 116)
                {
                   Heart.GetComponent<CircleCollider2D>().radius = 3;
                }
                if (a.ID == 117)
                {
                    Heart.GetComponent<CircleCollider2D>().radius = 2;
                }
            }
        });
        // The HP and level setup waits 500 ms. It takes the larger of the fresh initial value and
        // the value BattleManager carried over, then zeroes the carried values so they apply only
        // once. For example, initial HP 3 with OldHP 5 gives 5, while OldHP 0 keeps 3. A carried
        // fragment count above 0 replaces the initial fragments.
        TimeManager.Timer.AddTimeTask(a =>
        {
            if (!BaseSingleTon<BattleManager>.Instance.IsIntermission)
            {
                if (!BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.EnterLevelScene, this);
                else
                {
                    if (FirstEnterScene)
                    {
                        FirstEnterScene = false;
                        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.EnterLevelScene, this);
                    }
                }
            }

            CurHP = Data.InitialHP + InitHP;
            SnowflakeFragment = (int)InitHPFragment;
            if (BaseSingleTon<BattleManager>.Instance.OldHP > CurHP)
            {
                CurHP = BaseSingleTon<BattleManager>.Instance.OldHP;
            }

            CurLevel = Data.InitialLevel + InitLevel;
            if (BaseSingleTon<BattleManager>.Instance.OldLevel > CurLevel)
            {
                CurLevel = BaseSingleTon<BattleManager>.Instance.OldLevel;
            }

            if (BaseSingleTon<BattleManager>.Instance.OldHP_Clip > 0)
            {
                SnowflakeFragment = BaseSingleTon<BattleManager>.Instance.OldHP_Clip;
            }

            BaseSingleTon<BattleManager>.Instance.OldHP = 0;
            BaseSingleTon<BattleManager>.Instance.OldLevel = 0;
            BaseSingleTon<BattleManager>.Instance.OldHP_Clip = 0;
        }, 500, TimeUnit.Millisecond, 1);
        
        // An odd Dir total starts the 贱笑 animation on track 2.
        if (Dir % 2 == 1)
        {
            Spine.SetAnim("贱笑", true, null, 2);
        }
    }
    /// <summary>
    /// Plays the Fumo sound and spawns FumoPrefab at FumoFollowTrans.
    /// </summary>
    public void CreateNewFumo()
    {
        AudioMgr.PlaySound(FumoClip, AudioMgr.AudioType.Sound);
        var b = Instantiate(Instance.FumoPrefab);
        b.transform.position = Instance.FumoFollowTrans.position;
    }
    
    /// <summary>
    /// Cooldowns, position pings, timer countdowns, the scale check and test keys run before the
    /// pause check. Only after time is confirmed running come the pause input, invincibility
    /// countdown, landing, and then either the dizzy branch or the state's OnUpdate.
    /// </summary>
    void Update()
    {
        // Time.deltaTime is 0 while paused, so the Fumo cooldown does not advance during a pause.
        if (NewFumoCD > 0)
        {
            NewFumoCD -= Time.deltaTime;
            if (NewFumoCD <= 0)
            {
                CreateNewFumo();
            }
        }

        m_CheckTime += Time.deltaTime;
        // In an intermission and outside Static, position listeners get a ping at least every 0.5
        // s even if the player has not moved.
        if (m_CheckTime > 0.5f && CurrentState.State != State.Static && BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            m_CheckTime = 0;
            BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnPlayerPositionChanged);
        }
        CantJump -= Time.deltaTime;
        Jumping -= TimeManager.DeltaTime;
        CantOparate -= TimeManager.DeltaTime;
        CanOpenPauseTime -= TimeManager.DeltaTime;
        
        // Rewrites m_In from the two timers every frame.
        Invincible = InvincibleTime > 0 || SpecialInvincibleTime > 0;
        if (CurrentState.State != State.Static)
        {
            // DefaultDef.Vector3 means no position has been recorded yet.
            if (m_OldPos == DefaultDef.Vector3)
            {
                m_OldPos = transform.position;
            }

            // Any movement of more than 0.001 units since the last frame raises
            // OnPlayerPositionChanged.
            if (Vector3.Distance(m_OldPos,transform.position) >0.001f)
            {
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnPlayerPositionChanged);
                
            }
            m_OldPos = transform.position;
        }
        if (BattleStart&&transform.localScale != m_OldScale && !m_DuringScaleAnim) //判断更新前后是否一致，是->开始动画
        {
            DoScaleAnim();
        }
        if (BaseMonoSingleTon<GameManager>.Instance.TestMode)
        {
            if (Input.GetKeyDown(KeyCode.F9))
            {
                if (A != "B")
                {
                    A = "B";
                }
                else
                {
                    A = "A";
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                BaseMonoSingleTon<GameManager>.Instance.ZhanHui = !BaseMonoSingleTon<GameManager>.Instance.ZhanHui;
            }

            if (Input.GetKeyDown(KeyCode.P))
            {
                DamageRate = 15;
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                transform.Find("测试用核心").Find("Heart").GetComponent<CircleCollider2D>().enabled = false;
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                //截取图片
                ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, $"FDGFDG.png"));
            }
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                // If timeScale already equals InputMgr's TimeScale it returns to 1; otherwise it
                // is set to that value.
                Time.timeScale = Time.timeScale == MonoSingleton<InputMgr>.Instance.TimeScale?1: MonoSingleton<InputMgr>.Instance.TimeScale;
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                CurLevel++;
            }
        }


        SpellCardChangeCd -= Time.deltaTime;
        if (Time.timeScale == 0)
        {
            return;
        }

        // FZXS(false) is called every frame the player is not in Normal.
        if (CurrentState.State != State.Normal)
        {
            (StateDic[State.Shoot] as PlayerShoot).FZXS(false);
        }
        
        // A Startt value above 0.1 counts as the pause press. Every listed panel must be closed,
        // and the player must be neither dead nor in the middle of a hit.
        if (InputMgr.Startt > 0.1 &&CanOpenPause && Time.timeScale == 1 && CanOpenPausePanel() &&CanOpenPauseTime<0)
        {
            if (!FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy && !TuJianTongJiPanel.Instance.gameObject.activeInHierarchy &&
                !AchievementWallPanel.Instance.gameObject.activeInHierarchy &&
                !CompassPanel.Instance.gameObject.activeInHierarchy &&
                !MusicAppreciationPanel.Instance.gameObject.activeInHierarchy && !Die && !m_Hiting)
            {
                PausePanel.Instance.Show(null);
            }
        }

        Sprinting -= Time.deltaTime;
        
        // InvincibleEffect shows while SpecialInvincibleTime runs, except in the Fly state.
        InvincibleEffect.SetActive(SpecialInvincibleTime > 0 && CurrentState.State != State.Fly);
        // Both setters clamp at 0, so these countdowns stop there.
        InvincibleTime -= Time.deltaTime;
        SpecialInvincibleTime -= Time.deltaTime;
        #region 落地烟尘控制

        if (MoveAirflow != null)
        {
            var em = MoveAirflow.emission;
            // Reads the IsGround overlap box each frame, so this only works once
            // InitStaticVariable has set CheckPoint.
            em.enabled = IsGround;
        }
       
        #endregion

        Fall();

        // While dizzy, speed is forced to 0 and the dizzy animation is held. Dizzy rises by
        // AddDizzy per second and drops with each ShakeOffDizzy press. Once it is at or below 0,
        // the dizzy time is cleared and breathing resumes. The pause check is repeated here, with
        // two extra mask checks, because this branch returns before the state update.
        if (PlayerCantOprate > 0)
        {
            PlayerMove.CurrentSpeed = 0;
                if (Spine.GetCurAnimName() != "测试动画/dizzy")
                {
                    Spine.SetAnimForce("测试动画/dizzy", true);
                }

                if (Dizzy <= 0)
                {
                    PlayerCantOprate = 0;
                    Spine.SetAnimForce("普通呼吸", true);
                }
            
            PlayerCantOprate -= Time.deltaTime;
            Dizzy += Time.deltaTime * AddDizzy;
            if (InputMgr.Startt > 0.1 &&CanOpenPause && Time.timeScale == 1 && CanOpenPausePanel() &&CanOpenPauseTime<0)
            {
                if (!FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy && !TuJianTongJiPanel.Instance.gameObject.activeInHierarchy &&
                    !AchievementWallPanel.Instance.gameObject.activeInHierarchy &&
                    !CompassPanel.Instance.gameObject.activeInHierarchy &&
                    !MusicAppreciationPanel.Instance.gameObject.activeInHierarchy &&
                    !UIMgr.Instance.PanelFadeMask.gameObject.activeInHierarchy &&
                    !UIMgr.Instance.ZhuanChangMask.gameObject.activeInHierarchy && !Die && !m_Hiting)
                {
                    PausePanel.Instance.Show(null);
                }
            }
                    return;
        }
        // The dizzy prompts are hidden on every frame where the player is not dizzy.
        KeyboardDizzy.SetActive(false);
        GamepadDizzy.SetActive(false);
        CurrentState.OnUpdate();
    }

    /// <summary>
    /// 落地处理
    /// </summary>
    void Fall()
    {
        // Runs on every grounded frame. It zeroes BattleManager.Eat and raises PlayerFall. Fly
        // chances are refilled outside Fly once the fly timer is below 0, and jumps are refilled
        // once StartJumping is below 0.
        if (!IsGround) return;
        BaseSingleTon<BattleManager>.Instance.Eat = 0;
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerFall, this);
        var fly = StateDic[State.Fly] as PlayerFly;
        if (CurrentState.State != State.Fly && fly.Flying < 0)
        {
            fly.FlyChance = FlyTimes;
        }

        if (PlayerJump.StartJumping < 0)
        {
            PlayerJump.JumpTimes = JumpTimes;
        }

        // Everything below happens once per landing, guarded by IsAir.
        if (!IsAir) return;
        IsAir = false;
        // Landing while flying with down held drops back to Normal.
        if (CurrentState.State == State.Fly && InputMgr.PlayerIsDown1)
        {
            StateDic[State.Normal].OnEnter();
        }

        // A plain landing plays without horizontal input. A back-facing landing plays when
        // shooting in the opposite direction to movement, and a moving landing plays otherwise.
        // Each one sets Spine.CanChange back to true when it finishes.
        if (!InputMgr.PlayerIsHorizontal1)
        {
            Spine.SetAnimForce(Spine.普通落地, false, false, _ => { Spine.CanChange = true; });
        }
        else if (IsShooting > 0 && ShootDir != MoveDir)
        {
            Spine.SetAnimForce(Spine.背身落地, false, false, _ => { Spine.CanChange = true; });
        }
        else
        {
            Spine.SetAnimForce(Spine.移动落地, false, false, _ => { Spine.CanChange = true; });
        }

        AudioMgr.PlaySound(EnumBind.PlayerFall, AudioMgr.AudioType.Sound);
        if (FallEffect != null)
        {
            // Subtracting (0, -0.2, 0) puts the dust 0.2 units above the player's position.
            ToolFun.ShowEffect((Vector2)(transform.position - new Vector3(0, -0.2f, 0)), FallEffect, 0, 5);
        }
    }

    /// <summary>
    /// 根据射击、冲刺、移动方向设置朝向
    /// </summary>
    public static void SetPlayerDir()
    {
        // Facing is left alone in Static or while dizzy. Otherwise the shooting direction wins,
        // then the sprint direction, then the move direction, which applies only while moving or
        // holding horizontal input. A direction of -1 picks LeftAngle and any other value picks
        // RightAngle.
        if (CurrentState != null && CurrentState.State == State.Static) return;
        if (PlayerCantOprate > 0) return;
        if (IsShooting > 0)
        {
            Transform.eulerAngles = new Vector3(0, m_ShootDir == -1 ? LeftAngle : RightAngle, 0);
            return;
        }

        if (SprintDir != 0)
        {
            Transform.eulerAngles = new Vector3(0, m_SprintDir == -1 ? LeftAngle : RightAngle, 0);
            return;
        }

        if ((StateDic[State.Move] as PlayerMove).CurrentSpeed != 0 || InputMgr.PlayerIsHorizontal1)
        {
            // With an even Dir total, a move direction of -1 faces left. With an odd total, a move
            // direction of 1 faces left, which mirrors the facing.
            Transform.eulerAngles = new Vector3(0, m_MoveDir == (Instance.Dir % 2 == 0 ? -1 : 1) ? LeftAngle : RightAngle, 0);
        }
    }

    /// <summary>
    /// 受击
    /// </summary>
    public async void Hit(Collider2D collision = null)
    {
        // Returns at once if any invincibility is active or the battle manager reports
        // invincibility. m_Hiting is set while the hit is processed.
        if (Invincible) return;
        if (BaseSingleTon<BattleManager>.Instance.Invincible()) return;
        m_Hiting = true;
        // A hit ends dizziness immediately.
        if (PlayerCantOprate > 0)
        {
            Dizzy = 0;
            PlayerCantOprate = 0;
            Spine.SetAnimForce("普通呼吸", true);
        }

        // Miss is zeroed before PlayerHit so a handler can raise it to dodge. A dodge raises
        // PlayerHit1 and ends without damage.
        Miss = 0;
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerHit, this);
        if (Miss > 0)
        {
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerHit1, this);
            m_Hiting = false;
            return;
        }

        if (collision != null)
        {
            var tortabexTag = collision.GetComponent<TortabexTag>();
            if (tortabexTag != null && tortabexTag.TortabexTagEnum == TortabexTagEnum.Supply)
            {
                AudioMgr.PlaySound(EnumAudioClip.A10003, AudioMgr.AudioType.Sound);
            }
        }

        // An active Fumo blocks the hit, except when the task is 320 or 321 and BattleBefore is
        // false. A block raises PlayerHit1, sets the Fumo base to -99, adds 2 s of special
        // invincibility and plays the block sound and effect.
        if (Fumo > 0)
        {
            if ((BaseMonoSingleTon<GameManager>.Instance.CurTaskId != 320 && BaseMonoSingleTon<GameManager>.Instance.CurTaskId != 321) ||
                BaseSingleTon<BattleManager>.Instance.BattleBefore)
            {
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerHit1, this);
                m_Fumo = -99;
                SpecialInvincibleTime += 2;
                m_Hiting = false;
                AudioMgr.PlaySound(FumoClip, AudioMgr.AudioType.Sound);
                ToolFun.ShowEffect(FumoEffect, transform.position, true);
                return;
            }
        }

        // After the 20 ms wait, the hit is dropped if invincibility started in the meantime, the
        // player has left Normal, or PauseOpen is set. Hit's caller has already moved on by this
        // point.
        await Task.Delay(20);
        if (Invincible || CurrentState.State != State.Normal)
        {
            m_Hiting = false;
            return;
        }

        if (PauseOpen)
        {
            m_Hiting = false;
            return;
        }

        if (NewFumo > 0 && NewFumoCD <= 0)
        {
            NewFumoCD = m_NewFumoCD;
        }

        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerHit1, this);
        // Both assignments go through the CurLevel setter. For example, level 4 with LevelProtect
        // 1 and a decrease of 5 first sets -1, which clamps to 0 with LevelDown and
        // LevelDownToZero. The second assignment then sets 1, which takes the LevelUp branch.
        if (UnityEngine.Random.Range(0f, 1f) > SSBSSDJGL && CurLevel > LevelProtect)
        {
            CurLevel -= WoundLevelDecrease;
            CurLevel = Mathf.Clamp(CurLevel, LevelProtect, 9999);
        }

        AllStageNoHit = 0;
        StageNoHit = 0;
        Invincible = true;
        GamepadShakeMgr.SetVibration(EnumBind.PlayerHitShake);
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerHitAndMinusHP, this);
        // Mathf.Clamp with the current time as the lower bound keeps whichever is longer:
        // HitInvincible or the time already running.
        InvincibleTime = Mathf.Clamp(HitInvincible, InvincibleTime, 9999);
        if (HitSnowflake != null)
        {
            var snowflake = Instantiate(HitSnowflake);
            snowflake.transform.position = Heart.transform.position;
            Destroy(snowflake, 5);
        }

        Spine.Hit();
        // Sets the Animator back to Default after HitInvincible seconds, converted to
        // milliseconds.
        AnimTaskDelay = TimeManager.Timer.AddTimeTask((a) => { Animator.Play("Default"); }, HitInvincible * 1000, TimeUnit.Millisecond, 1);
        CameraShakeMgr.SetVibration(EnumCameraShakeData.A1);
        AudioMgr.PlaySound(EnumBind.PlayerHit, AudioMgr.AudioType.Sound);
        // PlayerDying is raised before HP drops, when this hit will take HP to 0 or below or OneHP
        // is active. For example, CurHP 1 with a decrease of 1 qualifies.
        if (CurHP <= WoundHPDecrease || OneHP > 0)
        {
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.PlayerDying, this);
        }

        CurHP -= WoundHPDecrease;
        GameManager.StatisticsMgr.HitTimes++;
        // Die stops a repeated death. If the battle manager reports invincibility, the method
        // returns here.
        if ((CurHP <= 0 || OneHP > 0) && !Die)
        {
            if (BaseSingleTon<BattleManager>.Instance.Invincible()) return;
            Die = true;
            (StateDic[State.Shoot] as PlayerShoot).ShootDataSetting.FZ.SetActive(false);
            BaseMonoSingleTon<GameManager>.Instance.CanOparte = false;
            CanOpenPause = false;
            // With Miss above 0 and BattleManager's GZZY flag set, the player revives through GZZY
            // instead of dying.
            if (Miss > 0 && BaseSingleTon<BattleManager>.Instance.GZZY)
            {
                GZZY();
            }
            else
            {
                if (collision != null)
                {
                    var tortabexTag = collision.GetComponent<TortabexTag>();
                    if (tortabexTag != null && tortabexTag.TortabexTagEnum == TortabexTagEnum.Supply)
                    {
                        print("解锁了被补给砸死成就");
                        BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.DieBySupply);
                    }
                }

                GameManager.StatisticsMgr.Deaths++;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.FirstDie);
                Camera.main.transform.GetChild(0).gameObject.SetActive(true);
                Animator.Play("主角受伤");
                BaseSingleTon<BattleManager>.Instance.DieTimes++;
                BaseSingleTon<BattleManager>.Instance.DieTimes1++;
                int levelId = BaseSingleTon<BattleManager>.Instance._currentLevelId;
                var dieDic = BaseSingleTon<SaveManager>.Instance.CurSave3Data.Dic;
                // Deaths per level are stored as decimal strings keyed by level id. A missing key
                // starts at "1"; otherwise the parsed count goes up by one, so "4" becomes "5".
                if (!dieDic.ContainsKey(levelId.ToString()))
                {
                    dieDic[levelId.ToString()] = "1";
                }
                else
                {
                    string times = dieDic[levelId.ToString()];
                    dieDic[levelId.ToString()] = (int.Parse(times) + 1).ToString();
                }

                CanOpenPause = false;
                // A death before the battle, outside tasks 320 and 321, reloads the level scene.
                // Otherwise BattleManager.ReStart runs on the GameManager and the prop and buff
                // table is cleared.
                if (BaseSingleTon<BattleManager>.Instance.BattleBefore && BaseMonoSingleTon<GameManager>.Instance.CurTaskId != 320 &&
                    BaseMonoSingleTon<GameManager>.Instance.CurTaskId != 321)
                {
                    BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                        BaseSingleTon<ConfigManager>.Instance.cfgLevel[BaseSingleTon<BattleManager>.Instance._currentLevelId]);
                    return;
                }

                BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(BaseSingleTon<BattleManager>.Instance.ReStart(true));
                Singleton<BuffMgr>.Instance.PropAndBuffDic.Clear();
            }
        }
        else
        {
            // On a hit that is not fatal, ShanBai is switched off and then on, so it goes through
            // activation again even if it was already active.
            BaseMonoSingleTon<GameManager>.Instance.ShanBai.gameObject.SetActive(false);
            BaseMonoSingleTon<GameManager>.Instance.ShanBai.gameObject.SetActive(true);
            Camera.main.transform.GetChild(0).gameObject.SetActive(true);
            Animator.Play("主角受伤");
        }

        m_Hiting = false;
    }

    /// <summary>
    /// 复活
    /// </summary>
    async void GZZY()
    {
        // Uses up BattleManager's GZZY flag so the revive happens once, and records it in the
        // save. Task.Delay counts real time, so the 1 s and 0.7 s waits pass even with timeScale
        // at 0. Control, time, energy, 2 s of special invincibility and the Normal state come back
        // at the end.
        BaseSingleTon<SaveManager>.Instance.CurSave3Data.GZZY = true;
        BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.GZZY);
        BaseSingleTon<BattleManager>.Instance.GZZY = false;
        GameManager.StatisticsMgr.TotalResurgence++;
        EventMgr.ExecuteEvent(EventName.HideAux);
        UIMgr.Instance.BattleTime.enabled = false;
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.OnDestoryEnemyBullets);
        BaseSingleTon<BattleManager>.Instance.SetDieState();
        // Setting HP to 1 also fires HpEqual1 through the setter.
        CurHP = 1;
        BaseSingleTon<BattleManager>.Instance.PlayerDieEffect(false);
        Time.timeScale = 0;
        await Task.Delay(1000);
        BaseSingleTon<BattleManager>.Instance.PlayerResurgenceEffect();
        await Task.Delay(700);
        Animator.Play("主角出现");
        EventMgr.ExecuteEvent(EventName.ShowAux);
        Die = false;
        BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;
        CanOpenPause = true;
        CanOpenPause = true;
        Time.timeScale = 1;
        (StateDic[State.Shoot] as PlayerShoot).ShootDataSetting.FZ.SetActive(true);
        Energy = MaxEnergy;
        SpecialInvincibleTime = 2;
        BattlePanel.Instance.BossFade.gameObject.SetActive(true);
        BattlePanel.Instance.PlayerFade.gameObject.SetActive(true);
        BattlePanel.Instance.Show(null);
        StateDic[State.Normal].OnEnter();
        UIMgr.Instance.BattleTime.enabled = true;
    }

    private float m_CurDizzy = 0;
    /// <summary>
    /// Per-second rise in Dizzy while dizzy. Presses through MinusDizzy have to outpace it to bring
    /// Dizzy to 0.
    /// </summary>
    [FieldName("每秒增加眩晕值，初始100，上限100")]
    public float AddDizzy;
    [FieldName("每次按下减少眩晕值")]
    public float MinusDizzy;
    [HideInInspector]
    public float Dizzy;
    /// <summary>
    /// Sets both spell-card cooldowns on PlayerNormal to 10.
    /// </summary>
    public void DontReadySkill()
    {
        PlayerNormal.FukaCdQ = 10;
        PlayerNormal.FukaCdE = 10;
    }

    /// <summary>
    /// Returns true unconditionally, so it never blocks the pause checks in Update.
    /// </summary>
    public bool CanOpenPausePanel()
    {
        return true;
    }

    /// <summary>
    /// Buff bonus plus base. The bases start at 1 and are declared at the end of the class.
    /// </summary>
    public float NormalDamageRate
    {
        get
        {
            return this.BuffContainer.NormalDamageRate + m_NormalDamageRate;
        }
        set
        {
            m_NormalDamageRate = value;
        }
    }
    public float PropDamageRate
    {
        get
        {
            return this.BuffContainer.PropDamageRate + m_PropDamageRate;
        }
        set
        {
            m_PropDamageRate = value;
        }
    }
    public float SpellCardDamageRate
    {
        get
        {
            return this.BuffContainer.SpellCardDamageRate + m_SpellCardDamageRate;
        }
        set
        {
            m_SpellCardDamageRate = value;
        }
    }


    /// <summary>
    /// 普通状态移速下降持续时间
    /// </summary>
    public float TurnDirSpeedDownTime
    {
        // The base lives in PlayerMove's settings. SpeedDownTime, SpeedDownTimeAir and SpeedUpTime
        // below follow the same pattern.
        get { return this.BuffContainer.TurnDirSpeedDownTime + this.PlayerMove.MoveDataSetting.TurnDirSpeedDownTime; }
        set { this.PlayerMove.MoveDataSetting.TurnDirSpeedDownTime = value; }
    }

    /// <summary>
    /// 移速下降持续时间
    /// </summary>
    public float SpeedDownTime
    {
        get { return this.BuffContainer.SpeedDownTime + this.PlayerMove.MoveDataSetting.SpeedDownTime; }
        set { this.PlayerMove.MoveDataSetting.SpeedDownTime = value; }
    }

    /// <summary>
    /// 移速下降持续时间(空中)
    /// </summary>
    public float SpeedDownTimeAir
    {
        get { return this.BuffContainer.SpeedDownTimeAir + this.PlayerMove.MoveDataSetting.SpeedDownTimeAir; }
        set { this.PlayerMove.MoveDataSetting.SpeedDownTimeAir = value; }
    }

    /// <summary>
    /// 冲刺减速比率(移速多少，最小还是8，但之前的是不吃加速的)
    /// </summary>
    public float FlyMinusSpeed
    {
        // The base is stored in PlayerFly's settings. The buff bonus is added only on read.
        get { return this.BuffContainer.FlyMinusSpeed + this.PlayerFly.FlyDataSetting.MinusSpeed; }
        set { this.PlayerFly.FlyDataSetting.MinusSpeed = value; }
    }

    /// <summary>
    /// 冲刺加速时间
    /// </summary>
    public float SpeedUpTime
    {
        get { return this.BuffContainer.SpeedUpTime + this.PlayerMove.MoveDataSetting.SpeedUpTime; }
        set { this.PlayerMove.MoveDataSetting.SpeedUpTime = value; }
    }
    /// <summary>
    /// Acts only when the save's OpenCap is set. It switches to ChickenAnim, reinitializes the
    /// skeleton, and outside intermissions adds prop buffs chosen by death count. Prop 130 is the
    /// default, 131 applies from CapLevel2 deaths and 132 from CapLevel3, which is checked first.
    /// For example, CapLevel2 3, CapLevel3 6 and 4 deaths pick 131 and CurCapLevel 2. Below
    /// CapLevel2, CurCapLevel is left as it is.
    /// </summary>
    public void SetCap()
    {
        if (!BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap) return;
        Spine.Anim.skeletonDataAsset = ChickenAnim;
        Spine.Anim.Initialize(true);
        if (!BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            int ld = 130;
            if (BaseSingleTon<BattleManager>.Instance.DieTimes >= BaseMonoSingleTon<GameManager>.Instance.CapLevel3)
            {
                // 可配置
                BaseSingleTon<BattleManager>.Instance.CurCapLevel = 3;
                ld = 132;
            }else
            if (BaseSingleTon<BattleManager>.Instance.DieTimes >= BaseMonoSingleTon<GameManager>.Instance.CapLevel2)
            {
                // 可配置
                BaseSingleTon<BattleManager>.Instance.CurCapLevel = 2;
                ld = 131;
            }
            DataMgr.PropsDic[ld].effect.ForEach(a =>
            {
                print($"添加鸡鸡帽Buff{a}");
                BuffContainer.TryAddBuff(a,Instance);
            });
        }
    }

    public void ReplaceSpellCardAndProp()
    {
       Data.Q = 10;
       Data.E = 11;
    }

    /// <summary>
    /// Adds every effect of one prop through TryAddBuff, the same way Init does for each equipped
    /// prop.
    /// </summary>
    void AddPropBuffs(int propId)
    {
        DataMgr.PropsDic[propId].effect.ForEach(b => BuffContainer.TryAddBuff(b, Instance));
    }

    #region 需跟着主角一起缩放的元素
    /// <summary>
    /// Last frame's position, used for movement detection in Update. DefaultDef.Vector3 means it
    /// has not been set yet.
    /// </summary>
    Vector3 m_OldPos = DefaultDef.Vector3;
    #endregion

    /// <summary>
    /// 三种伤害倍率
    /// </summary>
    private float m_NormalDamageRate = 1;
    private float m_PropDamageRate = 1;
    private float m_SpellCardDamageRate = 1;
}

using UnityEngine;

/// <summary>
/// The IBuffOwner members that Summon.cs leaves to this part.
/// </summary>
public partial class Summon
{
    #region 血量

    /// <summary>
    /// 当前血量
    /// </summary>
    public float CurHP
    {
        // The summon's health is Patrol's HP, which Hit also lowers, so buffs and HP events act on
        // the same value.
        get
        {
            return HP;
        }
        // As on the boss: writes are ignored while the battle is invincible and HP is clamped to 0
        // through 1e9. Reaching zero calls Die with the hit cooldown raised, as a lethal Hit does.
        set
        {
            if (BaseSingleTon<BattleManager>.Instance.Invincible()) return;
            HP = Mathf.Clamp(value, 0, 1000000000);
            if (HP <= 0)
            {
                m_HitCD = 9999;
                Die();
            }
        }
    }

    #endregion

    #region ICanHit相关
    public int Dir { get; set; }
    #endregion

    #region BuffOwner相关

    public int OneHP { get; set; }

    public int Fumo { get; set; }

    public float SprintCostRate { get; set; }

    public float NormalDamageRate { get; set; }

    public float PropDamageRate { get; set; }

    public float SpellCardDamageRate { get; set; }

    public float TurnDirSpeedDownTime { get; set; }

    public float SpeedDownTime { get; set; }
    public float SpeedDownTimeAir { get; set; }

    public float FlyMinusSpeed { get; set; }

    public float SpeedUpTime { get; set; }

    public float JiaoXie { get; set; }

    #endregion
    #region Player相关

    public float InitHP { get; set; }

    public int InitLevel { get; set; }

    public float ShootIntervalFK { get; set; }

    public int NewFumo { get; set; }
    public float InitHPFragment { get; set; }

    public float MaxEnergy { get; set; }

    public int FreeSpellCardTimes { get; set; }
    #endregion
}

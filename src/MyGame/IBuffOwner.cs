using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Stat block shared by every unit that can hold buffs, so a buff can read and write any stat
    /// through this one interface without knowing the concrete unit type.
    /// </summary>
    public interface IBuffOwner
    {
        /// <summary>
        /// Lets a buff check which side the unit belongs to before it applies.
        /// </summary>
        OwnerType Owner { get; }
        BuffContainer BuffContainer { get; }
        MonoBehaviour Mono { get; }
        /// <summary>
        /// Int counters such as this are whole-number fields a buff can add to, unlike the float
        /// stats beside them.
        /// </summary>
        int SnowflakeFragment { get; set; }
        float CurHP { get; set; }

        float CurExp { get; set; }

        int CurLevel { get; set; }
        float InvincibleTime { get; set; }
        float SpecialInvincibleTime { get; set; }

        int Coin { get; set; }

        /// <summary>
        /// 精力
        /// </summary>
        float Energy { get; set; }

        float MaxHP { get; set; }
        int MaxLevel { get; set; }

        /// <summary>
        /// 初始HP
        /// </summary>
        float InitHP { get; set; }

        /// <summary>
        /// 初始hp碎片
        /// </summary>
        float InitHPFragment { get; set; }

        /// <summary>
        /// 最大精力
        /// </summary>
        float MaxEnergy { get; set; }

        /// <summary>
        /// 免费符卡次数
        /// </summary>
        int FreeSpellCardTimes { get; set; }

        /// <summary>
        /// 初始等级
        /// </summary>
        int InitLevel { get; set; }

        /// <summary>
        /// 受伤HP减少
        /// </summary>
        int WoundHPDecrease { get; set; }

        /// <summary>
        /// 受伤等级减少
        /// </summary>
        int WoundLevelDecrease { get; set; }

        /// <summary>
        /// Name kept as it stands; its meaning is not given here.
        /// </summary>
        float SSBSSDJGL { get; set; }

        /// <summary>
        /// 受击无敌时间
        /// </summary>
        float HitInvincible { get; set; }

        /// <summary>
        /// 伤害倍率
        /// </summary>
        float DamageRate { get; set; }

        /// <summary>
        /// 射击间隔
        /// </summary>
        float ShootInterval { get; set; }

        /// <summary>
        /// 符卡射击间隔
        /// </summary>
        float ShootIntervalFK { get; set; }

        /// <summary>
        /// 射击间隔倍率
        /// </summary>
        float ShootIntervalRate { get; set; }

        /// <summary>
        /// 普通符卡伤害倍率
        /// </summary>
        float NormalDamageRate { get; set; }

        /// <summary>
        /// 道具符卡伤害倍率
        /// </summary>
        float PropDamageRate { get; set; }

        /// <summary>
        /// Kept next to the other damage rates; whether it stacks with them is decided by the code
        /// that reads it.
        /// </summary>
        float SpellCardDamageRate { get; set; }

        /// <summary>
        /// 冲刺
        /// </summary>
        int CanSprint { get; set; }

        /// <summary>
        /// Int fields in this block look like flags or counts stored as int so that add or multiply
        /// buff operations can change them.
        /// </summary>
        float SprintDistanceRate { get; set; }
        float ShortSprintCost { get; set; }
        float LongSprintCost { get; set; }
        int SprintEliminateBullet { get; set; }
        float ExitSprintInvincible { get; set; }

        /// <summary>
        /// Int toggles like these let a buff switch an ability on by adding to the value.
        /// </summary>
        int GhostDash { get; set; }
        int TransferDash { get; set; }
        int SprintNoCost { get; set; }

        float SprintCostRate { get; set; }

        /// <summary>
        /// 飞行
        /// </summary>
        int CanFly { get; set; }

        /// <summary>
        /// Flight costs follow sprint costs, with a rate field beside each base value.
        /// </summary>
        float FlyCost { get; set; }
        float FlyDurationCost { get; set; }
        float FlyDurationCostRate { get; set; }
        int FlyTimes { get; set; }
        int IceEliminateBullet { get; set; }
        float ExitFlyInvincible { get; set; }
        float FlySpeedRate { get; set; }
        float FlyDamage { get; set; }
        float FlyDamageCD { get; set; }
        int FlyNoCost { get; set; }

        /// <summary>
        /// 回复精力
        /// </summary>
        float EnergyRecover { get; set; }

        /// <summary>
        /// 回复精力倍率
        /// </summary>
        float EnergyRecoverRate { get; set; }

        /// <summary>
        /// 空中回复精力倍率
        /// </summary>
        float EnergyRecoverRateAir { get; set; }
        /// <summary>
        /// Int, not bool, so buffs can stack or cancel it by addition.
        /// </summary>
        int CanRecoverEnergy { get; set; }

        /// <summary>
        /// 主角子弹速度倍率
        /// </summary>
        float PlayerBulletSpeedRate { get; set; }

        /// <summary>
        /// 主角子弹大小倍率
        /// </summary>
        float PlayerBulletScaleRate { get; set; }

        /// <summary>
        /// 敌人子弹速度倍率
        /// </summary>
        float EnemyBulletSpeedRate { get; set; }

        /// <summary>
        /// 敌人子弹大小倍率
        /// </summary>
        float EnemyBulletScaleRate { get; set; }

        /// <summary>
        /// 敌人子弹角度范围
        /// </summary>
        float EnemyBulletSpeedDownRange { get; set; }

        /// <summary>
        /// 敌人子弹降速比例
        /// </summary>
        float EnemyBulletSppedDownRate { get; set; }

        /// <summary>
        /// 角色大小倍率
        /// </summary>
        float RoleScaleRate { get; set; }

        /// <summary>
        /// Multiplier on coin pickups, in the same manner as the other rates.
        /// </summary>
        float CoinGetRate { get; set; }

        /// <summary>
        /// 技能cd倍率
        /// </summary>
        float SkillCDRate { get; set; }

        /// <summary>
        /// 经验倍率
        /// </summary>
        float ExpRate { get; set; }

        /// <summary>
        /// 移动速度倍率
        /// </summary>
        float MoveSpeedRate { get; set; }

        float MoveSpeed { get; set; }

        /// <summary>
        /// Names here are kept as they stand.
        /// </summary>
        float SpellCardFail_P { get; set; }
        float FKSFBKDJGL { get; set; }
        float XiaoDanExpAward { get; set; }
        float AimStrength { get; set; }
        int CanTurnDir { get; set; }

        /// <summary>
        /// 额外擦弹半径
        /// </summary>
        float ExtraQPRadius { get; set; }

        /// <summary>
        /// 符卡无敌时间倍率
        /// </summary>
        float SpellCardInvincibleTimeRate { get; set; }
        /// <summary>
        /// Int switches and counters that buffs change through the same int path as the other
        /// ability flags.
        /// </summary>
        int LevelProtect { get; set; }
        int Kasa { get; set; }
        int GDFJ { get; set; }
        int FKSLYJYHQSL { get; set; }

        /// <summary>
        /// 跳跃高度
        /// </summary>
        float JumpPowerRate { get; set; }
        int JumpTimes { get; set; }
        float DBSLYSH { get; set; }
        /// <summary>
        /// Facing is kept as an int, not an enum, in the same way as the Dir fields in PointData.
        /// </summary>
        int Dir { get; set; }

        /// <summary>
        /// 一血
        /// </summary>
        int OneHP { get; set; }
        /// <summary>
        /// Two separate int fields; which one a buff writes is decided by that buff.
        /// </summary>
        int Fumo { get; set; }
        int NewFumo { get; set; }

        /// <summary>
        /// 方向对应的速度降低时间
        /// </summary>
        float TurnDirSpeedDownTime { get; set; }

        /// <summary>
        /// 移动对应的速度降低时间
        /// </summary>
        float SpeedDownTime { get; set; }

        /// <summary>
        /// 空中对应的速度降低时间
        /// </summary>
        float SpeedDownTimeAir { get; set; }

        /// <summary>
        /// 飞行对应的速度降低比例
        /// </summary>
        float FlyMinusSpeed { get; set; }

        /// <summary>
        /// Pairs with the speed-down times above.
        /// </summary>
        float SpeedUpTime { get; set; }

        float JiaoXie { get; set; }
    }
}

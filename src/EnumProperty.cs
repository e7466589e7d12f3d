using LitJson;
using UnityEngine;

/// <summary>
/// 属性类型
/// </summary>
public enum EnumProperty
{
    None = 0,

    /// <summary>
    /// 当前血量
    /// </summary>
    [EnumName("当前血量")]
    CurHP  = 1,
    /// <summary>
    /// 当前雪花碎片数量
    /// </summary>
    [EnumName("当前雪花碎片数量")] 
    SnowflakeFragment = 2,
    /// <summary>
    ///  代币
    /// </summary>
    [EnumName("代币")]
    Coin = 3,
    /// <summary>
    /// 当前经验
    /// </summary>
    [EnumName("经验")]
    CurExp = 4,
    /// <summary>
    /// 当前攻击等级
    /// </summary>
    [EnumName("力量等级")]
    CurLevel = 5,
    /// <summary>
    /// 无敌时长
    /// </summary>
    [EnumName("无敌时长")]
    InvincibleTime = 6,
    /// <summary>
    /// 特殊无敌时长
    /// </summary>
    [EnumName("特殊无敌时长")]
    SpecialInvincibleTime = 7,
    /// <summary>
    /// 当前体力
    /// </summary>
    [EnumName("体力")]
    Energy  = 8,

    /// <summary>
    /// 最大血量
    /// </summary>
    [EnumName("最大血量")]
    MaxHP = 100,
    /// <summary>
    /// 等级上限
    /// </summary>
    [EnumName("等级上限")]
    MaxLevel = 101,
    /// <summary>
    /// 初始血量
    /// </summary>
    [EnumName("初始雪花")]
    InitHP = 102,
    /// <summary>
    /// 初始等级
    /// </summary>
    [EnumName("初始等级")]
    InitLevel = 103,
    /// <summary>
    /// 初始雪花碎片数量
    /// </summary>
    [EnumName("初始雪花碎片")]
    InitHPFragment = 104,
    /// <summary>
    /// 最大体力上限
    /// </summary>
    [EnumName("体力上限")]
    MaxEnergy = 105,
    /// <summary>
    /// 免费符卡释放次数
    /// </summary>
    [EnumName("免费释放符卡次数")]
    FreeSpellCardTimes = 106,

    /// <summary>
    /// 受伤时扣血量
    /// </summary>
    [EnumName("受伤时扣血量")]
    WoundHPDecrease = 110,
    /// <summary>
    /// 受伤时扣等级量
    /// </summary>
    [EnumName("受伤时扣等级量")]
    WoundLevelDecrease = 111,
    /// <summary>
    /// 受伤不损失力量等级概率
    /// </summary>
    [EnumName("受伤不损失力量等级概率")]
    SSBSSDJGL = 112,
    /// <summary>
    /// 受伤后无敌时长
    /// </summary>
    [EnumName("受伤后无敌时长")]
    HitInvincible = 113,

    /// <summary>
    /// 伤害系数
    /// </summary>
    [EnumName("伤害系数")]
    DamageRate = 130,
    /// <summary>
    /// 射击间隔
    /// </summary>
    [EnumName("射击间隔(基础0.125）")]
    ShootInterval = 131,
    /// <summary>
    /// 符卡射击间隔
    /// </summary>
    [EnumName("射击间隔(基础0.125）")]
    ShootIntervalFK = 132,
    /// <summary>
    /// 射击间隔系数
    /// </summary>
    [EnumName("基础间隔/速率(起始1)= 最终间隔")]
    ShootIntervalRate = 133,
    /// <summary>
    /// 普攻伤害系数
    /// </summary>
    [EnumName("普攻伤害系数")]
    NormalDamageRate = 134,
    /// <summary>
    /// 道具伤害系数
    /// </summary>
    [EnumName("道具伤害系数")]
    PropDamageRate = 135,
    /// <summary>
    /// 符卡伤害系数
    /// </summary>
    [EnumName("符卡伤害系数")]
    SpellCardDamageRate = 136,


    /// <summary>
    /// 能否冲刺
    /// </summary>
    [EnumName("主角能否冲刺")]
    CanSprint = 150,
    /// <summary>
    /// 冲刺距离系数
    /// </summary>
    [EnumName("冲刺距离系数")]
    SprintDistanceRate = 151,
    /// <summary>
    /// 短冲消耗
    /// </summary>
    [EnumName("短冲消耗")]
    ShortSprintCost = 152,
    /// <summary>
    /// 长冲额外消耗
    /// </summary>
    [EnumName("长冲额外消耗")]
    LongSprintCost = 153,
    /// <summary>
    /// 冲刺消弹
    /// </summary>
    [EnumName("冲刺消弹")]
    SprintEliminateBullet = 154,
    /// <summary>
    /// 退出冲刺无敌时长
    /// </summary>
    [EnumName("退出冲刺无敌时长")]
    ExitSprintInvincible = 155,
    /// <summary>
    /// 是否启用幻影
    /// </summary>
    [EnumName("是否启用幻影冲刺")]
    GhostDash = 156,
    /// <summary>
    /// 是否启用传送冲刺
    /// </summary>
    [EnumName("是否启用传送冲刺")]
    TransferDash = 157,
    /// <summary>
    /// 冲刺不扣除体力的开关
    /// </summary>
    [EnumName("冲刺不扣除体力的开关")]
    SprintNoCost = 158,
    /// <summary>
    /// 冲刺体力消耗比例
    /// </summary>
    [EnumName("冲刺体力消耗比例")]
    SprintCostRate = 159,

    /// <summary>
    /// 飞行
    /// </summary>
    [EnumName("主角能否飞行")]
    CanFly = 170,

    /// <summary>
    /// 飞行瞬间消耗
    /// </summary>
    [EnumName("飞行冲刺瞬间消耗")]
    FlyCost = 171,
    /// <summary>
    /// 飞行持续消耗
    /// </summary>
    [EnumName("飞行持续消耗")]
    FlyDurationCost = 172,
    /// <summary>
    /// 飞行额外消耗比例
    /// </summary>
    [EnumName("飞行持续消耗比率")]
    FlyDurationCostRate = 173,
    /// <summary>
    /// 飞行次数
    /// </summary>
    [EnumName("飞行次数")]
    FlyTimes = 174,
    /// <summary>
    /// 飞行消除子弹
    /// </summary>
    [EnumName("冰雪飞行经过弹幕时消除接触到的子弹")]
    IceEliminateBullet = 175,
    /// <summary>
    /// 退出飞行无敌时长
    /// </summary>
    [EnumName("退出飞行无敌时长")]
    ExitFlyInvincible = 176,
    /// <summary>
    /// 飞行速度系数
    /// </summary>
    [EnumName("飞行速率")]
    FlySpeedRate = 177,
    /// <summary>
    /// 飞行伤害
    /// </summary>
    [EnumName("冰雪飞行伤害")]
    FlyDamage = 178,
    /// <summary>
    /// 冰雪飞行伤害CD
    /// </summary>
    [EnumName("冰雪飞行伤害CD")]
    FlyDamageCD = 179,
    /// <summary>
    /// 飞行不扣除体力的开关
    /// </summary>
    [EnumName("飞行不扣除体力的开关")]
    FlyNoCost = 180,
    /// <summary>
    /// 体力恢复量
    /// </summary>
    [EnumName("体力恢复速度")]
    EnergyRecover = 190,
    /// <summary>
    /// 体力恢复速率
    /// </summary>
    [EnumName("体力恢复速率")]
    EnergyRecoverRate = 191,
    /// <summary>
    /// 空中体力恢复速率
    /// </summary>
    [EnumName("空中体力恢复速度比率")]
    EnergyRecoverRateAir = 192,
    /// <summary>
    /// 能否恢复体力
    /// </summary>
    [EnumName("能否恢复能量")]
    CanRecoverEnergy = 193,

    /// <summary>
    /// 主角子弹的移动速率
    /// </summary>
    [EnumName("主角子弹的移动速率")]
    PlayerBulletSpeedRate = 210,
    /// <summary>
    /// 主角子弹缩放比率
    /// </summary>
    [EnumName("主角子弹缩放比率")]
    PlayerBulletScaleRate = 211,
    /// <summary>
    /// 敌人子弹的移动速率
    /// </summary>
    [EnumName("敌人子弹的飞行速率")]
    EnemyBulletSpeedRate = 212,
    /// <summary>
    /// 敌人子弹缩放比率
    /// </summary>
    [EnumName("敌人子弹缩放比率")]
    EnemyBulletScaleRate = 213,
    /// <summary>
    /// 靠近主角敌人子弹减速产生范围
    /// </summary>
    [EnumName("靠近主角此范围内的子弹会减速")]
    EnemyBulletSpeedDownRange = 214,
    /// <summary>
    /// 敌人子弹减速比率
    /// </summary>
    [EnumName("子弹自身速度*敌人子弹速率*(1-敌人子弹减速比率)")]
    EnemyBulletSppedDownRate = 215,

    /// <summary>
    /// 角色缩放比率
    /// </summary>
    [EnumName("角色缩放比率")]
    RoleScaleRate = 230,
    /// <summary>
    /// 代币获取速率
    /// </summary>
    [EnumName("代币获取速率")]
    CoinGetRate = 231,
    /// <summary>
    /// 能力CD速率
    /// </summary>
    [EnumName("符卡冷却速率")]
    SkillCDRate = 232,
    /// <summary>
    /// 勇气获取速率
    /// </summary>
    [EnumName("勇气获取速率")]
    ExpRate = 233,
    /// <summary>
    /// 角色移动速度比率
    /// </summary>
    [EnumName("移动速率")]
    MoveSpeedRate = 234,
    /// <summary>
    /// 角色移动速度固定值
    /// </summary>
    [EnumName("移动速度")]
    MoveSpeed = 235,
    /// <summary>
    /// 符卡释放失败概率
    /// </summary>
    [EnumName("符卡释放失败概率")]
    SpellCardFail_P = 236,
    /// <summary>
    /// 符卡等级不降低概率
    /// </summary>
    [EnumName("符卡释放不扣等级概率")]
    FKSFBKDJGL = 237,


    /// <summary>
    /// 消弹时的力量获取量
    /// </summary>
    [EnumName("消弹时的力量获取量")]
    XiaoDanExpAward = 250,
    /// <summary>
    /// 射击方向调整速度
    /// </summary>
    [EnumName("射击方向调整速度，1为指哪打哪")]
    ShootFollowStrength = 251,
    /// <summary>
    /// 能否转向
    /// </summary>
    [EnumName("人物能否转向")]
    CanTurnDir = 252,
    /// <summary>
    /// 符卡清屏效果额外增加此半径
    /// </summary>
    [EnumName("符卡清屏效果额外增加此半径")]
    ExtraQPRadius = 253,
    /// <summary>
    /// 符卡无敌时长的比率
    /// </summary>
    [EnumName("符卡无敌时长的比率")]
    SpellCardInvincibleTimeRate = 254,
    /// <summary>
    /// 此角色的攻击等级保护值
    /// </summary>
    [EnumName("等级保护值")]
    LevelProtect = 255,
    /// <summary>
    /// 开启妖怪伞
    /// </summary>
    [EnumName("开启妖怪伞")]
    Kasa = 256,
    /// <summary>
    /// 妖怪伞，符卡越多经验获得越多
    /// </summary>
    [EnumName("符卡数量越多经验获取速率越快")]
    FKSLYJYHQSL = 257,
    /// <summary>
    /// 格挡反击
    /// </summary>
    [EnumName("格挡反击")]
    GDFJ = 258,

    /// <summary>
    /// 代币越多伤害越高，对应表在Player脚本上设置
    /// </summary>
    [EnumName("代币越多伤害越高，对应表在Player脚本上设置")]
    DBSLYSH = 259,
    /// <summary>
    /// 跳跃力量
    /// </summary>
    [EnumName("跳跃力量系数")]
    JumpPowerRate = 260,
    /// <summary>
    /// 跳跃次数
    /// </summary>
    [EnumName("跳跃次数")]
    JumpTimes = 261,
    /// <summary>
    /// 操作方向
    /// </summary>
    [EnumName("操作方向 值为偶数时正常 奇数时相反")]
    Dir = 262,

    #region 一命模式相关
    /// <summary>
    /// 一命模式  
    /// </summary>
    [EnumName("一血模式  不论多少血，受伤一次即死亡")]
    OneHP = 263,

    /// <summary>
    /// 一命模式抵扣一次伤害
    /// </summary>
    [EnumName("存在的时候 可以抵扣一次伤害")]
    Fumo = 264,

    /// <summary>
    /// 一命模式抵扣一次伤害
    /// </summary>
    [EnumName("存在的时候 可以抵扣一次伤害")]
    NewFumo = 265,
    #endregion

    /// <summary>
    /// 转向减速到零速用时
    /// </summary>
    [EnumName("转向减速到零速用时")]
    TurnDirSpeedDownTime = 300,
    /// <summary>
    /// 松手后减速到零速的用时
    /// </summary>
    [EnumName("松手减速到零速用时")]
    SpeedDownTime = 301,
    /// <summary>
    /// 空中松手后减速到零速的用时
    /// </summary>
    [EnumName("空中松手减速到零速用时")]
    SpeedDownTimeAir = 302,
    /// <summary>
    /// 飞行松手后的减速度
    /// </summary>
    [EnumName("飞行松手减速度")]
    FlyMinusSpeed = 303,
    /// <summary>
    /// 按下移动键后达到满速用时
    /// </summary>
    [EnumName("加速到满速用时")]
    SpeedUpTime = 304,
    /// <summary>
    /// 使得敌人的炮台无法发射(激光除外)
    /// </summary>
    [EnumName("让敌人的发射器无法发射(激光除外)")]
    JiaoXie = 400,
}

using UnityEngine;

/// <summary>
/// 震动数据ID
/// </summary>
public enum EnumShakeData
{
    /// <summary>
    /// None is 0, the default of an unset field, meaning no shake preset. Values 9-13 are the five
    /// rocket shake levels in order, so level n maps to 8 + n.
    /// </summary>
    None = 0,

    /// <summary>
    /// 受击震动
    /// </summary>
    [EnumName("主角受击")]
    A1 = 1,

    /// <summary>
    /// 冲刺
    /// </summary>
    [EnumName("主角冲刺")]
    A2 = 2,

    /// <summary>
    /// 飞行
    /// </summary>
    [EnumName("主角飞行")]
    A3 = 3,

    /// <summary>
    /// 大激光
    /// </summary>
    [EnumName("主角大激光")]
    A4 = 4,

    /// <summary>
    /// 释放符卡
    /// </summary>
    [EnumName("主角释放技能")]
    A5 = 5,

    /// <summary>
    /// boss阶段击破
    /// </summary>
    [EnumName("Boss阶段击破")]
    A6 = 6,

    /// <summary>
    /// 击败boss小震动
    /// </summary>
    [EnumName("Boss击败小震动")]
    A7 = 7,

    /// <summary>
    /// 击败boss大震动
    /// </summary>
    [EnumName("Boss击败大震动")]
    A8 = 8,

    /// <summary>
    /// 小火箭1级震动
    /// </summary>
    [EnumName("小火箭1级")]
    A9 = 9,

    /// <summary>
    /// 小火箭2级震动
    /// </summary>
    [EnumName("小火箭2级")]
    A10 = 10,

    /// <summary>
    /// 小火箭3级震动
    /// </summary>
    [EnumName("小火箭3级")]
    A11 = 11,

    /// <summary>
    /// 小火箭4级震动
    /// </summary>
    [EnumName("小火箭4级")]
    A12 = 12,

    /// <summary>
    /// 小火箭5级震动
    /// </summary>
    [EnumName("小火箭5级")]
    A13 = 13,
}

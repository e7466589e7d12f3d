/*
 * Attack kinds numbered by declaration order, starting from None=0, each labelled through
 * EnumName.
 */
using UnityEngine;

public enum EnumAttackType
{
    None=0,

    [EnumName("基础默认，啥都没有时的状态")]
    Default,

    [EnumName("追踪雪花弹，冻青蛙效果")]
    A1,

    [EnumName("弱追踪大冰锥")]
    A2,

    [EnumName("蓄力冰气刃，剑法秘籍道具效果")]
    A3,

    [EnumName("冰激光，八卦炉效果")]
    A4,

    [EnumName("霰弹小冰锥弹，店长的眼镜效果")]
    A5,

    [EnumName("空爆弹")]
    A6,

    [EnumName("追踪雪花弹x3，勇者徽章效果")]
    A7,

    [EnumName("冰锥海1，符卡冰柱海潮")]
    A8,

    [EnumName("冰锥海2，符卡冰柱海潮")]
    A9,

    [EnumName("冰锥海3，符卡冰柱海潮")]
    A10,

    [EnumName("雪花海I，符卡超追踪雪花")]
    A11,

    [EnumName("雪花海II，符卡超追踪雪花")]
    A13,

    [EnumName("雪花海III，符卡超追踪雪花")]
    A14,

    /// <summary>
    /// A12 is declared after A14, so its value is 15, not 12, and inserting any member above it
    /// shifts every later value.
    /// </summary>
    [EnumName("迟缓激光，符卡急冻冲击光线")]
    A12,

    [EnumName("冰榴弹")]
    A16,


    [EnumName("巫女的御币")]
    A17,
}

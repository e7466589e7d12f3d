/*
 * Identifiers for bullet behaviour properties, and serializable wrappers that each hold one.
 * BulletPropertyId lists thirteen base behaviours, their conditional variants and a separate throw
 * type; BulletPropertyId_2 lists default-condition variants for seven of them.
 */
using System;

public enum BulletPropertyId
{
    [EnumName("子母弹")]
    Sub,
    [EnumName("加速弹")]
    Accelerating,
    [EnumName("追踪弹")]
    Tracking,
    [EnumName("反弹弹")]
    Reflection,
    [EnumName("可插弹")]
    Inserting,
    [EnumName("重力弹")]
    Gravity,
    [EnumName("中途重力弹")]
    GravityMidway,
    [EnumName("自毁弹")]
    Destory,
    [EnumName("欧皇弹")]
    Luck,
    [EnumName("缩放弹")]
    Scale,
    [EnumName("伤害渐变弹")]
    DamageLerp,
    [EnumName("自转弹(外观)")]
    SelfRotationShow,
    [EnumName("自转弹(本体)")]
    SelfRotationLogic, 
    /// <summary>
    /// Implicit numbering runs on, so each conditional variant is its base plus 13, e.g. Sub_1 is
    /// 13 and SelfRotationLogic_1 is 25; adding a member above shifts them.
    /// </summary>
    [EnumName("子母弹(条件)")]
    Sub_1,
    [EnumName("加速弹(条件)")]
    Accelerating_1,
    [EnumName("追踪弹(条件)")]
    Tracking_1,
    [EnumName("反弹弹(条件)")]
    Reflection_1,
    [EnumName("可插弹(条件)")]
    Inserting_1,
    [EnumName("重力弹(条件)")]
    Gravity_1,
    [EnumName("中途重力弹(条件)")]
    GravityMidway_1,
    [EnumName("自毁弹(条件)")]
    Destory_1,
    [EnumName("欧皇弹(条件)")]
    Luck_1,
    [EnumName("缩放弹(条件)")]
    Scale_1,
    [EnumName("伤害渐变弹(条件)")]
    DamageLerp_1,
    [EnumName("外观自转弹(条件)")]
    SelfRotationShow_1,
    [EnumName("本体自转弹(条件)")]
    SelfRotationLogic_1,
    /// <summary>
    /// Fixed at 100, so it keeps its value when members are added before it.
    /// </summary>
    [EnumName("链球弹")]
    WeightThrow = 100,
}
/// <summary>
/// Scale_2 is 6 while Scale is 9, so values here do not line up with BulletPropertyId by name.
/// </summary>
public enum BulletPropertyId_2
{
    [EnumName("子母弹_默认条件")]
    Sub_2,
    [EnumName("加速弹_默认条件")]
    Accelerating_2,
    [EnumName("追踪弹_默认条件")]
    Tracking_2,
    [EnumName("反弹弹_默认条件")]
    Reflection_2,
    [EnumName("可插弹_默认条件")]
    Inserting_2,
    [EnumName("重力弹_默认条件")]
    Gravity_2,
    [EnumName("缩放弹_默认条件")]
    Scale_2
}
[Serializable]
public struct BulletPropertyType
{
    [EnumName("特性ID")]
    public BulletPropertyId bulletPropertyId;
}
[Serializable]
public struct BulletPropertyType_2
{
    [EnumName("特性ID")]
    public BulletPropertyId_2 bulletPropertyId;
}

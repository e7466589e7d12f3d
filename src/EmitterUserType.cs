/// <summary>
/// 发射器发射者类型
/// </summary>
public enum EmitterUserType
{
    /// <summary>
    /// Boss is 0, so an unassigned field of this type reads as Boss.
    /// </summary>
    [EnumName("Boss")]
    Boss,

    [EnumName("Boss召唤物")]
    Summon,

    /// <summary>
    /// 用于主角
    /// </summary>
    [EnumName("主角")]
    Player,

    /// <summary>
    /// The enemy that the stop events mean is the boss, so this names the same value.
    /// </summary>
    Enemy = Boss,
}

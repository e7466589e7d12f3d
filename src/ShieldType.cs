/// <summary>
/// 护盾类型
/// </summary>
public enum ShieldType
{
    /// <summary>
    /// Members use implicit values 0 and 1 by position, so adding a kind must not reorder them.
    /// </summary>
    [EnumName("符卡给予的护盾")]
    SpellCardShield,    //符卡给予的护盾
    [EnumName("道具给予的护盾")]
    PropShield,     //道具给予的护盾
    /// <summary>
    /// No kind given in the buff's parameters.
    /// </summary>
    Empty,
}

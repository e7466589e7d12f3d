/// <summary>
/// Damage sources: normal attack 0, prop 1, spell card 2, labelled by EnumName.
/// </summary>
public enum DamageType
{
    [EnumName("普攻")]
    Normal,
    [EnumName("道具")]
    Prop,
    [EnumName("符卡")]
    SpellCard
}

/// <summary>
/// 属性变化
/// </summary>
public sealed class BuffEffectProperty : BaseBuffEffect
{
    /// <summary>
    /// The property that OnCalc writes; its hash code serves as the key into BuffData.
    /// </summary>
    private EnumProperty m_PropertyEnum;
    private string m_Value;
    public BuffEffectProperty(EnumProperty propertyEnum, string value)
    {
        m_PropertyEnum = propertyEnum;
        m_Value = value;
    }

    public override void OnCalc(ref IBuffOwner owner, ref BuffData buffData)
    {
        // The value is passed on as the unparsed string given to the constructor, keyed by the
        // enum's hash code.
        buffData.AddValue(m_PropertyEnum.GetHashCode(), m_Value);
    }
}

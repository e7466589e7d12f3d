/*
 * Applies one property change to the buff owner at the moment the buff is added, with no delay and
 * no trigger. The property and its value come in through the constructor, and OnAdd adds the
 * parsed value to the matching owner field.
 */
using System;
public class BuffEffectPropertyConsumable : BaseBuffEffect
{
    EnumProperty m_PropertyEnum;
    string m_Value;

    /// <summary>
    /// The value is kept as raw text and parsed only in OnAdd, so a bad string fails when the buff
    /// is added, not here.
    /// </summary>
    public BuffEffectPropertyConsumable(EnumProperty propertyEnum, string value)
    {
        m_PropertyEnum = propertyEnum;
        m_Value = value;
    }

    public override void OnAdd()
    {
        base.OnAdd();
        // Integer properties parse with Convert.ToInt32, which throws on a fractional string such
        // as "1.5"; float properties go through TortabexToFloat. Unlisted properties are ignored.
        switch (m_PropertyEnum)
        {
            // Values are added, not assigned, so a negative string such as "-5" lowers the field.
            case EnumProperty.SnowflakeFragment:
                BaseBuff.Owner.SnowflakeFragment += Convert.ToInt32(m_Value);
                break;
            case EnumProperty.CurHP:
                BaseBuff.Owner.CurHP += ToolFun.TortabexToFloat(m_Value);
                break;
            case EnumProperty.CurExp:
                BaseBuff.Owner.CurExp += ToolFun.TortabexToFloat(m_Value);
                break;
            case EnumProperty.CurLevel:
                BaseBuff.Owner.CurLevel += Convert.ToInt32(m_Value);
                break;
            case EnumProperty.InvincibleTime:
                BaseBuff.Owner.InvincibleTime += ToolFun.TortabexToFloat(m_Value);
                break;
            case EnumProperty.SpecialInvincibleTime:
                BaseBuff.Owner.SpecialInvincibleTime += ToolFun.TortabexToFloat(m_Value);
                break;
            case EnumProperty.Coin:
                BaseBuff.Owner.Coin += Convert.ToInt32(m_Value);
                break;
            case EnumProperty.Energy:
                BaseBuff.Owner.Energy += ToolFun.TortabexToFloat(m_Value);
                break;
        }
    }

}

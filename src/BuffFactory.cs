
/// <summary>
/// Builds a buff from its configuration row, with overloads that accept an enum id or an int id
/// looked up in the buff config table. The row's duration picks the class: 0 gives a permanent
/// buff, -1 a consumable one, anything else a timed common buff.
/// </summary>
public class BuffFactory
{
    public static BaseBuff Create(EnumBuff buffId, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1)
    {
        return Create((int) buffId, owner, prop, parentBuffUniqueId);
    }


    public static BaseBuff Create(int buffId, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1)
    {
        return Create(BaseSingleTon<ConfigManager>.Instance.cfgBuff[buffId], owner, prop, parentBuffUniqueId);
    }

    public static BaseBuff Create(RowCfgBuff rowCfgBuff, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1)
    {
        float mDruation = rowCfgBuff.duration;
        // Equals compares exactly, so a duration such as 0.0001 becomes a common buff.
        if (mDruation.Equals(0 ))
        {
            return  new PermanentBuff(rowCfgBuff, owner, prop, parentBuffUniqueId);
        }
        //消耗buff
        if (mDruation.Equals( -1))
        {
            return new ConsumableBuff(rowCfgBuff, owner, prop, parentBuffUniqueId);
        }
        //持续buff
        return new CommonBuff(rowCfgBuff, owner, prop, parentBuffUniqueId);
        
    }
}

/// <summary>
/// Maps a buff effect type to a new effect object, passing each class only the arguments it reads.
/// Property effects take the property and value, the trigger effect takes its effect string,
/// cooldown, event string and conditions, the dynamic effect takes the config row, and the Buff
/// type takes the total event string. Every other listed type is built from the split argument
/// array alone.
/// </summary>
public class BuffEffectFactory
{
    /// <summary>
    /// Every parameter but the type is optional, so callers fill only what their type reads; a
    /// Trigger effect, for example, ignores value and effectArgs. PropertyConsumable and Property
    /// are built from the same pair and differ only in the class created.
    /// </summary>
    public static BaseBuffEffect Create(EnumBuffEffectType type, EnumProperty propertyEnum = EnumProperty.None, string value = null, string[] effectArgs = null, string triggerBuffEffect = null, string triggerEventStr = null, float cd = 0, string conditions = null, RowCfgBuff rowCfg = null, string totalEventStr = null)
    {
        switch (type)
        {
            case EnumBuffEffectType.PropertyConsumable:
                return new BuffEffectPropertyConsumable(propertyEnum, value);
            case EnumBuffEffectType.Property:
                return new BuffEffectProperty(propertyEnum, value);
            case EnumBuffEffectType.Trigger:
                return new BuffEffectTrigger(triggerBuffEffect, cd, triggerEventStr, conditions);
            case EnumBuffEffectType.DynamicBuff:
                return new BuffEffectDynamicBuff(rowCfg);
            case EnumBuffEffectType.ClearEnemyBullet:
                return new BEQingPing(effectArgs);
            case EnumBuffEffectType.CreateAuxItem:
                return new BECreateAux(effectArgs);
            case EnumBuffEffectType.ChangeAttackMode:
                return new BEChangeAttackType(effectArgs);
            case EnumBuffEffectType.SpellCardAttackMode:
                return new BEFukaEmitter(effectArgs);
            case EnumBuffEffectType.Shield:
                return new BEIceShield(effectArgs);
            case EnumBuffEffectType.CreatePrefabToWorldPos:
                return new BECreatePrefabToWorldPos(effectArgs);
            case EnumBuffEffectType.CreatePrefabToViewPos:
                return new BECreatePrefabToViewPos(effectArgs);
            case EnumBuffEffectType.CreatePrefabToBuffTargetPos:
                return new BECreatePrefabToBuffTargetPos(effectArgs);
            case EnumBuffEffectType.CreatePrefabToAimDir:
                return new BECreatePrefabToAimDir(effectArgs);
            case EnumBuffEffectType.Suck:
                return new BESuckAttack(effectArgs);
            case EnumBuffEffectType.IceLaser:
                return new BEIceLase(effectArgs);
            case EnumBuffEffectType.Buff:
                return new BuffEffectPropertyBuff(totalEventStr);
            default:
                // A type without a case yields null, which callers receive as is.
                return null;
        }
    }
}

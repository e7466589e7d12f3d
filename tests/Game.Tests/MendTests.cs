/*
 * Builds buff effects through the factory, runs each one's OnCalc against a single BuffData, then
 * reads the per-property stack sums to show that AgentProperty values add up while BaseProperty
 * contributes none.
 */
using MyGame;
using Xunit;

public class MendTests
{
    [Fact]
    public void AgentPropertyStacksIntoTheStatSumWhileBasePropertyAddsNothing()
    {
        // BaseBuff picks AgentProperty for property ids of 100 or more and BaseProperty below.
        var data = new BuffData();
        // The owner stays null; only what OnCalc writes into data is asserted.
        IBuffOwner owner = null;
        BuffEffectFactory.Create(EnumBuffEffectType.AgentProperty, EnumProperty.MaxHP, "20").OnCalc(ref owner, ref data);
        BuffEffectFactory.Create(EnumBuffEffectType.AgentProperty, EnumProperty.MaxHP, "2.5").OnCalc(ref owner, ref data);
        BuffEffectFactory.Create(EnumBuffEffectType.BaseProperty, EnumProperty.CurHP, "5").OnCalc(ref owner, ref data);

        // The two MaxHP values stack by addition: 20 + 2.5 = 22.5.
        Assert.Equal(22.5f, data.GetValueListStr((int)EnumProperty.MaxHP).GetFloatStackValue());
        Assert.Equal(0f, data.GetValueListStr((int)EnumProperty.CurHP).GetFloatStackValue());
    }
}

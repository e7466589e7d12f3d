/// <summary>
/// Maps a bullet property id to a new component object. Create covers BulletPropertyId, including
/// its _1 ids, and Create_2 covers the separate BulletPropertyId_2 enum. Every call builds a fresh
/// instance, so components never share state through this factory. Any id without a matching case
/// returns null. Both methods are static, so callers do not need the singleton instance.
/// </summary>
public class BulletPropertyCompFactory : BaseSingleTon<BulletPropertyCompFactory>
{
    /// <summary>
    /// Each case pairs one id with its component class. A new id needs its own case here, or Create
    /// returns null for it.
    /// </summary>
    public static BaseBulletPropertyComp Create(BulletPropertyId bulletPropertyId)
    {
        switch (bulletPropertyId)
        {
            case BulletPropertyId.Sub:
                return new BulletPropertySubComp();
            case BulletPropertyId.Accelerating:
                return new BulletPropertyAcceleratingComp();
            case BulletPropertyId.Tracking:
                return new BulletPropertyTrackingComp();
            case BulletPropertyId.Reflection:
                return new BulletPropertyReflectionComp();
            case BulletPropertyId.Inserting:
                return new BulletPropertyInsertingComp();
            case BulletPropertyId.Gravity:
                return new BulletPropertyGravityComp();
            case BulletPropertyId.GravityMidway:
                return new BulletPropertyGravityMidwayComp();
            case BulletPropertyId.Destory:
                return new BulletPropertyDestoryComp();
            case BulletPropertyId.Luck:
                return new BulletPropertyLuckComp();
            case BulletPropertyId.Scale:
                return new BulletPropertyScaleComp();
            case BulletPropertyId.DamageLerp:
                return new BulletPropertyDamageLerpComp();
            case BulletPropertyId.SelfRotationShow:
                return new BulletPropertySelfRotationShowComp();
            case BulletPropertyId.SelfRotationLogic:
                return new BulletPropertySelfRotationLogicComp();
            case BulletPropertyId.WeightThrow:
                return new BulletPropertyWeightThrowComp();

            // The _1 ids map to their own _1 component classes, which are separate from the plain
            // classes above.
            case BulletPropertyId.Sub_1:
                return new BulletPropertySubComp_1();
            case BulletPropertyId.Accelerating_1:
                return new BulletPropertyAcceleratingComp_1();
            case BulletPropertyId.Tracking_1:
                return new BulletPropertyTrackingComp_1();
            case BulletPropertyId.Reflection_1:
                return new BulletPropertyReflectionComp_1();
            case BulletPropertyId.Inserting_1:
                return new BulletPropertyInsertingComp_1();
            case BulletPropertyId.Gravity_1:
                return new BulletPropertyGravityComp_1();
            case BulletPropertyId.GravityMidway_1:
                return new BulletPropertyGravityMidwayComp_1();
            case BulletPropertyId.Destory_1:
                return new BulletPropertyDestoryComp_1();
            case BulletPropertyId.Luck_1:
                return new BulletPropertyLuckComp_1();
            case BulletPropertyId.Scale_1:
                return new BulletPropertyScaleComp_1();
            case BulletPropertyId.DamageLerp_1:
                return new BulletPropertyDamageLerpComp_1();
            case BulletPropertyId.SelfRotationShow_1:
                return new BulletPropertySelfRotationShowComp_1();
            case BulletPropertyId.SelfRotationLogic_1:
                return new BulletPropertySelfRotationLogicComp_1();

        }


        // Reached for any id not listed above, such as a value cast from an out-of-range int.
        // Callers must check for null before use.
        return null;
    }

    /// <summary>
    /// Follows the same pattern as Create, with seven cases that each return a new _2 component.
    /// </summary>
    public static BaseBulletPropertyComp Create_2(BulletPropertyId_2 bulletPropertyId)
    {
        switch (bulletPropertyId)
        {
            case BulletPropertyId_2.Sub_2:
                return new BulletPropertySubComp_2();
            case BulletPropertyId_2.Accelerating_2:
                return new BulletPropertyAcceleratingComp_2();
            case BulletPropertyId_2.Tracking_2:
                return new BulletPropertyTrackingComp_2();
            case BulletPropertyId_2.Reflection_2:
                return new BulletPropertyReflectionComp_2();
            case BulletPropertyId_2.Inserting_2:
                return new BulletPropertyInsertingComp_2();
            case BulletPropertyId_2.Gravity_2:
                return new BulletPropertyGravityComp_2();

            case BulletPropertyId_2.Scale_2:
                return new BulletPropertyScaleComp_2();
        }

        // Any BulletPropertyId_2 value not listed, such as one cast from an unused int, ends here
        // with null.
        return null;
    }
}

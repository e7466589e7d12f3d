using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Order decides the underlying int values, so insert new members only at the end or serialized
    /// data will point at the wrong side.
    /// </summary>
    public enum OwnerType
    {
        /// <summary>
        /// Default value of the enum, taken by any field that was never set.
        /// </summary>
        None,

        /// <summary>
        /// 主角
        /// </summary>
        [EnumName("主角")]
        Player,

        /// <summary>
        /// 主角召唤物
        /// </summary>
        [EnumName("主角召唤物")]
        PlayerSummon,

        /// <summary>
        /// 友军
        /// </summary>
        [EnumName("友军")]
        FriendlyForces,

        /// <summary>
        /// Boss
        /// </summary>
        [EnumName("Boss")]
        Boss,

        /// <summary>
        /// 敌军召唤物
        /// </summary>
        [EnumName("Boss召唤物")]
        EnemySummon,

        /// <summary>
        /// 敌军
        /// </summary>
        [EnumName("敌军")]
        Enemy,
    }
}

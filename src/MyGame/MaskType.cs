/*
 * A single mask kind, FurnitureMask, set to 10, so 0 names no member.
 */
using UnityEngine;

namespace MyGame
{
    public enum MaskType
    {
        /// <summary>
        /// 家具NPC遮罩
        /// </summary>
        [EnumName("家具NPC遮罩")]
        FurnitureMask = 10,
    }
}

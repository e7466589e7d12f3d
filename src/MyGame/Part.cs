using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Numeric values are fixed so serialized scene and prefab data keep pointing at the same part;
    /// None means the whole minion object rather than no part.
    /// </summary>
    public enum Part
    {
        /// <summary>
        /// 头
        /// </summary>
        [EnumName("头")]
        Head = 0,

        /// <summary>
        /// 左手
        /// </summary>
        [EnumName("左手")]
        HandLeft = 1,

        /// <summary>
        /// 右手
        /// </summary>
        [EnumName("右手")]
        HandRight = 2,

        /// <summary>
        /// 小怪物体
        /// </summary>
        [EnumName("小怪物体")]
        None = 3,
    }
}

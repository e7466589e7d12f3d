using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// How a value is applied to a stat; None means no operation.
    /// </summary>
    public enum Operation
    {
        None,

        /// <summary>
        /// 加
        /// </summary>
        Add,

        /// <summary>
        /// 乘
        /// </summary>
        Multiply,
    }
}

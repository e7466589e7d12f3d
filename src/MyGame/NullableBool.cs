using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Three-valued flag, so "not set" can be told apart from False.
    /// </summary>
    public enum NullableBool
    {
        None,
        True,
        False,
        /// <summary>
        /// Not set: the same value as None.
        /// </summary>
        NotSet = None,
    }
}

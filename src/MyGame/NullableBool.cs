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
    }
}

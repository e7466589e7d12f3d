/*
 * A single parameterless reset hook for the objects that implement it.
 */
using UnityEngine;

namespace MyGame
{
    public interface IPoolRef
    {
        void OnReset();
    }
}

/*
 * Two hooks a pooled object implements, one for spawn and one for recycle.
 */
using UnityEngine;

namespace MyGame
{
    public interface IPoolObj
    {
        void OnSpawn();
        void OnRecycle();
    }
}

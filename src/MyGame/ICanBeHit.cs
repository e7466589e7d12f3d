/*
 * Receives hits; hitPoint is passed by ref, so any write reaches the caller.
 */
using UnityEngine;

namespace MyGame
{
    public interface ICanBeHit
    {
        void OnHit(ref Vector2 hitPoint,string collisionTag);
    }
}

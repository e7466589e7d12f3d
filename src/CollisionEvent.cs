/*
 * A generic UnityEvent subclass that carries one argument of type T and adds no members of its
 * own.
 */
using UnityEngine.Events;

public class CollisionEvent<T> : UnityEvent<T>
{

}

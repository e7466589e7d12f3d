/*
 * Holds a list of GameObjects; this class has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectList : MonoBehaviour
{
    public List<GameObject> Objects;
}

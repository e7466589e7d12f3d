/*
 * Two Unity-serializable pairs of a string key with either a float or an int value.
 */
using UnityEngine;

namespace MyGame
{
    [System.Serializable]
    public struct KeyValueFloat
    {
        public string Key;
        public float Value;
    }

    [System.Serializable]
    public struct KeyValueInt
    {
        public string Key;
        public int Value;
    }
}

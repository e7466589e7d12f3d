/*
 * Per-segment player emitter settings held in four lists matched by index; nothing here keeps
 * their lengths equal.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MyGame
{
    [System.Serializable]
    public struct PlayerEmitterAData
    {
        [Header("各段射击间隔")]
        public List<float> CDs;

        [Header("各段重置CD")]
        public List<float> ResetCDs;

        [Header("各段距离")]
        public List<float> Distances;

        [EnumName("各段音效")]
        public List<EnumAudioClip> Clips;
    }
}

/*
 * Three text scale factors; without [Serializable], Unity won't serialize this struct.
 */
using UnityEngine;

namespace MyGame
{
    public struct MeshProSetting
    {
        public float fontSizeScale;
        public float lineSpacingScale;
        public float characterSpacingScale;
    }
}

// Stands in for Unity's maths types: Rect, a 2D rectangle by position and size (used by the
// RectTransform stand-in).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}

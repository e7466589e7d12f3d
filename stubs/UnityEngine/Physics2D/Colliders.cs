// Stands in for Unity's 2D physics: the collider shapes. Box (size), circle (radius, grown by the larger
// of the x and y scales), capsule (size and direction: a segment grown by half the width), and polygon
// and edge colliders, which this takes as the box around their points. Fields carry Unity's serialized
// names so that prefab data can set them.
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
using System;

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] internal Vector2 m_Size = Vector2.one;

        internal override Shape2D WorldShape() => BoxShape(m_Offset, m_Size / 2f);
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override Shape2D WorldShape() =>
            new Shape2D(new Vector2[] { transform.TransformPoint(m_Offset) }, m_Radius * Math.Max(ScaleOf(true), ScaleOf(false)));
    }

    public class CapsuleCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(0.5f, 1f);
        [SerializeField] CapsuleDirection2D m_Direction;

        internal override Shape2D WorldShape()
        {
            bool vertical = m_Direction == CapsuleDirection2D.Vertical;
            float w = Math.Abs(m_Size.x) * ScaleOf(true) / 2f, h = Math.Abs(m_Size.y) * ScaleOf(false) / 2f;
            float r = vertical ? w : h, half = Math.Max(0f, (vertical ? h : w) - r);
            Vector2 c = transform.TransformPoint(m_Offset);
            if (half == 0f) return new Shape2D(new[] { c }, r);
            Vector2 axis = ((Vector2)transform.TransformDirection(vertical ? Vector3.up : Vector3.right)).normalized * half;
            return new Shape2D(new[] { c - axis, c + axis }, r);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Shape2D WorldShape() => PointsBox(this, m_Points);

        internal static Shape2D PointsBox(Collider2D c, Vector2[] points)
        {
            if (points == null || points.Length == 0) return null;
            Vector2 lo = points[0], hi = points[0];
            foreach (Vector2 v in points)
            {
                lo = new Vector2(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y));
                hi = new Vector2(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y));
            }
            return c.BoxShape(c.m_Offset + (lo + hi) / 2f, (hi - lo) / 2f);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Shape2D WorldShape() => PolygonCollider2D.PointsBox(this, m_Points);
    }
}

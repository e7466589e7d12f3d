// Stands in for the geometry of Unity's 2D physics (engine internals): a collider in world space is a
// convex core (one point for a circle, a segment for a capsule, four corners for a box) grown by a
// radius. Gives contacts (the normal from one shape to the other and the depth of penetration, negative
// for a gap), point containment and the distance a ray travels before it enters.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Each shape is a convex core of one, two or four points grown by a radius, and a contact here
    /// is a single depth and normal with no contact points, unlike the Box2D solver under Unity's
    /// 2D physics, whose contact manifolds carry up to two points. Polygon and edge colliders also
    /// reach this class only as the box around their points, whereas Unity keeps their real
    /// outline.
    /// </summary>
    internal sealed class Shape2D
    {
        internal readonly Vector2[] p;
        internal readonly float r;
        internal readonly Vector2 min, max;

        internal Shape2D(Vector2[] points, float radius)
        {
            p = points;
            r = radius;
            min = max = points[0];
            foreach (Vector2 v in points)
            {
                min = new Vector2(Math.Min(min.x, v.x), Math.Min(min.y, v.y));
                max = new Vector2(Math.Max(max.x, v.x), Math.Max(max.y, v.y));
            }
            min -= new Vector2(r, r);
            max += new Vector2(r, r);
        }

        internal static Shape2D Box(Vector2 center, Vector2 half, float degrees)
        {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            Vector2 ax = new Vector2(c, s) * half.x, ay = new Vector2(-s, c) * half.y;
            return new Shape2D(new[] { center - ax - ay, center + ax - ay, center + ax + ay, center - ax + ay }, 0f);
        }

        Vector2 Centroid() => Centre(p);

        static Vector2 Centre(Vector2[] pts)
        {
            Vector2 c = Vector2.zero;
            foreach (Vector2 v in pts) c += v;
            return c / pts.Length;
        }

        int EdgeCount => p.Length < 2 ? 0 : p.Length == 2 ? 1 : p.Length;

        static Vector2 Cross(Vector2 v) => new Vector2(v.y, -v.x);
        static float Det(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 q)
        {
            Vector2 e = b - a;
            float l = e.sqrMagnitude;
            return l < 1e-12f ? a : a + e * Mathf.Clamp01(Vector2.Dot(q - a, e) / l);
        }

        Vector2 ClosestOnCore(Vector2 q)
        {
            if (p.Length == 1) return p[0];
            Vector2 best = p[0];
            float bd = float.MaxValue;
            for (int i = 0; i < EdgeCount; i++)
            {
                Vector2 c = ClosestOnSegment(p[i], p[(i + 1) % p.Length], q);
                float d = (c - q).sqrMagnitude;
                if (d < bd) { bd = d; best = c; }
            }
            return best;
        }

        bool CoreContains(Vector2 q)
        {
            if (p.Length < 3) return false;
            int sign = 0;
            for (int i = 0; i < p.Length; i++)
            {
                float d = Det(p[(i + 1) % p.Length] - p[i], q - p[i]);
                if (Math.Abs(d) < 1e-9f) continue;
                if (sign == 0) sign = Math.Sign(d);
                else if (sign != Math.Sign(d)) return false;
            }
            return true;
        }

        internal bool Contains(Vector2 q) => CoreContains(q) || (ClosestOnCore(q) - q).magnitude <= r + 1e-5f;

        /// <summary>Depth of penetration (negative: the gap) and the normal pointing from this shape to b.</summary>
        internal float Contact(Shape2D b, out Vector2 normal)
        {
            // Gap between the cores: the closest pair of a vertex and the other core.
            float best = float.MaxValue;
            Vector2 from = Vector2.zero, to = Vector2.zero;
            foreach (Vector2 v in p) { Vector2 c = b.ClosestOnCore(v); float d = (c - v).sqrMagnitude; if (d < best) { best = d; from = v; to = c; } }
            foreach (Vector2 v in b.p) { Vector2 c = ClosestOnCore(v); float d = (c - v).sqrMagnitude; if (d < best) { best = d; from = c; to = v; } }
            float gap = (float)Math.Sqrt(best);
            if (gap > 1e-5f && !CoresCross(b))
            {
                normal = (to - from) / gap;
                return r + b.r - gap;
            }
            // Cores overlap: the axis of least overlap among both cores' edge normals.
            normal = Vector2.up;
            float least = float.MaxValue;
            foreach (Shape2D s in new[] { this, b })
                for (int i = 0; i < s.EdgeCount; i++)
                {
                    Vector2 axis = Cross(s.p[(i + 1) % s.p.Length] - s.p[i]);
                    if (axis.sqrMagnitude < 1e-12f) continue;
                    axis.Normalize();
                    Project(axis, out float amin, out float amax);
                    b.Project(axis, out float bmin, out float bmax);
                    float pos = amax - bmin, neg = bmax - amin;
                    if (Math.Min(pos, neg) < least) { least = Math.Min(pos, neg); normal = pos <= neg ? axis : -axis; }
                }
            if (least == float.MaxValue) least = 0f;
            if (least == 0f && Vector2.Dot(b.Centroid() - Centroid(), normal) < 0f) normal = -normal;
            return least + r + b.r;
        }

        void Project(Vector2 axis, out float lo, out float hi)
        {
            lo = float.MaxValue; hi = float.MinValue;
            foreach (Vector2 v in p) { float d = Vector2.Dot(v, axis); lo = Math.Min(lo, d); hi = Math.Max(hi, d); }
        }

        bool CoresCross(Shape2D b)
        {
            if (CoreContains(b.p[0]) || b.CoreContains(p[0])) return true;
            for (int i = 0; i < EdgeCount; i++)
                for (int j = 0; j < b.EdgeCount; j++)
                {
                    Vector2 a0 = p[i], a1 = p[(i + 1) % p.Length], b0 = b.p[j], b1 = b.p[(j + 1) % b.p.Length];
                    float d1 = Det(a1 - a0, b0 - a0), d2 = Det(a1 - a0, b1 - a0), d3 = Det(b1 - b0, a0 - b0), d4 = Det(b1 - b0, a1 - b0);
                    if (d1 * d2 < 0f && d3 * d4 < 0f) return true;
                }
            return false;
        }

        /// <summary>The distance along the unit direction d at which a ray from o (outside) enters the shape.</summary>
        internal bool Raycast(Vector2 o, Vector2 d, float maxDistance, out float t)
        {
            t = float.MaxValue;
            if (p.Length >= 3) t = Math.Min(t, RayPolygon(p, o, d));
            if (r > 0f)
            {
                foreach (Vector2 c in p) t = Math.Min(t, RayCircle(c, o, d));
                for (int i = 0; i < EdgeCount; i++)
                {
                    Vector2 a = p[i], b = p[(i + 1) % p.Length], n = Cross(b - a).normalized * r;
                    if (n.sqrMagnitude > 0f) t = Math.Min(t, RayPolygon(new[] { a + n, b + n, b - n, a - n }, o, d));
                }
            }
            return t < float.MaxValue && t <= maxDistance;
        }

        float RayCircle(Vector2 c, Vector2 o, Vector2 d)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
            if (disc < 0f) return float.MaxValue;
            float hit = -b - (float)Math.Sqrt(disc);
            return hit < 0f ? float.MaxValue : hit;
        }

        // Clips the ray by each edge's outward half-plane: the last entry is the hit.
        static float RayPolygon(Vector2[] poly, Vector2 o, Vector2 d)
        {
            Vector2 centre = Centre(poly);
            float enter = 0f, exit = float.MaxValue;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], n = Cross(poly[(i + 1) % poly.Length] - a);
                if (n.sqrMagnitude < 1e-12f) continue;
                if (Vector2.Dot(n, a - centre) < 0f) n = -n;
                float den = Vector2.Dot(n, d), num = Vector2.Dot(n, a - o);
                if (Math.Abs(den) < 1e-12f) { if (num < 0f) return float.MaxValue; continue; }
                if (den < 0f) enter = Math.Max(enter, num / den);
                else exit = Math.Min(exit, num / den);
                if (enter > exit) return float.MaxValue;
            }
            return enter;
        }
    }
}

// Stands in for Unity's 2D physics: Physics2D's settings and queries over the enabled colliders of
// active scene objects (triggers included, as Unity's queriesHitTriggers default), RaycastHit2D and
// LayerMask. Rays are cast against every layer but Ignore Raycast unless a mask is given; RaycastAll
// lists one hit a collider, nearest first. With queriesStartInColliders off, a ray skips the colliders
// its origin lies in; with it on (the default) they are hit at the origin.
//
// Layers: Unity's built-in ones are 0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI. The
// scripts name no layer of their own (no NameToLayer or GetMask); they use layers by number only:
// 10 and 16 (what the ice dash bounces off; 10 is also given to a thrown plush), 11 (the player),
// 14 (left out of PlayerJG's rays), 17 (the player during the ice dash). The collision matrix is project
// data, not in the scripts: here every layer meets every other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal const int IgnoreRaycastLayer = 1 << 2;
        internal const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesStartInColliders { get; set; } = true;

        internal static void ResetSettings()
        {
            gravity = new Vector2(0f, -9.81f);
            queriesStartInColliders = true;
        }

        /// <summary>A collider overlapping the box (angle in degrees) on the mask's layers, or null.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Shape2D box = Shape2D.Box(point, new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2f, angle);
            foreach ((Collider2D c, Shape2D s) in PhysicsWorld.Colliders(layerMask))
                if (PhysicsWorld.BoxesMeet(box, s) && box.Contact(s, out _) >= 0f) return c;
            return null;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits.ToArray();
        }

        /// <summary>Fills results with the nearest hits (as many as fit) and returns how many.</summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) return hits;
            foreach ((Collider2D c, Shape2D s) in PhysicsWorld.Colliders(layerMask))
            {
                if (s.Contains(origin))
                {
                    if (queriesStartInColliders) hits.Add(new RaycastHit2D(c, origin, 0f));
                    continue;
                }
                if (s.Raycast(origin, d, distance, out float t)) hits.Add(new RaycastHit2D(c, origin + d * t, t));
            }
            return hits;
        }
    }

    public struct RaycastHit2D
    {
        readonly Collider2D m_Collider;
        readonly Vector2 m_Point;
        internal readonly float m_Distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) { m_Collider = collider; m_Point = point; m_Distance = distance; }

        public Collider2D collider => m_Collider;
        public Vector2 point => m_Point;
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }
}

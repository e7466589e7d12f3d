// Stands in for Unity's 2D physics: Collider2D, the base of the 2D colliders. Its shape lives in world
// space, taken from the transform (offset, size or radius, rotation, lossy scale) at each use; the plain
// base (added by AnimEventTool) has no shape and touches nothing. isTrigger picks trigger messages over
// collision messages; the shared material (its bounciness) is the serialized m_Material.
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] internal Vector2 m_Offset;
        [SerializeField] internal bool m_IsTrigger;
        [SerializeField] internal PhysicsMaterial2D m_Material;

        public Collider2D() { PhysicsWorld.Hook(); }

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        /// <summary>The box around the shape in world space (z from the transform, no depth).</summary>
        public Bounds bounds
        {
            get
            {
                Shape2D s = WorldShape();
                float z = transform.position.z;
                if (s == null) return new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
                return new Bounds(new Vector3((s.min.x + s.max.x) / 2f, (s.min.y + s.max.y) / 2f, z), new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0f));
            }
        }

        internal Rigidbody2D attachedBody => GetComponentInParent<Rigidbody2D>();

        internal virtual Shape2D WorldShape() => null;

        // Local box (centre and half size) to world corners, through rotation and lossy scale.
        internal Shape2D BoxShape(Vector2 center, Vector2 half)
        {
            Transform t = transform;
            var pts = new Vector2[4];
            for (int i = 0; i < 4; i++)
                pts[i] = t.TransformPoint(center + new Vector2(i == 1 || i == 2 ? half.x : -half.x, i >= 2 ? half.y : -half.y));
            return new Shape2D(pts, 0f);
        }

        internal float ScaleOf(bool x)
        {
            Vector3 s = transform.lossyScale;
            return Math.Abs(x ? s.x : s.y);
        }
    }

    public class PhysicsMaterial2D : Object
    {
        [SerializeField] float m_Bounciness;

        public float bounciness { get => m_Bounciness; set => m_Bounciness = value; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; }
    }
}

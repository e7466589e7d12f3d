// Stands in for Unity's 2D physics: Rigidbody2D, a body that the fixed step moves (PhysicsWorld.cs).
// A dynamic body (the default) falls by Physics2D.gravity * gravityScale, takes forces (mass 1: Force
// acts over the next step, Impulse at once), slows by drag as Box2D damps (v /= 1 + dt * drag), moves by
// its velocity and is pushed out of solid colliders; a kinematic one only moves by its velocity; a
// static one stays. angularVelocity (degrees a second) turns it about z. MovePosition places the body
// at the next fixed step.
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] internal RigidbodyType2D m_BodyType;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] float m_LinearDrag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [System.NonSerialized] internal Vector2 m_Velocity, m_Force;
        [System.NonSerialized] internal float m_AngularVelocity;
        [System.NonSerialized] internal Vector2? m_MoveTo;

        public Rigidbody2D() { PhysicsWorld.Hook(); }

        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public float angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public float drag { get => m_LinearDrag; set => m_LinearDrag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_Velocity += force;
            else m_Force += force;
        }

        public void MovePosition(Vector2 position) => m_MoveTo = position;

        // One fixed step of dt seconds.
        internal void Integrate(float dt)
        {
            if (m_BodyType == RigidbodyType2D.Static) return;
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                m_Velocity += (Physics2D.gravity * m_GravityScale + m_Force) * dt;
                m_Velocity /= 1f + dt * m_LinearDrag;
                m_AngularVelocity /= 1f + dt * m_AngularDrag;
            }
            m_Force = Vector2.zero;
            if (m_MoveTo.HasValue) position = m_MoveTo.Value;
            else position += m_Velocity * dt;
            m_MoveTo = null;
            if (m_AngularVelocity != 0f) transform.rotation = Quaternion.Euler(0f, 0f, m_AngularVelocity * dt) * transform.rotation;
        }
    }
}

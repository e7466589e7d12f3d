// Stands in for Unity's 3D physics, which the 2D game only touches through AnimEventTool (it adds a
// Rigidbody and a Collider and sets them): plain holders of their state, simulated by nothing.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;

        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public float drag { get => m_Drag; set => m_Drag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }
}

// Stands in for Unity's Camera (orthographic, as the game's 2D cameras are): Camera.main and the
// mapping between world, viewport and screen points on a Screen.width x Screen.height screen, from
// the camera's position and its rotation about z. Nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_OrthographicSize = 5f;

        // The first enabled, active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Half the view's height in world units.
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = ToCamera(position);
            return new Vector3(p.x / (2f * orthographicSize * aspect) + 0.5f, p.y / (2f * orthographicSize) + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            FromCamera(new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        // Camera space: x right, y up, z the distance in front of the camera.
        Vector3 ToCamera(Vector3 world)
        {
            Vector3 d = world - transform.position;
            float a = -transform.eulerAngles.z * Mathf.Deg2Rad;
            return new Vector3(d.x * Mathf.Cos(a) - d.y * Mathf.Sin(a), d.x * Mathf.Sin(a) + d.y * Mathf.Cos(a), d.z);
        }

        Vector3 FromCamera(Vector3 local)
        {
            float a = transform.eulerAngles.z * Mathf.Deg2Rad;
            return transform.position + new Vector3(local.x * Mathf.Cos(a) - local.y * Mathf.Sin(a), local.x * Mathf.Sin(a) + local.y * Mathf.Cos(a), local.z);
        }
    }
}

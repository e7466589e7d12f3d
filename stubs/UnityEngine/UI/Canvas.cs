// Stands in for Unity's Canvas (namespace UnityEngine): the root of a UI tree. A root canvas in
// ScreenSpaceOverlay (the default) is laid over the screen as Unity drives it: its RectTransform sits
// at the screen centre, scaled by its CanvasScaler's factor, sized to the screen divided by that
// factor; so the world position of any RectTransform under it is in screen pixels (origin bottom
// left, Screen 1920x1080). A root canvas in another mode is left where it is and maps world positions
// to the screen through its camera (WorldToScreenPoint) when it has one, as is. A graphic's area on
// screen is the box around the four corners of its RectTransform's rect. sortingOrder puts a canvas's
// graphics above those of canvases with a lower one.
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        internal override void OnEngineEnable()
        {
            EventSystem.Hook();
            Drive();
        }

        /// <summary>The nearest enabled Canvas at or above t.</summary>
        internal static Canvas Nearest(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled) return c;
            }
            return null;
        }

        internal Canvas RootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = this; c != null; c = Nearest(c.transform.parent)) root = c;
                return root;
            }
        }

        /// <summary>The camera through which a root canvas not in overlay maps to the screen; null maps world to screen as is.</summary>
        internal Camera ScreenCamera
        {
            get
            {
                Canvas root = RootCanvas;
                return root.m_RenderMode != RenderMode.ScreenSpaceOverlay ? root.m_Camera : null;
            }
        }

        /// <summary>Screen pixels covered by t's RectTransform rect, under its canvas's mapping.</summary>
        internal static Rect ScreenRect(Transform t)
        {
            if (!(t is RectTransform rt)) return new Rect(0, 0, 0, 0);
            Canvas canvas = Nearest(t);
            return ScreenBox(rt.rect, t.position, t.rotation, t.lossyScale, canvas == null ? null : canvas.ScreenCamera);
        }

        /// <summary>The screen box around the four corners of a rect placed in the world at position, rotation and scale.</summary>
        internal static Rect ScreenBox(Rect r, Vector3 position, Quaternion rotation, Vector3 scale, Camera camera)
        {
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (Vector2 corner in new[] { new Vector2(r.x, r.y), new Vector2(r.x + r.width, r.y), new Vector2(r.x, r.y + r.height), new Vector2(r.x + r.width, r.y + r.height) })
            {
                Vector3 p = position + rotation * Vector3.Scale(corner, scale);
                if (camera != null) p = camera.WorldToScreenPoint(p);
                xMin = Mathf.Min(xMin, p.x); xMax = Mathf.Max(xMax, p.x);
                yMin = Mathf.Min(yMin, p.y); yMax = Mathf.Max(yMax, p.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        internal static bool Contains(Rect r, Vector2 p) => p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;

        /// <summary>Lays a root overlay canvas over the screen.</summary>
        internal void Drive()
        {
            if (!isActiveAndEnabled || m_RenderMode != RenderMode.ScreenSpaceOverlay || Nearest(transform.parent) != null) return;
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            float s = scaler != null && scaler.isActiveAndEnabled ? scaler.ScaleFactor() : 1f;
            transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            transform.localScale = new Vector3(s, s, s);
            if (transform is RectTransform rt) rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
        }

        internal static void DriveRootCanvases()
        {
            foreach (Canvas canvas in FindObjectsOfType<Canvas>()) canvas.Drive();
        }
    }
}

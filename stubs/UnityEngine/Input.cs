// Stands in for Unity's Input, read from Devices (below): a key or button is "down" for exactly the
// first frame after it went down, "up" for the first frame after it went up. GetAxis("Horizontal") and
// ("Vertical") add the arrow/WASD keys (-1..1, without Unity's keyboard smoothing) to the axis value
// that Devices.SetAxis gives (a gamepad stick).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();
        static Vector2 s_Scroll;

        public static Vector3 mousePosition => Devices.MousePosition;
        public static Vector2 mouseScrollDelta => s_Scroll;
        public static bool GetKey(KeyCode key) => s_Now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Now.Contains(key) && !s_Before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => !s_Now.Contains(KeyCode.Mouse0 + button) && s_Before.Contains(KeyCode.Mouse0 + button);

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in s_Now) if (!s_Before.Contains(k)) return true;
                return false;
            }
        }

        public static float GetAxis(string axisName)
        {
            float v = Devices.s_Axes.TryGetValue(axisName, out float a) ? a : 0f;
            if (axisName == "Horizontal") v += Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
            else if (axisName == "Vertical") v += Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
            return v < -1f ? -1f : v > 1f ? 1f : v;
        }

        static float Keys(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        internal static void BeginFrame()
        {
            (s_Before, s_Now) = (s_Now, s_Before);
            s_Now.Clear();
            s_Now.UnionWith(Devices.s_Keys);
            s_Scroll = Devices.ScrollDelta;
            Devices.ScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            s_Now.Clear();
            s_Before.Clear();
            s_Scroll = Vector2.zero;
            Devices.Reset();
        }
    }

    /// <summary>Not Unity API: the keyboard, mouse and gamepad that the start's commands and the tests set.
    /// Input reads them at the start of each frame. ScrollDelta is one wheel movement: read by the next
    /// frame, then back to zero.</summary>
    public static class Devices
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 MousePosition { get; set; }
        public static Vector2 ScrollDelta { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Keys.Add(key); else s_Keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetAxis(string name, float value) => s_Axes[name] = value;

        internal static void Reset()
        {
            s_Keys.Clear();
            s_Axes.Clear();
            MousePosition = Vector3.zero;
            ScrollDelta = Vector2.zero;
        }
    }
}

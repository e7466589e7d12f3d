// Stands in for Unity's Time. Each frame of the frame loop lasts 1/60 s of unscaled game time; deltaTime
// is that times timeScale; inside FixedUpdate, deltaTime is fixedDeltaTime and time is the fixed time.
// realtimeSinceStartup is the unscaled game time (the loop is paced to real time), so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        internal static double s_Time, s_UnscaledTime, s_FixedTime;
        internal static float s_Delta, s_UnscaledDelta;
        internal static bool s_InFixed;
        static float s_Scale = 1f;

        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get => s_Scale;
            set
            {
                if (value < 0f || value > 100f) { Debug.LogError("Time.timeScale is out of range. The value must be between 0 and 100."); return; }
                s_Scale = value;
            }
        }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_Delta = s_UnscaledDelta = 0;
            s_InFixed = false;
            s_Scale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}

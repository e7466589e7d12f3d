// Stands in for Unity's Debug (the console: one line each on standard output, prefixed by the level),
// Gizmos (editor drawing: nothing to do headless) and ScreenCapture (writes a PNG of the screen's
// size through BigGustave; nothing is drawn, so it is black).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);

        public static void LogException(Exception exception)
        {
            string at = exception.StackTrace?.Split('\n')[0].Trim();
            Write("Exception", $"{exception.GetType().Name}: {exception.Message}" + (at == null ? "" : " (" + at + ")"));
        }

        static void Write(string level, object message) =>
            Console.Out.WriteLine($"[{level}] " + (message?.ToString() ?? "Null").Replace("\r\n", "\n").Replace("\n", " | "));
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            using (var file = File.Create(filename))
                BigGustave.PngBuilder.Create(Screen.width, Screen.height, false).Save(file);
        }
    }
}

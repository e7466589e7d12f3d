// Stands in for Unity's Application, Screen, FullScreenMode and QualitySettings.
// Paths are settable (the start and the tests point them at this machine): dataPath defaults to the
// nearest Assets folder walking up from the current directory; persistentDataPath to a "Game" folder in
// the user's local application data, created when read. Quit ends the frame loop (FrameLoop.QuitRequested).
// There is no window: the application stays focused. The screen is 1920x1080 in a full-screen window
// until SetResolution, which keeps the size and mode it is given; each change of the screen or of the
// vSync setting is logged.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_DataPath, s_PersistentDataPath, s_StreamingAssetsPath;

        public static string dataPath { get => s_DataPath ??= FindAssets(); set => s_DataPath = value; }
        public static string streamingAssetsPath { get => s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); set => s_StreamingAssetsPath = value; }

        public static string persistentDataPath
        {
            get
            {
                string p = s_PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(p);
                return p;
            }
            set => s_PersistentDataPath = value;
        }

        public static bool isFocused => true;
#pragma warning disable CS0067 // never raised: no window, so focus never changes
        public static event Action<bool> focusChanged;
#pragma warning restore CS0067

        public static void Quit() => FrameLoop.QuitRequested = true;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        /// <summary>For the asset stand-ins: an address such as "Assets/AddressableAssets/x" as a file path.</summary>
        internal static string AssetFile(string address) => Path.Combine(Path.GetDirectoryName(dataPath), address);

        static string FindAssets()
        {
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.FullScreenWindow;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            if (width == Screen.width && height == Screen.height && fullscreenMode == fullScreenMode) return;
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
            Debug.Log("Screen.SetResolution " + width + "x" + height + " " + fullscreenMode);
        }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreenMode = FullScreenMode.FullScreenWindow;
            QualitySettings.Reset();
        }
    }

    public static class QualitySettings
    {
        static int s_VSyncCount = 1;

        public static int vSyncCount
        {
            get => s_VSyncCount;
            set
            {
                if (value == s_VSyncCount) return;
                s_VSyncCount = value;
                Debug.Log("QualitySettings.vSyncCount " + value);
            }
        }

        internal static void Reset() => s_VSyncCount = 1;
    }
}

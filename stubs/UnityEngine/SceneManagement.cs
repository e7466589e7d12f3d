// Stands in for Unity's UnityEngine.SceneManagement. Scenes are not written: loading one (at the end of
// the frame, as Unity does it the next frame) destroys every object not kept by DontDestroyOnLoad and
// gives an empty scene with that build index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_BuildIndex;
        public int buildIndex => m_BuildIndex;
    }

    public static class SceneManager
    {
        static int s_Active;
        static int? s_Pending;

        public static Scene GetActiveScene() => new Scene { m_BuildIndex = s_Active };
        public static void LoadScene(int sceneBuildIndex) => s_Pending = sceneBuildIndex;
        /// <summary>By name or path: such a scene is in no build list here, so its build index is -1.</summary>
        public static void LoadScene(string sceneName) => s_Pending = -1;

        internal static void ApplyPending()
        {
            if (s_Pending == null) return;
            s_Active = s_Pending.Value;
            s_Pending = null;
            Lifecycle.DestroyScene(false);
        }

        internal static void Reset()
        {
            s_Active = 0;
            s_Pending = null;
        }
    }
}

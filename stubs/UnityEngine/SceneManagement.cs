// Stands in for Unity's UnityEngine.SceneManagement. Scenes are not written: loading one (at the end of
// the frame, as Unity does it the next frame) destroys every object not kept by DontDestroyOnLoad and
// gives an empty scene with that build index, named by the name or path it was loaded by; then
// sceneLoaded is raised, as Unity raises it once a scene's objects are awake.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int m_BuildIndex;
        internal string m_Path;
        public int buildIndex => m_BuildIndex;
        /// <summary>The path it was loaded by ("Assets/…/X.unity"), or "" when loaded by index or name.</summary>
        public string path => m_Path != null && m_Path.Contains("/") ? m_Path : "";
        public string name => m_Path == null ? "" : System.IO.Path.GetFileNameWithoutExtension(m_Path);
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static Scene? s_Pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(int sceneBuildIndex) => s_Pending = new Scene { m_BuildIndex = sceneBuildIndex };
        /// <summary>By name or path: such a scene is in no build list here, so its build index is -1.</summary>
        public static void LoadScene(string sceneName) => s_Pending = new Scene { m_BuildIndex = -1, m_Path = sceneName };

        internal static void ApplyPending()
        {
            if (s_Pending == null) return;
            s_Active = s_Pending.Value;
            s_Pending = null;
            Lifecycle.DestroyScene(false);
            Scene loaded = s_Active;
            if (sceneLoaded != null) Lifecycle.Guard(() => sceneLoaded(loaded, LoadSceneMode.Single));
        }

        internal static void Reset()
        {
            s_Active = default;
            s_Pending = null;
            sceneLoaded = null;
        }
    }
}

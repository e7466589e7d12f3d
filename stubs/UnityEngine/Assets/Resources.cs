// Stands in for Unity's Resources: Load reads the asset at Assets/Resources/<path>.<any extension>
// through the asset store (a prefab file, a text file, or a placeholder for art), null when
// there is none, as Unity gives.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            try { return AssetStore.Load("Assets/Resources/" + path, systemTypeInstance); }
            catch (AssetLoadException) { return null; }
        }

        // Unloads assets nothing refers to; the store keeps its loaded assets for the run.
        public static void UnloadUnusedAssets() { }
    }
}

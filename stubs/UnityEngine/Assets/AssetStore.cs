// Not Unity API: the asset store behind Resources and Addressables. An address is a path relative
// to the project root (the parent of Application.dataPath), e.g.
// "Assets/AddressableAssets/Mix/UI/All/UI.prefab"; an address without an extension also finds
// "<address>.<ext>" beside it (".prefab" first when a GameObject is asked).
//   GameObject  the prefab file at the address (JSON, see PrefabLoader.cs), built once as an asset
//               outside the scene.
//   TextAsset   the file's text.
//   other types (Sprite, Texture2D, AudioClip, Material, Font, VideoClip, font and skeleton
//               assets...: any UnityEngine.Object with a parameterless constructor) a blank
//               placeholder of the asked type named after the address's file name.
// A prefab or text asset with no file throws AssetLoadException naming the address. Loads are
// cached per address and type until FrameLoop.Reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal class AssetLoadException : Exception
    {
        public AssetLoadException(string message, Exception inner = null) : base(message, inner) { }
    }

    internal static class AssetStore
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        static AssetStore() => FrameLoop.Resetting += s_Cache.Clear;

        public static Object Load(string address, Type type)
        {
            if (string.IsNullOrEmpty(address)) throw new AssetLoadException("No asset address given.");
            if (type == typeof(Object)) type = FindFile(address, typeof(GameObject)) is string f && f.EndsWith(".prefab") ? typeof(GameObject) : typeof(TextAsset);
            if (s_Cache.TryGetValue((address, type), out Object cached) && cached != null) return cached;
            Object asset = Create(address, type);
            s_Cache[(address, type)] = asset;
            return asset;
        }

        static Object Create(string address, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type)) throw new AssetLoadException($"{type.Name} is not an asset type (address {address}).");
            bool needsFile = type == typeof(GameObject) || type == typeof(TextAsset);
            string file = needsFile ? FindFile(address, type) : null;
            if (needsFile && file == null) throw new AssetLoadException($"No asset at address \"{address}\" ({Application.AssetFile(address)} not found).");
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(address) };
            if (type == typeof(GameObject))
            {
                try { return PrefabLoader.Build(File.ReadAllText(file), address); }
                catch (Exception e) when (!(e is AssetLoadException)) { throw new AssetLoadException($"Prefab \"{address}\" could not be read: {e.Message}", e); }
            }
            Object placeholder;
            try { placeholder = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { throw new AssetLoadException($"No placeholder can be made for {type.Name} (address {address})."); }
            placeholder.name = Path.GetFileNameWithoutExtension(address);
            return placeholder;
        }

        static string FindFile(string address, Type type)
        {
            string path = Application.AssetFile(address);
            if (File.Exists(path)) return path;
            string dir = Path.GetDirectoryName(path);
            if (Path.HasExtension(address) || !Directory.Exists(dir)) return null;
            if (type == typeof(GameObject) && File.Exists(path + ".prefab")) return path + ".prefab";
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (!f.EndsWith(".meta")) return f;
            return null;
        }
    }
}

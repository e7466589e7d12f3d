// Stands in for Unity's prefab import: builds a prefab asset (a GameObject outside the scene, see
// GameObject.CreateAsset) from the JSON file at its address. Object.Instantiate copies it into
// the scene. The form (LitJson parses it; keys are applied in the order written):
//   object   = { "name": "Panel", "active": true, "tag": "Untagged", "layer": 5,
//                "components": [ component, ... ], "children": [ object, ... ] }
//              every key may be left out; the root's name defaults to the file name.
//   component= { "type": "TypeName", "member": value, ... }
//              type: a full name (UnityEngine.UI.Image) or a plain name (Image, Player; global
//              types first), searched in every loaded assembly. A member is a field (public or
//              not) or a settable property of the component, e.g. "enabled": false, or a
//              read-only property given an object, whose members are set in place (a particle
//              system's "main": { "loop": false, "duration": 0.5, "startLifetime": 0.25 }).
//              "Transform" and "RectTransform" entries set the object's own transform (a
//              RectTransform entry turns it into one): localPosition, localEulerAngles,
//              localScale, anchorMin, anchorMax, pivot, sizeDelta, anchoredPosition (give anchors
//              and pivot before positions).
//   value    = number | string | bool | null; an enum by name ("Linear", "A, B" for flags) or
//              number; Vector2/3/4, Vector2Int, Quaternion as [x, y(, z(, w))]; Color as
//              [r, g, b(, a = 1)]; Color32 as [r, g, b, a] (0-255); Rect as [x, y, width, height];
//              an array or List as [ value, ... ]; a [Serializable] class or struct as
//              { "field": value, ... }; a number for a type with an implicit conversion from
//              float (MinMaxCurve).
//              For a UnityEngine.Object-typed member, a string is
//                "Assets/..."            an asset by address (AssetStore.cs), e.g. a Sprite or a
//                                        prefab (a Component-typed member gets the prefab's
//                                        component of that type);
//                "Panel/Title:Text"      an object of this prefab by path from the root ("." is
//                                        the root); ":Type" picks that component (type or base
//                                        type name), no ":" gives the GameObject, or the first
//                                        component fitting the member's type;
//              and a { "field": value, ... } object makes a new asset of the member's type with
//              those fields (e.g. an Animator's "runtimeAnimatorController":
//              { "clips": ["Idle", "Hurt"], "defaultState": "Idle" }).
//              A UnityEvent member takes persistent listeners:
//                [ { "target": "Panel:MainPanel", "method": "OnClose" (, "arg": 1 | 0.5 | "s" |
//                    true) (, "object": "path or address") }, ... ]
//              (no argument: the method gets the event's arguments if it takes them, else none).
// Example, Assets/AddressableAssets/UI/Tip.prefab:
//   { "name": "Tip", "layer": 5,
//     "components": [ { "type": "RectTransform", "sizeDelta": [400, 120] },
//                     { "type": "TipPanel", "Title": "Title:Text", "Icon": "Assets/Art/tip.png" } ],
//     "children": [ { "name": "Title", "components": [ { "type": "Text", "text": "Hello",
//                                                        "color": [1, 1, 1, 1] } ] } ] }
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly HashSet<string> s_Building = new HashSet<string>();

        public static GameObject Build(string json, string address)
        {
            if (!s_Building.Add(address)) throw new AssetLoadException($"Prefab \"{address}\" refers to itself.");
            try
            {
                JsonData root = JsonMapper.ToObject(json);
                var pending = new List<(object target, JsonData entry)>();
                GameObject go = Create(root, null, System.IO.Path.GetFileNameWithoutExtension(address), pending);
                foreach (var (target, entry) in pending) Fill(target, entry, go);
                return go;
            }
            finally { s_Building.Remove(address); }
        }

        // First pass: the objects and their components, so that the second pass can refer to any of them.
        static GameObject Create(JsonData node, Transform parent, string defaultName, List<(object, JsonData)> pending)
        {
            GameObject go = GameObject.CreateAsset(Has(node, "name") ? (string)node["name"] : defaultName);
            if (parent != null) go.transform.SetParent(parent, false);
            if (Has(node, "tag")) go.tag = (string)node["tag"];
            if (Has(node, "layer")) go.layer = (int)node["layer"];
            if (Has(node, "active")) go.SetActive((bool)node["active"]);
            if (Has(node, "components"))
                foreach (JsonData entry in Items(node["components"]))
                {
                    string typeName = (string)entry["type"];
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new AssetLoadException($"Unknown component type \"{typeName}\".");
                    pending.Add((go.AddComponent(type), entry));
                }
            if (Has(node, "children"))
                foreach (JsonData child in Items(node["children"])) Create(child, go.transform, "GameObject", pending);
            return go;
        }

        static void Fill(object target, JsonData entry, GameObject root)
        {
            foreach (string key in entry.Keys)
            {
                if (key == "type" && target is Component) continue;
                if (!SetMember(target, key, entry[key], root))
                    throw new AssetLoadException($"{target.GetType().Name} has no field or settable property \"{key}\".");
            }
        }

        static bool SetMember(object target, string key, JsonData value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, Members);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, f.GetValue(target), root));
                    return true;
                }
                PropertyInfo p = t.GetProperty(key, Members);
                if (p == null || p.GetIndexParameters().Length != 0) continue;
                if (p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, p.CanRead ? p.GetValue(target) : null, root));
                    return true;
                }
                if (value != null && value.IsObject)
                {
                    Fill(p.GetValue(target), value, root);
                    return true;
                }
            }
            return false;
        }

        static object Convert(JsonData v, Type type, object current, GameObject root)
        {
            if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.IsString ? (string)v : v.ToJson();
            if (type == typeof(bool)) return (bool)v;
            if (type.IsEnum) return v.IsString ? Enum.Parse(type, (string)v) : Enum.ToObject(type, (long)Number(v));
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(Number(v), type, CultureInfo.InvariantCulture);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return Listeners(v, (UnityEventBase)(current ?? Activator.CreateInstance(type, true)), root);
            if (typeof(Object).IsAssignableFrom(type)) return v.IsObject ? NewAsset(v, type, root) : Reference((string)v, type, root);
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                Array a = Array.CreateInstance(e, v.Count);
                for (int i = 0; i < v.Count; i++) a.SetValue(Convert(v[i], e, null, root), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonData item in Items(v)) list.Add(Convert(item, type.GetGenericArguments()[0], null, root));
                return list;
            }
            MethodInfo implicitFromFloat = type.GetMethod("op_Implicit", new[] { typeof(float) });
            if (!v.IsArray && !v.IsObject && implicitFromFloat != null && implicitFromFloat.ReturnType == type)
                return implicitFromFloat.Invoke(null, new object[] { (float)Number(v) });
            object boxed = current ?? Activator.CreateInstance(type, true);
            if (v.IsArray)
            {
                string[] names = type == typeof(Color) || type == typeof(Color32) ? new[] { "r", "g", "b", "a" }
                    : type == typeof(Rect) ? new[] { "x", "y", "width", "height" } : new[] { "x", "y", "z", "w" };
                if (type == typeof(Color)) boxed = new Color(0, 0, 0, 1);
                for (int i = 0; i < v.Count && i < names.Length; i++) SetMember(boxed, names[i], v[i], root);
                return boxed;
            }
            if (v.IsObject)
            {
                Fill(boxed, v, root);
                return boxed;
            }
            throw new AssetLoadException($"Cannot read {v.ToJson()} as {type.Name}.");
        }

        static double Number(JsonData v) =>
            v.IsInt ? (int)v : v.IsLong ? (long)v : v.IsDouble ? (double)v : v.IsString ? double.Parse((string)v, CultureInfo.InvariantCulture) : (bool)v ? 1 : 0;

        static Object NewAsset(JsonData v, Type type, GameObject root)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            Fill(asset, v, root);
            return asset;
        }

        static Object Reference(string s, Type type, GameObject root)
        {
            if (string.IsNullOrEmpty(s)) return null;
            if (s.StartsWith("Assets/"))
            {
                if (!typeof(Component).IsAssignableFrom(type)) return AssetStore.Load(s, type);
                var prefab = (GameObject)AssetStore.Load(s, typeof(GameObject));
                return Fitting(prefab, type, null, s);
            }
            int colon = s.LastIndexOf(':');
            string path = colon < 0 ? s : s.Substring(0, colon);
            Transform t = path == "." || path == "" ? root.transform : root.transform.Find(path);
            if (t == null) throw new AssetLoadException($"No object \"{path}\" under \"{root.name}\".");
            return Fitting(t.gameObject, type, colon < 0 ? null : s.Substring(colon + 1), s);
        }

        // The object itself, or its component of the named type (or of the member's type).
        static Object Fitting(GameObject go, Type type, string typeName, string reference)
        {
            if (typeName == null && type.IsAssignableFrom(typeof(GameObject))) return go;
            foreach (Component c in go.GetComponents<Component>())
            {
                bool named = typeName == null;
                for (Type t = c.GetType(); !named && t != null; t = t.BaseType) named = t.Name == typeName || t.FullName == typeName;
                if (named && type.IsInstanceOfType(c)) return c;
                if (named && type == typeof(GameObject)) return go;
            }
            throw new AssetLoadException($"\"{reference}\" has no {typeName ?? type.Name}.");
        }

        static UnityEventBase Listeners(JsonData calls, UnityEventBase ev, GameObject root)
        {
            foreach (JsonData call in Items(calls))
            {
                Object target = Reference((string)call["target"], typeof(Object), root);
                object arg = Has(call, "object") ? Reference((string)call["object"], typeof(Object), root)
                    : !Has(call, "arg") ? null : call["arg"].IsString ? (string)call["arg"] : call["arg"].IsBoolean ? (bool)call["arg"]
                    : call["arg"].IsDouble ? (object)(float)(double)call["arg"] : (int)Number(call["arg"]);
                ev.AddPersistentListener(target, (string)call["method"], arg);
            }
            return ev;
        }

        static bool Has(JsonData node, string key) => node.IsObject && node.ContainsKey(key) && node[key] != null;

        static IEnumerable<JsonData> Items(JsonData array)
        {
            for (int i = 0; i < array.Count; i++) yield return array[i];
        }

        // A type by full name, else by plain name: global types first, then UnityEngine ones, then any.
        static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type found)) return found;
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.IsGenericTypeDefinition) continue;
                    int rank = t.FullName == name ? 0 : t.Name != name || t.IsNested ? -1
                        : t.Namespace == null ? 1 : t.Namespace.StartsWith("UnityEngine") ? 2 : 3;
                    if (rank >= 0 && rank < bestRank) { best = t; bestRank = rank; }
                }
            }
            return s_Types[name] = best;
        }
    }
}

// Stands in for Unity's Object.Instantiate: copies a GameObject hierarchy (or a component's, or a
// ScriptableObject) as Unity's serializer would. Game fields copied: public ones and [SerializeField]
// non-public ones of serializable types (primitives, enums, strings, Unity structs, UnityEngine.Object
// references, [Serializable] classes and structs deep-copied, arrays and Lists of these); null strings,
// arrays, Lists and [Serializable] objects come out empty, as Unity's serializer makes them.
// Stand-in components (declared in this assembly) have every instance field copied but [NonSerialized]
// ones, readonly ones and delegates; their other class objects are shared. References to objects inside
// the copied hierarchy are pointed at the copies. The copy is built outside the scene, then joins it:
// Awake and OnEnable run for the active part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class ObjectCopy
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Stubs = typeof(Object).Assembly;
        static readonly HashSet<Type> s_Core = new HashSet<Type> { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original is ScriptableObject ? ScriptableObject.Create(original.GetType(), false) : (Object)Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                (copy as ScriptableObject)?.SendLoaded();
                return copy;
            }
            GameObject root = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            Transform t = root.m_Transform, st = src.m_Transform;
            if (parent != null) t.SetParent(parent, false);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent == null || worldStays)
            {
                t.rotation = st.rotation;
                if (parent != null) t.localScale = Div(st.lossyScale, parent.lossyScale);
                t.position = st.position;
            }
            Lifecycle.EnterScene(root);
            return map[original];
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false);
            if (src.m_Transform is RectTransform) Lifecycle.ReplaceTransform(g);
            g.m_Transform.CopyLocalFrom(src.m_Transform);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            g.layer = src.layer;
            g.hideFlags = src.hideFlags;
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = Lifecycle.AddRaw(g, c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                n.hideFlags = c.hideFlags;
                map[c] = n;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                Transform ct = CopyTree(child.gameObject, map).m_Transform;
                ct.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(ct);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && !s_Core.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == s_Stubs;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth, stub));
                }
            }
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Serializable(e);
            }
            if (t.Assembly == s_Stubs) return t.IsValueType || t.IsSerializable;
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, bool stub)
        {
            if (v == null) return stub ? null : Empty(declared, depth);
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Type e = t.GetElementType();
                Array r = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), e, map, depth + 1, stub), i);
                return r;
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) r.Add(CopyValue(x, e, map, depth + 1, stub));
                return r;
            }
            if ((t.Assembly == s_Stubs && t.IsValueType) || (stub && !Serializable(t))) return v;
            if (depth >= 10) return null;
            // The copy is made from the value's runtime type, so a subclass instance held in a
            // field, array or List declared as its base class stays that subclass here, with its
            // extra fields copied. Unity serializes such a field (one without
            // [SerializeReference]) as its declared type, so in Unity the clone gets a base-class
            // instance and the subclass fields are dropped.
            object n = t.IsValueType ? v : Create(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        static object Empty(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || depth >= 10) return null;
            return Create(t);
        }

        internal static object Create(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : FormatterServices.GetUninitializedObject(t);
    }
}

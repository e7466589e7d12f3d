// Stands in for Unity's UnityEngine.Object: name, instance id, hideFlags, Unity's null rule (a destroyed
// object equals null and is false as a bool), Instantiate (a deep copy, see ObjectCopy.cs), Destroy at
// the end of the frame or after a delay (scaled time), DontDestroyOnLoad, FindObjectOfType(s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        [NonSerialized] internal readonly int m_Id = --s_NextId;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyPending;
        [NonSerialized] string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_Id;
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override int GetHashCode() => m_Id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;

        internal void Send(System.Reflection.MethodInfo m) { if (m != null) Messages.Call(this, m, null); }
        internal static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static Object Instantiate(Object original) => ObjectCopy.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => ObjectCopy.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => ObjectCopy.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ObjectCopy.Instantiate(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => ObjectCopy.Instantiate(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        /// <summary>Destroys at the end of this frame, or after t seconds of scaled game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj) || obj.m_DestroyPending) return;
            if (obj is GameObject g ? !g.m_InScene : obj is Component c && !c.gameObject.m_InScene)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (t > 0f) { Lifecycle.s_Delayed.Add((obj, Time.s_Time + t)); return; }
            obj.m_DestroyPending = true;
            Lifecycle.s_PendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.SetDontDestroy(true);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T o in FindAll<T>()) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(FindAll<T>()).ToArray();

        // Objects on active scene GameObjects (not assets, not inactive ones), as Unity's default.
        static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) { yield return t; continue; }
                foreach (Component c in go.m_Components.ToArray())
                    if (c is T tc && !c.m_Destroyed) yield return tc;
            }
        }
    }
}

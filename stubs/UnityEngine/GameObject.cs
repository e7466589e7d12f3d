// Stands in for Unity's GameObject: name, tag, layer, active flags, components, Find.
//
// Internal API for the other stand-ins (all in this assembly):
//   GameObject.CreateAsset(name)      a GameObject outside the scene (a prefab asset): no messages, not
//                                     found by Find/FindObjectOfType; Object.Instantiate of it gives a
//                                     live scene copy (Awake/OnEnable run). Make every object of an asset
//                                     hierarchy with CreateAsset and join them with SetParent; components
//                                     added, SetActive and enabled on assets send nothing. Destroy of an
//                                     asset is refused, as Unity; Lifecycle.DestroyNow releases one.
//   go.AddComponent(Type)             adds a component by type (RequireComponent honoured; adding a
//                                     RectTransform replaces the plain Transform).
//   go.m_Components                   the components, Transform first (read only, please).
//   go.m_InScene                      false for assets.
//   go.SendMessageToAll(name, arg)    calls the method `name` (any access, one parameter or none) on every
//                                     MonoBehaviour of the object, enabled or not (Unity's rule for
//                                     OnTriggerEnter2D, OnCollisionEnter2D...); exceptions are logged.
//   GameObject.SceneObjects()         every live scene GameObject (active or not), in creation order.
//   GameObject.LiveComponents<T>()    every T on live scene GameObjects (active or not).
//   Component hooks (Component.cs): OnEngineAwake/OnEngineEnable/OnEngineDisable/OnEngineDestroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_InScene;
        [NonSerialized] internal bool m_DontDestroy;
        [NonSerialized] string m_Tag = "Untagged";

        static readonly List<GameObject> s_Scene = new List<GameObject>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_InScene = inScene;
            Lifecycle.AddRaw(this, typeof(Transform));
            if (inScene) s_Scene.Add(this);
        }

        internal static GameObject CreateAsset(string name) => new GameObject(name, false);

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (!m_InScene || m_Destroyed) return;
            bool now = activeInHierarchy;
            if (!was && now) Lifecycle.Activate(this);
            else if (was && !now) Lifecycle.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && FindComponent(need) == null) AddComponent(need);
            if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) return Lifecycle.ReplaceTransform(this);
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            Component c = Lifecycle.AddRaw(this, type);
            if (m_InScene && activeInHierarchy) Lifecycle.ActivateComponent(c);
            return c;
        }

        Component FindComponent(Type t)
        {
            foreach (Component c in m_Components) if (t.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in m_Transform.m_Children)
            {
                t = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Finds an active scene object by name, or by path "A/B/C" ("/A/B" from a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool rootOnly = name.StartsWith("/");
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.m_Transform.m_Parent != null)) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal void SetDontDestroy(bool value)
        {
            m_DontDestroy = value;
            foreach (Transform child in m_Transform.m_Children) child.gameObject.SetDontDestroy(value);
        }

        internal void SendMessageToAll(string method, object arg)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    MethodInfo m = Messages.Find(mb.GetType(), method, arg);
                    if (m != null) Messages.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Scene.Count; i++)
                if (!s_Scene[i].m_Destroyed) yield return s_Scene[i];
        }

        internal static IEnumerable<T> LiveComponents<T>()
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is T t && !c.m_Destroyed) yield return t;
        }

        internal static void Register(GameObject go) => s_Scene.Add(go);
        internal static void Compact() => s_Scene.RemoveAll(g => g.m_Destroyed);
        internal static void ClearScene() => s_Scene.Clear();
    }
}

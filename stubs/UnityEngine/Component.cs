// Stands in for Unity's Component and Behaviour: the link to the GameObject, shortcuts to its
// GetComponent family, and Behaviour.enabled, whose changes raise OnEnable/OnDisable.
//
// Hooks for other stand-ins (override in a Component subclass of this assembly; the core calls them at
// the moments Unity would send the message, for every component, MonoBehaviour or not):
//   OnEngineAwake()   the object became active in the scene for the first time with this component
//   OnEngineEnable()  the component became enabled and active (Behaviour.enabled and activeInHierarchy;
//                     for a plain Component: the object became active)
//   OnEngineDisable() the reverse (also before destruction)
//   OnEngineDestroy() destruction of a component whose Awake ran
// Object.Instantiate copies every instance field that a stand-in component declares, except
// [NonSerialized] ones and delegates: mark runtime state (tween lists, handles...) [NonSerialized].
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Constructing;
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnableCalled;

        public Component() { m_GameObject = s_Constructing; }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);

        internal virtual bool IsEnabledForMessages => true;
        internal virtual void OnEngineAwake() { }
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || !m_GameObject.m_InScene) return;
                if (value && m_Awoken && m_GameObject.activeInHierarchy) Lifecycle.Enable(this);
                else if (!value) Lifecycle.Disable(this);
            }
        }

        internal override bool IsEnabledForMessages => m_Enabled;
        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy;
    }
}

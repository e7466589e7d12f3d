// Stands in for Unity's object lifecycle (engine internals): creating components, Awake/OnEnable on
// activation, Start before the first Update, OnDisable/OnDestroy on deactivation and destruction, the
// end-of-frame destruction queue, and the reflection cache of message methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<(Object obj, double at)> s_Delayed = new List<(Object, double)>();

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        internal static Component AddRaw(GameObject go, Type type)
        {
            GameObject prev = Component.s_Constructing;
            Component.s_Constructing = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.s_Constructing = prev; }
            c.m_GameObject = go;
            if (c is Transform t) { go.m_Transform = t; go.m_Components.Insert(0, t); }
            else go.m_Components.Add(c);
            if (c is MonoBehaviour mb && go.m_InScene) s_Behaviours.Add(mb);
            return c;
        }

        internal static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            go.m_Components.RemoveAt(0);
            var rt = (RectTransform)AddRaw(go, typeof(RectTransform));
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            rt.localPosition = old.localPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            old.m_Destroyed = true;
            return rt;
        }

        // A hierarchy built outside the scene (an Instantiate copy) joins it: registered, then Awake/OnEnable.
        internal static void EnterScene(GameObject root)
        {
            MarkInScene(root);
            if (root.activeInHierarchy) Activate(root);
        }

        static void MarkInScene(GameObject go)
        {
            go.m_InScene = true;
            GameObject.Register(go);
            foreach (Component c in go.m_Components) if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            foreach (Transform child in go.m_Transform.m_Children) MarkInScene(child.gameObject);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) return;
                if (!c.m_Destroyed) ActivateComponent(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf && go.activeInHierarchy && !child.m_Destroyed) Activate(child.gameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            if (!c.m_Awoken) { c.m_Awoken = true; Guard(c.OnEngineAwake); }
            if (c.IsEnabledForMessages && !c.m_Destroyed && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.m_EnableCalled) return;
            c.m_EnableCalled = true;
            Guard(c.OnEngineEnable);
            if (c is MonoBehaviour mb && !mb.m_Started) s_PendingStart.Add(mb);
        }

        internal static void Disable(Component c)
        {
            if (!c.m_EnableCalled) return;
            c.m_EnableCalled = false;
            Guard(c.OnEngineDisable);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] list = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                    if (!mb.m_Started && mb.isActiveAndEnabled)
                    {
                        mb.m_Started = true;
                        mb.Send(Messages.Of(mb.GetType()).Start);
                    }
            }
        }

        // Calls FixedUpdate, Update or LateUpdate on every started, active and enabled MonoBehaviour.
        internal static void CallAll(Func<Messages, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
                MethodInfo m = pick(Messages.Of(mb.GetType()));
                if (m != null) Messages.Call(mb, m, null);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            switch (o)
            {
                case GameObject go:
                    DestroyTree(go);
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    break;
                case Transform t:
                    o.m_DestroyPending = false;
                    Debug.LogError($"Can't destroy Transform component of '{t.name}'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    so.Send(Messages.Of(so.GetType()).OnDisable);
                    so.Send(Messages.Of(so.GetType()).OnDestroy);
                    so.m_Destroyed = true;
                    break;
                default:
                    o.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            Disable(c);
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c.m_Awoken) Guard(c.OnEngineDestroy);
            c.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Component c in go.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed) Guard(c.OnEngineDestroy);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        // End of frame: due delayed destroys join the queue; the queue is emptied (OnDestroy may add more).
        internal static void ProcessDestroys()
        {
            for (int i = 0; i < s_Delayed.Count; i++)
            {
                (Object obj, double at) = s_Delayed[i];
                if (Time.s_Time + 1e-6 < at) continue;
                s_Delayed.RemoveAt(i--);
                if (!obj.m_Destroyed && !obj.m_DestroyPending) { obj.m_DestroyPending = true; s_PendingDestroy.Add(obj); }
            }
            while (s_PendingDestroy.Count > 0)
            {
                Object[] list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            GameObject.Compact();
        }

        // Destroys every scene root (but those kept by DontDestroyOnLoad unless all is set) at once.
        internal static void DestroyScene(bool all)
        {
            foreach (GameObject go in new List<GameObject>(GameObject.SceneObjects()))
                if (go.m_Transform.m_Parent == null && (all || !go.m_DontDestroy)) DestroyNow(go);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            GameObject.Compact();
        }

        internal static void Clear()
        {
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_Delayed.Clear();
            GameObject.ClearScene();
        }
    }

    // The message methods of a type, found by name whatever their access, the most derived first.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Named = new Dictionary<(Type, string, Type), MethodInfo>();
        internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;

        internal static Messages Of(Type t)
        {
            if (s_Cache.TryGetValue(t, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(t, "Awake", null), OnEnable = Find(t, "OnEnable", null), Start = Find(t, "Start", null),
                Update = Find(t, "Update", null), FixedUpdate = Find(t, "FixedUpdate", null), LateUpdate = Find(t, "LateUpdate", null),
                OnDisable = Find(t, "OnDisable", null), OnDestroy = Find(t, "OnDestroy", null), OnApplicationQuit = Find(t, "OnApplicationQuit", null),
            };
            return s_Cache[t] = m;
        }

        // A method `name` with no parameter, or with one that takes arg (a message may leave its parameter out).
        internal static MethodInfo Find(Type type, string name, object arg)
        {
            var key = (type, name, arg?.GetType());
            if (s_Named.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { found = m; break; }
                    if (ps.Length == 0 && found == null) found = m;
                }
            return s_Named[key] = found;
        }

        internal static void Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                // Here any message whose method returns an IEnumerator is started as a coroutine.
                // Unity does this for Start, but it does not run Update, FixedUpdate or LateUpdate
                // as coroutines and logs a script error instead.
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

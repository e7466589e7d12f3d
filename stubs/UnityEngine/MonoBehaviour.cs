// Stands in for Unity's MonoBehaviour: message methods found by name (Lifecycle.cs/Messages), coroutines
// (Coroutine.cs), Invoke by name after a delay, print.
// Stand-in subclasses that override the OnEngine* hooks must call base, which sends the game's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, MethodInfo m, double at, int frame)> s_Invokes = new List<(MonoBehaviour, MethodInfo, double, int)>();

        internal override void OnEngineAwake() => Send(Messages.Of(GetType()).Awake);
        internal override void OnEngineEnable() => Send(Messages.Of(GetType()).OnEnable);
        internal override void OnEngineDisable() => Send(Messages.Of(GetType()).OnDisable);
        internal override void OnEngineDestroy() => Send(Messages.Of(GetType()).OnDestroy);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            return Start(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return Start((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine Start(IEnumerator routine, string name)
        {
            if (m_Destroyed || !m_GameObject.m_InScene || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name ?? this.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, name);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) routine.Stop();
        }

        /// <summary>Stops the coroutines of this behaviour that were started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_Name == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }

        /// <summary>Calls the method by name after time seconds of scaled game time.</summary>
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, null);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called."); return; }
            s_Invokes.Add((this, m, Time.s_Time + time, Time.frameCount));
        }

        public static void print(object message) => Debug.Log(message);

        internal static void RunInvokes()
        {
            for (int i = 0; i < s_Invokes.Count; i++)
            {
                var (mb, m, at, frame) = s_Invokes[i];
                if (mb.m_Destroyed) { s_Invokes.RemoveAt(i--); continue; }
                if (frame >= Time.frameCount || Time.s_Time + 1e-6 < at) continue;
                s_Invokes.RemoveAt(i--);
                Messages.Call(mb, m, null);
            }
        }

        internal static void ClearInvokes() => s_Invokes.Clear();
    }
}

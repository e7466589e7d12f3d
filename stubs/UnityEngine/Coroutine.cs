// Stands in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds (scaled time),
// WaitForSecondsRealtime (unscaled), WaitForFixedUpdate, and the scheduler that resumes them in the frame
// loop. `yield return null` (or any other object) waits for the next frame; a nested IEnumerator runs at
// once and its parent goes on when it ends; `yield return coroutine` waits until it ends (a stopped
// coroutine never wakes its waiters, as in Unity; one that stops its own MonoBehaviour's coroutines and
// then runs to its end has ended, and wakes them). A coroutine stops when its MonoBehaviour's GameObject
// is deactivated or destroyed; an exception is logged and ends it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { None, Frame, Seconds, Realtime, Fixed, Coroutine }

        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static int s_FixedPass;
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_Name;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        Wait m_Wait;
        double m_At;
        int m_Mark;
        List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            m_Owner = owner;
            m_Name = name;
            m_Stack.Push(routine);
            s_All.Add(this);
            owner.m_Coroutines.Add(this);
        }

        internal void Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done)
                {
                    if (!more && m_Stack.Count == 1) Finish();
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: Set(Wait.Seconds, Time.s_Time + w.m_Seconds); return;
                    case WaitForSecondsRealtime r: Set(Wait.Realtime, Time.s_UnscaledTime + r.m_Seconds); return;
                    case WaitForFixedUpdate _: m_Wait = Wait.Fixed; m_Mark = s_FixedPass; return;
                    case Coroutine c when !c.m_Done: m_Wait = Wait.Coroutine; (c.m_Waiters ??= new List<Coroutine>()).Add(this); return;
                    case IEnumerator e: m_Stack.Push(e); continue;
                    default: Set(Wait.Frame, 0); return;
                }
            }
        }

        void Set(Wait wait, double at)
        {
            m_Wait = wait;
            m_At = at;
            m_Mark = Time.frameCount;
        }

        void Finish()
        {
            Stop();
            if (m_Waiters == null) return;
            foreach (Coroutine w in m_Waiters.ToArray())
                if (!w.m_Done && w.m_Wait == Wait.Coroutine) { w.m_Wait = Wait.None; w.Advance(); }
            m_Waiters = null;
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // After Update: coroutines waiting for a later frame or for (realtime) seconds.
        internal static void ResumeUpdate()
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_Mark >= Time.frameCount) continue;
                bool due = c.m_Wait == Wait.Frame
                    || (c.m_Wait == Wait.Seconds && Time.s_Time + 1e-6 >= c.m_At)
                    || (c.m_Wait == Wait.Realtime && Time.s_UnscaledTime + 1e-6 >= c.m_At);
                if (due) { c.m_Wait = Wait.None; c.Advance(); }
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        // After each fixed step (FixedUpdate and physics): coroutines that yielded WaitForFixedUpdate before it.
        internal static void ResumeFixed()
        {
            int pass = ++s_FixedPass;
            foreach (Coroutine c in s_All.ToArray())
                if (!c.m_Done && c.m_Wait == Wait.Fixed && c.m_Mark < pass) { c.m_Wait = Wait.None; c.Advance(); }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_All) c.m_Done = true;
            s_All.Clear();
        }
    }
}

// Stands in for Unity's player loop (not Unity API): the start and the tests drive it.
// One Step() is one frame, in Unity's order:
//   time advances (1/60 s unscaled; deltaTime = that * timeScale), Input takes the Devices' state,
//   Start of newly enabled behaviours,
//   fixed steps while the fixed time lags (Time.fixedDeltaTime each): FixedUpdate, FixedStep event,
//     WaitForFixedUpdate coroutines,
//   Update, Invoke calls, coroutines (null, WaitForSeconds, WaitForSecondsRealtime), UpdateStep
//     event, posted async continuations (the loop's SynchronizationContext: Unity runs them after
//     the Update scripts, DOTween's among them),
//   LateUpdate, destruction of objects destroyed this frame (OnDisable/OnDestroy), a pending scene
//     load, OnApplicationQuit after Application.Quit,
//   then it sleeps while game time is ahead of real time, so `await Task.Delay(ms)` keeps step.
// Exceptions from game code are logged (Debug.LogException) and the loop goes on.
//
// Internal API for the other stand-ins (this assembly):
//   FrameLoop.FixedStep    after each fixed step's FixedUpdate calls (physics, fixed-update tweens)
//   FrameLoop.UpdateStep   each frame after Update and coroutines, before LateUpdate (tweens, Spine,
//                          Animator, audio, particles); Time.deltaTime/unscaledDeltaTime are the frame's
//   FrameLoop.Resetting    raised by Reset after every object is destroyed: clear your state
//   Lifecycle.DestroyNow(obj)        destroys at once (also assets: marks them destroyed, no messages)
//   GameObject internals             see GameObject.cs; Component hooks: see Component.cs
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameLoop
    {
        internal static event Action FixedStep, UpdateStep, Resetting;
        static LoopContext s_Context = new LoopContext();
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_AnchorReal, s_AnchorGame;
        static bool s_QuitSent;

        /// <summary>Set by Application.Quit; Run and RunUntil stop at the end of that frame.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            Time.frameCount++;
            Time.s_UnscaledDelta = Time.FrameStep;
            Time.s_Delta = Time.FrameStep * Time.timeScale;
            Time.s_UnscaledTime += Time.s_UnscaledDelta;
            Time.s_Time += Time.s_Delta;
            Input.BeginFrame();
            Lifecycle.RunStarts();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                try
                {
                    Lifecycle.RunStarts();
                    Lifecycle.CallAll(m => m.FixedUpdate);
                    Raise(FixedStep);
                    Coroutine.ResumeFixed();
                }
                finally { Time.s_InFixed = false; }
            }
            Lifecycle.RunStarts();
            Lifecycle.CallAll(m => m.Update);
            MonoBehaviour.RunInvokes();
            Coroutine.ResumeUpdate();
            Raise(UpdateStep);
            s_Context.RunPosted();
            Lifecycle.CallAll(m => m.LateUpdate);
            Lifecycle.ProcessDestroys();
            SceneManager.ApplyPending();
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour mb in Lifecycle.s_Behaviours.ToArray())
                    if (!mb.m_Destroyed) mb.Send(Messages.Of(mb.GetType()).OnApplicationQuit);
            }
            Pace();
        }

        /// <summary>Runs frames until that much unscaled game time has passed (or Quit).</summary>
        public static void Run(float seconds)
        {
            double end = Time.s_UnscaledTime + seconds - 1e-6;
            while (Time.s_UnscaledTime < end && !QuitRequested) Step();
        }

        /// <summary>Runs frames until the condition holds (true) or maxSeconds of game time pass (false).</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = Time.s_UnscaledTime + maxSeconds - 1e-6;
            while (true)
            {
                if (condition()) return true;
                if (Time.s_UnscaledTime >= end || QuitRequested) return false;
                Step();
            }
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears coroutines, invokes,
        /// posted continuations, input, time, screen and scene state.</summary>
        public static void Reset()
        {
            // Async work of the objects being destroyed resumes on the old context, which is
            // abandoned: a later run never sees it.
            s_Context.Abandon();
            s_Context = new LoopContext();
            SynchronizationContext.SetSynchronizationContext(s_Context);
            Lifecycle.DestroyScene(true);
            Coroutine.Clear();
            MonoBehaviour.ClearInvokes();
            Lifecycle.Clear();
            Input.Reset();
            Time.Reset();
            Screen.Reset();
            SceneManager.Reset();
            QuitRequested = false;
            s_QuitSent = false;
            Raise(Resetting);
            s_AnchorReal = s_Clock.Elapsed.TotalSeconds;
            s_AnchorGame = 0;
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList()) Lifecycle.Guard(a);
        }

        static void Pace()
        {
            double ahead = (Time.s_UnscaledTime - s_AnchorGame) - (s_Clock.Elapsed.TotalSeconds - s_AnchorReal);
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            else if (ahead < -0.25) { s_AnchorReal = s_Clock.Elapsed.TotalSeconds; s_AnchorGame = Time.s_UnscaledTime; }
        }

        // Unity's SynchronizationContext: continuations posted from any thread run on the loop, once a frame.
        sealed class LoopContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback d, object state)> m_Queue = new Queue<(SendOrPostCallback, object)>();

            bool m_Abandoned;

            public override void Post(SendOrPostCallback d, object state) { lock (m_Queue) if (!m_Abandoned) m_Queue.Enqueue((d, state)); }
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;

            internal void RunPosted()
            {
                int n;
                lock (m_Queue) n = m_Queue.Count;
                for (int i = 0; i < n; i++)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (m_Queue) item = m_Queue.Dequeue();
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            internal void Abandon() { lock (m_Queue) { m_Abandoned = true; m_Queue.Clear(); } }
        }
    }
}

// Stands in for Unity's ParticleSystem: play, pause, stop and simulate state with the main and
// emission module settings the code reads and writes; no particles are made. A playing system
// that does not loop stops once its duration has passed on the frame loop (scaled time), and a
// stopped system acts on its stopAction (Callback sends OnParticleSystemStopped). Play on awake
// (Unity's default) starts a system when its object becomes active.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    public class ParticleSystem : Component, IMediaTicking
    {
        float m_Duration = 5f;
        bool m_Looping = true;
        float m_StartLifetime = 5f;
        float m_StartSize = 1f;
        ParticleSystemStopAction m_StopAction;
        bool m_EmissionEnabled = true;
        bool m_PlayOnAwake = true;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] float m_Time;

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // A view on the system's main settings, as Unity's module structs are.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public bool loop { get => m_System.m_Looping; set => m_System.m_Looping = value; }
            public MinMaxCurve startLifetime { get => m_System.m_StartLifetime; set => m_System.m_StartLifetime = value.constant; }
            public MinMaxCurve startSize { get => m_System.m_StartSize; set => m_System.m_StartSize = value.constant; }
            public ParticleSystemStopAction stopAction { get => m_System.m_StopAction; set => m_System.m_StopAction = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public bool enableEmission { get => m_EmissionEnabled; set => m_EmissionEnabled = value; }
        public bool isPlaying => m_Playing && !m_Paused;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_Playing) ps.m_Time = 0f;
                ps.m_Playing = true;
                ps.m_Paused = false;
                MediaLoop.Add(ps);
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps.m_Playing) ps.m_Paused = true;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps.m_Playing) ps.Stopped();
        }

        // Removes the live particles; there are none headless.
        public void Clear(bool withChildren = true) { }

        // Advances the system by t seconds (from the start if restart) and leaves it paused.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (restart || !ps.m_Playing) ps.m_Time = 0f;
                ps.m_Playing = ps.m_Paused = true;
                ps.Advance(t);
            }
        }

        // Unity plays a system set to play on awake when its object becomes active, and stops it when
        // the object goes inactive.
        internal override void OnEngineEnable()
        {
            if (m_PlayOnAwake) Play(false);
        }

        internal override void OnEngineDisable() => m_Playing = m_Paused = false;

        bool IMediaTicking.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (m_Playing && !m_Paused && gameObject.activeInHierarchy) Advance(deltaTime);
            return m_Playing;
        }

        void Advance(float t)
        {
            m_Time += t;
            if (!m_Looping && m_Time >= m_Duration) Stopped();
        }

        void Stopped()
        {
            m_Playing = m_Paused = false;
            switch (m_StopAction)
            {
                case ParticleSystemStopAction.Callback: gameObject.SendMessageToAll("OnParticleSystemStopped", null); break;
                case ParticleSystemStopAction.Disable: gameObject.SetActive(false); break;
                case ParticleSystemStopAction.Destroy: Destroy(gameObject); break;
            }
        }

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
    }
}

// Stands in for Unity's AudioSource: it keeps its clip, volume, loop and mute settings and plays
// silently: isPlaying stays true until the clip's length has passed (unscaled time, as audio is),
// or for ever when looping. playOnAwake starts the clip when the source is enabled; disabling it
// stops it.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour, IMediaTicking
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        bool m_Loop;
        bool m_Mute;
        bool m_PlayOnAwake = true;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] float m_Time;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool isPlaying => m_Playing && !m_Paused;

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            m_Time = 0f;
            m_Playing = true;
            m_Paused = false;
            MediaLoop.Add(this);
        }

        public void Stop()
        {
            m_Playing = m_Paused = false;
            m_Time = 0f;
        }

        public void Pause()
        {
            if (isPlaying) m_Paused = true;
        }

        public void UnPause() => m_Paused = false;

        internal override void OnEngineEnable()
        {
            if (m_PlayOnAwake) Play();
        }

        internal override void OnEngineDisable() => Stop();

        bool IMediaTicking.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (!m_Playing) return false;
            if (m_Paused) return true;
            float length = m_Clip != null ? m_Clip.length : 0f;
            m_Time += unscaledDeltaTime;
            if (m_Time >= length)
            {
                if (m_Loop && length > 0f) m_Time %= length;
                else Stop();
            }
            return m_Playing;
        }
    }
}

// Stands in for Unity's VideoPlayer and VideoClip (namespace UnityEngine.Video): the player keeps
// its clip, target texture and per-track direct audio volumes and shows nothing. A placeholder
// clip lasts 1 s.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        double m_Length = 1.0;

        // The clip's length in seconds.
        public double length => m_Length;
    }

    public class VideoPlayer : Behaviour
    {
        VideoClip m_Clip;
        RenderTexture m_TargetTexture;
        [NonSerialized] readonly Dictionary<ushort, float> m_DirectAudioVolumes = new Dictionary<ushort, float>();

        public VideoClip clip { get => m_Clip; set => m_Clip = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }

        public void SetDirectAudioVolume(ushort trackIndex, float volume) => m_DirectAudioVolumes[trackIndex] = Mathf.Clamp01(volume);
    }
}

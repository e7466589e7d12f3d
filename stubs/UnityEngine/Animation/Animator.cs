// Stands in for Unity's Animator, RuntimeAnimatorController, AnimationClip, AnimatorClipInfo and
// AnimatorUpdateMode: the animator keeps its current state per layer, its parameters, speed and
// update mode, and animates nothing.
// A controller lists its clips by name (a placeholder clip of 1 s each) and may name a default
// state, entered whenever the animator is enabled. A played state's clip is the controller's clip
// of that name; a state that is not among them has no motion (no clip info). With no controller,
// or one listing no clips, every played state has a clip named after it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AnimationClip : Object
    {
        float m_Length = 1f;

        public float length => m_Length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        string[] clips = new string[0];
        string defaultState = null;
        [NonSerialized] AnimationClip[] m_Clips;

        public AnimationClip[] animationClips
        {
            get
            {
                if (m_Clips == null)
                {
                    m_Clips = new AnimationClip[clips.Length];
                    for (int i = 0; i < clips.Length; i++) m_Clips[i] = new AnimationClip { name = clips[i] };
                }
                return (AnimationClip[])m_Clips.Clone();
            }
        }

        internal string DefaultState => defaultState;

        internal AnimationClip ClipOf(string state)
        {
            if (clips.Length == 0) return null;
            foreach (AnimationClip c in animationClips)
                if (c.name == state) return c;
            return null;
        }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_Controller;
        float m_Speed = 1f;
        AnimatorUpdateMode m_UpdateMode;
        [NonSerialized] readonly Dictionary<int, AnimationClip> m_StateClips = new Dictionary<int, AnimationClip>();
        [NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public float speed { get => m_Speed; set => m_Speed = value; }
        public AnimatorUpdateMode updateMode { get => m_UpdateMode; set => m_UpdateMode = value; }

        // Enters the state on the layer (-1: the first layer) from its start.
        public void Play(string stateName, int layer = -1)
        {
            AnimationClip clip = m_Controller != null ? m_Controller.ClipOf(stateName) : null;
            if (clip == null && (m_Controller == null || m_Controller.animationClips.Length == 0))
                clip = new AnimationClip { name = stateName };
            m_StateClips[layer < 0 ? 0 : layer] = clip;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            m_StateClips.TryGetValue(layerIndex, out AnimationClip clip) && clip != null
                ? new[] { new AnimatorClipInfo { clip = clip, weight = 1f } }
                : new AnimatorClipInfo[0];

        public void SetTrigger(string name) => m_Parameters[name] = true;
        public void SetBool(string name, bool value) => m_Parameters[name] = value;

        internal override void OnEngineEnable()
        {
            if (m_Controller == null || string.IsNullOrEmpty(m_Controller.DefaultState)) return;
            m_StateClips.Clear();
            Play(m_Controller.DefaultState, 0);
        }
    }
}

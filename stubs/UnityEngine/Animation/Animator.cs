// Stands in for Unity's Animator, RuntimeAnimatorController, AnimationClip, AnimatorClipInfo and
// AnimatorUpdateMode: the animator keeps its current state per layer, its parameters, speed and
// update mode, and animates nothing.
// A controller lists its clips by name (a placeholder clip of 1 s each) and may name a default
// state, entered whenever the animator is enabled. A played state's clip is the controller's clip
// of that name; a state that is not among them has no motion (no clip info). With no controller,
// or one listing no clips, every played state has a clip named after it.
// A controller's "timings" give a clip its length, whether it loops or else which state follows it
// when it ends (an exit-time transition), and its animation events: the playing state's time runs
// on the frame loop (times speed, scaled or unscaled by updateMode), and each event whose time it
// passes calls its function on the animator's object, as Unity's do.
// A controller's "transitions" lead from a state to another when a trigger is set: a set trigger
// whose transition leaves the first layer's state is taken at once (and so used up).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AnimationClip : Object
    {
        internal float m_Length = 1f;
        internal bool m_Loop;
        internal string m_Next;
        internal AnimationEvent[] m_Events = new AnimationEvent[0];

        public float length => m_Length;
    }

    /// <summary>A call at a time of a clip: its function gets the string, else the int, else the float.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;

        internal object Argument => stringParameter ?? (intParameter != 0 ? intParameter : (object)floatParameter);
    }

    /// <summary>A clip's length, looping or next state, and events in a controller (not Unity API: the clip's data).</summary>
    [Serializable]
    internal class ClipTiming
    {
        public string clip;
        public float length = 1f;
        public bool loop;
        public string next;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>A transition from a state to another on a trigger in a controller (not Unity API: the controller's data).</summary>
    [Serializable]
    internal class TriggerTransition
    {
        public string from;
        public string trigger;
        public string to;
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
        ClipTiming[] timings = new ClipTiming[0];
        TriggerTransition[] transitions = new TriggerTransition[0];
        [NonSerialized] AnimationClip[] m_Clips;

        public AnimationClip[] animationClips
        {
            get
            {
                if (m_Clips == null)
                {
                    m_Clips = new AnimationClip[clips.Length];
                    for (int i = 0; i < clips.Length; i++)
                    {
                        m_Clips[i] = new AnimationClip { name = clips[i] };
                        foreach (ClipTiming t in timings)
                            if (t.clip == clips[i])
                            {
                                m_Clips[i].m_Length = t.length;
                                m_Clips[i].m_Loop = t.loop;
                                m_Clips[i].m_Next = t.next;
                                m_Clips[i].m_Events = t.events;
                            }
                    }
                }
                return (AnimationClip[])m_Clips.Clone();
            }
        }

        internal string DefaultState => defaultState;

        internal string TransitionOf(string state, string trigger)
        {
            foreach (TriggerTransition t in transitions)
                if (t.from == state && t.trigger == trigger) return t.to;
            return null;
        }

        internal AnimationClip ClipOf(string state)
        {
            if (clips.Length == 0) return null;
            foreach (AnimationClip c in animationClips)
                if (c.name == state) return c;
            return null;
        }
    }

    public class Animator : Behaviour, IMediaTicking
    {
        RuntimeAnimatorController m_Controller;
        float m_Speed = 1f;
        AnimatorUpdateMode m_UpdateMode;
        [NonSerialized] readonly Dictionary<int, AnimationClip> m_StateClips = new Dictionary<int, AnimationClip>();
        [NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        [NonSerialized] readonly Dictionary<int, float> m_StateTimes = new Dictionary<int, float>();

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
            m_StateTimes[layer < 0 ? 0 : layer] = 0f;
            if (clip != null && (clip.m_Events.Length > 0 || clip.m_Next != null))
            {
                Fire(clip, -1f, 0f);
                MediaLoop.Add(this);
            }
        }

        bool IMediaTicking.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (!isActiveAndEnabled) return true;
            float dt = (m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDeltaTime : deltaTime) * m_Speed;
            foreach (var state in new List<KeyValuePair<int, AnimationClip>>(m_StateClips))
            {
                AnimationClip clip = state.Value;
                if (clip == null || (clip.m_Events.Length == 0 && clip.m_Next == null)) continue;
                float from = m_StateTimes[state.Key], to = from + dt;
                if (clip.m_Loop && to >= clip.m_Length && clip.m_Length > 0f)
                {
                    Fire(clip, from, clip.m_Length);
                    to -= clip.m_Length;
                    from = -1f;
                }
                else if (!clip.m_Loop) to = Mathf.Min(to, clip.m_Length);
                m_StateTimes[state.Key] = to;
                Fire(clip, from, to);
                if (!clip.m_Loop && clip.m_Next != null && to >= clip.m_Length) Play(clip.m_Next, state.Key);
            }
            return true;
        }

        // Calls the events whose time lies in (from, to].
        void Fire(AnimationClip clip, float from, float to)
        {
            foreach (AnimationEvent e in clip.m_Events)
                if (e.time > from && e.time <= to) gameObject.SendMessageToAll(e.functionName, e.Argument);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            m_StateClips.TryGetValue(layerIndex, out AnimationClip clip) && clip != null
                ? new[] { new AnimatorClipInfo { clip = clip, weight = 1f } }
                : new AnimatorClipInfo[0];

        public void SetTrigger(string name)
        {
            m_StateClips.TryGetValue(0, out AnimationClip state);
            string to = m_Controller != null && state != null ? m_Controller.TransitionOf(state.name, name) : null;
            if (to != null) Play(to, 0);
            else m_Parameters[name] = true;
        }
        public void SetBool(string name, bool value) => m_Parameters[name] = value;

        internal override void OnEngineEnable()
        {
            if (m_Controller == null || string.IsNullOrEmpty(m_Controller.DefaultState)) return;
            m_StateClips.Clear();
            Play(m_Controller.DefaultState, 0);
        }
    }
}

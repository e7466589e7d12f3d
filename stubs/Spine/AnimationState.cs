// Stands in for the Spine runtime's AnimationState (namespace Spine): tracks of TrackEntry that
// play an animation from its start, loop it or hold it at its end, raise Complete at the end of
// each loop (or once, for a clip that does not loop), and are replaced by SetAnimation, faded out
// by SetEmptyAnimation (the track empties once the fade time has passed) or cleared by ClearTrack.
// The skeleton component advances the state each frame. The placeholder skeleton has no keyframe
// events, so Event is never raised.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        static readonly Animation EmptyAnimation = new Animation("<empty>", 0);

        readonly AnimationStateData data;

        public AnimationState(AnimationStateData data) => this.data = data ?? throw new ArgumentNullException(nameof(data));

        public event TrackEntryEventDelegate Event;

        /// <summary>The track entries by track index; a cleared track is null and the count never
        /// shrinks.</summary>
        public ExposedList<TrackEntry> Tracks { get; } = new ExposedList<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return SetCurrent(trackIndex, new TrackEntry(animation, loop, float.MaxValue));
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration) =>
            SetCurrent(trackIndex, new TrackEntry(EmptyAnimation, false, mixDuration));

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < Tracks.Count) Tracks.Items[trackIndex] = null;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < Tracks.Count ? Tracks.Items[trackIndex] : null;

        TrackEntry SetCurrent(int trackIndex, TrackEntry entry)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex), "trackIndex must be >= 0.");
            Tracks.EnsureCount(trackIndex + 1);
            Tracks.Items[trackIndex] = entry;
            return entry;
        }

        /// <summary>Advances every track by deltaTime seconds, then raises the Complete callbacks
        /// that came due (a callback may set new animations).</summary>
        internal void Update(float deltaTime)
        {
            var completed = new List<TrackEntry>();
            for (int i = 0; i < Tracks.Count; i++)
            {
                TrackEntry entry = Tracks.Items[i];
                if (entry == null) continue;
                float last = entry.trackTime, duration = entry.Animation.Duration;
                entry.trackTime += deltaTime;
                if (entry.loop
                        ? duration > 0 && Math.Floor(entry.trackTime / duration) > Math.Floor(last / duration)
                        : entry.trackTime >= duration && (last < duration || !entry.applied))
                    completed.Add(entry);
                entry.applied = true;
                if (entry.trackTime >= entry.trackEnd) Tracks.Items[i] = null;
            }
            foreach (TrackEntry entry in completed)
            {
                try
                {
                    entry.OnComplete();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class TrackEntry
    {
        internal readonly bool loop;
        internal readonly float trackEnd;
        internal float trackTime;
        internal bool applied;

        internal TrackEntry(Animation animation, bool loop, float trackEnd)
        {
            Animation = animation;
            this.loop = loop;
            this.trackEnd = trackEnd;
        }

        public Animation Animation { get; }

        /// <summary>Raised each time the animation reaches its end.</summary>
        public event AnimationState.TrackEntryDelegate Complete;

        internal void OnComplete() => Complete?.Invoke(this);
    }

    /// <summary>A keyframe event of an animation.</summary>
    public class Event
    {
        readonly string name;

        internal Event(string name) => this.name = name;

        public override string ToString() => name;
    }

    /// <summary>A list whose backing array is exposed.</summary>
    public class ExposedList<T>
    {
        internal T[] Items = new T[0];

        public int Count { get; private set; }

        internal void EnsureCount(int count)
        {
            if (count <= Count) return;
            if (Items.Length < count) Array.Resize(ref Items, count);
            Count = count;
        }
    }
}

// Stands in for the Spine runtime's skeleton data (namespace Spine): SkeletonData, Animation,
// Skeleton and AnimationStateData of a placeholder skeleton, which has every slot, attachment and
// non-empty animation name asked for, each animation lasting 1 s, and no keyframe events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        /// <summary>The animation of that name (null for an empty name).</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName), "animationName cannot be null.");
            if (animationName.Length == 0) return null;
            if (!animations.TryGetValue(animationName, out Animation animation))
                animations[animationName] = animation = new Animation(animationName, 1);
            return animation;
        }
    }

    public class Animation
    {
        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }

        /// <summary>Seconds.</summary>
        public float Duration { get; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        internal Skeleton(SkeletonData data) => Data = data;

        public SkeletonData Data { get; }

        /// <summary>Shows the named attachment in the slot (null hides the slot's attachment).</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            if (slotName == null) throw new ArgumentNullException(nameof(slotName), "slotName cannot be null.");
            attachments[slotName] = attachmentName;
        }
    }

    /// <summary>The mix (crossfade) durations between animations of one skeleton.</summary>
    public class AnimationStateData
    {
        readonly Dictionary<(string, string), float> mixes = new Dictionary<(string, string), float>();

        internal AnimationStateData(SkeletonData skeletonData) => SkeletonData = skeletonData;

        internal SkeletonData SkeletonData { get; }

        public void SetMix(string fromName, string toName, float duration)
        {
            Animation from = SkeletonData.FindAnimation(fromName), to = SkeletonData.FindAnimation(toName);
            if (from == null) throw new ArgumentException("Animation not found: " + fromName, nameof(fromName));
            if (to == null) throw new ArgumentException("Animation not found: " + toName, nameof(toName));
            mixes[(fromName, toName)] = duration;
        }
    }
}

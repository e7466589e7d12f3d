// Stands in for spine-unity's SkeletonDataAsset: the skeleton asset a skeleton component plays. With
// no skeleton file behind it, it holds a placeholder skeleton (see Skeleton.cs); like the runtime
// it keeps one skeleton data and one mix table for every component that uses it.
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;
        AnimationStateData stateData;

        public SkeletonData GetSkeletonData(bool quiet) => skeletonData ?? (skeletonData = new SkeletonData());

        public AnimationStateData GetAnimationStateData() =>
            stateData ?? (stateData = new AnimationStateData(GetSkeletonData(false)));
    }

    /// <summary>Advances the animation state of the enabled skeleton components after Update.</summary>
    internal static class SkeletonUpdater
    {
        internal interface IAnimated
        {
            void Advance(float deltaTime);
        }

        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

        static SkeletonUpdater()
        {
            FrameLoop.UpdateStep += Step;
            FrameLoop.Resetting += live.Clear;
        }

        internal static void Register(MonoBehaviour component)
        {
            if (!live.Contains(component)) live.Add(component);
        }

        static void Step()
        {
            live.RemoveAll(c => c == null);
            foreach (MonoBehaviour c in live.ToArray())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) ((IAnimated)c).Advance(Time.deltaTime);
        }
    }
}

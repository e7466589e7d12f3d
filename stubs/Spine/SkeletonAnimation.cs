// Stands in for spine-unity's SkeletonAnimation: the world-space skeleton component. It builds its
// skeleton and AnimationState from its SkeletonDataAsset on Awake (or on first use, or again with
// Initialize(true)), advances the state each frame by Time.deltaTime × timeScale, and AnimationName
// names the animation of track 0 (setting it starts that animation looping on track 0). Like the
// runtime's it requires a MeshRenderer, which draws nothing here.
using System;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour, SkeletonUpdater.IAnimated
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public Spine.AnimationState state;
        [SerializeField] string _animationName;
        bool valid;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>Track 0's animation. Setting the name last set again does nothing while track 0
        /// plays a looping animation; an empty name clears track 0.</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry entry = state.GetCurrent(0);
                return entry?.Animation.Name;
            }
            set
            {
                Initialize(false);
                if (_animationName == value && valid && state.GetCurrent(0)?.loop == true) return;
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, true);
            }
        }

        void Awake() => Initialize(false);

        /// <summary>Builds the skeleton and a new AnimationState (starting AnimationName's animation),
        /// unless already built and not overwritten. Without a SkeletonDataAsset nothing is built.</summary>
        public void Initialize(bool overwrite, bool quiet = false)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(quiet));
            state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
            valid = true;
            SkeletonUpdater.Register(this);
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, true);
        }

        void SkeletonUpdater.IAnimated.Advance(float deltaTime) => state?.Update(deltaTime * timeScale);
    }
}

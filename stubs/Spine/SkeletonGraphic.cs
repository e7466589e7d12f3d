// Stands in for spine-unity's SkeletonGraphic: the skeleton drawn as a UI Graphic (so its colour can
// be tweened). Like SkeletonAnimation it builds an AnimationState from its SkeletonDataAsset and
// advances it each frame by Time.deltaTime.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic, SkeletonUpdater.IAnimated
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        void Initialize()
        {
            if (state != null || skeletonDataAsset == null) return;
            state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
            SkeletonUpdater.Register(this);
        }

        void SkeletonUpdater.IAnimated.Advance(float deltaTime) => state?.Update(deltaTime);
    }
}

/*
 * Flux timeline event that, on each trigger, looks up the owner's SkeletonAnimation and loops
 * actionName on track 0.
 */
using Spine.Unity;
using UnityEngine;

public class FPlaySpineEvent : Flux.FEvent
{
        
    [SerializeField]
    string actionName;

    SkeletonAnimation _source;

    protected override void OnTrigger(float timeSinceTrigger)
    {
        base.OnTrigger(timeSinceTrigger);
        _source = Owner.GetComponent<SkeletonAnimation>();
        _source.AnimationState.SetAnimation(0, actionName, true);
    }
}

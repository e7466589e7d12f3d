using Spine;
using Spine.Unity;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Anim队列
/// </summary>
public class SpineAnimQueue : SpineBase
{
    public List<string> Anims;
    public bool Loop = true;
    public bool Two;

    /// <summary>
    /// Each time the object is enabled, it waits 50 ms before touching the Spine state.
    /// </summary>
    private async void OnEnable()
    {
        await Task.Delay(50);
        if (Two)
        {
            // In two-step mode, Anims[0] plays once and its Complete callback starts Anims[1] on
            // loop. The list needs at least two entries.
            SetAnimForce(Anims[0], false).Complete += (a) =>
            {
                SetAnimForce(Anims[1], true);
            };
        }
        else
        {
            if (AnimUI != null)
            {
                // The current animation on track 0 fades to empty over 0.2 s on whichever skeleton
                // exists. After a further 50 ms, the queue starts.
                AnimUI.AnimationState.SetEmptyAnimation(0, 0.2f);
            }
            if (Anim != null)
            {
                Anim.AnimationState.SetEmptyAnimation(0, 0.2f);
            }
            await Task.Delay(50);
            var anims = new List<string>();
            // A copy of Anims is passed, so the serialized list itself is not handed to
            // SetAnimQueue.
            Anims.ForEach(a => anims.Add(a));
            SetAnimQueue(anims, Loop, null, SpineAnimQueueMode.LoopLast);
        }
    }
}

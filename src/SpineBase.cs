/*
 * Wraps a Spine skeleton, either a world SkeletonAnimation or a UI SkeletonGraphic, with play
 * helpers. SetAnim declines to switch while an interaction runs, when the name is already playing,
 * or while CanChange is false. SetAnimForce ignores those checks and sets CanChange to its
 * argument, and Update unlocks CanChange after just over one second of non-performance time.
 * SetAnimQueue chains clips through each track's Complete event, recursing on the same list, so
 * the caller's list is consumed.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;

public abstract class SpineBase : MonoBehaviour
{
    /// <summary>
    /// When false, SetAnim does nothing and queued continuations stop.
    /// </summary>
    public bool CanChange = true;

    public SkeletonAnimation Anim;
    public SkeletonGraphic AnimUI;

    /// <summary>
    /// Seconds accumulated while CanChange is false.
    /// </summary>
    private float m_CantChangeTime;

    /// <summary>
    /// Fills missing references from this GameObject; either one can stay null.
    /// </summary>
    private void Start()
    {
        if (Anim == null)
        {
            Anim = GetComponent<SkeletonAnimation>();
        }

        if (AnimUI == null)
        {
            AnimUI = GetComponent<SkeletonGraphic>();
        }
    }

    private void Update()
    {
        // The unlock timer pauses during a performance, so the lock lasts longer.
        if (Player.IsPerformancing)
        {
            return;
        }

        if (!CanChange)
        {
            m_CantChangeTime += Time.deltaTime;
            // At 60 fps, the lock lifts on the 61st frame, since 61/60 is about 1.017 s.
            if (m_CantChangeTime > 1f)
            {
                CanChange = true;
                m_CantChangeTime = 0;
            }
        }
    }


    /// <summary>
    /// Returns null when it skips, so callers must check before adding handlers. For looping clips,
    /// Spine raises Complete at the end of each loop, so callBack can run repeatedly.
    /// </summary>
    public TrackEntry SetAnim(string animName, bool loop = true, Action<TrackEntry> callBack = null, int track = 0)
    {
        if (Player.InTheInteraction)
        {
            return null;
        }

        if (Anim.AnimationName == animName)
        {
            return null;
        }

        if (!CanChange)
        {
            return null;
        }

        TrackEntry temp = Anim.AnimationState.SetAnimation(track, animName, loop);
        temp.Complete += (a) => { callBack?.Invoke(a); };
        return temp;
    }

    public string GetCurAnimName()
    {
        if (Anim == null)
            return "";
        return Anim.AnimationName;
    }

    /// <summary>
    /// Returns the duration of the animation currently on track 0.
    /// </summary>
    public float GetDuration()
    {
        return Anim.AnimationState.GetCurrent(0).Animation.Duration;
    }

    /// <summary>
    /// Sums the durations looked up by name in the skeleton data, for example 0.5 + 1.2 = 1.7 s.
    /// </summary>
    public float GetDuration(List<string> anims)
    {
        float sum = 0;
        foreach (string anim in anims)
        {
            sum += Anim.skeleton.Data.FindAnimation(anim).Duration;
        }

        return sum;
    }

    /// <summary>
    /// Lets subclasses remap a name before SetAnimForce plays it.
    /// </summary>
    public virtual string AdjustAnimName(string animName)
    {
        return animName;
    }


    /// <summary>
    /// The UI path always restarts the clip. The world path skips only when the same clip is
    /// already playing and loop is requested, so a non-looping repeat restarts it.
    /// </summary>
    public TrackEntry SetAnimForce(string animName, bool loop = true, bool canChange = true,
        Action<TrackEntry> callBack = null, int track = 0)
    {
        animName = AdjustAnimName(animName);
        if (AnimUI != null)
        {
            CanChange = canChange;
            TrackEntry tr = AnimUI.AnimationState.SetAnimation(track, animName, loop);
            tr.Complete += (a) => { callBack?.Invoke(a); };
            return tr;
        }

        CanChange = canChange;

        if (Anim.AnimationName == animName && loop)
        {
            return null;
        }

        {
            TrackEntry tr = Anim.AnimationState.SetAnimation(track, animName, loop);
            tr.Complete += (a) => { callBack?.Invoke(a); };
            return tr;
        }
    }


    /// <summary>
    /// 设置动画队列
    /// </summary>
    /// <param name="animNames">动画队列</param>
    /// <param name="lastIsLoop">最后一个动画是否循环</param>
    /// <param name="track">循环模式下用到的参数不用填</param>
    /// <param name="mode">播放模式</param>
    /// <param name="anims">不循环模式下队列执行完的下一个循环动画队列</param>
    /// <param name="anim">不循环模式下队列执行完的下一个循环动画</param>
    /// <param name="copys">全部循环模式下用到的参数不用填</param>
    /// <param name="loopTimes">全部循环循环模式下用到的参数 队列循环次数不用填</param>
    public void SetAnimQueue(List<string> animNames, bool lastIsLoop = true, TrackEntry track = null,
        SpineAnimQueueMode mode = SpineAnimQueueMode.LoopLast, List<string> anims = null, string anim = "",
        List<string> copys = null, int loopTimes = 99999,int trackIndex = 0)
    {
        // An empty list does nothing.
        if (animNames.Count > 0)
        {
            switch (mode)
            {
                case SpineAnimQueueMode.LoopLast:
                {
                    // Only the last clip loops. For ["A","B"], A plays once, is removed on
                    // Complete, and the recursion plays B on loop.
                    var isLoop = lastIsLoop && animNames.Count == 1;
                    track = SetAnimForce(animNames[0], isLoop,track:trackIndex);
                    if (track != null)
                    {
                        track.Complete += a =>
                        {
                            if (CanChange)
                            {
                                if (animNames.Count > 1)
                                {
                                    animNames.RemoveAt(0);
                                    SetAnimQueue(animNames, lastIsLoop, track, SpineAnimQueueMode.LoopLast,trackIndex:trackIndex);
                                }
                            }
                        };
                    }

                    break;
                }
                // When the last clip ends, it switches to the anims queue in LoopLast mode if that
                // queue is non-empty, otherwise to the single looping anim.
                case SpineAnimQueueMode.LoopNone:
                {
                    track = SetAnimForce(animNames[0], false,track:trackIndex);
                    if (track != null)
                    {
                        track.Complete += a =>
                        {
                            if (CanChange)
                            {
                                if (animNames.Count > 1)
                                {
                                    animNames.RemoveAt(0);
                                    SetAnimQueue(animNames, false, track, SpineAnimQueueMode.LoopNone, anims, anim,trackIndex:trackIndex);
                                }
                                else
                                {
                                    if (anims != null && anims.Count > 0)
                                    {
                                        SetAnimQueue(anims, true, track, SpineAnimQueueMode.LoopLast,trackIndex:trackIndex);
                                    }
                                    else
                                    {
                                        SetAnimForce(anim,track:trackIndex);
                                    }
                                }
                            }
                        };
                    }

                    break;
                }
                // copys collects each played name. When animNames runs out, it replays copys with
                // loopTimes decremented. For ["A","B"] and loopTimes 3, it plays A,B three times,
                // then stops.
                case SpineAnimQueueMode.LoopAll:
                {
                    track = SetAnimForce(animNames[0], false,track:trackIndex);
                    if (copys == null)
                    {
                        copys = new List<string>();
                    }

                    copys.Add(animNames[0]);
                    if (track != null)
                    {
                        track.Complete += a =>
                        {
                            // A lock set by SetAnimForce(canChange: false) elsewhere ends the
                            // chain.
                            if (CanChange && animNames.Count > 0)
                            {
                                animNames.RemoveAt(0);
                                if (animNames.Count > 0)
                                {
                                    SetAnimQueue(animNames, false, track, SpineAnimQueueMode.LoopAll,trackIndex:trackIndex,copys:copys,loopTimes:loopTimes);
                                }
                                else
                                {
                                    if (--loopTimes > 0)
                                    {
                                        SetAnimQueue(copys, false, track, SpineAnimQueueMode.LoopAll,trackIndex:trackIndex,loopTimes:loopTimes);
                                    }
                                }
                            }
                        };
                    }

                    break;
                }
            }
        }
    }
}

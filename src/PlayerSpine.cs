/*
 * Drives the player's Spine face and the cross-fade times between its animations. Start registers
 * mix durations between the named movement, jump, float, landing and dash animations. The 眨眼
 * coroutine loops forever and swaps the eye1 slot between the eye1 and eye2 attachments. While the
 * player is slowed outside an intermission, it also shows the flushed attachment. Update stops the
 * coroutine whenever an Emojs animation or an extra track is playing, and restarts it once the
 * player's Animator reports no clip on layer 0. 眨眼中 records whether the coroutine runs, so Update
 * does not start a second copy.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

public class PlayerSpine : SpineBase
{
    public string 普通移动;
    public string 背身移动;
    public string 普通落地;
    public string 背身落地;
    public string 移动落地;
    public string 普通冲刺;
    public string 背身冲刺;
    public string 雪人动画;
    public string 普通呼吸;
    public string 漂浮呼吸;
    public string 普通跳跃;
    public string 移动跳跃;
    public string 背身移动跳跃;
    public string 普通漂浮;
    public string 移动漂浮;
    public string 背身移动漂浮;
    /// <summary>
    /// 用时
    /// </summary>
    public float 眨眼速度;
    /// <summary>
    /// 是否在眨眼中
    /// </summary>
    public bool 眨眼中;
    /// <summary>
    /// When this is set, Update allows one extra track before it treats the face as taken over by
    /// another animation.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 记录的动画播放接口
    /// </summary>
    public Spine.TrackEntry TrackEntry;
    /// <summary>
    /// 动画状态配置
    /// </summary>
    [HideInInspector]
    public Spine.AnimationStateData m_StateData;
    /// <summary>
    /// 表情动画
    /// </summary>
    public List<string> Emojs;
    /// <summary>
    /// 眨眼
    /// </summary>
    /// <returns></returns>
    public IEnumerator 眨眼()
    {
        眨眼中 = true;
        while (true)
        {
            // When the player is slowed and not in an intermission, the flushed slot gets its
            // attachment before the usual blink cycle runs.
            if (Player.Instance.BuffContainer.SpeedDownTime > 0&&!BaseSingleTon<BattleManager>.Instance.IsIntermission)
            {
                Anim.Skeleton.SetAttachment("flushed","flushed");
                Anim.Skeleton.SetAttachment("eye1", "eye1");
                yield return new WaitForSeconds(1.4f * 眨眼速度);
                Anim.Skeleton.SetAttachment("eye1", "eye2");
                yield return new WaitForSeconds(0.1f * 眨眼速度);
            }
            else
            {
                Anim.Skeleton.SetAttachment("eye1", "eye1");
                yield return new WaitForSeconds(1.4f * 眨眼速度);
                Anim.Skeleton.SetAttachment("eye1", "eye2");
                yield return new WaitForSeconds(0.1f * 眨眼速度);
            }
        }
    }
    private void Start()
    {
        //特定状态切换时用来混合的时间
        m_StateData = Anim.SkeletonDataAsset.GetAnimationStateData();
        // SetMix gives the cross-fade time in seconds from the first animation to the second.
        // Pairs not listed here use the state data's default mix.
        m_StateData.SetMix(普通呼吸, 普通移动, 0.5f);
        m_StateData.SetMix(普通移动, 普通呼吸, 0.15f);
        m_StateData.SetMix(漂浮呼吸, 普通移动, 0.1f);
        m_StateData.SetMix(普通移动, 漂浮呼吸, 0.1f);
        m_StateData.SetMix(移动跳跃, 普通跳跃, 0.1f);
        m_StateData.SetMix(普通跳跃, 漂浮呼吸, 0.06f);
        m_StateData.SetMix(漂浮呼吸, 普通落地, 0.08f);
        m_StateData.SetMix(普通落地, 移动跳跃, 0.05f);
        m_StateData.SetMix(普通落地, 普通移动, 0.2f);
        m_StateData.SetMix(普通跳跃, 普通落地, 0.06f);
        m_StateData.SetMix(普通移动, 移动跳跃, 0.06f);
        m_StateData.SetMix(移动跳跃, 普通移动, 0.4f);
        m_StateData.SetMix(移动跳跃, 移动落地, 0.02f);
        m_StateData.SetMix(普通移动, 移动落地, 0.1f);
        m_StateData.SetMix(移动落地, 普通移动, 0.2f);
        m_StateData.SetMix(移动落地, 普通呼吸, 0.1f);
        m_StateData.SetMix(移动落地, 移动跳跃, 0.06f);
        m_StateData.SetMix(普通呼吸, 普通冲刺, 0.1f);
        m_StateData.SetMix(普通移动, 普通冲刺, 0.1f);

        m_StateData.SetMix(背身移动, 背身冲刺, 0.08f);
        m_StateData.SetMix(背身冲刺, 背身移动, 0.2f);
    }
    private void Update()
    {
        // Any expression animation from Emojs takes over the face, so blinking stops and 眨眼中 is
        // cleared. Blinking restarts through the check at the bottom once no such animation plays.
        foreach (string name in Emojs)
        {
            if (Anim.AnimationName == name)
            {
                眨眼中 = false;
                StopAllCoroutines();
                return;
            }
        }
        // Example: with TrackEntry null the limit is 1, so a second track stops blinking; with
        // TrackEntry set, up to two tracks are allowed.
        if (Anim.AnimationState.Tracks.Count > 1+(TrackEntry==null?0:1))//当前播放的动画是否多余1个：此时肯定有一个是表情动画
        {
            眨眼中 = false;
            StopAllCoroutines();
            return;
        }
        //当前播放的生命周期动画播放完了时
        if (!眨眼中 && Player.Animator.GetCurrentAnimatorClipInfo(0).Length == 0)
        {
            // This is reached only when neither check above returned. The coroutine sets 眨眼中 to
            // true at once, which keeps this line from starting a second copy.
            StartCoroutine(眨眼());

        }
    }
    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetState()
    {
        // Stopping first means exactly one 眨眼 runs afterwards, whatever state Update left behind.
        StopAllCoroutines();
        StartCoroutine(眨眼());
        眨眼中= true;
    }
    /// <summary>
    /// 受伤时
    /// </summary>
    public async void Hit()
    {
        // The eye3 attachment stays until 眨眼 restarts and sets eye1 again. Clearing 眨眼中 after 20
        // ms lets Update restart the coroutine on a frame where the Animator shows no clip on
        // layer 0.
        StopAllCoroutines();
        Anim.Skeleton.SetAttachment("eye1", "eye3");
        await Task.Delay(20);
        眨眼中 = false;

    }
}

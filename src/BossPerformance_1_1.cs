/*
 * Runs one boss's scripted intro and its repeating hop-and-slam attack. BattleBefore locks the
 * pause menu, focuses the camera, plays the opening animation and slows time. It then chains tasks
 * on the unscaled timer that show the start animation, restore time scale and activate FaZhen
 * before the base intro begins. StageBefore_0 turns pausing back on. Bounce alternates rise and
 * landing phases with no end, reads per-phase tuning from BounceData and steps to the next entry
 * after a set number of landings. Close stops the bounce loop by name after the base cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
/// <summary>
/// Boss播放器，控制Boss的各种演出动画
/// </summary>
public class BossPerformance_1_1 : BossPerformanceBase
{
    [FieldName("向上的动画名")] public string UpAnimName;
    [FieldName("向下的动画名")] public string DownAnimName;
    [FieldName("砸地特效")] public GameObject Effect;
    [FieldName("砸地特效偏移")] public Vector3 EffectOffset;
    /// <summary>
    /// Bounce reads these entries in order. The list needs at least one entry, and the last entry
    /// repeats once it is reached.
    /// </summary>
    [Header("砸地数据")] public List<Data> BounceData;


    public override IEnumerator BattleBefore()
    {
        // Pause stays closed through the whole intro; StageBefore_0 turns it back on.
        Player.CanOpenPause = false;
        CameraFollow.Instance.Focus(transform.position + new Vector3(0, -0.65f, 0), 3,
            0.3f, 3.2f, 0.8f); //相机聚焦X秒，聚焦抵达用时，聚焦消失用时
        yield return new WaitForSeconds(0.5f);
        // When the one-shot opening animation ends, the looping breathing animation takes over.
        Boss.Instance.Spine.SetAnimForce("opening", false, true).Complete += (a) =>
        {
            Boss.Instance.Spine.SetAnimForce("breathing", true, true);
        };
        yield return new WaitForSeconds(0.82f);
        // Time slows to 0.2 over 0.5 s. SetUpdate(true) runs the tween in real time, so the
        // slowdown does not stretch its own duration.
        DOTween.To(() => Time.timeScale, (a) => Time.timeScale = a, 0.2f, 0.5f).SetUpdate(true);
        // Unscaled timer tasks keep these steps on real time while timeScale is 0.2. Scaled waits
        // would last five times longer.
        TimeManager.Timer.AddUnscaledTimeTask((a) =>
        {
            var obj = Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
            obj.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
            Destroy(obj, 3);
            // Both nested delays count from this task, so FaZhen appears at 1900 before time scale
            // recovers at 2200, and the base intro starts 1000 after FaZhen.
            TimeManager.Timer.AddUnscaledTimeTask((b) =>
            {
                DOTween.To(() => Time.timeScale, (c) => Time.timeScale = c, 1, 0.25f).SetUpdate(true);
            }, 2200);
            TimeManager.Timer.AddUnscaledTimeTask((b) =>
            {
                Boss.Instance.FaZhen.gameObject.SetActive(true);
                TimeManager.Timer.AddUnscaledTimeTask((c) =>
                {
                    // The base intro runs as its own coroutine; this method has already finished
                    // by the time it starts.
                    StartCoroutine(base.BattleBefore());
                }, 1000);
            }, 1900);
        }, 300);
    }

    public override IEnumerator StageBefore_0()
    {
        // FaZhen is switched on here as well as in the intro's timer chain.
        Boss.Instance.FaZhen.gameObject.SetActive(true);
        Player.CanOpenPause = true;
        yield return base.StageBefore_0();
    }


    /// <summary>
    /// Even passes rise and odd passes land, so every landing follows exactly one rise. Nothing
    /// inside the loop ends it; it runs until it is stopped from outside.
    /// </summary>
    public IEnumerator Bounce()
    {
        Boss.Instance.ChangeCollider(1);
        var times = 0;
        var index = 0;
        var currentDataIndex = 0;
        // The boss first faces the player. y = 180 when the player is to the right, which makes
        // dir 1, and dir then sets both facing and horizontal sign.
        Boss.Instance.Trans.eulerAngles =
            new Vector3(0, Player.Transform.position.x - transform.position.x > 0 ? 180 : 0, 0);
        var dir = Boss.Instance.Trans.eulerAngles.y == 180 ? 1 : -1;
        while (true)
        {
            if (index % 2 == 0)
            {
                // Facing uses dir as sampled in the previous phase, not the player's current side.
                Boss.Instance.Trans.eulerAngles = new Vector3(0, dir == 1 ? 180 : 0, 0);
                var data = BounceData[currentDataIndex];
                // The rise moves UpX1 along dir and Y1 upward, each with its own time and ease.
                m_Tween1 = transform
                    .DOMoveX(transform.position.x + dir * data.UpX1, data.UpXTime1)
                    .SetEase(data.UpXEase1);
                m_Tween2 = transform
                    .DOMoveY(transform.position.y + data.Y1, data.UpYTime1)
                    .SetEase(data.UpYEase1);
                Boss.Instance.Spine.Anim.timeScale = data.UpAnimScale;
                Boss.Instance.Spine.SetAnimForce(UpAnimName, false, true);
                // dir is re-sampled mid-air after DirDelayUp, so the landing heads to where the
                // player is then. The second wait makes the phase total Max(UpXTime1, UpYTime1) +
                // UpDelay1, e.g. 0.4 and 0.5 with UpDelay1 0.2 give 0.7 s, provided DirDelayUp is
                // not larger.
                yield return new WaitForSeconds(data.DirDelayUp);
                dir = Player.Transform.position.x - transform.position.x > 0 ? 1 : -1;
                yield return new WaitForSeconds(Mathf.Max(data.UpXTime1, data.UpYTime1) + data.UpDelay1 - data.DirDelayUp);
            }
            else
            {
                // distance and dir1 are measured now, while dir still holds the value chosen in
                // the air.
                var distance = Mathf.Abs(Player.Transform.position.x - transform.position.x);
                var dir1 = Player.Transform.position.x - transform.position.x > 0 ? 1 : -1;
                var data = BounceData[currentDataIndex];
                Boss.Instance.Trans.eulerAngles = new Vector3(0, dir == 1 ? 180 : 0, 0);
                // If the player has crossed sides since dir was set, the landing covers only
                // DownX1.x. Otherwise it uses distance * DistanceRate clamped to DownX1: distance
                // 6 and rate 0.5 with range (1, 4) give 3, and distance 10 gives 5, clamped to 4.
                m_Tween1 = transform
                    .DOMoveX(transform.position.x +
                             dir * (dir != dir1
                                 ? data.DownX1.x
                                 : Mathf.Clamp(distance * data.DistanceRate, data.DownX1.x, data.DownX1.y)),
                        data.DownXTime1)
                    .SetEase(data.DownXEase1);
                // Dropping by Y1 returns the boss to the height it rose from.
                m_Tween2 = transform
                    .DOMoveY(transform.position.y - data.Y1, data.DownYTime1)
                    .SetEase(data.DownYEase1);
                // Impact work fires when the vertical tween finishes: the hit effect, camera shake
                // A6, every emitter whose ID equals this entry's EmitterID, and the drop sound.
                m_Tween2.onComplete = () =>
                {
                    ToolFun.ShowEffect(Effect, transform.position + EffectOffset);
                    CameraShakeMgr.SetVibration(EnumCameraShakeData.A6);
                    Boss.Instance.Emitters.ForEach((a) =>
                    {
                        if (a.ID == data.EmitterID) a.StartShoot();
                    });
                    AudioMgr.PlaySound(data.DropClip);
                };
                Boss.Instance.Spine.Anim.timeScale = data.DownAnimScale;
                Boss.Instance.Spine.SetAnimForce(DownAnimName, false, true);
                yield return new WaitForSeconds(data.DirDelayDown);
                // dir is re-sampled on the ground for the next rise.
                dir = Player.Transform.position.x - transform.position.x > 0 ? 1 : -1;
                yield return new WaitForSeconds(Mathf.Max(data.DownXTime1, data.DownYTime1) + data.DownDelay1 -
                                                data.DirDelayDown);
                // Landings are counted, and after Next of them the entry advances. The clamp keeps
                // the index on the last entry; a Next of 0 or less advances after every landing.
                times++;
                if (times >= BounceData[currentDataIndex].Next)
                {
                    times = 0;
                    currentDataIndex = Mathf.Clamp(currentDataIndex + 1, 0, BounceData.Count - 1);
                }
            }

            index++;
        }
    }


    public override void Close(bool closeAllCoroutine = false)
    {
        base.Close(closeAllCoroutine);
        // Stops the coroutine named Bounce after the base close has run.
        StopCoroutine("Bounce");
    }

    /// <summary>
    /// Tuning for one stage of the bounce. Times are in seconds, passed to tweens or
    /// WaitForSeconds.
    /// </summary>
    [System.Serializable]
    public struct Data
    {
        [FieldName("砸地几次进入下条数据")] public int Next;
        [FieldName("发射器ID")] public int EmitterID;
        [FieldName("设置方向延时上")] public float DirDelayUp;
        [FieldName("向上X位移")] public float UpX1;
        [FieldName("向上X位移用时")] public float UpXTime1;
        [FieldName("向上X位移曲线")] public Ease UpXEase1;
        [FieldName("设置方向延时下")] public float DirDelayDown;
        /// <summary>
        /// x is both the landing distance when the player is behind the boss and the lower clamp
        /// bound; y is the upper clamp bound.
        /// </summary>
        [FieldName("向下X位移范围")] public Vector2 DownX1;
        /// <summary>
        /// Multiplies the distance to the player before it is clamped into DownX1.
        /// </summary>
        [FieldName("距离每增一米X增加多少")] public float DistanceRate;
        [FieldName("向下X位移用时")] public float DownXTime1;
        [FieldName("向下X位移曲线")] public Ease DownXEase1;
        /// <summary>
        /// Rise height, which is also the drop distance.
        /// </summary>
        [FieldName("Y位移")] public float Y1;
        [FieldName("向上Y位移用时")] public float UpYTime1;
        [FieldName("向上Y位移曲线")] public Ease UpYEase1;
        [FieldName("向下Y位移用时")] public float DownYTime1;
        [FieldName("向下Y位移曲线")] public Ease DownYEase1;
        /// <summary>
        /// Added to the longer of the two rise tweens to give the up-phase wait; DownDelay1 does
        /// the same for the landing phase.
        /// </summary>
        [FieldName("空中停留")] public float UpDelay1;
        [FieldName("地面停留")] public float DownDelay1;
        [EnumName("砸地音效")] public EnumAudioClip DropClip;
        /// <summary>
        /// Written to the Spine animation time scale before the up animation starts; DownAnimScale
        /// is written the same way before landing.
        /// </summary>
        [FieldName("上跳动画时间缩放")] public float UpAnimScale;
        [FieldName("下落动画时间缩放")] public float DownAnimScale;
    }
}

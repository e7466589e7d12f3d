/*
 * Runs a boss's intro sequence and a repeating jump-and-slam attack. BattleBefore plays the
 * opening with a camera focus and slowed time, then hands off to the base intro. Bounce is an
 * endless coroutine that alternates a rising jump with a falling slam, reading each step's tuning
 * from BounceData. The facing angle and the x direction dir stay in step throughout: y 180 means
 * dir 1, toward positive x. Close stops the loop.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using Spine.Unity.Examples;
public class BossPerformance_1 : BossPerformanceBase
{
    public bool C;
    [FieldName("向上的动画名")]
    public string UpAnimName;
    [FieldName("向下的动画名")]
    public string DownAnimName;
    [FieldName("砸地特效")]
    public GameObject Effect;
    [FieldName("砸地特效偏移")]
    public Vector3 EffectOffset;
    /// <summary>
    /// Bounce steps through these entries in order and stays on the last one once it reaches it.
    /// </summary>
    [Header("砸地数据")] public List<Data> BounceData;
    [System.Serializable]
    public struct Data
    {
        [FieldName("砸地几次进入下条数据")]
        public int Next;
        [FieldName("发射器ID")]
        public int EmitterID;
        [FieldName("设置方向延时上")]
        public float DirDelayUp;
        [FieldName("向上X位移")]
        public float UpX1;
        [FieldName("向上X位移用时")]
        public float UpXTime1;
        [FieldName("向上X位移曲线")]
        public Ease UpXEase1;
        [FieldName("设置方向延时下")]
        public float DirDelayDown;
        [FieldName("向下X位移范围")]
        public Vector2 DownX1;
        [FieldName("距离每增一米X增加多少")]
        public float DistanceRate;
        [FieldName("向下X位移用时")]
        public float DownXTime1;
        [FieldName("向下X位移曲线")]
        public Ease DownXEase1;
        [FieldName("Y位移")]
        public float Y1;
        [FieldName("向上Y位移用时")]
        public float UpYTime1;
        [FieldName("向上Y位移曲线")]
        public Ease UpYEase1;
        [FieldName("向下Y位移用时")]
        public float DownYTime1;
        [FieldName("向下Y位移曲线")]
        public Ease DownYEase1;
        [FieldName("空中停留")]
        public float UpDelay1;
        [FieldName("地面停留")]
        public float DownDelay1;
        [EnumName("砸地音效")]
        public EnumAudioClip DropClip;
        [FieldName("上跳动画时间缩放")]
        public float UpAnimScale;
        [FieldName("下落动画时间缩放")]
        public float DownAnimScale;
    }

    /// <summary>
    /// Pause is turned off for the whole intro and turned back on in StageBefore_0.
    /// </summary>
    public override IEnumerator BattleBefore()
    {
        Player.CanOpenPause = false;
        CameraFollow.Instance.Focus(this.transform.position + new Vector3(0, -0.65F, 0), 3, 0.3F, 3.2F, 0.8f);
        yield return new WaitForSeconds(0.5f);
        if (C){
            Boss.Instance.Spine.SetAnimForce("opening", false, true).Complete += (a) =>
            {
                Boss.Instance.Spine.SetAnimForce("breathing", true, true);
            };
            
        }
        else{
            Boss.Instance.Spine.SetAnimForce("opening", false, true).Complete += (a) =>
            {
                Boss.Instance.Spine.SetAnimForce("breathing", true, true);
            };
        }
        yield return new WaitForSeconds(0.82F);
        // SetUpdate(true) runs the tween on unscaled time, so the slow-down to 0.2 still takes 0.5
        // real seconds.
        DOTween.To(() => Time.timeScale, (a) => Time.timeScale = a, 0.2f, 0.5f).SetUpdate(true);
        // These timers use unscaled milliseconds, and each delay counts from its enclosing task.
        // The base intro therefore starts 300 + 1900 + 1000 = 3200 ms after this call.
        TimeManager.Timer.AddUnscaledTimeTask((a) =>
        {
            
            GameObject obj = Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
            obj.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
            Destroy(obj,3);
            TimeManager.Timer.AddUnscaledTimeTask((b) =>
            {
                DOTween.To(() => Time.timeScale, (c) => Time.timeScale = c, 1f, 0.25f).SetUpdate(true);
            }, 2200, TimeUnit.Millisecond);
            TimeManager.Timer.AddUnscaledTimeTask((b) =>
            {
                Boss.Instance.FaZhen.gameObject.SetActive(true);
                
                TimeManager.Timer.AddUnscaledTimeTask((c) =>
                {
                    StartCoroutine(base.BattleBefore());
                }, 1000, TimeUnit.Millisecond);
            }, 1900, TimeUnit.Millisecond);
        }, 300, TimeUnit.Millisecond);
    }

    public override IEnumerator StageBefore_0()
    {
        Boss.Instance.FaZhen.gameObject.SetActive(true);
        Player.CanOpenPause = true;
        yield return base.StageBefore_0();
    }

    /// <summary>
    /// Even index values run the rising half of a jump and odd ones run the landing, so each pass
    /// of two indexes is one full bounce.
    /// </summary>
    public IEnumerator Bounce()
    {
        Boss.Instance.ChangeCollider(1);
        int times = 0;
        int currentDataIndex = 0;
        // Turns toward the player: y 180 when the player is to the right, which the next line maps
        // to dir 1.
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Player.Transform.position.x - transform.position.x>0? 180:0,0);
        float dir = Boss.Instance.Trans.eulerAngles.y == 180 ? 1 : -1;
        for (int index = 0; true; index++)
        {
            if (index % 2 == 0)
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, dir == 1 ? 180 : 0,0);
                Data data = BounceData[currentDataIndex];
                m_Tween1 = transform.DOMoveX(transform.position.x + dir * data.UpX1, data.UpXTime1).SetEase(data.UpXEase1);
                m_Tween2 = transform.DOMoveY(transform.position.y + data.Y1, data.UpYTime1).SetEase(data.UpYEase1);
                Boss.Instance.Spine.Anim.timeScale = data.UpAnimScale;
                Boss.Instance.Spine.SetAnimForce(UpAnimName, false, true);
                // The direction for the next half is sampled only after DirDelayUp. The two waits
                // add up to max(UpXTime1, UpYTime1) + UpDelay1; for example 0.3 then (0.5 + 0.2 -
                // 0.3) gives 0.7 s.
                yield return new WaitForSeconds(data.DirDelayUp);
                dir = Player.Transform.position.x - transform.position.x>0? 1:-1;
                yield return new WaitForSeconds(Mathf.Max(data.UpXTime1, data.UpYTime1) + data.UpDelay1 - data.DirDelayUp);
            }
            else
            {
                // If the player crossed sides after dir was sampled, dir differs from playerDir
                // and the slam moves only DownX1.x. Otherwise the move grows with distance,
                // clamped to the DownX1 range: distance 5 with rate 0.8 gives 4, clamped to 3 for
                // range (1, 3).
                float distance = Mathf.Abs(Player.Transform.position.x - transform.position.x);
                float playerDir = Player.Transform.position.x - transform.position.x>0? 1:-1;
                Data data = BounceData[currentDataIndex];
                Boss.Instance.Trans.eulerAngles = new Vector3(0, dir == 1 ? 180 : 0, 0);
                m_Tween1 = transform.DOMoveX(transform.position.x + dir * (dir != playerDir ? (data.DownX1.x) : Mathf.Clamp(distance * data.DistanceRate, data.DownX1.x, data.DownX1.y)),
                    data.DownXTime1).SetEase(data.DownXEase1);
                m_Tween2 = transform.DOMoveY(transform.position.y - data.Y1, data.DownYTime1).SetEase(data.DownYEase1);
                // The landing effects fire when the vertical drop finishes: effect, camera shake,
                // every emitter whose ID matches, then the sound.
                m_Tween2.onComplete += () =>
                {
                    ToolFun.ShowEffect(Effect,transform.position + EffectOffset);
                    CameraShakeMgr.SetVibration(EnumCameraShakeData.A6);
                    Boss.Instance.Emitters.ForEach(a =>
                    {
                        if (a.ID == data.EmitterID)
                        {
                            a.StartShoot();
                        }
                    });
                    AudioMgr.PlaySound(data.DropClip);
                };
                Boss.Instance.Spine.Anim.timeScale = data.DownAnimScale;
                Boss.Instance.Spine.SetAnimForce(DownAnimName, false, true);
                yield return new WaitForSeconds(data.DirDelayDown);
                dir = Player.Transform.position.x - transform.position.x>0? 1:-1;
                yield return new WaitForSeconds(Mathf.Max(data.DownXTime1, data.DownYTime1) + data.DownDelay1- data.DirDelayDown);
                // After Next landings the entry advances. The clamp keeps the index on the last
                // entry, so that entry repeats from then on.
                if (++times >= BounceData[currentDataIndex].Next)
                {
                    times = 0;
                    currentDataIndex = Mathf.Clamp(++currentDataIndex, 0 , BounceData.Count-1);
                }
            }
        }
    }

    /// <summary>
    /// Bounce never exits on its own, so this string-named stop is what ends it.
    /// </summary>
    public override void Close(bool closeAllCoroutine = false)
    {
        base.Close(closeAllCoroutine);
        StopCoroutine("Bounce");
    }
}

/*
 * Drives a boss's intro and raises ShowTC before each of stages 0 to 2. BattleBefore plays
 * "opening" and then loops "breathing". It slows time to 0.7 while the start banner shows, then
 * enables FaZhen and runs the base BattleBefore. Each StageBefore_n blocks the pause menu, raises
 * ShowTC with TCs[n] between short waits, re-enables pause and then runs the base stage step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class BossPerformance_0 : BossPerformanceBase
{
    /// <summary>
    /// Needs at least three entries; entry n is sent before stage n.
    /// </summary>
    [Header("教学弹窗数组")]
    public List<string> TCs;
    public override IEnumerator BattleBefore()
    {
        Player.CanOpenPause = false;
        CameraFollow.Instance.Focus(transform.position + new Vector3(0, -0.65f), 3, 0.3f, 3.2F, 0.8f);
        yield return new WaitForSeconds(0.5f);
        Boss.Instance.Spine.SetAnimForce("opening",false).Complete+=a =>
        {
            Boss.Instance.Spine.SetAnimForce("breathing", true);
        };
        yield return new WaitForSeconds(0.82f);

        DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.7f, 0.5f).SetUpdate(true);
        // Unscaled delays after this task: time returns to 1 at 2.2 seconds, FaZhen appears at 1.9
        // seconds, and the base BattleBefore starts 0.8 seconds after that.
        TimeManager.Timer.AddUnscaledTimeTask(a => 
        {
            GameObject gameObject = GameObject.Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
            gameObject.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
            Destroy(gameObject, 3);
            TimeManager.Timer.AddUnscaledTimeTask(b =>
            {
                DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1, 0.25f).SetUpdate(true);

            }, 2200, TimeUnit.Millisecond);

            TimeManager.Timer.AddUnscaledTimeTask(b =>
            {
                Boss.Instance.FaZhen.gameObject.SetActive(true);
                TimeManager.Timer.AddUnscaledTimeTask(c =>
                {
                    StartCoroutine(base.BattleBefore());

                }, 800, TimeUnit.Millisecond);

            }, 1900, TimeUnit.Millisecond);
        }, 300);
    }
    public override IEnumerator StageBefore_0()
    {
        Player.CanOpenPause = false;
        yield return new WaitForSeconds(0.35f);
        // Pause stays blocked for 0.35 seconds before the event and 0.5 seconds after it.
        EventMgr.ExecuteEvent(EventName.ShowTC, TCs[0]);
        yield return new WaitForSeconds(0.5f);
        // Only stage 0 also enables FaZhen here.
        Boss.Instance.FaZhen.gameObject.SetActive(true);
        Player.CanOpenPause = true;
        yield return base.StageBefore_0();
    }
    public override IEnumerator StageBefore_1()
    {
        Player.CanOpenPause = false;
        yield return new WaitForSeconds(0.35f);
        EventMgr.ExecuteEvent(EventName.ShowTC, TCs[1]);
        yield return new WaitForSeconds(0.5f);
        Player.CanOpenPause = true;
        yield return base.StageBefore_1();
    }
    public override IEnumerator StageBefore_2()
    {
        Player.CanOpenPause = false;
        yield return new WaitForSeconds(0.35f);
        EventMgr.ExecuteEvent(EventName.ShowTC, TCs[2]);
        yield return new WaitForSeconds(0.5f);
        Player.CanOpenPause = true;
        yield return base.StageBefore_2();
    }
}

/*
 * Scripts the robot boss's intro and defeat sequences as chains of timer callbacks. BattleBefore
 * plays a two-part roar with its effect and slows time to 0.4. It then shows the start banner and
 * FaZhen, restores time and runs the base BattleBefore. Common zooms in, shakes pad and camera,
 * and slows time behind a darkening mask with a result banner. It then restores everything and
 * advances with NextAction. Tweens use SetUpdate(true), so they are not stretched by the reduced
 * timeScale.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BossPerformanceRobot : BossPerformanceBase
{
    [FieldName("怒吼特效")] public GameObject NuHouEffect;
    public override IEnumerator BattleBefore() {
        print(8888888888);
        Player.CanOpenPause = false;
        yield return new WaitForSeconds(0);
        CameraFollow.Instance.Focus(new Vector3(0,8), 5, 0.3f, 4.1F, 0.5f);
        // The second roar starts only when the first completes; NuHouEffect stays visible from the
        // end of part 1 to the end of part 2.
        Boss.Instance.Spine.SetAnimForce("7_beam_nohand_p1",false).Complete += b =>
        {
            NuHouEffect.SetActive(true);
            Boss.Instance.Spine.SetAnimForce("7_beam_nohand_p2", false).Complete += C =>
            {
                NuHouEffect.SetActive(false);
            };
        };
        yield return new WaitForSeconds(1);

        DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.4f, 0.5f).SetUpdate(true);
        // Relative to this task: the banner is destroyed after 3 seconds, time returns to 1 at 3.3
        // seconds, FaZhen appears at 3.2 seconds, and the base BattleBefore starts one second
        // after that.
        TimeManager.Timer.AddUnscaledTimeTask(a =>
        {
            print(9999999999);
            GameObject gameObject = GameObject.Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
            gameObject.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
            Destroy(gameObject, 3);
            TimeManager.Timer.AddUnscaledTimeTask(b =>
             {
                 DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1, 0.2f).SetUpdate(true);

             }, 3300, TimeUnit.Millisecond);

            TimeManager.Timer.AddUnscaledTimeTask(b =>
            {
                Boss.Instance.FaZhen.gameObject.SetActive(true);
                TimeManager.Timer.AddUnscaledTimeTask(c =>
                {
                    StartCoroutine(base.BattleBefore());

                }, 1000, TimeUnit.Millisecond);
                
            }, 3200, TimeUnit.Millisecond);
        }, 500);
    }
    public override IEnumerator Common()
    {
        // The zoom size depends on whether Player.AllStageNoHit equals 1.
        CameraFollow.Instance.Focus1(new Vector3(transform.position.x,transform.position.y+11,0), 6.5f, 0.3f, Player.AllStageNoHit == 1 ? 8.5f : 7.5F, 0.8f);
        TimeManager.Timer.AddFrameTask(a =>
        {
            Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetDeath(),false);
        });
        GamepadShakeMgr.SetVibration(EnumBind.BossSmallShake);
        CameraShakeMgr.SetVibration(EnumCameraShakeData.A3);
        // After this delay, the small shakes are cleared before the big ones start, and the boss
        // and player summons are removed through events.
        TimeManager.Timer.AddTimeTask(a =>
        {
            MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
            MonoSingleton<CameraShakeMgr>.Instance.ClearAllShake();

            GamepadShakeMgr.SetVibration(EnumBind.BossBigShake);
            CameraShakeMgr.SetVibration(EnumCameraShakeData.A4);
            EventMgr.ExecuteEvent(EventName.BossDes);
            EventMgr.ExecuteEvent(EventName.DesPlayerSummon);
            TimeManager.Timer.AddTimeTask(b =>
            {
                DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.25f, 0.35f).SetUpdate(true);
                UIMgr.Instance.DefeatMask.color = new Color(0, 0, 0, 0f);
                UIMgr.Instance.DefeatMask.gameObject.SetActive(true);
                // Everything after the mask reaches 0.6 hangs off the fade's onComplete, so the
                // result steps wait for the fade.
                UIMgr.Instance.DefeatMask.DOFade(0.6f, 0.5f).SetUpdate(true).onComplete += () =>
                {
                    TimeManager.Timer.AddUnscaledTimeTask(g =>
                    {
                        // AllStageNoHit of 1 picks the perfect-result sound and banner and a 3000
                        // ms hold instead of 2000.
                        AudioMgr.PlaySound(Player.AllStageNoHit == 1 ? EnumBind.WanMeiJueZhuo : EnumBind.JueZhuo, AudioMgr.AudioType.Sound, true, false);
                        GameObject.Destroy(GameObject.Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[Player.AllStageNoHit == 1 ? "完美决着" : "决着"],AssetLoadType.Permanent), UIMgr.Instance.transform), 5);

                            TimeManager.Timer.AddUnscaledTimeTask(a =>
                            {
                                MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
                                UIMgr.Instance.DefeatMask.DOFade(0f, 0.35f).SetUpdate(true).onComplete += () =>
                                {
                                    EventMgr.ExecuteEvent(EventName.BGMClose);
                                    UIMgr.Instance.DefeatMask.gameObject.SetActive(false);
                                };
                                DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1f, 0.35f).SetUpdate(true);
                                TimeManager.Timer.AddUnscaledTimeTask(b =>
                                {
                                    // Skipped while a restart is under way; otherwise the used
                                    // time is stored, BattleAfter is set only when NotLast is
                                    // false, and NextAction moves on.
                                    if (!PausePanel.Instance.Restarting)
                                    {
                                        BaseSingleTon<BattleManager>.Instance.UsedTime = BattlePanel.Instance.UsedTime;
                                        BattlePanel.Instance.ResetUsedTime();
                                        if (!NotLast)
                                        {
                                            BaseSingleTon<BattleManager>.Instance.BattleAfter = true;
                                        }
                                        BaseSingleTon<BattleManager>.Instance.Skip = false;
                                        EventMgr.ExecuteEvent(EventName.NextAction);
                                    }
                                }, 800, TimeUnit.Millisecond);

                            }, Player.AllStageNoHit == 1 ? 3000 : 2000, TimeUnit.Millisecond);

                        
                    }, 300, TimeUnit.Millisecond);
                };
            }, 300, TimeUnit.Millisecond);
        }, 3000);
        // The coroutine ends at once; the whole sequence runs from the timer callbacks queued
        // above.
        yield break;
    }
}

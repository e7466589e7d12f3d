/*
 * Scripts a boss's opening cutscene and first-stage setup as coroutines that override the base
 * performance. BattleBefore disables pausing, focuses the camera, and walks the boss left and then
 * right, adding those move tweens to Tweens. It then slows time and chains unscaled timer tasks
 * that show an intro UI effect, restore the time scale, enable FaZhen and finally run the base
 * BattleBefore. StageBefore_0 re-enables pausing, first showing a tutorial popup on level 1 when
 * the level was not restarted.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using UnityEngine;

public class BossPerformance_PieceA : BossPerformanceBase
{
	public override IEnumerator BattleBefore()
	{
		Player.CanOpenPause = false;
		CameraFollow.Instance.Focus(base.transform.position + new Vector3(-2.5f, -0.65f, 0f), 3f, 0.30f, 5.2f, 0.8f);
		yield return new WaitForSeconds(0.5f);
		Boss.Instance.Trans.eulerAngles = new Vector3(0f, 0f, 0f);
		Boss.Instance.Spine.SetAnimForce("开场1");
		yield return new WaitForSeconds(0.5f);
		// The net move is -5 then +2.5, so the boss ends 2.5 units left of its start, matching the
		// camera focus offset of -2.5.
		Tweens.Add(base.transform.DOMoveX(base.transform.position.x - 5f, 1f));
		yield return new WaitForSeconds(1f);
		Boss.Instance.Spine.SetAnimForce("呼吸");
		Boss.Instance.Trans.eulerAngles = new Vector3(0f, 180f, 0f);
		Boss.Instance.Spine.SetAnimForce("开场1");
		yield return new WaitForSeconds(0.5f);
		Tweens.Add(base.transform.DOMoveX(base.transform.position.x + 2.5f, 1f));
		yield return new WaitForSeconds(1f);
		Boss.Instance.Spine.SetAnimForce("开场2");
		yield return new WaitForSeconds(0.5f);
		// Independent update keeps this tween running at full speed while time scale falls to
		// 0.16.
		DOTween.To(() => Time.timeScale, delegate(float a)
		{
			Time.timeScale = a;
		}, 0.16f, 0.4f).SetUpdate(isIndependentUpdate: true);
		// Unscaled delays ignore the slowdown. Measured from now: the effect appears at 300 ms,
		// FaZhen at 2200 ms, time scale returns at 2300 ms, and the base BattleBefore starts at
		// 2800 ms.
		TimeManager.Timer.AddUnscaledTimeTask(delegate
		{
			GameObject gameObject = Object.Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
			gameObject.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
			Object.Destroy(gameObject, 3f);
			TimeManager.Timer.AddUnscaledTimeTask(delegate
			{
				DOTween.To(() => Time.timeScale, delegate(float C)
				{
					Time.timeScale = C;
				}, 1f, 0.25f).SetUpdate(isIndependentUpdate: true);
			}, 2000.0, TimeUnit.Millisecond);
			TimeManager.Timer.AddUnscaledTimeTask(delegate
			{
				Boss.Instance.FaZhen.gameObject.SetActive(value: true);
				TimeManager.Timer.AddUnscaledTimeTask(delegate
				{
					Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
					StartCoroutine(base.BattleBefore());
				}, 600.0, TimeUnit.Millisecond);
			}, 1900.0, TimeUnit.Millisecond);
		}, 300.0, TimeUnit.Millisecond);
	}

	public override IEnumerator StageBefore_0()
	{
		Boss.Instance.FaZhen.gameObject.SetActive(value: true);
		// The tutorial popup is shown only on a first, non-restarted run of level 1.
		if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 1 && !BaseSingleTon<BattleManager>.Instance.AlreadyReStart)
		{
			TimeManager.Timer.AddUnscaledTimeTask(delegate
			{
				EventMgr.ExecuteEvent(EventName.ShowTC, "暂停教程弹窗_符卡切换释放");
				TimeManager.Timer.AddTimeTask(delegate
				{
					Player.CanOpenPause = true;
				}, 1000.0, TimeUnit.Millisecond);
			}, 700.0, TimeUnit.Millisecond);
		}
		else
		{
			Player.CanOpenPause = true;
		}
		yield return base.StageBefore_0();
	}
}

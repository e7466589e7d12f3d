/*
 * Runs a boss's scripted moves: an opening roar with slowed time, emitter volleys with a hand bone
 * aimed at the player, multi-segment dash slashes built from DashSlashCfg entries, and physics
 * bounces set up through KappaConfig. DashSlash moves the boss toward each configured point with a
 * DOTween move. Each frame, Update checks whether a running dash has left the move range or the
 * Range box, or has touched ground while TargetPlayer is set. On any of these it cancels the dash
 * through DashClashClear, plays a fall animation and holds Boss.CanContinue false until a timer
 * releases it. m_DashClashing, TargetPlayer, m_CurDashSlashData and DashClashTasks are shared by
 * that coroutine, Update and DashClashClear. Close stops any dash and sends the hand back to its
 * rest rotation.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Boss performance component that adds shooting, dash-slash and bounce coroutines to
/// BossPerformanceBase and runs the dash-ending checks every frame.
/// </summary>
public class BossPerformance_Cappa : BossPerformanceBase
{
	[FieldName("怒吼特效")]
	public GameObject NuHouEffect;

	[FieldName("地面Y值")]
	public float Y;

	[FieldName("特效Y值")]
	public float EffectY;

	/// <summary>
	/// Y position the boss is snapped to whenever Update ends a dash.
	/// </summary>
	[FieldName("冲刺地面Y值")]
	public float Y1;

	/// <summary>
	/// Y position of the dust effect spawned on a ground slam; the X comes from the boss centre.
	/// </summary>
	[FieldName("冲刺特效Y值")]
	public float EffectY1;

	[Header("技能起跳相关")]
	[FieldName("跳跃速度")]
	public float m_JumpSpeed = 10f;

	public Ease m_JumpEaseX = Ease.Linear;

	public Ease m_JumpEaseY = Ease.Linear;

	public Ease m_JumpEaseY1 = Ease.Linear;

	[FieldName("上跳Y最高点倍率")]
	public float RateY = 1.25f;

	[FieldName("上跳Y最高点位置")]
	public float Point = 0.618f;

	[FieldName("平跳Y增加高度")]
	public float RateY1 = 1.25f;

	[FieldName("平跳Y最高点位置")]
	public float Point1 = 0.618f;

	[FieldName("下跳Y增加高度")]
	public float RateY2 = 1.25f;

	[FieldName("下跳Y最高点位置")]
	public float Point2 = 0.618f;

	/// <summary>
	/// Box the boss is clamped to every frame: x is the top Y, y the bottom Y, z the left X and w
	/// the right X. For example, (6, -2, -10, 10) keeps the position within X -10..10 and Y -2..6.
	/// </summary>
	[Header("Boss活动范围")]
	public Vector4 Range;

	[FieldName("跳跃用时范围")]
	public Vector2 TimeRange;

	[FieldName("起跳位移延迟")]
	public float JumpDelay;

	[FieldName("起跳气流")]
	public GameObject JumpEffect;

	[Header("动画名设置")]
	[FieldName("普通落地")]
	public string FallNoral;

	[FieldName("击破落地")]
	public string FallHit;

	[FieldName("跳跃动画")]
	public string JumpAnim;

	[EnumName("冲刺音效")]
	public EnumAudioClip SlashClip;

	[EnumName("砸地音效")]
	public EnumAudioClip ZhaDiClip;

	[EnumName("蓄力音效")]
	public EnumAudioClip XuliClip;

	[EnumName("蓄力完成音效")]
	public EnumAudioClip XuliFinishClip;

	/// <summary>
	/// Timer id of the pending charge-finish sound, deleted by DashClashClear so a cancelled dash
	/// stays silent.
	/// </summary>
	private int XuliTask;

	/// <summary>
	/// Seconds the warning line is shown before its dash starts.
	/// </summary>
	[FieldName("预警时长")]
	public float WarningTime;

	[FieldName("预警线特效")]
	public GameObject WarningPrefab;

	[FieldName("冲刺斩动画蓄力特效")]
	public GameObject DashClashXuLi;

	[FieldName("冲刺曝气特效")]
	public GameObject BaoQi;

	/// <summary>
	/// Distance from the boss centre, along the dash angle, at which the first segment's BaoQi
	/// effect appears.
	/// </summary>
	[FieldName("曝气特效距中心点距离")]
	public float BaoQiDistance;

	[FieldName("撞地尘土特效预制体")]
	public GameObject DustEffect;

	/// <summary>
	/// Added straight to the fall animation length after that length has been converted to
	/// milliseconds, so it counts as milliseconds here, while Delay is multiplied by 1000.
	/// </summary>
	[FieldName("砸地跪地停留")]
	public float GuiDiStayTime;

	[FieldName("砸地停留")]
	public float Delay;

	/// <summary>
	/// Lower limit on the length of a player-aimed dash.
	/// </summary>
	[FieldName("冲刺斩最小距离")]
	public float MinDistance;

	[Header("冲刺斩配置")]
	public List<DashSlashCfg> DashSlashes;

	/// <summary>
	/// When true during a dash, touching ground in Update ends the dash with a slam.
	/// </summary>
	[HideInInspector]
	public bool TargetPlayer;

	/// <summary>
	/// True from the start of DashSlash until the dash ends. Update copies it into
	/// Boss.Performancing.
	/// </summary>
	[HideInInspector]
	public bool m_DashClashing;

	/// <summary>
	/// The DashSlashCfg in use. Being a struct, it holds a copy of the entry's fields, though its
	/// lists are still the entry's own list objects.
	/// </summary>
	private DashSlashCfg m_CurDashSlashData;

	/// <summary>
	/// Move tween of the current segment, killed by DashClashClear to stop the boss mid-path.
	/// </summary>
	private Tween m_CurDashClashTween;

	/// <summary>
	/// Timer id of the task that sets OpenGravity to 1. It is deleted before any new one is
	/// scheduled, so at most one is pending through this field.
	/// </summary>
	private int GravityBulletDelayTask;

	/// <summary>
	/// Set to 0 when a dash with FallDelay1 starts, and set to 1 after FallDelay1 or, if a fall is
	/// triggered, after FallDelay2.
	/// </summary>
	[HideInInspector]
	public int OpenGravity;

	/// <summary>
	/// The running DashSlash coroutine, stopped by DashClashClear and Close.
	/// </summary>
	private Coroutine mSlash;

	/// <summary>
	/// Emitters started by the last StartShoot or StartShoot1, which StopShoot stops again.
	/// </summary>
	private List<Emitter> m_Emitters;

	/// <summary>
	/// Hand rotation tween. The StartShoot methods kill it so the return rotation from StopShoot
	/// cannot complete and switch the bone back to Follow.
	/// </summary>
	private Tween m_Tween;

	[FieldName("冲刺斩碰撞器")]
	public Collider2D SlashColllider;

	[FieldName("冲刺斩碰撞器1")]
	public Collider2D SlashColllider1;

	/// <summary>
	/// Timer ids of warning and bullet tasks for the current dash. DashClashClear deletes them all
	/// and empties the list.
	/// </summary>
	private List<int> DashClashTasks = new List<int>();

	/// <summary>
	/// The running RealBounce coroutine started by Bounce1 to Bounce4.
	/// </summary>
	public Coroutine BoundCo;

	public string StartAnimA = "5_dashready";

	public string Breath => Boss.Instance.Spine.GetBreath();

	public string Move => Boss.Instance.Spine.GetMove();

	/// <summary>
	/// Passes OpenGravity and a setter that writes back into it to ToolFun.EventTemplate. The
	/// handler is registered in Start and removed in OnDestroy.
	/// </summary>
	private object YoumuGravityBulletEvent(object[] arg)
	{
		return ToolFun.EventTemplate(OpenGravity, arg, delegate(int x)
		{
			OpenGravity = x;
		});
	}

	/// <summary>
	/// Turns the boss toward the player, starts every active emitter in the current skill point's
	/// Emitters1, and lets AimPlayer drive the hand bone with a track level of 120.
	/// </summary>
	public IEnumerator StartShoot()
	{
		Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
		// Y becomes 180 when the boss is left of the player and 0 otherwise.
		Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, (base.transform.position.x < Player.Instance.transform.position.x) ? 180 : 0, 0f);
		m_Emitters = Boss.Instance.Stages[Boss.Instance.CurrentStageIndex].m_CurrentSkill.CurPointData.Emitters1;
		// Null and inactive emitters are skipped, and a null list skips the whole step.
		m_Emitters?.ForEach(delegate(Emitter emitter)
		{
			if (emitter != null && emitter.gameObject.activeInHierarchy)
			{
				emitter.StartShoot();
			}
		});
		m_Tween.Kill();
		// Override mode lets the rotation set by AimPlayer replace the animated bone pose.
		KappaConfig.Instance.Hand.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;
		KappaConfig.Instance.Hand.GetComponent<AimPlayer>().m_Follow = true;
		KappaConfig.Instance.Hand.GetComponent<AimPlayer>().m_TrackLevel = 120f;
		yield break;
	}

	/// <summary>
	/// Same as StartShoot, except that the hand tracks with a level of 60 instead of 120.
	/// </summary>
	public IEnumerator StartShoot1()
	{
		Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
		Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, (base.transform.position.x < Player.Instance.transform.position.x) ? 180 : 0, 0f);
		m_Emitters = Boss.Instance.Stages[Boss.Instance.CurrentStageIndex].m_CurrentSkill.CurPointData.Emitters1;
		m_Emitters?.ForEach(delegate(Emitter emitter)
		{
			if (emitter != null && emitter.gameObject.activeInHierarchy)
			{
				emitter.StartShoot();
			}
		});
		m_Tween.Kill();
		KappaConfig.Instance.Hand.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;
		KappaConfig.Instance.Hand.GetComponent<AimPlayer>().m_Follow = true;
		KappaConfig.Instance.Hand.GetComponent<AimPlayer>().m_TrackLevel = 60f;
		yield break;
	}

	/// <summary>
	/// Stops the emitters from the last StartShoot call, stops aiming, and rotates the hand to
	/// local Z 180 over 0.5 s.
	/// </summary>
	public IEnumerator StopShoot()
	{
		m_Emitters?.ForEach(delegate(Emitter emitter)
		{
			if (emitter != null && emitter.gameObject.activeInHierarchy)
			{
				emitter.StopShoot();
			}
		});
		KappaConfig.Instance.Hand.GetComponent<AimPlayer>().m_Follow = false;
		m_Tween.Kill();
		m_Tween = KappaConfig.Instance.Hand.DOLocalRotate(new Vector3(0f, 0f, 180f), 0.5f);
		// The bone goes back to Follow only when the rotation finishes, so the animation does not
		// take over halfway.
		m_Tween.onComplete = (TweenCallback)Delegate.Combine(m_Tween.onComplete, (TweenCallback)delegate
		{
			KappaConfig.Instance.Hand.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Follow;
		});
		yield break;
	}

	/// <summary>
	/// DashSlash1 to DashSlash10 map their number to DashSlashes index 0 to 9 and keep the
	/// coroutine in mSlash. StartCoroutine runs DashSlash up to its first yield before returning,
	/// so the DashClashClear at its start still sees the previous mSlash.
	/// </summary>
	public IEnumerator DashSlash1()
	{
		mSlash = StartCoroutine(DashSlash(0));
		yield return mSlash;
	}

	public IEnumerator DashSlash2()
	{
		mSlash = StartCoroutine(DashSlash(1));
		yield return mSlash;
	}

	public IEnumerator DashSlash3()
	{
		mSlash = StartCoroutine(DashSlash(2));
		yield return mSlash;
	}

	public IEnumerator DashSlash4()
	{
		mSlash = StartCoroutine(DashSlash(3));
		yield return mSlash;
	}

	public IEnumerator DashSlash5()
	{
		mSlash = StartCoroutine(DashSlash(4));
		yield return mSlash;
	}

	public IEnumerator DashSlash6()
	{
		mSlash = StartCoroutine(DashSlash(5));
		yield return mSlash;
	}

	public IEnumerator DashSlash7()
	{
		mSlash = StartCoroutine(DashSlash(6));
		yield return mSlash;
	}

	public IEnumerator DashSlash8()
	{
		mSlash = StartCoroutine(DashSlash(7));
		yield return mSlash;
	}

	public IEnumerator DashSlash9()
	{
		mSlash = StartCoroutine(DashSlash(8));
		yield return mSlash;
	}

	public IEnumerator DashSlash10()
	{
		mSlash = StartCoroutine(DashSlash(9));
		yield return mSlash;
	}

	/// <summary>
	/// Opening sequence: the camera focuses, the roar animation plays, and time slows to 0.16.
	/// Unscaled timers, which keep real time while Time.timeScale is low, then show the StartSpine
	/// UI at 0.3 s, restore time at 2.3 s and end the roar at 2.8 s before running the base intro.
	/// </summary>
	public override IEnumerator BattleBefore()
	{
		Player.CanOpenPause = false;
		CameraFollow.Instance.Focus(new Vector3(4.08f, 4f, 0f), 3.5f, 0.3f);
		yield return new WaitForSeconds(0.5f);
		// Once the one-shot ready animation completes, the roar effect turns on and the looping
		// burst animation starts.
		Boss.Instance.Spine.SetAnimForce("20_burst_ready").Complete += delegate
		{
			NuHouEffect.SetActive(value: true);
			Boss.Instance.Spine.SetAnimForce("21_burst", loop: true);
		};
		yield return new WaitForSeconds(0.833f);
		// SetUpdate(true) makes the tween run on unscaled time, so lowering Time.timeScale does
		// not slow the tween itself.
		DOTween.To(() => Time.timeScale, delegate(float a)
		{
			Time.timeScale = a;
		}, 0.16f, 0.4f).SetUpdate(isIndependentUpdate: true);
		TimeManager.Timer.AddUnscaledTimeTask(delegate
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
			gameObject.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
			UnityEngine.Object.Destroy(gameObject, 3f);
			TimeManager.Timer.AddUnscaledTimeTask(delegate
			{
				DOTween.To(() => Time.timeScale, delegate(float a)
				{
					Time.timeScale = a;
				}, 1f, 0.25f).SetUpdate(isIndependentUpdate: true);
			}, 2000.0, TimeUnit.Millisecond);
			// Nested delays of 1900 ms and 600 ms, counted from the UI spawn, give 2500 ms before
			// the roar ends and base.BattleBefore starts.
			TimeManager.Timer.AddUnscaledTimeTask(delegate
			{
				TimeManager.Timer.AddUnscaledTimeTask(delegate
				{
					Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
					Boss.Instance.Spine.SetAnimForce("22_burst_off");
					NuHouEffect.SetActive(value: false);
					StartCoroutine(base.BattleBefore());
				}, 600.0, TimeUnit.Millisecond);
			}, 1900.0, TimeUnit.Millisecond);
		}, 300.0, TimeUnit.Millisecond);
	}

	public override IEnumerator StageBefore()
	{
		return base.StageBefore();
	}

	public override IEnumerator BossEnter()
	{
		// The animation mixes are set after the base entry here, but before the base performance
		// in ReopenBattleBeforePerformance.
		yield return base.BossEnter();
		AnimMixSetting();
	}

	public override IEnumerator ReopenBattleBeforePerformance()
	{
		AnimMixSetting();
		yield return base.ReopenBattleBeforePerformance();
	}

	public override IEnumerator StageAfter()
	{
		yield return base.StageAfter();
	}

	public override IEnumerator StageBetween()
	{
		yield return base.StageBetween();
	}

	/// <summary>
	/// Registers both event handlers; OnDestroy removes the same pair.
	/// </summary>
	private void Start()
	{
		EventMgr.RegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
		EventMgr.RegisterEvent("冲刺斩结束", SlashFinish);
	}

	/// <summary>
	/// Passes 0 while a dash is running and 1 otherwise. The setter writes only to the local b, so
	/// this handler reads m_DashClashing and never changes it.
	/// </summary>
	private object SlashFinish(object[] arg)
	{
		int b = (m_DashClashing ? 0 : 1);
		return ToolFun.EventTemplate(b, arg, delegate(int x)
		{
			b = x;
		});
	}

	/// <summary>
	/// Waits one second of real time, because Task.Delay ignores Time.timeScale, then sets
	/// zero-length mixes so these animation pairs switch without blending. async void means callers
	/// cannot await it.
	/// </summary>
	public async void AnimMixSetting()
	{
		await Task.Delay(1000);
		Boss.Instance.Spine.StateData.SetMix("11_pogai_1", "14_standup_Ground", 0f);
		Boss.Instance.Spine.StateData.SetMix("11_pogai_1", "12_land_dizzy", 0f);
		Boss.Instance.Spine.StateData.SetMix("11_pogai", "12_land_dizzy", 0f);
		Boss.Instance.Spine.StateData.SetMix("12_land_dizzy", "12_land_dizzy", 0f);
		Boss.Instance.Spine.StateData.SetMix("9_saber_dash_go_1", "10_saber_dash_loop", 0f);
		Boss.Instance.Spine.StateData.SetMix("1_idle_Ground", "16_land_to_air_nomove", 0f);
		Boss.Instance.Spine.StateData.SetMix("5_dashready", "6_dash", 0f);
		Boss.Instance.Spine.StateData.SetMix("6_dash", "7_landcrash_3", 0f);
		Boss.Instance.Spine.StateData.SetMix("6_dash", "7_landcrash_4", 0f);
		Boss.Instance.Spine.StateData.SetMix("6_dash", "7_landcrash_5", 0f);
		Boss.Instance.Spine.StateData.SetMix("10_saber_dash_loop", "1_idle_Air", 0f);
		Boss.Instance.Spine.StateData.SetMix("7_landcrash_5", "24_cooldown2_Ground", 0f);
	}

	/// <summary>
	/// Plays one DashSlashes entry: an optional start animation and warning, then a dash toward
	/// each point in Points, each followed by its StayTime. A fall triggered in Update can stop it
	/// midway.
	/// </summary>
	public IEnumerator DashSlash(int index)
	{
		// Clears any earlier dash first: its timers, its tween, its colliders and its coroutine.
		DashClashClear();
		m_CurDashSlashData = DashSlashes[index];
		m_DashClashing = true;
		// The delayed warning task writes this, so the first segment can dash at the player
		// position sampled when its warning appeared.
		Vector3 playerPos = Vector3.zero;
		AudioMgr.PlaySound(XuliClip);
		// XuliClipDelay is in seconds and converted to milliseconds; for example, 0.8 gives 800
		// ms.
		XuliTask = TimeManager.Timer.AddTimeTask(delegate
		{
			AudioMgr.PlaySound(XuliFinishClip);
		}, DashSlashes[index].XuliClipDelay * 1000f, TimeUnit.Millisecond);
		// A point whose |z| % 10 equals 1 shows a warning line. z of 1, 11, -1 or -11 qualify,
		// while 0, 2 or 10 do not. The first point's warning is scheduled for WarningTime before
		// the start animation ends: with StartAnimTotalTime 1.5 and WarningTime 0.5 it appears at
		// 1000 ms.
		if (Mathf.Abs(m_CurDashSlashData.Points[0].z) % 10f == 1f)
		{
			DashClashTasks.Add(TimeManager.Timer.AddTimeTask(delegate
			{
				Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
				float idealAngle = 0f;
				// X and Y both 0 means dash at the player rather than at a fixed point.
				if (m_CurDashSlashData.Points[0].x == 0f && m_CurDashSlashData.Points[0].y == 0f)
				{
					playerPos = Player.Heart.position;
					if (m_CurDashSlashData.AngleRange == Vector2.zero)
					{
						// The angle from the boss centre to the player's heart is brought into [0,
						// 360) and then shifted by -180. For a player straight to the right, 0
						// becomes -180. The facing check below adds the 180 back.
						idealAngle = (Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position) + 360f) % 360f - 180f;
					}
					else
					{
						idealAngle = (Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position) + 360f) % 360f;
						// AngleRange ends are brought into [0, 360). An angle outside min..max is
						// replaced by ToolFun.GetNearestAngle; for example, with range (200, 340)
						// a player above the boss at 90 is outside and gets replaced.
						Vector2 vector = new Vector2((m_CurDashSlashData.AngleRange.x + 360f) % 360f, (m_CurDashSlashData.AngleRange.y + 360f) % 360f);
						if (idealAngle > Mathf.Max(vector.x, vector.y) || idealAngle < Mathf.Min(vector.x, vector.y))
						{
							idealAngle = ToolFun.GetNearestAngle(idealAngle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
						}
						idealAngle -= 180f;
					}
				}
				else
				{
					idealAngle = Vector2.SignedAngle(Vector2.right, m_CurDashSlashData.Points[0] - Boss.Instance.中心点.position) - 180f;
				}
				GameObject gameObject = UnityEngine.Object.Instantiate(WarningPrefab);
				gameObject.transform.position = Boss.Instance.中心点.position;
				gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, idealAngle);
				// The boss faces Y 180 when the dash direction lies in the right half, below 90 or
				// above 270 after ToolFun.RemapAngle, and Y 0 otherwise.
				Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, (ToolFun.RemapAngle(idealAngle + 180f) < 90f || ToolFun.RemapAngle(idealAngle + 180f) > 270f) ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
				Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
			}, (m_CurDashSlashData.StartAnimTotalTime - WarningTime) * 1000f, TimeUnit.Millisecond));
		}
		else
		{
			Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
		}
		// A nonzero FallDelay1 resets OpenGravity to 0 and sets it back to 1 after FallDelay1
		// seconds, replacing any pending task of that kind.
		if (m_CurDashSlashData.FallDelay1 != 0f)
		{
			TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
			OpenGravity = 0;
			GravityBulletDelayTask = TimeManager.Timer.AddTimeTask(delegate
			{
				OpenGravity = 1;
			}, m_CurDashSlashData.FallDelay1 * 1000f, TimeUnit.Millisecond);
		}
		// Waits the start animation's length and then the rest of StartAnimTotalTime. For example,
		// an animation of 0.9 s with a total of 1.5 s waits 0.9 s and then 0.6 s.
		if (m_CurDashSlashData.StartAnimTotalTime != 0f)
		{
			if (DashClashXuLi != null)
			{
				// Turning the charge effect off and on again restarts it if it is still active.
				DashClashXuLi.SetActive(value: false);
				DashClashXuLi.SetActive(value: true);
			}
			Boss.Instance.Spine.SetAnimForce(StartAnimA);
			float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration;
			yield return new WaitForSeconds(delay);
			yield return new WaitForSeconds(m_CurDashSlashData.StartAnimTotalTime - delay);
		}
		int i = 0;
		bool first = true;
		// i counts segments and indexes StayTime, so StayTime needs at least as many entries as
		// Points.
		foreach (Vector3 item in m_CurDashSlashData.Points)
		{
			TargetPlayer = false;
			Boss.Instance.Ghost = true;
			// Only the first segment keeps a position sampled earlier; later segments start from
			// zero and sample the player again.
			playerPos = ((!first) ? Vector3.zero : playerPos);
			// Warnings for later segments are shown here and block for WarningTime, while the
			// first segment's warning came from the timer task.
			if (Mathf.Abs(item.z) % 10f == 1f && !first)
			{
				Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
				float idealAngle2 = 0f;
				if (item.x == 0f && item.y == 0f)
				{
					playerPos = Player.Heart.position;
					if (m_CurDashSlashData.AngleRange == Vector2.zero)
					{
						idealAngle2 = Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position) - 180f;
					}
					else
					{
						idealAngle2 = (Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position) + 360f) % 360f;
						Vector2 vector2 = new Vector2((m_CurDashSlashData.AngleRange.x + 360f) % 360f, (m_CurDashSlashData.AngleRange.y + 360f) % 360f);
						if (idealAngle2 > Mathf.Max(vector2.x, vector2.y) || idealAngle2 < Mathf.Min(vector2.x, vector2.y))
						{
							idealAngle2 = ToolFun.GetNearestAngle(idealAngle2, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
						}
						idealAngle2 -= 180f;
					}
				}
				else
				{
					idealAngle2 = Vector2.SignedAngle(Vector2.right, item - Boss.Instance.中心点.position) - 180f;
				}
				GameObject gameObject = UnityEngine.Object.Instantiate(WarningPrefab);
				gameObject.transform.position = Boss.Instance.中心点.position;
				gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, idealAngle2);
				Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
				Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, (ToolFun.RemapAngle(idealAngle2 + 180f) < 90f || ToolFun.RemapAngle(idealAngle2 + 180f) > 270f) ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
				yield return new WaitForSeconds(WarningTime);
			}
			else if (!(item.x == 0f && item.y == 0f && Mathf.Abs(item.z) % 10f == 1f && first))
			{
				playerPos = Player.Instance.transform.position;
			}
			Boss.Instance.Spine.SetAnimForce(m_CurDashSlashData.SlashAnimName, loop: true);
			m_CurDashSlashData.Effect?.SetActive(value: false);
			m_CurDashSlashData.Effect?.SetActive(value: true);
			AudioMgr.PlaySound(SlashClip);
			Vector2 vector3 = Vector2.zero;
			if (item.x == 0f && item.y == 0f)
			{
				// Zero or positive z lets a player-aimed dash end in a slam when it touches
				// ground; negative z does not.
				if (item.z >= 0f)
				{
					TargetPlayer = true;
				}
				if (m_CurDashSlashData.AngleRange == Vector2.zero)
				{
					// Target = centre + direction × clamp(distance + DashDistance, MinDistance,
					// 9999). With distance 4, DashDistance 2 and MinDistance 8, the boss dashes 8
					// units toward the player.
					Vector2 normalized = (playerPos - Boss.Instance.中心点.position).normalized;
					vector3 = (Vector2)Boss.Instance.中心点.position + Mathf.Clamp(Vector2.Distance(Boss.Instance.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999f) * normalized;
				}
				else
				{
					// Same target calculation, but the direction is first limited to AngleRange
					// and rebuilt from cos and sin of the limited angle.
					Vector2 vector4 = (playerPos - Boss.Instance.中心点.position).normalized;
					float num = (Vector2.SignedAngle(Vector2.right, vector4) + 360f) % 360f;
					Vector2 vector5 = new Vector2((m_CurDashSlashData.AngleRange.x + 360f) % 360f, (m_CurDashSlashData.AngleRange.y + 360f) % 360f);
					if (num > Mathf.Max(vector5.x, vector5.y) || num < Mathf.Min(vector5.x, vector5.y))
					{
						num = ToolFun.GetNearestAngle(num, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
					}
					vector4 = new Vector3(Mathf.Cos(num * (float)Math.PI / 180f), Mathf.Sin(num * (float)Math.PI / 180f));
					vector3 = (Vector2)Boss.Instance.中心点.position + Mathf.Clamp(Vector2.Distance(Boss.Instance.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999f) * vector4;
				}
			}
			else
			{
				// Fixed points are used as given; converting to Vector2 drops z, which here only
				// encodes flags.
				vector3 = item;
			}
			// z of 10 or more also makes a fixed-point dash slam on ground contact.
			if (item.z >= 10f)
			{
				TargetPlayer = true;
			}
			float currentTime = 0f;
			// Speed wins over Time. A 12-unit dash at Speed 24 lasts 0.5 s.
			currentTime = ((!(m_CurDashSlashData.Speed == 0f)) ? (Vector2.Distance(vector3, Boss.Instance.中心点.position) / m_CurDashSlashData.Speed) : m_CurDashSlashData.Time);
			// Trail bullets spawn unless Bullet is 0 or A999.
			if (m_CurDashSlashData.Bullet != 0 && m_CurDashSlashData.Bullet != EnumBullet.A999)
			{
				float num2 = m_CurDashSlashData.TimeInterval;
				if (m_CurDashSlashData.DistanceInterval != 0f)
				{
					// DistanceInterval is turned into seconds by dividing by the speed. For
					// example, 1.5 units at speed 15 gives 0.1 s. When Speed is 0, the speed used
					// is distance / time.
					num2 = m_CurDashSlashData.DistanceInterval / ((m_CurDashSlashData.Speed != 0f) ? m_CurDashSlashData.Speed : (Vector2.Distance(vector3, Boss.Instance.中心点.position) / currentTime));
				}
				List<Vector2> point = new List<Vector2>();
				Vector2 position = Boss.Instance.中心点.position;
				Vector2 normalized2 = (vector3 - (Vector2)Boss.Instance.中心点.position).normalized;
				// Spawn positions are laid out from the start point along the dash direction,
				// DistanceInterval apart, with 10 more entries than spawns. With DistanceInterval
				// 0, every position is the start point.
				for (int j = 0; (float)j < currentTime / num2 + 10f; j++)
				{
					point.Add(position + (float)j * normalized2 * m_CurDashSlashData.DistanceInterval);
				}
				int index1 = 0;
				// One spawn is made per interval. For a time of 0.45 s and an interval of 0.1 s,
				// the loop runs for index12 from 0 to 4, giving 5 bullets at 0 to 400 ms. The
				// shared index1 counter hands out positions in firing order, and DashClashTasks
				// lets a cancel drop the rest.
				for (int index12 = 0; (float)index12 < currentTime / num2; index12++)
				{
					DashClashTasks.Add(TimeManager.Timer.AddTimeTask(delegate
					{
						AssetUtil.SpawnBulletSync(m_CurDashSlashData.Bullet).transform.position = point[index1++];
					}, num2 * (float)index12 * 1000f, TimeUnit.Millisecond));
				}
			}
			// The boss faces Y 180 when the target is to its right. The Z tilt is then the negated
			// angle from the right, which the 180° Y turn mirrors; otherwise it is the angle from
			// the left.
			float num2b = ((vector3.x > base.transform.position.x) ? 180 : 0);
			float angle = 0f;
			angle = ((!(num2b == 0f)) ? (0f - Vector2.SignedAngle(Vector2.right, (vector3 - (Vector2)Boss.Instance.中心点.position).normalized)) : Vector2.SignedAngle(Vector2.left, (vector3 - (Vector2)Boss.Instance.中心点.position).normalized));
			bool firstDash = first;
			// The BaoQi effect appears only on the first segment, placed BaoQiDistance away along
			// the tilt angle and rotated to match it.
			if (first)
			{
				Vector3 vector6 = new Vector3(Mathf.Cos(angle * (float)Math.PI / 180f), Mathf.Sin(angle * (float)Math.PI / 180f)) * BaoQiDistance;
				GameObject gameObject2 = ToolFun.ShowEffect(BaoQi, Boss.Instance.中心点.position + vector6, true);
				first = false;
				gameObject2.transform.eulerAngles = new Vector3(gameObject2.transform.eulerAngles.x, gameObject2.transform.eulerAngles.y, angle);
			}
			// Both slash colliders are enabled only while the boss is moving.
			SlashColllider.enabled = true;
			SlashColllider1.enabled = true;
			Boss.Instance.Trans.eulerAngles = new Vector3(0f, num2b, angle);
			// EnterEmitter spawns at the boss centre on every segment, or only on the first when
			// CreateEmitterOnlyFirst is set.
			if (DashSlashes[index].EnterEmitter != null && (!DashSlashes[index].CreateEmitterOnlyFirst || firstDash))
			{
				UnityEngine.Object.Instantiate(DashSlashes[index].EnterEmitter).transform.position = Boss.Instance.中心点.position;
			}
			// The tween updates in the fixed step, in line with physics, and is stored so
			// DashClashClear can stop it.
			m_CurDashClashTween = Boss.Instance.Trans.DOMove(vector3, currentTime).SetEase(m_CurDashSlashData.Ease).SetUpdate(UpdateType.Fixed);
			yield return new WaitForSeconds(currentTime);
			SlashColllider.enabled = false;
			SlashColllider1.enabled = false;
			if (!string.IsNullOrEmpty(m_CurDashSlashData.SlashFinishAnimName))
			{
				Boss.Instance.Spine.SetAnimForce(m_CurDashSlashData.SlashFinishAnimName, loop: true);
			}
			Boss.Instance.Ghost = false;
			// A nonzero stay sets the boss upright; a zero stay keeps the tilt into the next
			// segment.
			if (m_CurDashSlashData.StayTime[i] != 0f)
			{
				Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
			}
			m_CurDashSlashData.Effect?.SetActive(value: false);
			yield return new WaitForSeconds(m_CurDashSlashData.StayTime[i]);
			int num3 = i;
			i = num3 + 1;
		}
		// Reached only when every segment finishes without a fall, since Update's falls stop this
		// coroutine through DashClashClear.
		Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
		m_DashClashing = false;
		m_CurDashSlashData.Effect?.SetActive(value: false);
		Boss.Instance.Spine.SetAnimForce(Breath, loop: true);
	}

	/// <summary>
	/// Ends a dash early on any of three triggers, then keeps the boss inside Range. The triggers
	/// are leaving CurMoveRange on X, leaving Range, or touching ground while TargetPlayer is set.
	/// </summary>
	private void Update()
	{
		// CurMoveRange holds the X limits, x being the minimum and y the maximum. A zero range
		// turns this check off.
		if (Boss.Instance.CurMoveRange != Vector2.zero && m_DashClashing && (base.transform.position.x > Boss.Instance.CurMoveRange.y || base.transform.position.x < Boss.Instance.CurMoveRange.x))
		{
			TargetPlayer = false;
			// A zero-length mix makes the slash animation cut straight into FallHit.
			Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0f);
			if (m_CurDashSlashData.FallDelay2 != 0f)
			{
				TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
				GravityBulletDelayTask = TimeManager.Timer.AddTimeTask(delegate
				{
					OpenGravity = 1;
				}, m_CurDashSlashData.FallDelay2 * 1000f, TimeUnit.Millisecond);
			}
			// groud: true keeps m_DashClashing set, and with it Boss.Performancing, until the
			// release timer below. It also stops the DashSlash coroutine.
			DashClashClear(groud: true);
			m_CurDashSlashData.Effect?.SetActive(value: false);
			Boss.Instance.Spine.SetAnimForce((!string.IsNullOrEmpty(m_CurDashSlashData.Fall)) ? m_CurDashSlashData.Fall : FallHit);
			// Fall timing in milliseconds: with a 1.2 s animation, GuiDiStayTime 300 and Delay
			// 0.5, Breath starts at 1500 ms and CanContinue returns at 2000 ms.
			float num = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000f;
			num += GuiDiStayTime;
			Boss.Instance.Rigidbody2.velocity = Vector2.zero;
			Boss.Instance.CanContinue = false;
			TimeManager.Timer.AddTimeTask(delegate
			{
				m_DashClashing = false;
				Boss.Instance.CanContinue = true;
			}, num + Delay * 1000f, TimeUnit.Millisecond);
			Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
			// Snaps the boss to the ground height Y1 and back inside the move range on X, so the
			// slam pose stands on the floor.
			Boss.Instance.Trans.position = new Vector3(Mathf.Clamp(Boss.Instance.Trans.position.x, Boss.Instance.CurMoveRange.x, Boss.Instance.CurMoveRange.y), Y1, 0f);
			BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask(delegate
			{
				Boss.Instance.Spine.SetAnimForce(Breath, loop: true);
			}, num, TimeUnit.Millisecond));
		}
		// Same fall as above, triggered by leaving the Range box. X is not clamped here, because
		// the Range clamp further down in this frame moves the boss back inside.
		if ((Boss.Instance.Trans.position.x > Range.w || Boss.Instance.Trans.position.x < Range.z || Boss.Instance.Trans.position.y > Range.x || Boss.Instance.Trans.position.y < Range.y) && m_DashClashing)
		{
			TargetPlayer = false;
			Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0f);
			if (m_CurDashSlashData.FallDelay2 != 0f)
			{
				TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
				GravityBulletDelayTask = TimeManager.Timer.AddTimeTask(delegate
				{
					OpenGravity = 1;
				}, m_CurDashSlashData.FallDelay2 * 1000f, TimeUnit.Millisecond);
			}
			DashClashClear(groud: true);
			m_CurDashSlashData.Effect?.SetActive(value: false);
			Boss.Instance.Spine.SetAnimForce((!string.IsNullOrEmpty(m_CurDashSlashData.Fall)) ? m_CurDashSlashData.Fall : FallHit);
			float num2 = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000f;
			num2 += GuiDiStayTime;
			Boss.Instance.Rigidbody2.velocity = Vector2.zero;
			Boss.Instance.CanContinue = false;
			TimeManager.Timer.AddTimeTask(delegate
			{
				m_DashClashing = false;
				Boss.Instance.CanContinue = true;
			}, num2 + Delay * 1000f, TimeUnit.Millisecond);
			Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
			Boss.Instance.Trans.position = new Vector3(Boss.Instance.Trans.position.x, Y1, 0f);
			BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask(delegate
			{
				Boss.Instance.Spine.SetAnimForce(Breath, loop: true);
			}, num2, TimeUnit.Millisecond));
		}
		Boss.Instance.Performancing = m_DashClashing;
		// Runs every frame, dashing or not.
		Boss.Instance.Trans.position = new Vector3(Mathf.Clamp(Boss.Instance.Trans.position.x, Range.z, Range.w), Mathf.Clamp(Boss.Instance.Trans.position.y, Range.y, Range.x), 0f);
		// The ground slam needs a running dash, ground contact and TargetPlayer all at once.
		// Otherwise a grounded boss that is not bouncing has its velocity zeroed.
		if (!(m_DashClashing && Boss.Instance.IsGround && TargetPlayer))
		{
			if (Boss.Instance.IsGround && !KappaConfig.Instance.Bounce)
			{
				Boss.Instance.Rigidbody2.velocity = Vector2.zero;
			}
			return;
		}
		TargetPlayer = false;
		Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0f);
		if (m_CurDashSlashData.FallDelay2 != 0f)
		{
			TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
			GravityBulletDelayTask = TimeManager.Timer.AddTimeTask(delegate
			{
				OpenGravity = 1;
			}, m_CurDashSlashData.FallDelay2 * 1000f, TimeUnit.Millisecond);
		}
		// The slam adds a sound, dust at EffectY1 and an optional emitter to the same fall
		// sequence.
		DashClashClear(groud: true);
		AudioMgr.PlaySound(ZhaDiClip);
		ToolFun.ShowEffect(DustEffect, new Vector3(Boss.Instance.中心点.position.x, EffectY1, 0f), true);
		if (m_CurDashSlashData.EmitterPrefab != null)
		{
			// The emitter's X is the boss centre plus EmitterOffset.x, while its Y is
			// EmitterOffset.y as an absolute value.
			UnityEngine.Object.Instantiate(m_CurDashSlashData.EmitterPrefab).transform.position = new Vector3(Boss.Instance.中心点.position.x + m_CurDashSlashData.EmitterOffset.x, m_CurDashSlashData.EmitterOffset.y, 0f);
		}
		m_CurDashSlashData.Effect?.SetActive(value: false);
		Boss.Instance.Spine.SetAnimForce((!string.IsNullOrEmpty(m_CurDashSlashData.Fall)) ? m_CurDashSlashData.Fall : FallHit);
		float num3 = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000f;
		num3 += GuiDiStayTime;
		Boss.Instance.Rigidbody2.velocity = Vector2.zero;
		Boss.Instance.CanContinue = false;
		print("砸地时间点:" + Time.time);
		TimeManager.Timer.AddTimeTask(delegate
		{
			m_DashClashing = false;
			Boss.Instance.CanContinue = true;
			print("可以运行进入下一步的时间点:" + Time.time);
		}, num3 + Delay * 1000f, TimeUnit.Millisecond);
		Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
		Boss.Instance.Trans.position = new Vector3(Boss.Instance.Trans.position.x, Y1, 0f);
		BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask(delegate
		{
			Boss.Instance.Spine.SetAnimForce(Breath, loop: true);
		}, num3, TimeUnit.Millisecond));
	}

	public override IEnumerator BattleAfter()
	{
		return base.BattleAfter();
	}

	/// <summary>
	/// Ends an active bounce by stopping the body and removing gravity, stops any dash, then starts
	/// StopShoot after base.Close has run.
	/// </summary>
	public override void Close(bool closeAllCoroutine = false)
	{
		if (KappaConfig.Instance.Bounce)
		{
			KappaConfig.Instance.Bounce = false;
			Boss.Instance.Rigidbody2.velocity = Vector2.zero;
			Boss.Instance.Rigidbody2.gravityScale = 0f;
		}
		if (mSlash != null)
		{
			StopCoroutine(mSlash);
		}
		if (!string.IsNullOrEmpty(CurCoStr) && CurCoStr.Contains("DashSlash") && CurCo != null)
		{
			StopCoroutine(CurCo);
		}
		DashClashClear();
		base.Close(closeAllCoroutine);
		StartCoroutine(StopShoot());
	}

	/// <summary>
	/// Cancels the current dash: its coroutines, charge sound, effects, colliders, tilt, pending
	/// tasks and move tween. groud: true leaves m_DashClashing set so that a fall from Update can
	/// clear it later by timer.
	/// </summary>
	private void DashClashClear(bool groud = false)
	{
		if (mSlash != null)
		{
			StopCoroutine(mSlash);
		}
		if (!string.IsNullOrEmpty(CurCoStr) && CurCoStr.Contains("DashSlash") && CurCo != null)
		{
			StopCoroutine(CurCo);
		}
		TimeManager.Timer.DeleteTimeTask(XuliTask);
		if (DashClashXuLi != null)
		{
			DashClashXuLi.SetActive(value: false);
		}
		SlashColllider.enabled = false;
		SlashColllider1.enabled = false;
		Boss.Instance.Trans.eulerAngles = new Vector3(0f, Boss.Instance.Trans.eulerAngles.y, 0f);
		TargetPlayer = false;
		if (!groud)
		{
			m_DashClashing = false;
		}
		Boss.Instance.Ghost = false;
		// m_CurDashSlashData is a struct field, so this works before any dash has run; Effect is
		// then null and ?. skips it.
		m_CurDashSlashData.Effect?.SetActive(value: false);
		DashClashTasks.ForEach(delegate(int a)
		{
			TimeManager.Timer.DeleteTimeTask(a);
		});
		DashClashTasks.Clear();
		m_CurDashClashTween.Kill();
	}

	public override void OnDestroy()
	{
		EventMgr.UnRegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
		EventMgr.UnRegisterEvent("冲刺斩结束", SlashFinish);
		base.OnDestroy();
	}

	/// <summary>
	/// Swaps the collider, plays the start animation and then waits 0.51 s more before launching
	/// the boss with StartVelocity under gravity scale 1.
	/// </summary>
	public IEnumerator Bounce()
	{
		Boss.Instance.ChangeCollider(1);
		if (DashClashXuLi != null)
		{
			DashClashXuLi.SetActive(value: false);
			DashClashXuLi.SetActive(value: true);
		}
		Boss.Instance.Spine.SetAnimForce(StartAnimA);
		float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration;
		yield return new WaitForSeconds(delay);
		yield return new WaitForSeconds(0.51f);
		Boss.Instance.Spine.SetAnimForce("妖梦A/空中双刀挥砍", loop: true);
		KappaConfig.Instance.Bounce = true;
		Boss.Instance.Rigidbody2.velocity = KappaConfig.Instance.StartVelocity;
		Boss.Instance.Rigidbody2.gravityScale = 1f;
	}

	/// <summary>
	/// Bounce1 and Bounce2 clear KappaConfig.A, Bounce3 sets it and Bounce4 leaves it as it is.
	/// Each then runs RealBounce with its own numbered settings.
	/// </summary>
	public IEnumerator Bounce1()
	{
		KappaConfig.Instance.A = false;
		BoundCo = StartCoroutine(RealBounce(1, KappaConfig.Instance.Distance1, KappaConfig.Instance.AdjustForceRange1, KappaConfig.Instance.XiShu1, KappaConfig.Instance.StartVelocity1, KappaConfig.Instance.XuLiTime1));
		yield return BoundCo;
	}

	public IEnumerator Bounce2()
	{
		KappaConfig.Instance.A = false;
		BoundCo = StartCoroutine(RealBounce(2, KappaConfig.Instance.Distance2, KappaConfig.Instance.AdjustForceRange2, KappaConfig.Instance.XiShu2, KappaConfig.Instance.StartVelocity2, KappaConfig.Instance.XuLiTime2));
		yield return BoundCo;
	}

	public IEnumerator Bounce3()
	{
		KappaConfig.Instance.A = true;
		BoundCo = StartCoroutine(RealBounce(3, KappaConfig.Instance.Distance3, KappaConfig.Instance.AdjustForceRange3, KappaConfig.Instance.XiShu3, KappaConfig.Instance.StartVelocity3, KappaConfig.Instance.XuLiTime3));
		yield return BoundCo;
	}

	public IEnumerator Bounce4()
	{
		BoundCo = StartCoroutine(RealBounce(4, KappaConfig.Instance.Distance4, KappaConfig.Instance.AdjustForceRange4, KappaConfig.Instance.XiShu4, KappaConfig.Instance.StartVelocity4, KappaConfig.Instance.XuLiTime4));
		yield return BoundCo;
	}

	/// <summary>
	/// Stores the chosen bounce settings on KappaConfig.Instance, where index 1 to 3 pick Times1 to
	/// Times3 and any other value picks Times4. It then charges and launches the boss.
	/// </summary>
	public IEnumerator RealBounce(int index, float distance, Vector2 adjustForceRange, float xiShu, Vector2 start, Vector2 xuliTime)
	{
		KappaConfig.Instance.CurTimes = ((index == 1) ? KappaConfig.Instance.Times1 : ((index == 2) ? KappaConfig.Instance.Times2 : ((index == 3) ? KappaConfig.Instance.Times3 : KappaConfig.Instance.Times4)));
		KappaConfig.Instance.Index = index;
		KappaConfig.Instance.CurDistance = distance;
		KappaConfig.Instance.CurAdjustForceRange = adjustForceRange;
		KappaConfig.Instance.CurXiShu = xiShu;
		Boss.Instance.ChangeCollider(1);
		// Facing is set both before and after the animation change; Y is 180 when the player is to
		// the right.
		Boss.Instance.Spine.transform.eulerAngles = new Vector3(0f, (Player.Instance.transform.position.x > base.transform.position.x) ? 180 : 0);
		if (DashClashXuLi != null)
		{
			DashClashXuLi.SetActive(value: false);
			DashClashXuLi.SetActive(value: true);
		}
		Boss.Instance.Spine.SetAnimForce("9_saber_dash_go_1");
		float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration;
		Boss.Instance.Spine.transform.eulerAngles = new Vector3(0f, (Player.Instance.transform.position.x > base.transform.position.x) ? 180 : 0);
		// Waits the animation length minus one second, then an extra charge time from
		// ToolFun.GetRandomFormV2(xuliTime).
		yield return new WaitForSeconds(delay - 1f);
		yield return new WaitForSeconds(ToolFun.GetRandomFormV2(xuliTime));
		if (DashClashXuLi != null)
		{
			DashClashXuLi.SetActive(value: false);
		}
		Boss.Instance.Spine.SetAnimForce("10_saber_dash_loop", loop: true);
		KappaConfig.Instance.Bounce = true;
		// The launch points from the boss centre to the player's heart. Only the length of start
		// is used, not its direction.
		Boss.Instance.Rigidbody2.velocity = ToolFun.GetUnitVectorByAngle(Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - Boss.Instance.中心点.transform.position)) * start.magnitude;
		Boss.Instance.Rigidbody2.gravityScale = 2f;
	}

	/// <summary>
	/// One dash-slash pattern, picked by index in DashSlash.
	/// </summary>
	[Serializable]
	public struct DashSlashCfg
	{
		[FieldName("砸地动画")]
		public string Fall;

		[FieldName("选填，起手动画用时")]
		public float StartAnimTotalTime;

		[FieldName("蓄力完成音效延时")]
		public float XuliClipDelay;

		[FieldName("冲刺过程中的动画名")]
		public string SlashAnimName;

		[FieldName("冲刺结束的动画名，可为空")]
		public string SlashFinishAnimName;

		[FieldName("冲刺过程要显示的特效")]
		public GameObject Effect;

		/// <summary>
		/// z is a flag field: |z| % 10 == 1 shows a warning, and z ≥ 10 makes a fixed-point dash
		/// slam on ground. For player-aimed points, z ≥ 0 makes them slam.
		/// </summary>
		[Header("点位数据，XY都为0视作是朝主角冲刺")]
		public List<Vector3> Points;

		[FieldName("冲刺瞬间发射器")]
		public GameObject EnterEmitter;

		[FieldName("仅第一段冲刺需要创建发射器")]
		public bool CreateEmitterOnlyFirst;

		/// <summary>
		/// (0, 0) means no limit; otherwise player-aimed dashes are held within these angles.
		/// </summary>
		[FieldName("冲刺斩角度范围限制")]
		public Vector2 AngleRange;

		[FieldName("朝主角冲刺时的额外冲刺距离")]
		public float DashDistance;

		public Ease Ease;

		[FieldName("冲刺速度，优先使用速度")]
		public float Speed;

		[FieldName("冲刺用时")]
		public float Time;

		/// <summary>
		/// Indexed per segment, so it needs an entry for every point.
		/// </summary>
		[FieldName("每次结束停留时长，停留时会规整Boss角度")]
		public List<float> StayTime;

		[EnumName("子弹类型，可为空")]
		public EnumBullet Bullet;

		[FieldName("创建子弹的距离间隔，优先使用")]
		public float DistanceInterval;

		[FieldName("创建子弹的时间间隔")]
		public float TimeInterval;

		/// <summary>
		/// Seconds before OpenGravity turns 1 on a normal dash; 0 leaves OpenGravity untouched.
		/// </summary>
		[FieldName("普通重力延时")]
		public float FallDelay1;

		/// <summary>
		/// Seconds before OpenGravity turns 1 after a fall; 0 schedules nothing.
		/// </summary>
		[FieldName("砸地重力延时")]
		public float FallDelay2;

		[FieldName("撞地发射器预制体")]
		public GameObject EmitterPrefab;

		[FieldName("发射器偏移，发射器的Y值直接使用偏移的Y值")]
		public Vector3 EmitterOffset;
	}
}

/*
 * Runs one boss skill as a sequence of waypoints from the AI list. Enter applies camera zoom,
 * movement range and the start event, then starts OnEnter, which takes each point in turn: Move
 * tweens the boss to the point's target, and PointOhterLogic sets facing, follow, animations,
 * events and emitters, then waits out the point. Timer task ids are kept in lists so that the next
 * point, Clear or Exit can delete the ones still pending. Exit undoes the skill's effects on the
 * shared Boss singleton and waits for its CanContinue flag before firing EndEvent.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BossSkillBase : TortabexMono
{
	/// <summary>
	/// Set in OnEnter to the point being processed; it keeps the last point once the loop ends.
	/// </summary>
	[HideInInspector]
	public PointData CurPointData;
	/// <summary>
	/// When non-zero, Enter makes this the camera's range and tweens SettingMgr's Size into it.
	/// </summary>
	[FieldName("相机视野范围")]
	public Vector2 FovRange;
	[FieldName("相机跟随Y偏移")]
	public float Offset_Y;
	[FieldName("显示指示器")]
	public bool ShowZSQ = true;
	[FieldName("技能使用条件")]
	public string Condition;
	[Header("子弹追踪范围")]
	public Vector4 TraceRange;
	/// <summary>
	/// After the last point, OnEnter lowers Boss.SkillTime to AutoNextDelay if that is smaller and
	/// waits that long; e.g. SkillTime 5 and AutoNextDelay 2 give a 2 second wait.
	/// </summary>
	[FieldName("点位全部结束自动下一技能")]
	public bool AutoNext = false;
	[FieldName("等待多久下一技能，不会超过技能总时长")]
	public float AutoNextDelay;
	[FieldName("技能结束不进入呼吸")]
	public bool SkillFinishDontAutoBreath = false;
	[FieldName("点位停留期间自动朝向主角，高优先级")]
	public bool AutoAdjustDirInStayTime = false;
	[FieldName("不自动设置朝向")]
	public bool DontAutoSetDir = false;
	[FieldName("全程播放攻击动画")]
	public bool FullAttackAnim = false;
	[FieldName("播放预热特效")]
	public bool OpenPreheatEffect = false;

	[Header("跟踪效果设置")]
	public Vector2 FollowAxis;
	[FieldName("跟踪平滑")]
	public Vector2 FollowSmoothness;
	[FieldName("跟踪偏移")]
	public Vector2 FollowOffset;
	[FieldName("新的跟踪模式")]
	public bool FollowMode2;
	[FieldName("最大速度")]
	public float MaxSpeed;
	[FieldName("减速半径")]
	public float SpeedDownRadius;
	[FieldName("加速度")]
	public float AcceUpSpeed;



	[Header("时间设置")]
	[FieldName("技能持续时长")]
	public float TotalDurationTime;
	[FieldName("技能开始延时")]
	public float SkillBeforeDelay;
	[FieldName("技能结束延时")]
	public float SkillAfterDelay;

	[FieldName("技能开始事件")]
	public string StartEvent;
	[FieldName("技能结束事件")]
	public string EndEvent;

	[Header("释法动画名")]
	public List<string> AttackAnims;

	[Header("AI设置")]
	public List<PointData> AI;
	[FieldName("X活动范围")]
	public Vector2 MoveRange;
	/// <summary>
	/// Ids of delayed point-animation timers; Clear deletes and empties them.
	/// </summary>
	[HideInInspector]
	public List<int> DelayTask = new List<int>();
	/// <summary>
	/// Tasks come from a point's EventStr, TaskAs from its EnterEvent and TaskBs from its
	/// ExitEvent; each list's timers are deleted before the next matching event fires and adds new
	/// ids.
	/// </summary>
	protected List<int> Tasks = new List<int>();
	protected List<int> TaskAs = new List<int>();
	protected List<int> TaskBs = new List<int>();
	/// <summary>
	/// Static, so it is shared by every skill instance, and Clear on any skill deletes all of these
	/// timers.
	/// </summary>
	public static List<int> TimeTasks = new List<int>();
	[HideInInspector]
	public int Stage;
	/// <summary>
	/// True from ResetData until Exit.
	/// </summary>
	protected bool m_Duration = false;
	protected string CurAnimName;
	protected string CurCoName;
	protected string CurFluxName;
	/// <summary>
	/// Whether this skill's follow settings are currently applied, so PointOhterLogic calls
	/// FollowSetting only when the state changes.
	/// </summary>
	private bool m_Follow;

	public override void OnDestroy()
	{
		base.OnDestroy();
		MoveTween1.Kill();
		MoveTween2.Kill();
	}

	protected Tween MoveTween1;
	protected Tween MoveTween2;
	/// <summary>
	/// Resets the boss's per-skill flags, applies camera and move range, fires StartEvent, then
	/// runs OnEnter as a coroutine on this component, so StopAllCoroutines in Exit cancels it.
	/// </summary>
	public virtual void Enter()
	{


		Boss.Instance.SpecialSkillIndex = -1;


		BossStageBase.CanBreak = true;

		if (FovRange != Vector2.zero)
		{
			CameraFollow.Instance.FovRange = FovRange;
			// A zero Offset_Y keeps the current Y offset; X is kept and Z is forced to 0.
			CameraFollow.Instance.FollowOffset = new Vector3(CameraFollow.Instance.FollowOffset.x,
Offset_Y != 0 ? Offset_Y : CameraFollow.Instance.FollowOffset.y, 0);
			// A Size outside FovRange is tweened over 0.5 s to the nearer bound; with FovRange (5,
			// 8), Size 10 goes to 8 and Size 3 goes to 5.
			if (SettingMgr.Instance.Size > FovRange.y || SettingMgr.Instance.Size < FovRange.x)
			{
				if (Mathf.Abs(SettingMgr.Instance.Size - FovRange.x) > Mathf.Abs(SettingMgr.Instance.Size - FovRange.y))
				{
					DOTween.To(() => { return SettingMgr.Instance.Size; },
																				   a => { SettingMgr.Instance.Size = a; },
																				   FovRange.y, 0.5f);
				}
				else
				{
					DOTween.To(() => { return SettingMgr.Instance.Size; },
																				   a => { SettingMgr.Instance.Size = a; },
																				   FovRange.x, 0.5f);
				}
			}
		}

		Boss.Instance.SkipSkillAfterDelay = false;


		// A zero MoveRange falls back to the boss's default range.
		if (MoveRange != Vector2.zero)
		{
			Boss.Instance.CurMoveRange = MoveRange;
		}
		else
		{
			Boss.Instance.CurMoveRange = Boss.Instance.MoveRange;
		}
		Boss.Instance.AsTarget = true;
		ToolFun.ExecuteEvents(StartEvent, null);
		print(StartEvent);
		StartCoroutine(OnEnter());
	}

	/// <summary>
	/// Watches for the skill's end: the boss changed stage, or the stage duration ended while this
	/// skill is still marked running.
	/// </summary>
	private void Update()
	{
		if (!GameManager.Instance.CloseNew)
		{
			// Exit is a coroutine; calling it without StartCoroutine only builds the iterator and
			// runs none of its body. The stage's Exit ends the running skill.
			if (Stage != Boss.Instance.CurrentStageIndex || (!Boss.Instance.StageDuration && m_Duration))
			{
				Exit();//技能结束
			}
		}
	}

	protected virtual IEnumerator OnEnter()
	{
		Debug.Log("进入" + Boss.Instance.name + "技能" + name + Time.time);
		ResetData();
		Boss.Instance.CurTraceRange = TraceRange;
		int pointIndex = 0;
		// Points run strictly one after another: movement, then point logic, then exit events.
		foreach (PointData pointData in AI)
		{
			CurPointData = pointData;

			foreach (int task in TaskAs)
			{
				TimeManager.Timer.DeleteTimeTask(task);
			}
			// The previous index wraps, so on point 0 of 4 points, (0 - 1 + 4) % 4 = 3 stops the
			// last point's emitters.
			if (pointData.StopLast)
			{
				AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters.ForEach(a => { a.StopShoot(); });
				AI[(pointIndex - 1 + AI.Count) % AI.Count].Emitters1.ForEach(a => { a.StopShoot(); });
			}
			ToolFun.ExecuteEvents(pointData.EnterEvent, TaskAs);
			float t = Time.time;
			// The queue uses the boss's breath animation as a fallback argument, and a loop count
			// of 0 becomes 999999.
			if (pointData.EnterSpineAnims != null && pointData.EnterSpineAnims.Count > 0)
			{
				Boss.Instance.CommonState = false;
				var list = new List<string>(pointData.EnterSpineAnims);
				list.ForEach(a => { print("动画:" + a); });
				print(999999999);
				Boss.Instance.Spine.SetAnimQueue(list, true, null, pointData.EnterMode, pointData.EnterSpineAnims, Boss.Instance.Spine.Breath, null,
					pointData.EnterLoopTimes == 0 ? 999999 : pointData.EnterLoopTimes);
				// -1 sets yaw 0; any other non-zero value sets yaw 180.
				if (pointData.EnterDir != 0)
				{
					Boss.Instance.Spine.Trans.eulerAngles = new Vector3(0, pointData.EnterDir == -1 ? 0 : 180, 0);
				}
			}


			if (!string.IsNullOrEmpty(pointData.EnterAnimName))
			{
				Boss.Instance.Move = true;
				CurAnimName = pointData.EnterAnimName;
				Boss.Instance.Animation.enabled = true;
				Boss.Instance.Animation.Stop();
				Boss.Instance.Animation.Play(pointData.EnterAnimName);
			}

			yield return StartCoroutine(Move(pointData, pointIndex));
			// The elapsed time passed on includes the movement, so point 0 subtracts it from
			// SkillBeforeDelay.
			yield return StartCoroutine(PointOhterLogic(pointData, pointIndex, Time.time - t));
			pointIndex++;
			foreach (int task in TaskBs)
			{
				TimeManager.Timer.DeleteTimeTask(task);
			}
			ToolFun.ExecuteEvents(pointData.ExitEvent, TaskBs);
		}

		if (AutoNext)
		{
			Boss.Instance.SkillTime = Mathf.Min(AutoNextDelay, Boss.Instance.SkillTime);
			yield return new WaitForSeconds(Boss.Instance.SkillTime);
		}
	}

	protected void ResetData()
	{
		// Kills tweens and timers left from an earlier run before the boss flags are set.
		Clear();
		CurCoName = null;
		CurAnimName = null;
		CurFluxName = null;
		Boss.Instance.SkillDuration = true;
		Boss.Instance.CanContinue = true;
		Boss.Instance.AutoAdjustDirInStayTime = false;
		Boss.Instance.AutoAdjustDirInPoint = false;
		Boss.Instance.DontAutoSetDir = DontAutoSetDir;
		BattlePanel.Instance.Parent.SetActive(ShowZSQ);
		m_Duration = true;
		Stage = Boss.Instance.CurrentStageIndex;
	}

	protected IEnumerator Move(PointData pointData, int pointIndex)
	{
		Boss.Instance.Move = false;
		Boss.Instance.AutoAdjustDirInStayTime = false;
		Boss.Instance.AutoAdjustDirInPoint = false;
		float moveDuration = 0;
		// The boss moves only when at least one of WorldPos, ViewPos or Offset is non-zero.
		if (pointData.ViewPos != Vector2.zero || pointData.WorldPos != Vector2.zero || pointData.Offset != Vector2.zero)
		{
			// WorldPos wins over ViewPos, and a component equal to 9999 keeps the boss's current
			// coordinate; e.g. WorldPos (3, 9999) with the boss at (1, 2) gives (3, 2).
			Vector2 endPos = pointData.WorldPos != Vector2.zero ? new Vector2(pointData.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : pointData.WorldPos.x,
																  pointData.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : pointData.WorldPos.y)
								: (pointData.ViewPos != Vector2.zero ? (Vector2)(ToolFun.屏幕坐标转世界坐标(pointData.ViewPos)) : Vector2.zero);
			// OnlyX keeps the boss's current y; OnlyY is checked only when OnlyX is false.
			if (pointData.OnlyX)
			{
				endPos = new Vector2(endPos.x, Boss.Instance.transform.position.y);
			}
			else if (pointData.OnlyY)
			{
				endPos = new Vector2(Boss.Instance.transform.position.x, endPos.y);
			}

			// Offset replaces any earlier target and is measured from this skill's own transform,
			// not the boss.
			if (pointData.Offset != Vector2.zero)
			{
				endPos = (Vector2)this.transform.position + pointData.Offset;
			}
			// A target within 0.6 units is skipped entirely, with no move animation and no wait.
			if (Vector2.Distance(endPos, Boss.Instance.Trans.position) > 0.6f)
			{
				
				if (pointData.EnterSpineAnims == null || pointData.EnterSpineAnims.Count == 0)
				{
					// The move animation is forced only without enter animations, and only on the
					// first point or when neither full attack animation nor follow is set.
					if (pointIndex == 0 || (!FullAttackAnim && FollowAxis == Vector2.zero))
					{
						Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetMove());
					}
				}
				else
				{
					Boss.Instance.CommonState = false;
				}
				Boss.Instance.Move = true;
				// The duration is MoveTime when non-zero, otherwise distance over speed; e.g. 6
				// units at speed 3 takes 2 s.
				moveDuration = pointData.MoveTime != 0 ? pointData.MoveTime : Vector2.Distance(endPos, Boss.Instance.Trans.position) / pointData.MoveSpeed;
				// The boss faces right (yaw 180) when the target lies right of this skill's
				// transform.
				Boss.Instance.Trans.eulerAngles = new Vector3(0, endPos.x - transform.position.x > 0 ? 180 : 0, 0);
				Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
				// The tween runs on fixed update, while the coroutine waits the same duration in
				// scaled time rather than for the tween to complete.
				MoveTween1 = Boss.Instance.Trans.DOMove(endPos, moveDuration).SetUpdate(UpdateType.Fixed);
				MoveTween1.SetEase(pointData.Curve == 0 ? Ease.Linear : pointData.Curve);
				yield return new WaitForSeconds(moveDuration);
				Boss.Instance.Move = false;
			}

		}
	}

	protected IEnumerator PointOhterLogic(PointData pointData, int pointIndex, float moveTime)
	{
		// Dir1 999 faces the player; -1 sets yaw 0; any other non-zero value sets yaw 180.
		if (pointData.Dir1 != 0)
		{
			Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
			if (pointData.Dir1 == 999)
			{
				Boss.Instance.Trans.eulerAngles = new Vector3(0, Player.Instance.transform.position.x > Boss.Instance.Trans.position.x ? 180 : 0, 0);
			}
			else
			{
				Boss.Instance.Trans.eulerAngles = new Vector3(0, pointData.Dir1 == -1 ? 0 : 180, 0);
			}
		}
		if (pointIndex == 0)
		{
			// Only the part of SkillBeforeDelay not spent moving is waited; a 1.5 s delay after a
			// 0.5 s move waits 1.0 s, and a 2 s move waits nothing.
			yield return new WaitForSeconds(moveTime > SkillBeforeDelay ? 0 : SkillBeforeDelay - moveTime);
			if (OpenPreheatEffect)
			{
				if (pointData.EnterSpineAnims == null || pointData.EnterSpineAnims.Count == 0)
				{
					Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
				}
				else
				{
					Boss.Instance.CommonState = false;
				}
				AudioMgr.PlaySound(Boss.Instance.PreheatClip, AudioMgr.AudioType.EnemyAttack);
				// Deactivating first makes the activation restart the effect even if it was
				// already active.
				Boss.Instance.PreheatEffect.SetActive(false);
				Boss.Instance.PreheatEffect.SetActive(true);
				yield return new WaitForSeconds(Boss.Instance.PreheatTimeUsed);
			}
			else
			{
				if (pointData.EnterSpineAnims == null || pointData.EnterSpineAnims.Count == 0)
				{
					Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
				}
				else
				{
					Boss.Instance.CommonState = false;
				}
			}
			Boss.Instance.FollowSetting(FollowAxis, FollowSmoothness, FollowOffset, MaxSpeed, SpeedDownRadius, FollowMode2, AcceUpSpeed);
			// Set even when FollowAxis is zero, so a later CantFollow point still resets follow.
			m_Follow = true;
		}

		if (pointData.CantFollow && m_Follow)
		{
			m_Follow = false;
			Boss.Instance.FollowSetting(Vector2.zero, Vector2.zero, Vector2.zero);
		}
		else if (!pointData.CantFollow && !m_Follow && FollowAxis != Vector2.zero)
		{
			m_Follow = true;
			Boss.Instance.FollowSetting(FollowAxis, FollowSmoothness, FollowOffset, MaxSpeed, SpeedDownRadius, FollowMode2, AcceUpSpeed);
		}

		// The attack queue starts only if the current Spine animation is not already one of
		// AttackAnims, so a running attack is not restarted.
		bool playAttackAnim = true;
		AttackAnims.ForEach(a =>
		{
			if (Boss.Instance.Spine.Anim.AnimationName == a)
			{
				playAttackAnim = false;
			}
		});
		if (playAttackAnim)
		{
			var list = new List<string>(AttackAnims);
			Boss.Instance.Spine.SetAnimQueue(list, true, null, SpineAnimQueueMode.LoopLast, null, "", null, 99999);
		}


		if (pointData.SpineAnims != null && pointData.SpineAnims.Count > 0)
		{
			// A one-shot timer fires after SpineAnimsDelay seconds, converted to milliseconds; its
			// id goes in DelayTask so Clear can cancel it. SpineAnims takes precedence over
			// SpineAnimsNew.
			DelayTask.Add(TimeManager.Timer.AddTimeTask((obj) =>
			{
				Boss.Instance.CommonState = false;
				var list = new List<string>(pointData.SpineAnims);
				Boss.Instance.Spine.SetAnimQueue(list, true, null, pointData.Mode, pointData.SpineAnims, Boss.Instance.Spine.Breath, null,
					pointData.LoopTimes == 0 ? 999999 : pointData.LoopTimes);
				if (pointData.Dir != 0)
				{
					Boss.Instance.Spine.Trans.eulerAngles = new Vector3(0, pointData.Dir == -1 ? 0 : 180, 0);
				}
			}, pointData.SpineAnimsDelay * 1000, TimeUnit.Millisecond, 1));
		}
		else if (pointData.SpineAnimsNew != null && pointData.SpineAnimsNew.Count > 0)
		{
			DelayTask.Add(TimeManager.Timer.AddTimeTask((obj) =>
			{
				Boss.Instance.CommonState = false;
				if (pointData.Dir != 0)
				{
					Boss.Instance.Spine.Trans.eulerAngles = new Vector3(0, pointData.Dir == -1 ? 0 : 180, 0);
				}
				StartCoroutine(PlayAnimQueue(pointData.SpineAnimsNew, pointData.Mode));
			}, pointData.SpineAnimsDelay * 1000, TimeUnit.Millisecond, 1));
		}
		else
		{
			Boss.Instance.CommonState = true;
		}


		// The name is kept in CurAnimName so that StopAnim later stops this legacy animation and
		// snaps the boss to its Facade.
		if (!string.IsNullOrEmpty(pointData.AnimName))
		{
			Boss.Instance.Move = true;
			CurAnimName = pointData.AnimName;
			Boss.Instance.Animation.enabled = true;
			Boss.Instance.Animation.Stop();
			Boss.Instance.Animation.Play(pointData.AnimName);
		}
		if (!string.IsNullOrEmpty(pointData.AnimNameCo))
		{
			Boss.Instance.Move = true;
			CurCoName = pointData.AnimNameCo;
			Boss.Instance.Performance.ExecutePerformance(pointData.AnimNameCo);
		}
		if (!string.IsNullOrEmpty(pointData.AnimFlux))
		{
			Boss.Instance.Move = true;
			// Only a Flux child whose name matches is restarted and recorded.
			foreach (Transform item in Boss.Instance.Flux.transform)
			{
				if (item.name == pointData.AnimFlux)
				{
					CurFluxName = pointData.AnimFlux;
					item.GetComponent<Flux.FSequence>().Stop();
					item.GetComponent<Flux.FSequence>().Play();
				}
			}
		}


		foreach (int task in Tasks)
		{
			TimeManager.Timer.DeleteTimeTask(task);
		}
		ToolFun.ExecuteEvents(pointData.EventStr, Tasks);
		// Only non-null emitters whose objects are active in the hierarchy start shooting.
		if (pointData.Emitters != null)
		{
			pointData.Emitters.ForEach(emitter =>
			{
				if (emitter != null && emitter.gameObject.activeInHierarchy)
				{
					emitter.StartShoot(0, 0);
				}
			});
		}
		// The skill-level flag and the point-level flag are set separately on the boss.
		Boss.Instance.AutoAdjustDirInStayTime = AutoAdjustDirInStayTime;
		if (pointData.AutoAdjustDirInStayTime)
		{
			Boss.Instance.AutoAdjustDirInPoint = true;
		}
		else
		{
			Boss.Instance.AutoAdjustDirInPoint = false;
		}

		if (string.IsNullOrEmpty(pointData.NextConditionStr))
		{
			yield return new WaitForSeconds(pointData.StayTime);
		}
		else
		{
			// The condition is polled every 0.1 s until StayTime runs out or it passes; the string
			// "0" is never evaluated, so it just waits about StayTime. Even when the condition
			// passes, the loop still waits one more 0.1 s.
			float t = pointData.StayTime;
			while (t > 0)
			{
				if (!string.IsNullOrEmpty(pointData.NextConditionStr) && pointData.NextConditionStr != "0" &&
				ToolFun.ExecuteJudgeEvents(pointData.NextConditionStr))
				{
					print("条件满足 进入后续逻辑");
					t = 0;
				}
				else
				{
					t -= 0.1f;
				}
				yield return new WaitForSeconds(0.1f);
			}
		}

		// Unless the boss's name contains a specific string, the point waits in 0.2 s steps while
		// CanContinue is false.
		if (!Boss.Instance.name.Contains("萃香"))
		{
			while (!Boss.Instance.CanContinue)
			{
				yield return new WaitForSeconds(0.2f);
			}
		}


		// A non-zero UsedTimes plays the optional exit animations and then adds that many seconds
		// of wait.
		if (pointData.UsedTimes != 0)
		{
			if (pointData.ExitSpineAnims != null && pointData.ExitSpineAnims.Count > 0)
			{
				print(66666666666666);
				Boss.Instance.CommonState = false;
				var list = new List<string>(pointData.ExitSpineAnims);
				Boss.Instance.Spine.SetAnimQueue(list, true, null, pointData.ExitMode, pointData.ExitSpineAnims, Boss.Instance.Spine.Breath, null,
					pointData.ExitLoopTimes == 0 ? 999999 : pointData.ExitLoopTimes);
				if (pointData.ExitDir != 0)
				{
					Boss.Instance.Spine.Trans.eulerAngles = new Vector3(0, pointData.ExitDir == -1 ? 0 : 180, 0);
				}
			}
			yield return new WaitForSeconds(pointData.UsedTimes);
		}
	}



	/// <summary>
	/// An entry of the form name-seconds plays the name for the given time; a plain name waits the
	/// animation's duration. LoopLast loops only the final entry, LoopNone loops none, and LoopAll
	/// resets i to -1, so the queue repeats until the coroutine is stopped.
	/// </summary>
	public IEnumerator PlayAnimQueue(List<string> anims, SpineAnimQueueMode mode)
	{
		switch (mode)
		{
			case SpineAnimQueueMode.LoopLast:
				for (int i = 0; i < anims.Count; i++)
				{
					string anim = anims[i];
					if (anim.Contains("-"))
					{
						Boss.Instance.Spine.SetAnimForce(anim.Split('-')[0], i == anims.Count - 1, true);
						yield return new WaitForSeconds(anim.Split('-')[1].TortabexToFloat());
					}
					else
					{
						Boss.Instance.Spine.SetAnimForce(anim, i == anims.Count - 1, true);
						yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
					}
				}
				break;
			case SpineAnimQueueMode.LoopNone:
				for (int i = 0; i < anims.Count; i++)
				{
					string anim = anims[i];
					if (anim.Contains("-"))
					{
						Boss.Instance.Spine.SetAnimForce(anim.Split('-')[0], false, true);
						yield return new WaitForSeconds(anim.Split('-')[1].TortabexToFloat());
					}
					else
					{
						Boss.Instance.Spine.SetAnimForce(anim, false, true);
						yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
					}
				}
				break;
			case SpineAnimQueueMode.LoopAll:
				for (int i = 0; i < anims.Count; i++)
				{
					string anim = anims[i];
					if (anim.Contains("-"))
					{
						Boss.Instance.Spine.SetAnimForce(anim.Split('-')[0], false, true);
						yield return new WaitForSeconds(anim.Split('-')[1].TortabexToFloat());
					}
					else
					{
						Boss.Instance.Spine.SetAnimForce(anim, false, true);
						yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
					}
					if (i == anims.Count - 1)
					{
						i = -1;
					}
				}
				break;
			default:
				break;
		}
	}


	/// <summary>
	/// Follow, tweens, timers, emitters and animations are stopped first. stopAllCoroutines set to
	/// false leaves this component's other coroutines running. EndEvent fires only once CanContinue
	/// is true.
	/// </summary>
	public virtual IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
	{
		Debug.Log("退出" + Boss.Instance.name + "技能" + name + Time.time);
		Boss.Instance.SkillDuration = false;
		Boss.Instance.AutoAdjustDirInStayTime = false;
		Boss.Instance.AutoAdjustDirInPoint = false;
		Boss.Instance.FollowSetting(Vector2.zero, Vector2.zero, Vector2.zero);
		Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
		Clear();
		Boss.Instance.Performance.Close();
		foreach (int task in Tasks)
		{
			TimeManager.Timer.DeleteTimeTask(task);
		}

		AI.ForEach(pointData =>
		{
			if (pointData.Emitters != null)
			{
				pointData.Emitters.ForEach(emitter =>
				{
					if (emitter != null && emitter.gameObject.activeInHierarchy)
					{
						emitter.StopShoot();
					}
				});
			}
		});


		// This runs before StopAllCoroutines, so the breath or stage-end animation choice is made
		// while the skill's coroutines still exist.
		StopAnim(stageEnd);
		if (stopAllCoroutines)
		{
			StopAllCoroutines();
		}
		m_Duration = false;
		while (!Boss.Instance.CanContinue)
		{
			yield return new WaitForSeconds(0.1f);
		}
		ToolFun.ExecuteEvents(EndEvent, null);
	}

	/// <summary>
	/// Kills both move tweens and deletes the shared TimeTasks and this skill's DelayTask timers,
	/// emptying both lists.
	/// </summary>
	public virtual void Clear()
	{
		MoveTween1.Kill();
		MoveTween2.Kill();
		TimeTasks.ForEach(a => { TimeManager.Timer.DeleteTimeTask(a); });
		TimeTasks.Clear();
		DelayTask.ForEach(a => { TimeManager.Timer.DeleteTimeTask(a); });
		DelayTask.Clear();
	}

	/// <summary>
	/// The base skill adds no extra time.
	/// </summary>
	public virtual float GetExtraTime()
	{
		return 0;
	}

	public virtual void StopAnim(bool stageEnd = false)
	{
		if (Boss.Instance.GetComponent<AnimEventTool>() != null)
		{
			Boss.Instance.GetComponent<AnimEventTool>().Close();
		}
		if (!string.IsNullOrEmpty(CurFluxName))
		{
			foreach (Transform item in Boss.Instance.Flux.transform)
			{
				if (item.name == CurFluxName)
				{
					item.GetComponent<Flux.FSequence>().Pause();
				}
			}
		}
		if (!string.IsNullOrEmpty(CurAnimName))
		{
			Boss.Instance.Animation.Stop();
			Boss.Instance.Animation.enabled = false;
			// The Facade's world position is copied to the boss root before LocalIdentity is
			// applied, so the place the legacy animation reached is kept.
			Boss.Instance.Trans.position = Boss.Instance.Facade.transform.position;
			Boss.Instance.Facade.transform.LocalIdentity();
		}

		Boss.Instance.CommonState = true;
		// The playing Spine animation name is recorded before it is replaced below.
		Boss.Instance.SpineAnimNameRecord = Boss.Instance.Spine.Anim.AnimationName;
		// Outside a stage end, breath is set unless SkillFinishDontAutoBreath; at a stage end,
		// breath is set only if the current stage has no StageEndSpineAnim.
		if (!stageEnd)
		{
			if (!SkillFinishDontAutoBreath)
			{
				Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
			}
		}
		else
		{
			if (string.IsNullOrEmpty(Boss.Instance.Stages[Boss.Instance.CurrentStageIndex].StageEndSpineAnim))
			{
				Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
			}
		}
	}



	public bool IsUsable()
	{
		// An empty Condition always makes the skill usable.
		return string.IsNullOrEmpty(Condition) || ToolFun.ExecuteJudgeEvents(Condition);
	}
}

/*
 * Runs the player's dash as a state. OnEnter checks that the player may act, picks a direction,
 * spawns effects and moves the Rigidbody2D along x with a linear DOTween move stepped in fixed
 * update. A short phase runs first; if the sprint input is still held, a longer phase follows that
 * costs extra energy, and either way the dash ends by entering the Normal state. OnUpdate allows
 * one early reversal, a switch to flying, or cancelling the long phase, while OnFixedUpdate adds
 * travelled distance to statistics. OnExit restores visuals, starts the cooldown and hands
 * leftover speed to the move state from a later frame task.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PlayerSprint : PlayerStateBase
{
    /// <summary>
    /// Tuning values edited in the inspector; the times are seconds, as used by the tweens and
    /// Time.deltaTime.
    /// </summary>
    [System.Serializable]
    public struct SprintData
    {
        [FieldName("冲刺消耗")] public float SprintCost;
        [FieldName("冲刺速度")] public float SprintSpeed;
        [FieldName("冲刺CD")] [Tooltip("冲刺的CD，冲刺结束后开始计算")] public float SprintCD;
        [FieldName("短冲时长")] public float ShortSprintTime;
        [FieldName("长冲时长")] public float LongSprintTime;
        [FieldName("长冲额外消耗")] public float LongSprintCost;
        [FieldName("脱离冲刺后的速度")] public float SprintFinishSpeed;
        [FieldName("冲刺后无敌时长")] public float SprintInvincibleTime;
        [FieldName("冲刺转向缓冲时间")] public float TurnDirBufferTime;
        [FieldName("曝气特效")] public GameObject SprintEffect;
        [FieldName("冲刺气流预制体")] public GameObject SprintAirFlow;
        [FieldName("冲刺气流偏移")] public Vector3 SprintAirFlowOffset;
        [FieldName("速度线特效")] public GameObject SpeedLineEffect;
    }

    [Header("冲刺参数设置")]
    public SprintData SprintDataSetting;

    /// <summary>
    /// Falls by Time.deltaTime every frame and is set to SprintDataSetting.SprintCD in OnExit, so
    /// the cooldown starts when the dash ends and the value keeps dropping below zero afterwards.
    /// </summary>
    [HideInInspector] public float SprintCD;
    /// <summary>
    /// True from OnEnter until OnUpdate sees the sprint input drop under 0.1; read when the short
    /// phase ends to decide whether the long phase runs.
    /// </summary>
    private bool m_CanLongSprint;
    /// <summary>
    /// Set when the dash began without horizontal input; only then may OnUpdate reverse the dash.
    /// </summary>
    private bool m_UnInputMoveOrder;
    /// <summary>
    /// Seconds since OnEnter, compared with TurnDirBufferTime to limit the reversal window.
    /// </summary>
    private float m_TurnDirBufferTime;
    /// <summary>
    /// Set by OnUpdate just before it calls OnEnter again, making that call flip SprintDir instead
    /// of starting a fresh dash.
    /// </summary>
    private bool m_IsTurnDirSprint;
    private Tween m_SprintTween;
    private GameObject m_SpeedLine;

    private void Update()
    {
        SprintCD -= Time.deltaTime;
    }

    public override void OnEnter(params object[] args)
    {
        // A dead, interacting or input-locked player does not dash; returning here leaves the
        // current state unchanged.
        if (Player.Instance.Die)
        {
            return;
        }

        if (Player.InTheInteraction)
        {
            return;
        }
        
        if (Player.PlayerCantOprate > 0)
        {
            return;
        }
        
        // Mathf.Clamp with the current time as its minimum keeps the longer value: 0.02 becomes
        // 0.06, while 0.5 stays 0.5.
        Player.Instance.InvincibleTime = Mathf.Clamp(0.06f, Player.Instance.InvincibleTime, 9999);
        // Multiplier on both tween distances; TransferDash of 1 or more raises it to 1.5 and hides
        // the Spine mesh until OnExit shows it again.
        float extraSpeed = 1;
        if (Player.Instance.TransferDash >= 1)
        {
            extraSpeed += 0.5f;
            Player.Spine.Anim.gameObject.GetComponent<MeshRenderer>().enabled = false;
        }

        // The ghost trail follows GhostDash on every entry, whereas bullet elimination is only
        // switched on here and switched off in OnExit.
        Player.Instance.SprintGhost.enabled = Player.Instance.GhostDash >= 1;
        if (Player.Instance.SprintEliminateBullet > 0)
        {
            Player.Instance.SprintEliminate.enabled = true;
        }
        (Player.StateDic[State.Shoot] as PlayerShoot).FZXS(true);
        // Reset on every entry, a reversal included, so a re-entered dash gets its own short and
        // long phases and a new reversal window.
        m_CanLongSprint = true;
        m_UnInputMoveOrder = !InputMgr.PlayerIsHorizontal1;
        m_TurnDirBufferTime = 0;
        // The reversal path flips the current direction and shows the burst effect, skipping the
        // statistics, enter event, vibration and air-flow object that a new dash gets.
        if (m_IsTurnDirSprint)
        {
            Player.SprintDir = -Player.SprintDir;
            m_IsTurnDirSprint = false;
            ToolFun.ShowEffect(SprintDataSetting.SprintEffect, Player.Heart.position, true);
        }
        else
        {
            if (!BattleManager.Instance.IsIntermission)
            {
                GameManager.StatisticsMgr.SprintTimes += 1;
            }
            EventManager.Instance.ExecuteEvent(EventId.EnterSprint, Player.Instance);
            GamepadShakeMgr.SetVibration(EnumBind.PlayerSprinteShake);
            // While moving, direction comes from MoveDir, negated when Dir is odd; standing still,
            // a y rotation of exactly 180 gives 1 and any other angle gives -1.
            if (Player.Instance.PlayerMove.CurrentSpeed != 0)
            {
                Player.SprintDir = Player.Instance.Dir % 2 == 0 ? Player.Instance.MoveDir : -Player.Instance.MoveDir;
            }
            else
            {
                Player.SprintDir = Player.Instance.transform.eulerAngles.y == 180 ? 1 : -1;
            }

            // The air-flow effect is placed at the offset mirrored by direction, flipped for a
            // dash towards +1, and destroyed after 5 seconds.
            var temp = Instantiate(SprintDataSetting.SprintAirFlow);
            temp.transform.position = transform.position + new Vector3(Player.SprintDir * SprintDataSetting.SprintAirFlowOffset.x, SprintDataSetting.SprintAirFlowOffset.y);
            if (Player.SprintDir == 1)
            {
                temp.transform.FlipHorizontal(false);
            }
            Destroy(temp, 5);
        }
        
        // Stops any running dash tween, such as the one being replaced on reversal, so the old
        // move does not keep driving the body.
        m_SprintTween.Kill();

        
        // Exits the previous state, looked up by its State key; on reversal this state is already
        // current, so no exit runs and the cooldown is not restarted.
        if (Player.CurrentState != this)
        {
            Player.StateDic[Player.CurrentState.State].OnExit();
            Player.CurrentState = this;
        }

        // A speed line left by a dash being replaced fades out before a new one is parented to
        // this object.
        if (m_SpeedLine != null)
        {
            ToolFun.特效淡入淡出(m_SpeedLine, false, 0.2f, true);
        }
        m_SpeedLine = UnityExtensions.Instantiate(this, SprintDataSetting.SpeedLineEffect, transform, true);
        // Shooting against the dash direction uses the backwards dash animation.
        if (Player.IsShooting > 0 && Player.Instance.ShootDir != Player.SprintDir)
        {
            Player.Spine.SetAnimForce(Player.Spine.背身冲刺, true);
        }
        else
        {
            Player.Spine.SetAnimForce(Player.Spine.普通冲刺, true);
        }

        // Short phase target is start x + extraSpeed × dir × SprintSpeed × ShortSprintTime ×
        // SprintDistanceRate; with speed 20, time 0.2, rate 1 and extraSpeed 1 that is 4 units in
        // 0.2 s.
        m_SprintTween = Player.Rigidbody2D.DOMoveX(transform.position.x + extraSpeed * Player.SprintDir * SprintDataSetting.SprintSpeed * SprintDataSetting.ShortSprintTime * Player.Instance.SprintDistanceRate, SprintDataSetting.ShortSprintTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
        m_SprintTween.onComplete += () =>
        {
            // Input still held: pays LongSprintCost scaled by SprintCostRate (nothing while
            // SprintNoCost is positive) and moves for LongSprintTime minus ShortSprintTime at the
            // same speed, e.g. 0.5 − 0.2 = 0.3 s covering 6 units at speed 20.
            if (m_CanLongSprint)
            {
                Player.Instance.Energy -= Player.Instance.SprintCostRate * 
                                          (Player.Instance.SprintNoCost > 0? 0 : SprintDataSetting.LongSprintCost);
                m_SprintTween = Player.Rigidbody2D.DOMoveX(transform.position.x + extraSpeed * Player.SprintDir * SprintDataSetting.SprintSpeed 
                    * Player.Instance.SprintDistanceRate * (SprintDataSetting.LongSprintTime - SprintDataSetting.ShortSprintTime), 
                    SprintDataSetting.LongSprintTime - SprintDataSetting.ShortSprintTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
                m_SprintTween.onComplete += () =>
                {
                    // Entering Normal ends the dash; the clamp then keeps the larger of
                    // ExitSprintInvincible and the remaining invincibility.
                    Player.StateDic[State.Normal].OnEnter();
                    Player.Instance.InvincibleTime = Mathf.Clamp(Player.Instance.ExitSprintInvincible, Player.Instance.InvincibleTime, 9999);
                };
            }
            else
            {
                // Released input gets one more chance: the flag is checked again from a timer
                // frame task before choosing between the long phase and ending the dash.
                TimeManager.Timer.AddFrameTask((int a) =>
                {
                    if (m_CanLongSprint)
                    {
                        Player.Instance.Energy -= Player.Instance.SprintCostRate * (Player.Instance.SprintNoCost > 0? 0 : SprintDataSetting.LongSprintCost);
                        m_SprintTween = Player.Rigidbody2D.DOMoveX(transform.position.x + extraSpeed * Player.SprintDir * SprintDataSetting.SprintSpeed 
                                                                                        * Player.Instance.SprintDistanceRate * (SprintDataSetting.LongSprintTime - SprintDataSetting.ShortSprintTime), 
                            SprintDataSetting.LongSprintTime - SprintDataSetting.ShortSprintTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
                        m_SprintTween.onComplete += () =>
                        {
                            Player.StateDic[State.Normal].OnEnter();
                            Player.Instance.InvincibleTime = Mathf.Clamp(Player.Instance.ExitSprintInvincible, Player.Instance.InvincibleTime, 9999);
                        };
                    }
                    else
                    {
                        Player.StateDic[State.Normal].OnEnter();
                        Player.Instance.InvincibleTime = Mathf.Clamp(Player.Instance.ExitSprintInvincible, Player.Instance.InvincibleTime, 9999);
                    }
                }, 1);
            }
        };
    }

    private void OnDestroy()
    {
        m_SprintTween.Kill();
    }

    public override void OnUpdate()
    {
        // Reversal is allowed only within TurnDirBufferTime of entry, only for a dash started
        // without horizontal input, and only when facing right while pressing left or the reverse.
        m_TurnDirBufferTime += Time.deltaTime;
        if (m_TurnDirBufferTime < SprintDataSetting.TurnDirBufferTime)
        {
            if (m_UnInputMoveOrder)
            {
                if (Mathf.Abs(transform.eulerAngles.y) == Player.RightAngle && InputMgr.PlayerIsLeft1)
                {
                    m_IsTurnDirSprint = true;
                    // Re-entering restarts the tween from the current position in the opposite
                    // direction; the return skips the remaining checks this frame.
                    OnEnter();
                    return;
                }
                
                if (Mathf.Abs(transform.eulerAngles.y) == Player.LeftAngle  && InputMgr.PlayerIsRight1)
                {
                    m_IsTurnDirSprint = true;
                    OnEnter();
                    return;
                }
            }
        }

        // Flying interrupts the dash when it is unlocked and has chances left, energy is above
        // FlyCost, its cooldown is over, and both sprint and up inputs are held.
        if (Player.Instance.CanFly > 0 && Player.Instance.PlayerFly.FlyChance > 0 && InputMgr.PlayerIsSprint && 
            Player.Instance.Energy > Player.Instance.FlyCost && Player.Instance.PlayerFly.FlyCD <= 0 && InputMgr.PlayerIsUp3)
        {
            Player.StateDic[State.Fly].OnEnter(1);
            return;
        }

        // Releasing sprint cancels the long phase, which is only decided once the short tween
        // completes.
        if (InputMgr.Sprint < 0.1f)
        {
            m_CanLongSprint = false;
        }
    }

    /// <summary>
    /// DefaultDef.Vector3 marks that no previous position is recorded yet; OnExit restores it so
    /// each dash starts fresh.
    /// </summary>
    private Vector3 m_OldPos = DefaultDef.Vector3;
    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        // The first fixed step only records the position, so it adds zero distance.
        if (m_OldPos == DefaultDef.Vector3)
        {
            m_OldPos = Player.Instance.transform.position;
        }

        GameManager.StatisticsMgr.TotalSprintDistance += (Player.Instance.transform.position - m_OldPos).magnitude;
        
        m_OldPos = Player.Instance.transform.position;
    }

    public override void OnExit()
    {
        m_OldPos = DefaultDef.Vector3;
        // Undoes the hidden mesh, ghost trail and bullet elimination that OnEnter may have turned
        // on.
        Player.Spine.Anim.gameObject.GetComponent<MeshRenderer>().enabled = true;
        Player.Instance.SprintGhost.enabled = false;
        EventManager.Instance.ExecuteEvent(EventId.ExitSpirnt, Player.Instance);
        Player.Instance.SprintEliminate.enabled = false;
        if (InputMgr.PlayerIsShoot1 && !BattleManager.Instance.IsIntermission)
        {
            Player.IsShooting = 0.1f;
        }
        ToolFun.特效淡入淡出(m_SpeedLine, false, 0.2f, true);
        // Detached so the fading speed line stays where the dash ended instead of moving with the
        // player.
        m_SpeedLine.transform.parent = null;
        // The direction is captured before SprintDir is cleared, because the deferred frame task
        // below still needs it.
        int dir = Player.SprintDir;
        Player.SprintDir = 0;
        SprintCD = SprintDataSetting.SprintCD;
        Player.Spine.CanChange = true;
        m_SprintTween?.Kill();
        Player.Sprinting = 0.1f;
        // Outside intermission, the shoot state's angles are reset, and if shoot is held the
        // current aim becomes the shoot angle.
        if (!InputMgr.PlayerIsShoot1)                   
        {
            if (!BattleManager.Instance.IsIntermission)
            {
                (Player.StateDic[State.Shoot] as PlayerShoot).m_OldAngle = DefaultDef.Float;
                (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle = DefaultDef.Float;
            }
        }
        else
        {
            if (!BattleManager.Instance.IsIntermission)
            {
                (Player.StateDic[State.Shoot] as PlayerShoot).m_OldAngle = DefaultDef.Float;
                (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle = Player.Instance.GetAngle();
            }
        }

        // From a later frame task, unless flying, the move state inherits SprintFinishSpeed: along
        // the dash while slowed by a buff, else following left or right input, else the dash
        // direction; a dash of -1 at finish speed 8 with no input gives -8.
        TimeManager.Timer.AddFrameTask((int a) =>
        {
            if (!Player.Instance.Flying)
            {
                if (Player.Instance.BuffContainer.SpeedDownTime > 0 && !BattleManager.Instance.IsIntermission)
                {
                    (Player.StateDic[State.Move] as PlayerMove).CurrentSpeed = dir * SprintDataSetting.SprintFinishSpeed;
                }
                else if (InputMgr.PlayerIsLeft1)
                {
                    (Player.StateDic[State.Move] as PlayerMove).CurrentSpeed = -SprintDataSetting.SprintFinishSpeed;
                }
                else if (InputMgr.PlayerIsRight1)
                {
                    (Player.StateDic[State.Move] as PlayerMove).CurrentSpeed = SprintDataSetting.SprintFinishSpeed;
                }
                else
                {
                    (Player.StateDic[State.Move] as PlayerMove).CurrentSpeed = dir * SprintDataSetting.SprintFinishSpeed;
                }
            }
        }, 1);
    }
}

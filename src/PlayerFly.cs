/*
 * Runs the player's flight state. Press and release handlers track the latest horizontal and
 * vertical choice. OnEnter charges energy and swaps the player into a gravity-free flying look,
 * and each fixed step turns held input into ramped axis values that move the transform directly.
 * Flight lasts while sprint is held, flight time remains and energy is above zero; otherwise
 * control passes to the Normal state. OnExit undoes the visual and physics changes, starts the
 * cooldown and grants invincibility, while Update counts FlyCD and Flying down every frame.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerFly : PlayerStateBase
{
    [HeaderAttribute("飞行参数设置")] public PlayerFly.FlyData FlyDataSetting;

    /// <summary>
    /// Reduced on each new entry; together with Player.Instance.FlyTimes it picks the entry effect.
    /// </summary>
    [HideInInspector] public int FlyChance = 1;
    [HideInInspector] public float FlyCD;

    [HeaderAttribute("进入飞行的时候需要隐藏的物体")] public List<Transform> NeedHideGo = new List<Transform>();
    GameObject m_FlyTrail;
    /// <summary>
    /// Original scales of NeedHideGo, stored by index when hiding so showing can restore them.
    /// </summary>
    List<Vector3> m_LocalScales = new List<Vector3>();
    /// <summary>
    /// Remaining flight time, set to MaxFlyTime on entry and reduced only while sprint keeps flight
    /// going.
    /// </summary>
    float m_SprintFlyTime;
    /// <summary>
    /// The stored value is compared against the parity of Player.Instance.Dir, so the same key
    /// stores opposite values for even and odd Dir.
    /// </summary>
    bool m_IsLeft;
    bool m_IsUp;
    float m_H;
    float m_V;
    public float Flying;
    public Vector3 Offset;

    public override void OnInit()
    {
        base.OnInit();
        InputMgr.PlayerUpD += UpD;
        InputMgr.PlayerDownD += DownD;
        InputMgr.PlayerLeftD += LeftD;
        InputMgr.PlayerRightD += RightD;
        InputMgr.PlayerMoveStickD += MoveOneD;
        InputMgr.PlayerMoveDpadD += MoveOneD;
        
        InputMgr.PlayerUpU += UpU;
        InputMgr.PlayerDownU += DownU;
        InputMgr.PlayerLeftU += LeftU;
        InputMgr.PlayerRightU += RightU;
    }

    /// <summary>
    /// Input is ignored when no state is active or the time scale is zero.
    /// </summary>
    bool NeedReturn()
    {
        return Player.CurrentState == null || Time.timeScale == 0;
    }

    void UpU(float obj)
    {
        if (NeedReturn()) return;
        // Releasing up while down is still held hands the vertical choice to down; the other
        // release handlers do the same for their opposite key.
        if (InputMgr.PlayerIsDown1)
        {
            m_IsUp = false;
        }
    }

    void DownU(float obj)
    {
        if (NeedReturn()) return;
        if (InputMgr.PlayerIsUp1)
        {
            m_IsUp = true;
        }
    }

    void LeftU(float obj)
    {
        if (NeedReturn())
        {
            return;
        }
        if (InputMgr.PlayerIsRight1)
        {
            m_IsLeft = Player.Instance.Dir % 2 != 0;
        }
    }

    void RightU(float obj)
    {
        if (NeedReturn())
        {
            return;
        }
        if (InputMgr.PlayerIsLeft1)
        {
            m_IsLeft = Player.Instance.Dir % 2 == 0;
        }
    }
    
    void MoveOneD(Vector2 a)
    {
        if (NeedReturn()) return;
        if (Player.Instance.Dir % 2 == 0)
        {
            // Analog input inside ±Sensitivity2 keeps the old choice. With 0.3, x = -0.5 on either
            // source selects left, 0.5 clears it, and 0.1 leaves it unchanged; the odd-Dir branch
            // mirrors this.
            m_IsLeft = InputMgr.PlayerMoveStick.x <= InputMgr.Sensitivity2 && InputMgr.PlayerMoveDpad.x <= InputMgr.Sensitivity2 && (InputMgr.PlayerMoveStick.x < -InputMgr.Sensitivity2  || InputMgr.PlayerMoveDpad.x < -InputMgr.Sensitivity2 || m_IsLeft);
        }
        else
        {
            m_IsLeft = InputMgr.PlayerMoveStick.x > InputMgr.Sensitivity2  || InputMgr.PlayerMoveDpad.x > InputMgr.Sensitivity2 || (InputMgr.PlayerMoveStick.x >= -InputMgr.Sensitivity2 && InputMgr.PlayerMoveDpad.x >= -InputMgr.Sensitivity2 && m_IsLeft);
        }

        // Vertical follows the same dead-zone rule: any y above Sensitivity2 chooses up, any y
        // below its negative chooses down, otherwise the old choice stays.
        m_IsUp = InputMgr.PlayerMoveStick.y > InputMgr.Sensitivity2  || InputMgr.PlayerMoveDpad.y > InputMgr.Sensitivity2 || (InputMgr.PlayerMoveStick.y >= -InputMgr.Sensitivity2 && InputMgr.PlayerMoveDpad.y >= -InputMgr.Sensitivity2 && m_IsUp);
    }

    void UpD(float a)
    {
        if (NeedReturn()) return;
        m_IsUp = true;
    }

    void DownD(float a)
    {
        if (NeedReturn()) return;
        m_IsUp = false;
    }

    void LeftD(float a)
    {
        if (NeedReturn()) return;
        m_IsLeft = Player.Instance.Dir % 2 == 0;
    }

    void RightD(float a)
    {
        if (NeedReturn()) return;
        m_IsLeft = Player.Instance.Dir % 2 != 0;
    }

    /// <summary>
    /// Both the press and the release handlers added in OnInit are unsubscribed here.
    /// </summary>
    private void OnDestroy()
    {
        InputMgr.PlayerUpD -= UpD;
        InputMgr.PlayerDownD -= DownD;
        InputMgr.PlayerLeftD -= LeftD;
        InputMgr.PlayerRightD -= RightD;
        InputMgr.PlayerMoveStickD -= MoveOneD;
        InputMgr.PlayerMoveDpadD -= MoveOneD;

        InputMgr.PlayerUpU -= UpU;
        InputMgr.PlayerDownU -= DownU;
        InputMgr.PlayerLeftU -= LeftU;
        InputMgr.PlayerRightU -= RightU;
    }

    public override void OnEnter(params object[] args)
    {
        if (Player.Instance.Die || Player.PlayerCantOprate > 0)
        {
            return;
        }
        
        EventManager.Instance.ExecuteEvent(EventId.EnterFly,Player.Instance);
        
        GameManager.StatisticsMgr.FlyTimes++;
        // Short window counted down by Update; it is refreshed even when flight is already active.
        Flying = .07f;
        Player.Instance.Flying = true;
        (Player.StateDic[global::State.Shoot] as PlayerShoot).FZXS(true);

        // Re-entering while already flying stops here, after the event, statistic and flags above,
        // so setup, cost and FlyChance are not applied again.
        if (Player.CurrentState.State == State)
        {
            return;
        }

        if (Player.Instance.IceEliminateBullet > 0)
        {
            Player.Instance.FlyEliminate.enabled = true;
        }
        
        GamepadShakeMgr.SetVibration(EnumBind.PlayerFlyShake);
        
        // The previous state's cleanup runs before this state takes over.
        if (Player.CurrentState != null)
        {
            Player.CurrentState.OnExit();
        }
        TimeManager.Timer.AddTimeTask(a => Player.IsAir = true, 100, TimeUnit.Millisecond, 1);

        Player.CurrentState = this;
        FlyChance--;
        // Calls with any arguments skip the energy cost.
        if (args == null || args.Length == 0)
        {
            Player.Instance.Energy -= Player.Instance.FlyCost;
        }

        // The alternate entry effect plays when FlyTimes is 2 and this entry used the last chance;
        // turning it off and on restarts it.
        if (Player.Instance.FlyTimes == 2 && FlyChance == 0)
        {
            FlyDataSetting.FlyEnterEffect1.SetActive(false);
            FlyDataSetting.FlyEnterEffect1.SetActive(true);
        }
        else
        {
            FlyDataSetting.FlyEnterEffect.SetActive(false);
            FlyDataSetting.FlyEnterEffect.SetActive(true);
        }
        // A trail from an earlier entry fades out before a new one is created under this
        // transform; FlyDamage above zero picks the alternate trail.
        if (m_FlyTrail != null)
        {
            ToolFun.特效淡入淡出(m_FlyTrail, false, .2f, true);
        }
        m_FlyTrail = UnityExtensions.Instantiate(this, Player.Instance.FlyDamage > 0 ?FlyDataSetting.FlyEffect1 : FlyDataSetting.FlyEffect, transform, true);
        
        AudioMgr.PlaySound(EnumBind.FlyEnter, AudioMgr.AudioType.Sound);
        
        m_SprintFlyTime = FlyDataSetting.MaxFlyTime;
        // Gravity and velocity are zeroed because flight moves the transform directly.
        Player.Rigidbody2D.gravityScale = 0;
        Player.Rigidbody2D.velocity = Vector2.zero;
        (Player.StateDic[global::State.Move] as PlayerMove).CurrentSpeed = 0;
        transform.Find("SpineParent").Find("Spine").gameObject.GetComponent<MeshRenderer>().enabled = false;
        ShowOrHide(false);
        
        EventMgr.ExecuteEvent(EventName.EnterFly);
        transform.Find("护盾挂载点").gameObject.SetActive(false);
    }

    public void ShowOrHide(bool show)
    {
        // Hiding records each scale in list order and tweens it to zero over 0.15 s. Showing
        // restores by matching index, so NeedHideGo must be unchanged between the two calls.
        if (show == false)
        {
            m_LocalScales.Clear();
            NeedHideGo.ForEach(a =>
            {
                m_LocalScales.Add(a.localScale);
                Tweens.Add(a.DOScale(Vector3.zero, .15f));
            });
        }
        else
        {
            for (var i = 0; i < NeedHideGo.Count; i++)
            {
                Tweens.Add(NeedHideGo[i].DOScale(m_LocalScales[i], .15f));
            }
        }
    }

    private void Update()
    {
        // Both timers keep falling past zero; nothing here clamps them.
        FlyCD -= Time.deltaTime;
        Flying -= Time.deltaTime;
    }

    /// <summary>
    /// Sentinel for no previous position; while set, the next step records a position and adds no
    /// distance.
    /// </summary>
    private Vector3 m_OldPos = DefaultDef.Vector3;

    public override void OnFixedUpdate()
    {
        Player.Instance.PlayerJump.JumpTimes = 0;
        if (m_IsLeft && InputMgr.PlayerIsLeft1)
        {
            // Holding the chosen side ramps m_H by AcceleratedSpeed per second, snapping to zero
            // first when reversing. With 5 and a 0.02 step it moves 0.1 per step and reaches -1
            // after 10 steps; vertical works the same way.
            m_H = m_H>0 ? 0:Mathf.Clamp(m_H - Time.fixedDeltaTime * FlyDataSetting.AcceleratedSpeed,-1,1);
        }
        else if (m_IsLeft == false && InputMgr.PlayerIsRight1)
        {
            m_H = m_H < 0 ? 0:Mathf.Clamp(m_H + Time.fixedDeltaTime * FlyDataSetting.AcceleratedSpeed,-1,1);
        }
        else
        {
            m_H = 0;
        }

        if (m_IsUp && InputMgr.PlayerIsUp1)
        {
            m_V = m_V < 0 ? 0:Mathf.Clamp(m_V + Time.fixedDeltaTime * FlyDataSetting.AcceleratedSpeed,-1,1);
        }
        else if(m_IsUp == false && InputMgr.PlayerIsDown1)
        {
            m_V = m_V > 0 ? 0:Mathf.Clamp(m_V - Time.fixedDeltaTime * FlyDataSetting.AcceleratedSpeed,-1,1);
        }
        else
        {
            m_V = 0;
        }

        // Without input on an axis, values under 0.2 in size snap to zero and larger ones move
        // toward zero by FlyMinusSpeed per second.
        if (InputMgr.PlayerIsHorizontal1 == false)
        {
            m_H = Mathf.Abs(m_H) < 0.2 ? 0 : Mathf.Clamp(m_H + (m_H > 0 ? -1 : 1) * Time.fixedDeltaTime * Player.Instance.FlyMinusSpeed, -1, 1);
        }

        if (InputMgr.PlayerIsVertical1 == false)
        {
            m_V = Mathf.Abs(m_V) < 0.2 ? 0 : Mathf.Clamp(m_V +  (m_V > 0 ? -1:1 )* Time.fixedDeltaTime * Player.Instance.FlyMinusSpeed, -1, 1);
        }
        // FlyNoCost above zero waives the per-second energy drain.
        if (InputMgr.Sprint>.1 && m_SprintFlyTime > -0.02 && Player.Instance.Energy > 0)
        {
            Player.Instance.Energy -= Player.Instance.FlyNoCost > 0? 0: Player.Instance.FlyDurationCost * Time.fixedDeltaTime;
            m_SprintFlyTime -= Time.fixedDeltaTime;
            // Velocity is cleared each step so only the translation moves the player.
            Player.Rigidbody2D.velocity = Vector2.zero;
            Vector2 dir = new Vector2(m_H, m_V);
            // Diagonals are normalised, so (1, 1) becomes about (0.71, 0.71) and is no faster than
            // a straight line.
            if (dir.magnitude > 1)
            {
                dir.Normalize();
            }
            if (dir.x != 0)
            {
                transform.eulerAngles = new Vector3(0, dir.x > 0 ? Player.RightAngle : Player.LeftAngle, 0);
            }
            transform.Translate(dir * Time.fixedDeltaTime * FlyDataSetting.FlySpeed * Player.Instance.FlySpeedRate,Space.World);
        }
        else
        {
            // Ending flight is handed to the Normal state's OnEnter.
            Player.StateDic[global::State.Normal].OnEnter();
        }
        
        if (m_OldPos == DefaultDef.Vector3)
        {
            m_OldPos = Player.Instance.transform.position;
        }
        GameManager.StatisticsMgr.TotalFlyDistance += (Player.Instance.transform.position - m_OldPos).magnitude;
        m_OldPos = Player.Instance.transform.position;
    }

    public override void OnExit()
    {
        // Resetting the sentinel keeps the next flight from counting the gap between flights as
        // distance.
        m_OldPos = DefaultDef.Vector3;
        EventManager.Instance.ExecuteEvent(EventId.ExitFly,Player.Instance);
        // The body snaps to zero scale and grows back to one over 0.2 s.
        transform.Find("SpineParent").localScale = Vector3.zero;
        Tweens.Add(transform.Find("SpineParent").DOScale(Vector3.one, 0.2f));
        Player.Instance.Flying = false;
        Player.Instance.FlyEliminate.enabled = false;
        // Invincibility becomes the larger of SprintInvincibleTime and the current value, capped
        // at 9999: with 1 s set and 0.3 s left it becomes 1 s, and with 2 s left it stays 2 s.
        Player.Instance.InvincibleTime = Mathf.Clamp(FlyDataSetting.SprintInvincibleTime, Player.Instance.InvincibleTime, 9999);
        FlyCD = FlyDataSetting.FlyCD;
        ToolFun.ShowEffect(FlyDataSetting.FlyExitEffect, transform.position + Offset, true);
        AudioMgr.PlaySound(EnumBind.FlyExit, AudioMgr.AudioType.Sound);
        Player.Spine.CanChange = true;
        m_FlyTrail.transform.parent = null;
        if (m_FlyTrail != null)
        {
            // Each particle child stops looping and emits at size zero, so the detached trail
            // fades out in place.
            foreach (Transform item in m_FlyTrail.transform)
            {
                if (item.GetComponent<ParticleSystem>() != null) 
                {
                    ParticleSystem.MainModule main = item.GetComponent<ParticleSystem>().main;
                    main.loop = false;
                    main.startSize = 0;
                }
            }
        }
        
        (Player.StateDic[global::State.Shoot] as PlayerShoot).m_OldAngle = DefaultDef.Float;
        (Player.StateDic[global::State.Shoot] as PlayerShoot).m_ShootAngle = Player.Instance.GetAngle(0);
        transform.Find("SpineParent").Find("Spine").gameObject.GetComponent<MeshRenderer>().enabled = true;
        ShowOrHide(true);
        transform.Find("护盾挂载点").gameObject.SetActive(true);
        EventMgr.ExecuteEvent(EventName.ExitFly);
        Player.Rigidbody2D.gravityScale = 1;
        // Pitch and roll are cleared, keeping the facing yaw.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    [Serializable]
    public struct FlyData
    {
        [FieldName("飞行瞬间消耗")]
        public float FlyCost;
        [FieldName("飞行每秒消耗")]
        public float FlyDurationCost;
        [FieldName("飞行速度")]
        public float FlySpeed;
        [FieldName("飞行时间上限")]
        public float MaxFlyTime;
        [FieldName("飞行CD"),Tooltip("冲刺飞行的CD，飞行结束后开始计算")]
        public float FlyCD;
        [FieldName("拖尾特效")]
        public GameObject FlyEffect;
        [FieldName("扫帚拖尾特效")]
        public GameObject FlyEffect1;
        [FieldName("进入飞行特效")]
        public GameObject FlyEnterEffect;
        [FieldName("天狗羽扇进入特效")]
        public GameObject FlyEnterEffect1;
        [FieldName("退出飞行特效")]
        public GameObject FlyExitEffect;
        [FieldName("加速度"),Tooltip("开始移动后，速度会渐变到设定的速度")]
        public float AcceleratedSpeed;
        [FieldName("松手的减速度"),Tooltip("松手的减速度，松手后速度会渐变到0")]
        public float MinusSpeed;
        [FieldName("退出飞行时无敌时长")]
        public float SprintInvincibleTime;
    }
}

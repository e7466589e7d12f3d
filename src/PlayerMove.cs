/*
 * Runs the player's horizontal movement while this state is active. Input handlers registered in
 * OnInit set Player.Instance.MoveDir and nudge a zero speed off zero. OnFixedUpdate then ramps
 * CurrentSpeed up, brakes on turns, slows it on release, picks the idle or move animation and adds
 * to the distance statistic. Each write to CurrentSpeed rewrites the Rigidbody2D velocity at once,
 * so speed is the state the handlers and the physics step share. OnDestroy removes the handlers.
 */
using UnityEngine;

public class PlayerMove : PlayerStateBase
{
    [Header("移动参数设置")]
    public MoveData MoveDataSetting;

    [HideInInspector]
    private float m_CurrentSpeed;

    /// <summary>
    /// The setter pushes speed straight into physics. On the ground it adds the platform's
    /// per-frame MoveDelta turned into a velocity, with deltaTime clamped to at least 0.01 so tiny
    /// frames can't blow it up (delta 0.05 over 0.02 s gives 2.5). It then adds speed plus
    /// Attraction.x and keeps the vertical velocity.
    /// </summary>
    public float CurrentSpeed
    {
        get { return m_CurrentSpeed; }
        set
        {
            m_CurrentSpeed = value;
            if (Player.IsGround)
                Player.Rigidbody2D.velocity = (Vector2)OtherMoveManager.Instance.MoveDelta() / Mathf.Clamp(Time.deltaTime, 0.01f, 9999) + Vector2.right * (m_CurrentSpeed + Player.Instance.Attraction.x) + Vector2.up * Player.Rigidbody2D.velocity.y;
            else
            {
                Player.Rigidbody2D.velocity = new(m_CurrentSpeed + Player.Instance.Attraction.x, Player.Rigidbody2D.velocity.y);
            }

        }
    }
    /// <summary>
    /// Stick and dpad share the MoveD/MoveU handlers, so either device drives the same m_MoveD
    /// flag.
    /// </summary>
    public override void OnInit()
    {
        InputMgr.PlayerLeftD += LeftD;
        InputMgr.PlayerRightD += RightD;
        InputMgr.PlayerMoveStickD += MoveD;
        InputMgr.PlayerMoveDpadD += MoveD;
        InputMgr.PlayerMoveStickU += MoveU;
        InputMgr.PlayerMoveDpadU += MoveU;
        InputMgr.PlayerLeftU += LeftU;
        InputMgr.PlayerRightU += RightU;
    }
    public bool Move;
    /// <summary>
    /// Checks input that is already held, in priority order: left trigger, right trigger, dpad,
    /// stick. A direction held before this call still starts movement.
    /// </summary>
    public void EnterFree()
    {
        if (InputMgr.PlayerLeft > 0.1f)
        {
            LeftD(1);
        }
        else if (InputMgr.PlayerRight > 0.1f)
        {
            RightD(1);
        }
        else if (InputMgr.PlayerMoveDpad.magnitude > 0.3f)
        {
            MoveD(InputMgr.PlayerMoveDpad);
        }
        else if (InputMgr.PlayerMoveStick.magnitude > 0.3f)
        {
            MoveD(InputMgr.PlayerMoveStick);
        }
    }
    private bool NeedReturn()
    {
        // Each handler bails out with no active state or while time is paused.
        return Player.CurrentState == null || Time.timeScale == 0;
    }
    private void LeftD(float a)
    {
        if (NeedReturn()) return;
        // A tiny signed speed lifts it off zero. This keeps OnFixedUpdate from taking the idle
        // return and gives the ramp branches the right sign.
        if (CurrentSpeed == 0) CurrentSpeed = -0.001f;
        Player.Instance.MoveDir = -1;
    }
    private void RightD(float a)
    {
        if (NeedReturn()) return;
        if (CurrentSpeed == 0) CurrentSpeed = 0.001f;
        Player.Instance.MoveDir = 1;
    }
    /// <summary>
    /// Stays true while a stick or dpad is held, so each fixed step re-runs MoveD to follow changes
    /// in x.
    /// </summary>
    private bool m_MoveD;
    private void MoveD(Vector2 a)
    {
        if (NeedReturn()) return;
        if (!InputMgr.PlayerIsHorizontal1) return;
        m_MoveD = true;
        // Either device past +0.1 on x gives 1 and past -0.1 gives -1. Otherwise the previous
        // MoveDir is kept.
        int dir = InputMgr.PlayerMoveStick.x > 0.1f || InputMgr.PlayerMoveDpad.x > 0.1f ? 1 : InputMgr.PlayerMoveStick.x < -0.1f || InputMgr.PlayerMoveDpad.x < -0.1f ? -1 : Player.Instance.MoveDir;
        if (CurrentSpeed == 0)
        {
            if (dir > 0) CurrentSpeed = 0.001f;
            else CurrentSpeed = -0.001f;
        }
        Player.Instance.MoveDir = dir;

    }
    private void MoveU(Vector2 a)
    {
        if (NeedReturn()) return;
        m_MoveD = false;
    }
    private void LeftU(float obj)
    {
        if (NeedReturn()) return;
        // Releasing left while right is still held turns the player back to the right.
        if (InputMgr.PlayerIsRight1) Player.Instance.MoveDir = 1;
    }

    private void RightU(float obj)
    {
        if (NeedReturn()) return;
        if (InputMgr.PlayerIsLeft1) Player.Instance.MoveDir = -1;
    }
    private void OnDestroy()
    {
        InputMgr.PlayerLeftD -= LeftD;
        InputMgr.PlayerRightD -= RightD;
        InputMgr.PlayerMoveStickD -= MoveD;
        InputMgr.PlayerMoveDpadD -= MoveD;
        InputMgr.PlayerMoveStickU -= MoveU;
        InputMgr.PlayerMoveDpadU -= MoveU;
        InputMgr.PlayerLeftU -= LeftU;
        InputMgr.PlayerRightU -= RightU;
    }
    public override void OnFixedUpdate()
    {
        if(m_MoveD)
        {
            MoveD(InputMgr.PlayerMoveDpad.magnitude>0.05f? InputMgr.PlayerMoveDpad : InputMgr.PlayerMoveStick);
        }
        // Attraction is added every step on top of what the setter already applies.
        Player.Rigidbody2D.velocity += (Vector2)Player.Instance.Attraction;
        if (!Player.Instance.PlayerFlow.IsFlowing)
        {
            // Dir parity flips the back-facing test: an even Dir shows back-movement when ShootDir
            // differs from MoveDir, an odd Dir when they match.
            if (CurrentSpeed == 0)
                Player.Spine.SetAnim(Player.IsGround ? Player.Spine.普通呼吸 : Player.Spine.漂浮呼吸);
            else if (Player.IsShooting > 0 && (Player.Instance.Dir % 2 == 0 ? Player.Instance.ShootDir != Player.Instance.MoveDir : Player.Instance.ShootDir == Player.Instance.MoveDir))
            {
                Player.Spine.SetAnim(Player.Spine.背身移动);
            }
            else
                Player.Spine.SetAnim(Player.Spine.普通移动);
        }
        // Dir parity maps "right" to MoveDir 1 when Dir is even and -1 when odd. Max is
        // MoveSpeed*MoveSpeedRate, gained at max/SpeedUpTime per second. With max 8, SpeedUpTime
        // 0.2 and a step of 0.02, that is +0.8 per step, so full speed takes 10 steps. Speed above
        // max eases down at the same rate, and a negative speed brakes at
        // max/TurnDirSpeedDownTime.
        if (InputMgr.PlayerIsRight1 && Player.Instance.MoveDir == (Player.Instance.Dir % 2 == 0 ? 1 : -1))
        {
            if (CurrentSpeed >= 0)
            {
                if (CurrentSpeed < Player.Instance.MoveSpeed* Player.Instance.MoveSpeedRate)
                {
                    CurrentSpeed = Mathf.Min(CurrentSpeed + Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / Player.Instance.SpeedUpTime * Time.fixedDeltaTime, Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate);
                }
                else
                {
                    CurrentSpeed = Mathf.Max(CurrentSpeed - Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / Player.Instance.SpeedUpTime * Time.fixedDeltaTime, Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate);
                }
            }
            else CurrentSpeed += Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / Player.Instance.TurnDirSpeedDownTime * Time.fixedDeltaTime;
        }
        // Mirror of the right-hand branch, with the signs reversed.
        if (InputMgr.PlayerIsLeft1 && Player.Instance.MoveDir == (Player.Instance.Dir % 2 == 0 ? -1 : 1))
        {
            if (CurrentSpeed <= 0)
            {
                if (-CurrentSpeed < Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate)
                {
                    CurrentSpeed = Mathf.Max(CurrentSpeed - Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / Player.Instance.SpeedUpTime * Time.fixedDeltaTime, -Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate);
                }
                else
                {
                    CurrentSpeed = Mathf.Min(CurrentSpeed + Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / Player.Instance.SpeedUpTime * Time.fixedDeltaTime, -Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate);
                }
            }
            else CurrentSpeed -= Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / Player.Instance.TurnDirSpeedDownTime * Time.fixedDeltaTime;
        }
        if (CurrentSpeed == 0)
        {
            // Assigning the value to itself runs the setter again, so platform carry and
            // attraction still reach the velocity while idle.
            if (!InputMgr.PlayerIsHorizontal1) CurrentSpeed = CurrentSpeed;
            return;
        }
        // Slows down when there is no horizontal input, or when the held key doesn't match MoveDir
        // under the Dir parity mapping.
        if (!InputMgr.PlayerIsHorizontal1 || Player.Instance.MoveDir == (Player.Instance.Dir % 2 == 0 ? -1 : 1) && !InputMgr.PlayerIsLeft1 || Player.Instance.MoveDir == (Player.Instance.Dir % 2 == 0 ? 1 : -1) && !InputMgr.PlayerIsRight1)
        {
            // The player counts as grounded here when vertical speed is under 0.05.
            float downTime = Mathf.Abs(Player.Rigidbody2D.velocity.y) < 0.05 ? Player.Instance.SpeedDownTime : Player.Instance.SpeedDownTimeAir;
            CurrentSpeed += (CurrentSpeed > 0 ? -1 : 1) * (Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / downTime) * Time.fixedDeltaTime;
            // Snaps to zero within one step plus 0.1 so speed can't swing across zero. With max 8,
            // downTime 0.1 and a step of 0.02, each step is 1.6, so speed snaps at |speed| ≤ 1.7.
            if (Mathf.Abs(CurrentSpeed) <= Player.Instance.MoveSpeed * Player.Instance.MoveSpeedRate / downTime * Time.fixedDeltaTime + 0.1f) CurrentSpeed = 0;
        }
        if (!BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            // DefaultDef.Vector3 marks "no previous position", so the first step after entering
            // adds no distance.
            if (m_OldPos == DefaultDef.Vector3) m_OldPos = Player.Instance.transform.position;
            GameManager.StatisticsMgr.TotalMoveDistance += (Player.Instance.transform.position - m_OldPos).magnitude;
            m_OldPos = Player.Instance.transform.position;
        }
    }
    private Vector3 m_OldPos = DefaultDef.Vector3;
    public override void OnExit()
    {
        base.OnExit();
        // Reset so the gap between exit and re-entry isn't counted as distance.
        m_OldPos = DefaultDef.Vector3;
    }

    /// <summary>
    /// Inspector-tuned movement values: top speed, time to reach it, time to stop when turning,
    /// time to stop on release, and the in-air version of that last one.
    /// </summary>
    [System.Serializable]
    public struct MoveData
    {
        [FieldName("最大移速")]
        public float MaxMoveSpeed;
        [FieldName("加速到满速用时")]
        public float SpeedUpTime;
        [FieldName("转向减速到零速用时")]
        public float TurnDirSpeedDownTime;
        [FieldName("松手减速到零速用时")]
        public float SpeedDownTime;
        [FieldName("空中松手减速到零速用时")]
        public float SpeedDownTimeAir;
    }
}

/*
 * Handles jumping. The press handler checks that the player may act and jumps when a jump remains
 * and the Normal state is active; the release handler clears the held flag. Each jump clears
 * vertical speed, spends one of JumpTimes, spawns an airflow effect, adds the impulse and picks an
 * animation. Every fixed step then adds extra gravity when falling, and when rising without the
 * key or past the longest hold.
 */
using System;
using UnityEngine;

public class PlayerJump : PlayerStateBase
{
    [HeaderAttribute("跳跃参数设置")] public PlayerJump.JumpData JumpDataSetting;

    /// <summary>
    /// True from a jump press until its release, except that presses and releases while paused are
    /// ignored.
    /// </summary>
    bool m_JumpKeyDown;
    /// <summary>
    /// How long the jump key has been held; reset on each jump and whenever the key is up.
    /// </summary>
    float m_CurXuLiTime;
    /// <summary>
    /// Jumps left; each jump spends one and nothing here refills it.
    /// </summary>
    public int JumpTimes;
    public float StartJumping;
    
    public override void OnInit()
    {
        InputMgr.JumpD += JumpD;
        InputMgr.JumpU += JumpU;
    }

    private void OnDestroy()
    {
        InputMgr.JumpD -= JumpD;
        InputMgr.JumpU -= JumpU;
    }
    
    private void JumpD(float a)
    {
        if (Player.PlayerCantOprate > 0)
        {
            return;
        }
        if (Player.Instance.CantOparate > 0)
        {
            return;
        }
        if (Player.Instance.CantJump > 0)
        {
            return;
        }
        if (Time.timeScale == 0)
        {
            return;
        }
        // Set on every accepted press, even when no jump follows.
        Player.Instance.Jumping = 0.1f;
        
        m_JumpKeyDown = true;
        if (JumpTimes > 0 && Player.CurrentState.State == global::State.Normal)
        {
            Jump();
        }
    }

    private void JumpU(float a)
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        m_JumpKeyDown = false;
    }

    private void Jump()
    {
        m_CurXuLiTime = 0;

        // Vertical speed is cleared first so each jump, including one made while falling, gets the
        // same lift.
        Player.Rigidbody2D.velocity = new Vector2(Player.Rigidbody2D.velocity.x, 0);

        StartJumping = 0.1f;
        
        if (!BattleManager.Instance.IsIntermission)
        {
            GameManager.StatisticsMgr.JumpTimes ++;
        }
        
        JumpTimes--;
        
        EventManager.Instance.ExecuteEvent(EventId.PlayerJump,Player.Instance);
        
        // While moving, the effect is offset along MoveDir and flipped when it is -1. Standing
        // still, the offset follows the facing (yaw 180 gives -1) and the effect is flipped when
        // MoveDir is 1. Each effect is destroyed after 5 s.
        if (InputMgr.PlayerIsHorizontal1)
        {
            GameObject go = Instantiate(JumpDataSetting.JumpAirflowMove);
            go.transform.position = transform.position + new Vector3(Player.Instance.MoveDir * JumpDataSetting.OffsetMove.x,JumpDataSetting.OffsetMove.y);
            if (Player.Instance.MoveDir == -1)
            {
                go.transform.FlipHorizontal();
            }

            Destroy(go, 5);
        }
        else
        {
            GameObject go = Instantiate(JumpDataSetting.JumpAirflowNormal);
            go.transform.position = transform.position + new Vector3((transform.eulerAngles.y == 180?-1:1) * JumpDataSetting.OffsetNormal.x,JumpDataSetting.OffsetNormal.y);
            if (Player.Instance.MoveDir == 1)
            {
                go.transform.FlipHorizontal();
            }

            Destroy(go, 5);
        }

        // A one-shot timer flags the player airborne 50 ms later.
        TimeManager.Timer.AddTimeTask(a => Player.IsAir = true, 50, TimeUnit.Millisecond, 1);

        // The impulse is JumpPower times JumpPowerRate, while the horizontal speed stays as it
        // was.
        Player.Rigidbody2D.velocity += Vector2.up * JumpDataSetting.JumpPower * Player.Instance.JumpPowerRate;
        
        AudioMgr.PlaySound(EnumBind.Jump, AudioMgr.AudioType.Sound);
        // Each jump animation is forced with a callback that sets CanChange back to true.
        if (InputMgr.PlayerIsHorizontal1 == false)
        {
            Player.Spine.SetAnimForce(Player.Spine.普通跳跃,false,false,a => { Player.Spine.CanChange = true; });
        }
        else
        {
            if (Player.IsShooting <= 0)
            {
                Player.Spine.SetAnimForce(Player.Spine.移动跳跃, false, false, a => { Player.Spine.CanChange = true; });
            }
            else
            {
                Player.Spine.SetAnimForce(Player.Instance.ShootDir != Player.Instance.MoveDir
                        ? Player.Spine.背身移动跳跃
                        : Player.Spine.移动跳跃, false, false, a => { Player.Spine.CanChange = true; },
                    0);
            }
        }
    }

    public override void OnFixedUpdate()
    {
        StartJumping -= Time.fixedDeltaTime;
        BetterJump();
    }

    private void BetterJump()
    {
        m_CurXuLiTime = m_JumpKeyDown ? m_CurXuLiTime + Time.fixedDeltaTime : 0;

        // Falling adds gravity scaled by DownSpeed on top of the rigidbody's own: with -9.81,
        // DownSpeed 2 and a 0.02 step that is about -0.39 per step.
        if (Player.Rigidbody2D.velocity.y < 0)
        {
            Player.Rigidbody2D.velocity += Vector2.up * Physics2D.gravity.y * JumpDataSetting.DownSpeed * Time.fixedDeltaTime;
        }
        else if (Player.Rigidbody2D.velocity.y > 0)
        {
            // Rising with the key released, or held longer than MaxXuLiTime, adds JumpResistance
            // gravity, so a short press gives a lower jump. Zero vertical speed gets nothing
            // extra.
            if (InputMgr.PlayerIsJump == false || m_CurXuLiTime > JumpDataSetting.MaxXuLiTime)
            {
                Player.Rigidbody2D.velocity += Vector2.up * Physics2D.gravity.y * JumpDataSetting.JumpResistance * Time.fixedDeltaTime;
            }
        }
    }

    [Serializable]
    public struct JumpData
    {
        [FieldName("跳跃力度")]
        public float JumpPower;// 跳跃力度
        
        [FieldName("跳跃阻力，值越大，上跳时按住跳跃键与不按住跳跃键的差别越大")]
        public float JumpResistance;//跳跃阻力，值越大，上跳时按住跳跃键与不按住跳跃键的差别越大
        
        [FieldName("下落速度系数，越大下落越快")]
        public float DownSpeed;//下落速度系数，越大下落越快
        
        [FieldName("最大蓄力时长"),Tooltip("获得跳跃最大高度所需按下跳跃键的时间")]
        public float MaxXuLiTime;//获得跳跃最大高度所需按下跳跃键的时间

        [FieldName("普通起跳气流")]
        public GameObject JumpAirflowNormal;
        [FieldName("普通气流偏移")]
        public Vector3 OffsetNormal;

        [FieldName("移动起跳气流")]
        public GameObject JumpAirflowMove;
        [FieldName("移动气流偏移")]
        public Vector3 OffsetMove;
    }
}

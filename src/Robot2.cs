/*
 * Drives a flying enemy that chases a target and fires its emitters when the player's heart is
 * within AttackRange. LateUpdate refreshes the direction vector dir1 every cdTime seconds, toward
 * the nearest Dranelor1 target while Run is set and otherwise toward the player. FixedUpdate moves
 * along dir1 and derives m_MoveDir from it, and Update turns the body to match m_MoveDir at most
 * once per TurnCD. Attack sets m_Attacking for AttackTime seconds. While it is set, the speed rate
 * ramps down, the body does not turn and the muzzle stops aiming. Die and OnDestroy stop the
 * emitters.
 */
using System.Collections.Generic;
using UnityEngine;

public class Robot2 : Robot
{     
    /// <summary>
    /// Angles, on the scale Aim computes in its yaw-0 branch, that the muzzle may not take; an
    /// angle strictly inside is passed with these two ends to ToolFun.GetNearestAngle.
    /// </summary>
    [FieldName("朝左时禁用的范围")]
    public Vector2 LeftRange = new Vector2(133.7f, 290f);

    /// <summary>
    /// Same rule for the yaw-180 branch of Aim, whose angles always come out zero or negative,
    /// hence the negative bounds.
    /// </summary>
    [FieldName("朝右时禁用的范围")]
    public Vector2 RightRange = new Vector2(-225f, -58.1f);

    [FieldName("转向CD")]
    public float TurnCD;

    /// <summary>
    /// Counts down every frame, even during an attack. When it drops below zero outside an attack,
    /// Update turns the body and resets it to TurnCD.
    /// </summary>
    private float m_TurnCD;

    /// <summary>
    /// +1 when dir1.x is positive, otherwise -1, so a zero x counts as -1 and gives yaw 0; set in
    /// FixedUpdate, read in Update.
    /// </summary>
    private int m_MoveDir;

    /// <summary>
    /// Seconds since the last retarget; starting above cdTime makes the first LateUpdate retarget
    /// at once.
    /// </summary>
    float time = 10;
    float cdTime = 0.5f;

    [FieldName("蓝光")]
    public GameObject Blue;

    [FieldName("红光")]
    public GameObject Red;

    [FieldName("炮口")]
    public Transform PaoKou;

    [FieldName("移动速度")]
    public float MoveSpeed;

    [FieldName("追踪强度")]
    public float TrackLevel;

    [FieldName("攻击范围")]
    public float AttackRange;

    [FieldName("攻击时长")]
    public float AttackTime;

    [FieldName("射击延时")]
    public float ShootDelay;

    [FieldName("蓄力特效")]
    public GameObject XuLiEffect;

    [Header("发射器数组")]
    public List<Emitter> Emitters;

    /// <summary>
    /// Set by Attack and cleared by a timer AttackTime seconds later; it gates turning, aiming and
    /// the speed ramp.
    /// </summary>
    public  bool m_Attacking;

    /// <summary>
    /// Id of the timer task that clears m_Attacking, kept so OnDestroy can delete it.
    /// </summary>
    private int m_Task;

    private AudioSource m_XuliAudio;

    [EnumName("蓄力音效")]
    public EnumAudioClip XuLiClip;


    void Awake()
    {
        // The NewMove path of FixedUpdate moves through this rigidbody, found on this object or
        // any child.
        Rigidbody2D = GetComponentInChildren<Rigidbody2D>();
    }

    public override void Update()
    {
        m_TurnCD -= Time.deltaTime;

        if (!m_Attacking && m_TurnCD < 0)
        {
            m_TurnCD = TurnCD;

            // The turn animation plays only when the yaw is about to change, e.g. m_MoveDir +1
            // while the yaw is 0; the yaw itself is assigned every time.
            if (m_MoveDir > 0 && transform.eulerAngles.y != 180 || m_MoveDir < 0 && transform.eulerAngles.y != 0)
            {
                transform.Find("本体").GetComponent<Animator>().Play("射击无人机的转向动画");
            }

            transform.eulerAngles = new Vector3(0, m_MoveDir > 0 ? 180: 0,  0);
        }

        base.Update();
    }

    [FieldName("最低高度")]
    public float MinY;

    [FieldName("加速度减速度")]
    public float Acce;

    /// <summary>
    /// Multiplier from 0 to 1 on MoveSpeed, ramped by Acce per second in LateUpdate.
    /// </summary>
    private float m_CurSpeedRate;

    private Rigidbody2D Rigidbody2D;

    [FieldName("刚体方式位移")] 
    public bool NewMove;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        m_MoveDir = dir1.x > 0 ? 1 : -1;
        if (NewMove)
        {
            // Step length is MoveSpeed × rate × fixed step, e.g. 5 × 1 × 0.02 = 0.1 units along
            // dir1.
            var dir = (Vector2)transform.position + dir1.normalized * Time.fixedDeltaTime * MoveSpeed * m_CurSpeedRate;
            // If that step would end below MinY, the drone moves the same length purely sideways
            // in the sign of dir1.x, keeping its height instead of sinking.
            if (dir.y < MinY)
            {
                Rigidbody2D.MovePosition((Vector2)transform.position + new Vector2(dir1.x > 0 ? 1 : -1, 0) * Time.fixedDeltaTime * MoveSpeed * m_CurSpeedRate);
            }
            else
            {
                Rigidbody2D.MovePosition(dir);
            }
        }
        else
        {
            transform.Translate(dir1.normalized * Time.fixedDeltaTime * MoveSpeed * m_CurSpeedRate);
            // Clamps y to at least MinY after the move; the upper bound is only a very large
            // limit.
            transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, MinY, 999999));
        }
    }

    /// <summary>
    /// Target offset, recomputed every cdTime seconds in LateUpdate; movement uses only its
    /// direction, and the Run-mode death check uses its length.
    /// </summary>
    public Vector2 dir1;

    void LateUpdate()
    {
        if (m_Die)
        {
            return;
        }
        time += Time.deltaTime;
        Blue.SetActive(!m_Attacking);
        Red.SetActive(m_Attacking);
        
        // While Run is set the drone chases the nearest Dranelor1 target instead of the player and
        // never attacks, because this branch returns before the attack check.
        if (Run&&!m_Attacking)
        {
            // m_Attacking is false in this branch, so the rate only rises here.
            m_CurSpeedRate = Mathf.Clamp01(m_CurSpeedRate + (m_Attacking ? -1: 1) * Acce * Time.deltaTime);
                        
            if(time>cdTime)
            {
                time = 0;
                var distance = 9999f;
                // Scans only when the list exists and is not empty. Distance starts at 9999, so
                // the closest non-null transform wins; if none qualifies, dir1 keeps its previous
                // value.
                if(TargetBuffer.TargetTransStack.ContainsKey(EnumTargetId.Dranelor1)&&TargetBuffer.TargetTransStack[EnumTargetId.Dranelor1]!=null&&TargetBuffer.TargetTransStack[EnumTargetId.Dranelor1].Count>0)
                {
                    TargetBuffer.TargetTransStack[EnumTargetId.Dranelor1].ForEach(a => {
                        if(a!=null)
                        {
                            var d1 = Vector2.Distance(a.position,transform.position);
                            if(d1<distance)
                            {
                                distance = d1;
                                dir1 = a.position - transform.position;
                            }
                        }
                    });
                }
            }

            // dir1 was measured at the last scan, up to cdTime ago, so this kills the drone when
            // it was within 0.5 units of the chosen target at that moment.
            if(dir1.magnitude<0.5f)
            {
                Die(false, 0.3f, false);
            }

            return;
        }


        // Ramps the rate toward 1 when idle and toward 0 during an attack, e.g. Acce 2 takes half
        // a second for a full ramp.
        m_CurSpeedRate = Mathf.Clamp01(m_CurSpeedRate + (m_Attacking ? -1: 1) * Acce * Time.deltaTime);
        if (Player.Instance != null)
        {
            if(time>cdTime)
            {
                time = 0;
                var trans=TargetBuffer.GetTarget(EnumTargetId.Player);
                dir1 = trans.position - transform.position;
            }           

            // The range test measures to the heart every frame rather than using dir1. Attack
            // returns at once while an attack is running.
            if (Vector2.Distance(transform.position, Player.Heart.transform.position) < AttackRange)
            {
                Attack();
            }
        }

        if (!m_Attacking)
        {
            Aim();
        }
    }

    private void Aim()
    {
        if (Player.Instance == null)
        {
            return;
        }

        // Each branch turns the world angle from the muzzle to the heart into the muzzle's local z
        // angle for that facing.
        if (transform.eulerAngles.y == 0)
        {
            var dir = Player.Heart.position - PaoKou.transform.position;
            var angle1 = Vector2.SignedAngle(Vector2.right, dir);
            // Adding 360 keeps the value positive, so the result lies in [0, 360). For example, a
            // heart straight right (0°) gives 127, outside LeftRange, and a heart straight up
            // (90°) gives 217, inside it.
            var angle = (127 + angle1 + 360) % 360;

            if (angle > LeftRange.x && angle < LeftRange.y)
            {
                angle = ToolFun.GetNearestAngle(angle, LeftRange.x, LeftRange.y);
            }
            PaoKou.localEulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
           var dir = Player.Heart.position - PaoKou.transform.position;
            var angle1 = Vector2.SignedAngle(Vector2.right, dir);
            // C# % keeps the sign of the dividend, so results lie in (-360, 0]. For example, 0°
            // gives -54.3, outside RightRange, and 90° gives -144.3, inside it.
            var angle = (-54.3f - angle1 - 360) % 360;

            if (angle > RightRange.x && angle < RightRange.y)
            {
                angle = ToolFun.GetNearestAngle(angle, RightRange.x, RightRange.y);
            }
            PaoKou.localEulerAngles = new Vector3(0, 0, angle);
        }
    }

    public void Attack()
    {
        if (m_Attacking)
        {
            return;
        }
        // Aims once before locking, because LateUpdate stops aiming while m_Attacking is set.
        Aim();
        m_Attacking = true;

        // Delays are in milliseconds, e.g. ShootDelay 0.8 fires the emitters at 800 ms. This task
        // goes into the base DelayTasks list, unlike the end-of-attack task below.
        DelayTasks.Add(TimeManager.Timer.AddTimeTask(b =>
        {
            transform.Find("本体").GetComponent<Animator>().Play("射击无人机的后坐力动画");
            Emitters.ForEach(a => a.StartShoot(0, 0));
        }, ShootDelay * 1000));

        if (XuLiEffect != null)
        {
            // Turning the effect off and then on restarts it even if it is still active from the
            // previous attack.
            XuLiEffect.SetActive(false);
            XuLiEffect.SetActive(true);
        }
        // Kept so OnDestroy can stop the sound and hand it back to AudioMgr.
        m_XuliAudio = AudioMgr.PlaySound(XuLiClip, AudioMgr.AudioType.EnemyAttack);

        m_Task = TimeManager.Timer.AddTimeTask(a =>
        {
            m_Attacking = false;
        }, AttackTime * 1000);
    }

    public override void OnDestroy()
    {
        if (m_XuliAudio != null)
        {
            m_XuliAudio.Stop();
            AudioMgr.RecyleAudio(m_XuliAudio);
        }

        Emitters.ForEach(a => a.StopShoot());
        // Deletes the pending end-of-attack task by the id stored in Attack.
        TimeManager.Timer.DeleteTimeTask(m_Task);

        base.OnDestroy();
    }

    public override void Die(bool killDie = false, float scaleTime = 0.3F, bool dontAddExp = false)
    {
        // Returns on repeat calls, so the emitters are stopped and base.Die runs only once.
        if (m_Die)
        {
            return;
        }
        
        Emitters.ForEach(a => a.StopShoot());

        base.Die(killDie, scaleTime, dontAddExp);
    }
}

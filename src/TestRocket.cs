/*
 * Homing projectile driven through Rigidbody2D. OnEnable resets the ramping values, blocks hits
 * via the Bullet hit cooldown, and gives a short initial push along transform.up. Each FixedUpdate
 * ramps tracking strength and thrust, picks a target (nearest qualifying enemy for player bullets,
 * the player target otherwise), and turns toward it with a distance-dependent angular offset.
 * Velocity is rebuilt from the scaled previous velocity plus thrust along the facing and toward
 * the target, capped at MaxSpeed.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

public class TestRocket : MonoBehaviour
{
    [FieldName("追踪强度最大值")] public float TrackingLevelMax;
    [FieldName("初始追踪强度")] public float InitTrackLevel;
    /// <summary>
    /// Current tracking strength, used as the per-step lerp factor for rotation; starts at
    /// InitTrackLevel and grows by TrackAcce once the delay runs out.
    /// </summary>
    private float m_CurLevel;
    [FieldName("追踪强度加速度")] public float TrackAcce;
    [FieldName("追踪加速度启用延时")] public float TrackAcceDelay;
    private float m_TrackAcceDelay;
    [FieldName("最大速度")] public float MaxSpeed;
    [FieldName("朝向方向初速度")]public float UpSpeedMin;
    private float m_UpSeed;
    [FieldName("朝向方向最大速度")] public float UpSpeedMax;
    [FieldName("朝向方向加速度")] public float UpSpeedAcce;
    /// <summary>
    /// Compared with the distance to the target, not an angle: beyond it m_Acce rises, within it
    /// m_Acce falls.
    /// </summary>
    [FieldName("差距多少度才预判角度")] public float A;
    [FieldName("目标方向初速度")]public float DirSpeedMin;
    private float m_DirSpeed;
    [FieldName("目标方向最大速度")] public float DirSpeedMax;
    [FieldName("目标方向加速度")] public float DirSpeedAcce;
    [FieldName("偏移")] public float Offset;
    [FieldName("最小度数")] public float Min;
    [FieldName("偏移系数")] public float Rate;
    /// <summary>
    /// Multiplier applied to the previous velocity each physics step before thrust is added.
    /// </summary>
    [FieldName("衰减率")] public float Minus;
    public Rigidbody2D Rigidbody2D;
    [FieldName("开始受击延时")] public float HitDelay;
    private bool m_IsFormEnmey;
    private float m_CurHitDelay;
    /// <summary>
    /// Factor from 0 to 1 scaling the steering offset; it rises by 1 per second when farther than A
    /// and falls by 20 per second when closer.
    /// </summary>
    private float m_Acce;
    
    private Transform m_Target;
    private bool m_IsBullet;
    private async void OnEnable()
    {
        m_DirSpeed = 0;
        m_UpSeed = UpSpeedMin;
        m_TrackAcceDelay = TrackAcceDelay;
        m_CurLevel = InitTrackLevel;
        m_CurHitDelay = HitDelay;
        m_Target = null;
        if (GetComponent<Bullet>() != null)
        {
            m_IsBullet = true;
            m_IsFormEnmey = GetComponent<Bullet>().isFromEnemy;
            // A huge cooldown blocks hits until FixedUpdate clears it after HitDelay.
            GetComponent<Bullet>().curHitCD = 99999;
        }
        // The initial velocity is set roughly 10 ms after enabling, on the await continuation.
        await Task.Delay(10);
        Rigidbody2D.velocity = transform.up * 3;
    }

    private void FixedUpdate()
    {
        m_TrackAcceDelay -= Time.fixedDeltaTime;

        if (m_TrackAcceDelay < 0)
        {
            m_CurLevel = Mathf.Clamp(Time.fixedDeltaTime * TrackAcce + m_CurLevel, 0, TrackingLevelMax);
            // m_DirSpeed is rebuilt from DirSpeedMin each step, so it holds DirSpeedMin plus one
            // step of acceleration, e.g. 2 + 5 × 0.02 = 2.1.
            m_DirSpeed = DirSpeedMin;
            m_DirSpeed = Mathf.Clamp(m_DirSpeed + DirSpeedAcce * Time.fixedDeltaTime, 0, DirSpeedMax);
        }

        m_CurHitDelay -= Time.fixedDeltaTime;
        if (m_CurHitDelay < 0 && m_IsBullet)
        {
            GetComponent<Bullet>().curHitCD = 0;
            // Pushing the timer far out makes the cooldown reset happen only once per enable.
            m_CurHitDelay = 99999;
        }
        
        m_UpSeed = Mathf.Clamp(m_UpSeed + UpSpeedAcce * Time.fixedDeltaTime, 0,UpSpeedMax);
        Vector2 dir = Vector2.zero;
        // With no player, dir stays zero and the rocket only gets facing thrust and the scaled old
        // velocity.
        if (Player.Instance != null)
        {
            if (m_Target == null || !m_Target.gameObject.activeInHierarchy)
            {
                if (!m_IsFormEnmey && m_IsBullet)
                {
                    float near = 9999999f;
                    foreach (var enemy in BaseSingleTon<BattleManager>.Instance.EnemyDict.Values)
                    {
                        // Non-boss enemies always qualify; boss-owned ones only when the boss is
                        // targetable and its trace range is zero or contains the boss position.
                        if(enemy.Self.GetComponentInParent<Boss>() == null || (Boss.Instance.AsTarget && (Boss.Instance.CurTraceRange == Vector4.zero || ToolFun.InRange(Boss.Instance.transform.position, Boss.Instance.CurTraceRange))))
                        {
                            float dis = Vector2.Distance(transform.position, enemy.Self.transform.position);
                            if (enemy.Self.GetComponentInParent<Boss>() != null && Boss.Instance.InvincibleStage)
                            {
                                // An invincible boss gets distance 9999, so any closer enemy wins,
                                // though it can still be chosen when alone.
                                dis = 9999;
                            }
                            if (dis < near)
                            {
                                near = dis;
                                m_Target = enemy.Self.transform;
                            }
                        }
                    }
                }
                else
                {
                    Transform playerTarget = TargetBuffer.GetTarget(EnumTargetId.Player);
                    m_Target = playerTarget != null ? playerTarget : null;
                }
            }
            if (m_Target == null)
            {
                // With no target, the step ends before the velocity update, leaving the velocity
                // unchanged.
                return;
            }
            if (Vector2.Distance(transform.position, m_Target.position) > A)
            {
                m_Acce = Mathf.Clamp01(m_Acce + Time.fixedDeltaTime * 1f);
            }
            else
            {
                m_Acce = Mathf.Clamp01(m_Acce - Time.fixedDeltaTime * 20f);
            }
            dir = (m_Target != null ? m_Target.position : transform.up) - transform.position;
            // -1 when the facing is within 90° of +x, 1 otherwise; this sign sets which way the
            // offset turns.
            var a = Mathf.Abs(Vector2.SignedAngle(transform.up, Vector2.right)) < 90 ? -1 : 1;
            float rate;
            float rate2;
            rate = 0;
            rate2 = 0;
            if (Vector2.Distance(transform.position, m_Target.position) < 1)
            {
                rate = 0;
                rate2 = 0;
            }
            else if (Vector2.Distance(transform.position, m_Target.position) < 2)
            {
                rate = 0; 
                rate2 = 0.5f;
            }
            // The branches form one else-if chain, so the nearest matching distance band sets
            // the weights.
            else if (Vector2.Distance(transform.position, m_Target.position) < 4)
            {
                rate = 0; 
                rate2 = 1;
            }
            else if (Vector2.Distance(transform.position, m_Target.position) < 6)
            {
                rate = 0; 
                rate2 = 0.7f;
            }
            else if (Vector2.Distance(transform.position, m_Target.position) < 8)
            {
                rate = 0.2f;
                rate2 = 0.5f; 
            }
            else if (Vector2.Distance(transform.position, m_Target.position) < 10)
            {
                rate = 0.8f;
                rate2 = 0.2f; 
            }
            else if (Vector2.Distance(transform.position, m_Target.position) < 20)
            {
                rate = 0.9f; 
                rate2 = 0.1f; 
            }
            else
            {
                rate = 1; 
                rate2 = 0.01f;
            }

            // Deflection in radians: rate weights the constant Min, rate2 weights Offset divided
            // by distance; at distance 5 (rate 0, rate2 0.7), Offset 10, a 1, m_Acce 1, it gives
            // 1.4.
            var deltaDir = (Min * rate * a + Offset / Mathf.Clamp(Vector2.Distance(transform.position, m_Target.position), 0.01f,100000000000) * a * rate2) * m_Acce;
            // Standard 2D rotation of the target offset vector by deltaDir.
            dir = new Vector2(dir.x * Mathf.Cos(deltaDir) - dir.y * Mathf.Sin(deltaDir),
                    ( dir.y * Mathf.Cos(deltaDir) + dir.x * Mathf.Sin(deltaDir)));
            float delta = Vector2.SignedAngle(transform.up, dir);
            // Moves the Z angle a fraction fixedDeltaTime × m_CurLevel toward the aim each step,
            // e.g. 10% at level 5 and 0.02 s.
            transform.eulerAngles =
                Vector3.Lerp(transform.eulerAngles, new Vector3(transform.eulerAngles.x,transform.eulerAngles.y, transform.eulerAngles.z + delta), Time.fixedDeltaTime * m_CurLevel);
        }
        // dir is the raw target offset, not normalized, so a more distant target pulls harder.
        var newDir =Minus * Rigidbody2D.velocity + (Vector2)transform.up * m_UpSeed * Time.fixedDeltaTime + dir * m_DirSpeed * Time.fixedDeltaTime;
        // Keeps the direction but limits the speed to MaxSpeed.
        Rigidbody2D.velocity = Mathf.Clamp(newDir.magnitude, 0, MaxSpeed) * (Vector2)newDir.normalized ;
    }
}

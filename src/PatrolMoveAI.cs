/*
 * Moves an object forward along its up axis and keeps it at or above MinHight. Its speed can ramp
 * from StartSpeed to EndSpeed, and each physics step turns it toward the top transform registered
 * for Target in TargetBuffer. OnEnable starts the ramp, and OnDisable stops it and sets the speed
 * to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 巡逻者移动AI
/// </summary>
public class PatrolMoveAI : MonoBehaviour
{
    [FieldName("开始移动延时")]
    public float MoveDelay;
    [EnumName("追踪目标")]
    public EnumTargetId Target;
    [FieldName("追踪强度")]
    public float TrackLevel;
    [FieldName("追踪偏移")]
    public Vector3 TrackOffset;
    [FieldName("起始速度")]
    public float StartSpeed;
    [FieldName("结束速度")]
    public float EndSpeed;
    [FieldName("加速用时")]
    public float AcceTime;
    [FieldName("最低高度，分身的高度不会低于此值")]
    public float MinHight;
    [FieldName("受速度缩放影响")]
    [SerializeField]
    bool affectedBySpeedRate = true;

    float m_CurSpeed;

    private void OnEnable()
    {
        StartCoroutine(Move());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        DOTween.Kill(this);
        // With zero speed, a re-enabled object stays in place, though it still turns, until Move's
        // delay has passed again.
        m_CurSpeed = 0;
    }

    public IEnumerator Move()
    {

        yield return new WaitForSeconds(MoveDelay);

        // An EndSpeed of 0 keeps a constant StartSpeed rather than slowing to a stop.
        if(EndSpeed == 0)
        {
            m_CurSpeed = StartSpeed;
        }
        else
        {
            m_CurSpeed = StartSpeed;
            DOTween.To(() => m_CurSpeed, (a) => m_CurSpeed = a, EndSpeed, AcceTime).SetEase(Ease.Linear).SetTarget(this);
        }
        
    }

    public void FixedUpdate ()
    {
        float speedScale = Player.Instance != null && affectedBySpeedRate? Player.Instance.EnemyBulletSpeedRate : 1;
        // Distance per step: speed 5, fixedDeltaTime 0.02 and scale 1 move 0.1 units.
        float time = Time.fixedDeltaTime * m_CurSpeed * speedScale;
        transform.Translate(transform.up * time, Space.World);
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, MinHight, 99999));

        if(TargetBuffer.TargetTransStack.ContainsKey(Target) && TargetBuffer.TargetTransStack[Target] != null)
        {
            Vector3 dir = transform.up;
            Vector2 v = TargetBuffer.TargetTransStack[Target].Peek().position + TrackOffset - transform.position;
            float ang = Vector2.SignedAngle(dir, v);

            var cur = transform.eulerAngles;
            // Each step the z angle closes a fraction fixedDeltaTime*TrackLevel of the gap to the
            // target direction.
            cur = Vector3.Lerp(cur, new Vector3(cur.x, cur.y, cur.z + ang), Time.fixedDeltaTime * TrackLevel);

            transform.eulerAngles = cur;
        }
        
    }
}

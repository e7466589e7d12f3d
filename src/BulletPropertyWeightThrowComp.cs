/*
 * Moves a thrown bullet out from Source, holds it there, then flies it back and deactivates it on
 * arrival. OnFixedUpdate watches the outbound leg and calls StopMove once distance or time passes
 * its limit. StopMove freezes the bullet and schedules a TimeManager task that flags the return
 * after StayTime. While returning, each fixed step steers toward Source until the bullet is within
 * 0.15 units. Source must be assigned before the first fixed step, and OnDisable clears it.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 掷出去以后 稍等以后返回来
/// </summary>
public class BulletPropertyWeightThrowComp : BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertyWeightThrowData data;

    public Transform Source;

    private float m_MoveTime;

    /// <summary>
    /// Holds the id of the pending stay timer. The callback acts only while this still equals its
    /// own id, so the -1 set in OnDisable makes a pending callback do nothing.
    /// </summary>
    private int m_DelayTimeTask;

    private bool m_Return;
    private bool m_Stay;
    private float m_Distance;

    public override void OnInit()
    {
        // m_Return and m_MoveTime are reset only here; OnDisable leaves them unchanged.
        m_Return = false;
        data = (BulletPropertyWeightThrowData)compData;
        m_MoveTime = 0;
        base.OnInit();
    }

    public override async void OnEnable()
    {
        base.OnEnable();
        await Task.Delay(50);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        m_DelayTimeTask = -1;
        m_Stay = false;
        Source = null;
    }

    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        if (!Enable || !Usable || bullet.isDestoryed)
        {
            return;
        }

        //位置检测
        if (bullet.isMovable && !m_Return) //出去以后达到阈值
        {
            // These limits apply while the bullet is movable and not yet returning. For example,
            // CanMoveTime 0.31 with 0.02 s steps stops it on the 16th step, unless the distance
            // limit stops it first.
            if (Vector2.Distance(bullet.transform.position, Source.position) > data.CanMoveDistance)
            {
                StopMove();
            }

            m_MoveTime += Time.fixedDeltaTime;
            if (m_MoveTime > data.CanMoveTime)
            {
                StopMove();
            }
        }
        else if (TryGetComp(BulletPropertyId.Gravity) != null 
                 && !m_Return) 
        {
            // A bullet with a Gravity property gets the same distance and time limits even while
            // isMovable is false.
            if (Vector2.Distance(bullet.transform.position, Source.position) > data.CanMoveDistance)
            {
                StopMove();
            }

            m_MoveTime += Time.fixedDeltaTime;
            if (m_MoveTime > data.CanMoveTime)
            {
                StopMove();
            }
        }

        //位置检测结束
        if (m_Return)
        {
            // This runs every fixed step while returning, so Velocity is set to ReturnSpeed on
            // each step.
            SetEulerAngles();
        }

        // Arriving within 0.15 units of Source deactivates the bullet.
        if (m_Return && Vector2.Distance(Source.position, bullet.transform.position) < 0.15f)
        {
            bullet.gameObject.SetActive(false);
        }
    }

    private void StopMove()
    {
        // m_Stay keeps the distance and time limits from scheduling more timers on later steps
        // during the stay.
        if (m_Stay)
        {
            return;
        }
        // Zeroing velocity and gravity makes the bullet hang in place for the stay.
        bullet.isMovable = false;
        
        m_Stay = true;
        bullet.Rigidbody2D.velocity = Vector2.zero;
        bullet.Rigidbody2D.gravityScale = 0;
        m_Distance = Vector2.Distance(Source.position, bullet.transform.position);
        int taskId = 0;
        // The closure captures taskId, which is assigned when AddTimeTask returns, so the callback
        // can tell whether it is still the current task. StayTime is converted to milliseconds:
        // 0.5 becomes 500.
        taskId = m_DelayTimeTask = TimeManager.Timer.AddTimeTask((a) =>
        {
            if (m_DelayTimeTask != taskId)
            {
                return;
            }
            m_Return = true;
            m_Stay = false;
            bullet.isMovable = true;
            bullet.GetComponent<Bullet>().Rigidbody2D.velocity = Vector2.zero;
                bullet.GetComponent<Bullet>().Rigidbody2D.gravityScale = 0;
            // Velocity 10 lasts only until the next fixed step, where SetEulerAngles sets it to
            // ReturnSpeed.
            bullet.GetComponent<Bullet>().Velocity = 10;
        }, data.StayTime * 1000, TimeUnit.Millisecond, 1);
    }

    private void SetEulerAngles()
    {
        // Called from FixedUpdate, Time.deltaTime equals the fixed step, so each step turns by
        // TrackLevel × fixedDeltaTime of the remaining angle, with t clamped to 1.
        bullet.Velocity = data.ReturnSpeed;
        var target = Source;
        var thisTrans = bullet.transform;
        Vector3 direction = thisTrans.up;
        Vector2 toTarget = target.position - thisTrans.position;
        //角度差
        float angle = Vector2.SignedAngle(direction, toTarget);
        //当前角度
        Vector3 curAngle = thisTrans.eulerAngles;
        //角度渐变
        curAngle =
            Vector3.Lerp(curAngle, new Vector3(0, 0, curAngle.z + angle), Time.deltaTime * data.TrackLevel);
        //插值法 避免角度过大 转向过急 让子弹无法回旋
        thisTrans.eulerAngles = curAngle;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}

/*
 * Runs per-frame device logic on top of Patrol. It calls Die(false, 0.3f) once the device's X
 * leaves Vivosphere. It starts Ready when m_Step is 0 and a box overlap on LayerMask finds
 * something, and starts Active when m_Step is 1 and the player's Heart is within Distance. While
 * m_Reading is set, it carries the device along X by ConveyorTool's speed (Water) or by
 * OtherMoveManager's delta. Subclasses supply Ready, Active and UnReady.
 */
using System.Collections;
using UnityEngine;

public class DeviceBase : Patrol
{
    [FieldName("水下")] public bool      Water;
    [FieldName("X超出此范围会销毁装置")] public Vector2 Vivosphere;
    [FieldName("检测范围")] public Vector2   CheckBoxSize = new Vector2(1.5f, 1.5f);
    [FieldName("与主角距离少于多少米激活")] public float     Distance;
    [FieldName("落地后多久部署完成")] public float     ReadyDelay;
    [FieldName("检测层级")] public LayerMask LayerMask;
    [FieldName("部署动画")] public string    ReadyAnim;
    [FieldName("激活动画")] public string    ActiveAnim;
    [FieldName("激活后动画")] public string    ActiveAreadyAnim;
    protected int  m_Step;
    protected bool m_Reading;

    public override void Update()
    {
        base.Update();

        // Vivosphere.x is the lower X bound and .y the upper; with (-10, 10), x 12 triggers Die.
        if (transform.position.x > Vivosphere.y || transform.position.x < Vivosphere.x)
        {
            Die(false, 0.3f);
        }

        // m_Step is not changed here, so the coroutine or a subclass must advance it, or a new
        // coroutine starts every frame the condition holds.
        if (m_Step == 0 && IsGroud())
        {
            StartCoroutine(Ready());
        }
        else if (m_Step == 1 && IsActive())
        {
            StartCoroutine(Active());
        }

        if (m_Reading)
        {
            if (Water)
            {
                if (ConveyorTool.Instance != null)
                    transform.position += new Vector3(ConveyorTool.Instance.Speed * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.position += Singleton<OtherMoveManager>.Instance.MoveDelta();
            }
        }
    }

    bool IsGroud()
    {
        var collider = Physics2D.OverlapBox(transform.position, CheckBoxSize, 0, LayerMask);
        return collider != null;
    }

    bool IsActive()
    {
        if (Player.Instance != null && Player.Instance.gameObject != null)
        {
            // Only Normal or Sprint count; a device at (0,0) and a Heart at (2,2) are 2.83 apart,
            // inside a Distance of 3.
            if (Player.CurrentState.State == State.Normal || Player.CurrentState.State == State.Sprint)
            {
                var vector3 = new Vector2(transform.position.x, transform.position.y);
                var vector2 = new Vector2(Player.Heart.transform.position.x, Player.Heart.transform.position.y);
                return Vector2.Distance(vector3, vector2) < Distance;
            }
        }

        return false;
    }

    public virtual void UnReady()
    {
    }

    public virtual IEnumerator Ready()
    {
        yield return null;
    }

    public virtual IEnumerator Active()
    {
        yield return null;
    }
}

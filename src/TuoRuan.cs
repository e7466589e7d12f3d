using UnityEngine;

public class TuoRuan : MonoBehaviour
{
    [FieldName("移动速度")]
    public float Speed;

    [FieldName("要控制运动的物体")]
    public Transform Child;

    [FieldName("长轴")]
    public float A;

    [FieldName("短轴")]
    public float B;

    [FieldName("随机方向")]
    public bool RandomDir;

    private float m_Angle;

    private void Start()
    {
        if (RandomDir)
        {
            Speed = Random.Range(0, 2) > 0 ? Speed : -Speed;
        }
    }

    private void FixedUpdate()
    {
        // Steps the angle by 0.1 until the next ellipse point lies at least Speed × fixedDeltaTime
        // away, or no further step would take it farther away. A positive Speed lowers the angle.
        float step = Speed > 0 ? -0.1f : 0.1f;
        float dist = Vector2.Distance(Child.localPosition, ToolFun.GetArcPoint(A, B, m_Angle));
        while (dist < Mathf.Abs(Time.fixedDeltaTime * Speed))
        {
            float next = Vector2.Distance(Child.localPosition, ToolFun.GetArcPoint(A, B, m_Angle + step));
            if (next <= dist)
            {
                break;
            }
            m_Angle += step;
            dist = next;
        }
        Child.localPosition = ToolFun.GetArcPoint(A, B, m_Angle);
    }
}

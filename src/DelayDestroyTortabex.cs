/*
 * Destroys its GameObject once DelayTime seconds of fixed steps have added up.
 */
using UnityEngine;

/// <summary>
/// 生成后一段时间销毁
/// </summary>
public class DelayDestroyTortabex : MonoBehaviour
{
    [FieldName("生成后多久销毁")]
    public float DelayTime;
    float m_Time;
    void FixedUpdate()
    {
        m_Time += Time.fixedDeltaTime;//计时会因为暂停而累积影响
    
        // The comparison is strict, so with DelayTime 0 the object is destroyed on its first fixed
        // step.
        if (m_Time > DelayTime)
        {
            Destroy(gameObject);
        }
    }
}

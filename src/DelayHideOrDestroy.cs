/*
 * Hides or destroys its GameObject after DelayTime seconds, counted in fixed steps with scaled or
 * unscaled time. OnEnable resets the count, so a hidden object starts a fresh countdown when it is
 * shown again.
 */
using UnityEngine;

/// <summary>
/// 这是特效的隐藏脚本
/// </summary>
public class DelayHideOrDestroy : MonoBehaviour
{
    [FieldName("是否销毁")]
    public bool Des;
    [FieldName("延时")]
    public float DelayTime;
    [FieldName("不受时间缩放影响")]
    public bool Unscaled;

    float m_Time;
    void OnEnable()
    {
        m_Time = 0;
    }
    void FixedUpdate()
    {
        // Unscaled adds TimeManager.DeltaTimeFixed each step; otherwise it adds
        // Time.fixedDeltaTime.
        m_Time += Unscaled ? TimeManager.DeltaTimeFixed : Time.fixedDeltaTime;//计时会因为暂停而累积影响
       
        if (m_Time > DelayTime)
        {
            if (Des)
            {
                Destroy(this.gameObject);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}

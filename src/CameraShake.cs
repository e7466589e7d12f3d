/*
 * Shakes the object it sits on for as long as Shake keeps being called, because each call resets a
 * countdown to Duration. In LateUpdate, last frame's offset is removed before anything else so the
 * object never drifts. While the countdown is still above zero, a new random offset of at most
 * Strength is added.
 */
using UnityEngine;

/// <summary>
/// 小火箭相机的震动：每帧调用Shake时一直震动，停止调用后Duration秒内停下
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    [FieldName("震动幅度")]
    public float Strength = 0.05f;
    [FieldName("停止调用后继续震动的时长")]
    public float Duration = 0.1f;

    private float m_Time;
    // The offset added last frame, taken off before the next one is added.
    private Vector3 m_Offset;

    private void Awake()
    {
        Instance = this;
    }

    public void Shake()
    {
        m_Time = Duration;
    }

    private void LateUpdate()
    {
        transform.position -= m_Offset;
        m_Offset = Vector3.zero;
        if (m_Time <= 0) return;
        m_Time -= Time.deltaTime;
        m_Offset = Random.insideUnitCircle * Strength;
        transform.position += m_Offset;
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}

/*
 * Applies a buff while this object is in use, in one of two modes chosen by Interval. With
 * Interval 0, the buff is added on enable and removed on disable using the unique id captured
 * right after the add. With any other Interval, Update adds it again every Interval seconds and
 * never removes it.
 */
using UnityEngine;

/// <summary>
/// Buff挂载工具，用于随位置移动的Buff
/// </summary>
public class BuffTool : MonoBehaviour
{
    /// <summary>
    /// Buff作用目标
    /// </summary>
    [EnumName("Buff作用对象")]
    public OwnerType BuffTarget = OwnerType.Player;

    /// <summary>
    /// BuffID
    /// </summary>
    [FieldName("BuffID")]
    public int BuffId = -1;

    /// <summary>
    /// Buff间隔，用于消耗型Buff
    /// </summary>
    [FieldName("Buff间隔，用于消耗型Buff")]
    public float Interval = 0;

    private int m_UniqueId;

    private void OnEnable()
    {
        if (Interval != 0) return;
        EventManager.Instance.ExecuteEvent(EventId.BuffAdd, BuffTarget.ToString(), BuffId, null);
        // Takes the save's UniqueIDIndex minus one, read right after the add event, as the id of
        // the buff just added; OnDisable removes by this id.
        m_UniqueId = SaveManager.Instance.CurSave3Data.UniqueIDIndex - 1;
    }

    private void OnDisable()
    {
        if (Interval != 0) return;
        EventManager.Instance.ExecuteEvent(EventId.BuffRemove, m_UniqueId);
    }

    private float m_CurCD;
    private void Update()
    {
        if (Interval == 0) return;
        m_CurCD -= Time.deltaTime;
        // m_CurCD starts at 0, so the first add happens on the first Update. With Interval 2,
        // further adds follow about every 2 s.
        if (m_CurCD <= 0)
        {
            m_CurCD = Interval;
            EventManager.Instance.ExecuteEvent(EventId.BuffAdd, BuffTarget.ToString(), BuffId, null);
        }
    }
}

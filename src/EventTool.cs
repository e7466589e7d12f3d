/*
 * Runs EventStr through ToolFun.ExecuteEvents on each enable and collects the resulting timer task
 * IDs in Tasks. On disable it deletes those tasks, so delayed events do not fire while the object
 * is inactive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件工具
/// </summary>
public class EventTool : MonoBehaviour
{
    [FieldName("事件字符串")]
    public string EventStr;
    List<int> Tasks = new List<int>();
    private void OnEnable()
    {
        ToolFun.ExecuteEvents(EventStr, Tasks);
    }

    private void OnDisable()
    {
        DelUnExecutedEvent();
    }

    public void DelUnExecutedEvent()
    {
        Tasks.ForEach((a) => { TimeManager.Timer.DeleteTimeTask(a); });
    }
}

/*
 * Runs the Events string through ToolFun.ExecuteEvents, first after FirstInterval seconds and then
 * every Interval seconds. The object destroys itself when the event named by DesEvent is raised,
 * or EventName.DesAllBossSummon when DesEvent is empty. Timer tasks created by one run are kept in
 * m_DelayTasks and deleted before the next run or on destroy.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 事件工具
/// </summary>
public class EventList : TortabexMono
{
    [FieldName("事件")]
    public string Events;
    [FieldName("首次执行延迟")]
    public float FirstInterval;
    [FieldName("事件执行间隔")]
    public float Interval;
    [FieldName("销毁事件")]
    public string DesEvent;
    List<int> m_DelayTasks = new List<int>();
    private float m_CD;

    private void Start()
    {
        m_CD = FirstInterval;
        // OnDestroy has to repeat the same name choice so that the handler is unregistered under
        // the key it was registered with.
        EventMgr.RegisterEvent(string.IsNullOrEmpty(DesEvent) ? EventName.DesAllBossSummon : DesEvent, DesSelf);
    }
    void Update()
    {
        m_CD -= Time.deltaTime;
        if (m_CD <= 0)
        {
            // An Interval of 0 or less makes the events run on every frame.
            m_CD = Interval;
            // Deleting the previous run's pending tasks first keeps delayed events from two runs
            // from overlapping.
            m_DelayTasks.ForEach((a) => { TimeManager.Timer.DeleteTimeTask(a); });
            m_DelayTasks.Clear();
            ToolFun.ExecuteEvents(Events, m_DelayTasks);
        }
    }
    public override void OnDestroy()
    {
        EventMgr.UnRegisterEvent(string.IsNullOrEmpty(DesEvent) ? EventName.DesAllBossSummon : DesEvent, DesSelf);
        m_DelayTasks.ForEach((a) => { TimeManager.Timer.DeleteTimeTask(a); });
        base.OnDestroy();
    }

    /// <summary>
    /// The object[] to object shape is the handler form EventMgr.RegisterEvent takes here; the
    /// return value is always null.
    /// </summary>
    object DesSelf(object[] arg)
    {
        GameObject.Destroy(gameObject);
        return null;
    }
}

/*
 * Measures the real time between consecutive Update calls and between FixedUpdate calls, stores it
 * in the static DeltaTime and DeltaTimeFixed, and then ticks a shared PETimer from each callback.
 */
using UnityEngine;

/// <summary>
/// 时间管理器
/// </summary>

public class TimeManager : MonoSingleton<TimeManager>
{
    //系统定时器
    private static PETimer m_Timer;

    /// <summary>
    /// 游戏逻辑帧间隔时间
    /// 注：游戏、Unity、计时器的Detla时间值都要服从这个统一的值
    /// </summary>
    public static float DeltaTime = 0;
    /// <summary>
    /// 物理帧缓存时间
    /// </summary>
    public static float DeltaTimeFixed = 0;

    //游戏逻辑时间缓存
    private float m_OldTime = DefaultDef.Float;
    //物理帧时间缓存
    private float m_OldTimeFixed = DefaultDef.Float;

    //获取单例
    public static PETimer Timer
    {
        get {
            // The timer is created lazily on first access.
            if (m_Timer == null)
            {
                print(Instance.name);
                m_Timer = new PETimer(0);
            }
            return m_Timer;
        } 
    }

    public void OnInit()
    {
        
    }

    /// <summary>
    /// 每帧方法
    /// </summary>
    public void Update()
    {
        // On the first frame the sentinel sets m_OldTime to now, so DeltaTime starts at 0; for
        // example, 5.00 gives 0, then 5.02 gives 0.02.
        m_OldTime = m_OldTime == DefaultDef.Float ? Time.realtimeSinceStartup : m_OldTime;
        DeltaTime = Time.realtimeSinceStartup - m_OldTime;
        m_OldTime = Time.realtimeSinceStartup;
        // DeltaTime already holds this frame's value when the timer ticks.
        Timer.Update();
    }

    public void FixedUpdate()
    {
        // Uses the same sentinel logic; the result is the real gap between calls, not
        // Time.fixedDeltaTime.
        m_OldTimeFixed = m_OldTimeFixed == DefaultDef.Float ? Time.realtimeSinceStartup : m_OldTimeFixed;
        DeltaTimeFixed = Time.realtimeSinceStartup - m_OldTimeFixed;
        m_OldTimeFixed = Time.realtimeSinceStartup;

        Timer.FixedUpdate();
    }

    public void LateUpdate()
    {
        
    }
    public void OnClear()
    {
        
    }
}

using UnityEngine;

/// <summary>
/// 小火箭玩法中的星球基类：由GameManagerRocket创建后Init，"销毁全部星球"事件时销毁
/// </summary>
public class StarBase : MonoBehaviour
{
    /// <summary>
    /// 已初始化（PatrolTool等它初始化后才开始移动）
    /// </summary>
    [HideInInspector]
    public bool Inited;

    /// <summary>
    /// 会移动的星球（带有PatrolTool）
    /// </summary>
    public bool YiDong => GetComponent<PatrolTool>() != null;

    public virtual void Init()
    {
        // Containers and InitStar can both initialise the same star, so it registers only once.
        if (!Inited)
        {
            EventMgr.RegisterEvent(EventName.DesAllStar, DesAllStar);
        }
        Inited = true;
    }

    private object DesAllStar(object[] arg)
    {
        Destroy(gameObject);
        return null;
    }

    protected virtual void OnDestroy()
    {
        if (Inited)
        {
            EventMgr.UnRegisterEvent(EventName.DesAllStar, DesAllStar);
        }
    }
}

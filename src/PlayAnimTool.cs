using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 播放指定名称的动画
/// </summary>
public class PlayAnimTool : MonoBehaviour
{
    [FieldName("默认动画，重开时重置用")]
    public string DefaultAnim;
    void Start()
    {
        EventMgr.RegisterEvent(EventName.PlayAnim, PlayAnim);
        EventMgr.RegisterEvent("重置场景动画", ResetAnim);
    }
    object ResetAnim(object[] arg)
    {
        GetComponent<Animator>().Play(DefaultAnim);
        return null;
    }
    object PlayAnim(object[] arg)
    {
        print(666666);
        GetComponent<Animator>().Play(arg[1].ToString());
        return null;
    }
    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.PlayAnim, PlayAnim);
        EventMgr.UnRegisterEvent("重置场景动画", ResetAnim);
    }
}

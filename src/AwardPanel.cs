/*
 * A panel that starts inactive, fades in on show and fades out on hide. If it was queued, hiding
 * advances ToolFun.QueueIndex once and clears Queue.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励面板
/// </summary>
public class AwardPanel : PanelBase
{
    public static AwardPanel Instance;

    public override void Init()
    {
        base.Init();

        Instance = this;
        gameObject.SetActive(false);
    }

    protected override void DelayShow(System.Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        FadeIn(false, null, null, true);
    }

    protected override void DelayHide()
    {
        base.DelayHide();
        FadeOut(false, null, null, false, true);
        if (Queue)
        {
            ToolFun.QueueIndex++;
        }
        Queue = false;
    }
}

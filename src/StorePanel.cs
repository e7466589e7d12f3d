using System;
using UnityEngine;

/// <summary>
/// 商店界面（由"打开界面"事件的"商店"打开）
/// </summary>
public class StorePanel : PanelBase
{
    public static StorePanel Instance;

    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
    }

    protected override void DelayShow(Action hideEvent = null)
    {
        // While the store is open, Start only closes it (freeing the player lets it pause again).
        Player.CanOpenPause = false;
        base.DelayShow(hideEvent);
        FadeIn(Time.timeScale == 0);
    }

    protected override void DelayHide()
    {
        base.DelayHide();
        // Opening the store put the player in the static state, so closing frees the player, once
        // faded out (as the compass and the music panel do), so the closing press opens no pause.
        FadeOut(Time.timeScale == 0, () => EventMgr.ExecuteEvent(EventName.PlayerFree), null, false, true);
    }

    public void Back(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5, true))
        {
            return;
        }
        AudioMgr.PlaySound(BackClip);
        Hide();
    }
}

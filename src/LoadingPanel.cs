/*
 * Plays one of several loading animations, picked by Type, and times the hand-off around a scene
 * change. Type indexes both the child transforms and TypeData, so their orders must match. Showing
 * waits the entry time, then closes other panels and can cover the scene with a black mask. Hiding
 * plays the exit state, can show the mask, waits the exit time and then fades out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class LoadingPanel : PanelBase
{
    public static LoadingPanel Instance;

    [Header("Loading数据")] public List<TypeCfg> TypeData;
    /// <summary>
    /// Set this before Show; a value out of range makes GetChild or the TypeData indexing throw.
    /// </summary>
    [HideInInspector] public int Type;

    [Serializable]
    public struct TypeCfg
    {
        [FieldName("进入动画时长，进入结束才开始后续逻辑")]
        public float EnterAnimTime;
        [FieldName("进入动画结束后显示场景遮罩")]
        public bool NeedShowMaskOnEnter;
        [FieldName("额外随机等待")] public bool ExtraAwait;
        [FieldName("关闭Loading后等待多久进入后续逻辑")]
        public float ChangeSceneDelay2;
        [FieldName("退出动画时长")]
        public float ExitAnimTime;
        [FieldName("是否在Loading关闭时显示场景遮罩")]
        public bool NeedShowMaskOnExit;
    }
    
    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
    }

    protected override async void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        //进入界面
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }

        transform.GetChild(Type).gameObject.SetActive(true);
        FadeIn();
        // Seconds are turned into milliseconds: an EnterAnimTime of 0.4 waits 400 ms, with any
        // fraction of a millisecond truncated.
        await Task.Delay((int)(TypeData[Type].EnterAnimTime * 1000));
        UIMgr.Instance.CloseOther(this);
        if (TypeData[Type].NeedShowMaskOnEnter)
        {
            UIMgr.Instance.SceneMask.color = Color.black;
            UIMgr.Instance.SceneMask.gameObject.SetActive(true);
        }
    }

    protected override async void DelayHide()
    {
        print("关闭加载界面");
        base.DelayHide();
        UIMgr.Instance.Temp.gameObject.SetActive(false);
        if (transform.GetChild(Type).gameObject.GetComponent<Animator>()!=null)
        {
            transform.GetChild(Type).gameObject.GetComponent<Animator>().Play("B");
        }
        // The exit mask is skipped during a mini game or while a GameManagerRocket instance
        // exists.
        if (TypeData[Type].NeedShowMaskOnExit && !BaseMonoSingleTon<GameManager>.Instance.MiniGame &&
            GameManagerRocket.Instance == null)
        {
            UIMgr.Instance.SceneMask.color = Color.black;
            UIMgr.Instance.SceneMask.gameObject.SetActive(true);
        }
        await Task.Delay((int)(TypeData[Type].ExitAnimTime * 1000));
        FadeOut(isHideEvent: true);
    }

}

/*
 * Runs the music appreciation menu: it lists configured tracks as buttons, plays an unlocked track
 * when clicked, and can pin it as the saved default. Init wires input events once. Show freezes
 * the player, moves the camera, masks the scene and hides NPCs before the base panel shows, and
 * DelayShow then rebuilds the list, wires each button and marks the track already playing. Btns
 * and Total are filled in step, so Btns[i] stands for Total[i] and m_CurSelectedIndex indexes
 * both. DelayHide undoes the Show setup once the fade-out time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Spine;
using AnimationState = Spine.AnimationState;
using UnityEngine;
using Event = Spine.Event;
using System;
using Time = UnityEngine.Time;

public class MusicAppreciationPanel : PanelBase
{
    #region 元素配置

    [FieldName("预制体")] public GameObject Prefab;
    [FieldName("元素父物体")] public Transform Parent;
    [FieldName("介绍文本")] public TransText Info;
    [FieldName("滑动条")] public TortabexViewScoree TortabexViewScoree;

    [Header("镜头配置")] public Data CameraCfg;
    /// <summary>
    /// Camera shot settings, passed in this field order to GameManager.SetShot when the panel
    /// opens.
    /// </summary>
    [Serializable]
    public struct Data
    {
        [FieldName("相机坐标X")] public float PosX;
        [FieldName("相机坐标Y")] public float PosY;
        [FieldName("相机移动用时")] public float PosMoveTime;
        [FieldName("相机回去用时")] public float PosMoveBackTime;
        [FieldName("相机视野")] public float TargetSize;
        [FieldName("视野过去用时")] public float SizeMoveTime;
        [FieldName("视野回来用时")] public float SizeMoveTimeBack;
    }

    #endregion

    public List<RowCfgMusicAppreciate> CurBgmsUnlocked = new ();
    public List<RowCfgMusicAppreciate> CurBgmsLocked = new ();
    public List<RowCfgMusicAppreciate> Total = new ();
    [HideInInspector]
    public List<TortabexButton> Btns = new ();
    /// <summary>
    /// Index into both Btns and Total for the highlighted row.
    /// </summary>
    private int m_CurSelectedIndex;
    /// <summary>
    /// Set to Mouse by a hover so the next MoveV skips scrolling, then reset to Other inside MoveV.
    /// </summary>
    private CallMode m_TempCallMode;
    /// <summary>
    /// Name of the BGM marked as playing; compared with the saved DefaultBGM to choose LockBtn.Type
    /// and the toggle in LockOrUnlock.
    /// </summary>
    private string m_OldBGMName;
    public static MusicAppreciationPanel Instance;
    /// <summary>
    /// False until DelayShow has run, so Back ignores input while the panel is still opening.
    /// </summary>
    public bool m_ShowFinish;
    [FieldName("灯光出现延时")]
    public float LinghtShowDekay;
    public PanelFade CloseButton;

    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
        InputMgr.SouthD += CloseTeaching;
        InputMgr.Mouse0D += CloseTeaching;
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
        InputMgr.SelectD += OpenTeaching;
        // SouthD reaches both CloseTeaching and Click, and StartD, EastD and Mouse1D all route to
        // Back.
        InputMgr.SouthD += Click;
        InputMgr.WestD += LockOrUnlock;
        // A single vertical press and a held repeat both move the selection through MoveV.
        InputMgr.VAction += MoveV;
        InputMgr.VActionLong += MoveV;
    }
    public TortabexButton LockBtn;

    public void OpenTeaching(float obj)
    {
        if (UIMgr.NeedReturn(gameObject)) return;
        if (!DynamicPanel.Instance.ExistTeaching)
            DynamicPanel.Instance.ShowTeaching(0);
    }

    public void Back(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, ignoreStack: true)) return;
        // Once opening has finished, Back closes an open tutorial first and hides the panel only
        // when none is open.
        if(!m_ShowFinish) return;
        if (DynamicPanel.Instance.ExistTeaching)
        {
            DynamicPanel.Instance.CloseTeaching();
        }
        else
        {
            Hide();
        }
    }

    void CloseTeaching(float obj)
    {
        // Ignored while the tutorial's close delay is still counting, or when no tutorial is open.
        if(DynamicPanel.Instance.TeachingCloseDelay > 0) return;
        if (!DynamicPanel.Instance.ExistTeaching) return;
        DynamicPanel.Instance.CloseTeaching();
    }

    void Click(float obj)
    {
        if (UIMgr.NeedReturn(gameObject)) return;
        Btns[m_CurSelectedIndex].Click();
        BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Idle20MInTrain);
    }

    void MoveV(int dir)
    {
        // dir 0 bypasses the input guard; it is the internal call that refreshes highlights after
        // opening or a hover.
        if (dir != 0 && UIMgr.NeedReturn(gameObject)) return;
        // Subtracting dir means a positive vertical input moves to a lower index, e.g. from 3 to
        // 2, with the result passed through ToolFun.MapIndex against the button count.
        m_CurSelectedIndex = ToolFun.MapIndex(m_CurSelectedIndex - dir, Btns.Count);
        if(m_TempCallMode != CallMode.Mouse)
            TortabexViewScoree.Selected(m_CurSelectedIndex, dir);
        m_TempCallMode = CallMode.Other;
        // Exactly one button is entered and all others exited, leaving a single highlight.
        for (int i = 0; i < Btns.Count; i++)
        {
            if (i == m_CurSelectedIndex)
            {
                Btns[i].Enter();
            }
            else
            {
                Btns[i].Exit();
            }
        }
    }
    public override async void Show(Action hideEvent = null)
    {
        BaseSingleTon<Dranelor.IntermissionManager>.Instance.PanelShow = true;
       m_OldBGMName = "";
        // Fires OpenLinght once after LinghtShowDekay seconds, converted to milliseconds for the
        // timer.
        TimeManager.Timer.AddTimeTask((a) =>
        {
            EventMgr.ExecuteEvent(EventName.OpenLinght);
        }, LinghtShowDekay * 1000, TimeUnit.Millisecond, 1);
        m_ShowFinish = false;
        Player.StateDic[State.Static].OnEnter();
        CameraFollow.Instance.PageShow = true;

        BaseMonoSingleTon<GameManager>.Instance.SetShot(CameraCfg.PosX, CameraCfg.PosY, CameraCfg.PosMoveTime, CameraCfg.PosMoveBackTime, CameraCfg.TargetSize, CameraCfg.SizeMoveTime, CameraCfg.SizeMoveTimeBack);
        
        EventMgr.ExecuteEvent(EventName.FadeInMask, MaskType.FurnitureMask);
        EventMgr.ExecuteEvent(EventName.LayerUp,EnumInteractableObject.EnumInteractableObject2);
        BaseSingleTon<Dranelor.IntermissionManager>.Instance.HideOrShowAllNPC(HideOrShow.Hide);
        // The base Show runs 250 ms after the camera, mask and NPC setup above.
        await Task.Delay(250);
        base.Show(hideEvent);
        
    }

    protected override async void DelayShow(Action hideEvent = null)
    {
        // The list is rebuilt from config on every open, so unlock conditions are checked again;
        // InitBtnEvent must follow, since it wires the buttons CreateTaskItem just made.
        CreateTaskItem();
        InitBtnEvent();
        base.DelayShow(hideEvent);
        FadeIn(Time.timeScale == 0);
        MoveV(0);
        m_ShowFinish = true;
        var tempIndex = 0;
        // tempIndex walks Btns and Total together to find the row whose bgm AudioMgr is playing,
        // shows its note marker and remembers it.
        Btns.ForEach(a =>
        {
            if (Total[tempIndex].bgm == MonoSingleton<AudioMgr>.Instance.CurBgmName)
            {
                Btns[tempIndex].transform.Find("音符").gameObject.SetActive(true);
                m_OldBGMName = Total[tempIndex].bgm;
            }

            tempIndex++;
        });
        // LockBtn.Type 1 marks that the playing track is the saved default, 0 that it is not.
        if (m_OldBGMName == BaseSingleTon<SaveManager>.Instance.CurSave3Data.DefaultBGM)
        {
            LockBtn.Type = 1;
        }
        else
        {
            LockBtn.Type = 0;
        }

        await Task.Delay(100);
        CloseButton.FadeIn();
    }

    protected override async void DelayHide()
    {
        ((Component)CloseButton).gameObject.SetActive(false);
        base.DelayHide();
        EventMgr.ExecuteEvent(EventName.CloseLinght);
        FadeOut(Time.timeScale == 0, null, null , false);
        BaseMonoSingleTon<GameManager>.Instance.ResetShot();
        // Waits FadeOutTime scaled by 1250, e.g. 0.4 gives 500 ms, before restoring NPCs, player
        // control, mask, layers and camera state.
        await Task.Delay((int)(FadeOutTime * (1000 + 250)));
        // A queued opening advances ToolFun.QueueIndex once; Queue is then cleared below.
        if (Queue)
            ToolFun.QueueIndex++;
        BaseSingleTon<Dranelor.IntermissionManager>.Instance.HideOrShowAllNPC(HideOrShow.Show);
        EventMgr.ExecuteEvent(EventName.PlayerFree);
        Queue = false;
        EventMgr.ExecuteEvent(EventName.FadeOutMask, MaskType.FurnitureMask);
        EventMgr.ExecuteEvent(EventName.LayerReset,EnumInteractableObject.EnumInteractableObject2);
        CameraFollow.Instance.PageShow = false;
        BaseSingleTon<Dranelor.IntermissionManager>.Instance.PanelShow = false;
    }

    public void CreateTaskItem()
    {
        CurBgmsUnlocked.Clear();
        CurBgmsLocked.Clear();
        Total.Clear();
        Btns.Clear();
        // Removes the previous rows before new ones are instantiated under the same parent.
        foreach (Transform t in Parent)
        {
            Destroy(t.gameObject);
        }

        //已解锁背景乐在前面
        BaseSingleTon<ConfigManager>.Instance.cfgMusicAppreciate.AllConfigs.ForEach(a =>
        {
            // Rows with id 0 are never listed.
            if (a.id != 0)
            {
                if (ToolFun.ExecuteJudgeEvents(a.condition))
                {
                    CurBgmsUnlocked.Add(a);
                }
                else
                {
                    CurBgmsLocked.Add(a);
                }
            }
        });
        // Unlocked rows come first and locked ones after, each group keeping config order; e.g. A
        // (locked), B, C (locked) gives B, A, C.
        CurBgmsUnlocked.ForEach(a => Total.Add(a));
        CurBgmsLocked.ForEach(a => Total.Add(a));
        
        Total.ForEach(a => CreateOneItem(a));
    }

    void CreateOneItem(RowCfgMusicAppreciate row)
    {
        var go = Instantiate(Prefab, Parent);
        // The condition is evaluated again here instead of being taken from the group the row came
        // from.
        var isUnlock = ToolFun.ExecuteJudgeEvents(row.condition);
        Btns.Add(go.GetComponent<TortabexButton>());
        // The first name slot uses the current language and the other two hold the remaining ones
        // of cn, en and jp; locked rows show a fixed not-unlocked message in each language
        // instead.
        switch (BaseMonoSingleTon<GameManager>.Instance.LanguageId)
        {
            case LanguageId.Chinese:
                go.transform.Find("名字父物体").Find("名字1").GetComponent<TransText>().text = isUnlock ? row.cn : "该曲目尚未解锁";
                go.transform.Find("名字父物体").Find("名字2").GetComponent<TransText>().text = isUnlock ? row.en : "This track has not been unlocked";
                go.transform.Find("名字父物体").Find("名字3").GetComponent<TransText>().text = isUnlock ? row.jp : "この曲はロック解除されていません";
                break;
            case LanguageId.Japanese:
                go.transform.Find("名字父物体").Find("名字1").GetComponent<TransText>().text = isUnlock ? row.jp : "この曲はロック解除されていません";
                go.transform.Find("名字父物体").Find("名字2").GetComponent<TransText>().text = isUnlock ? row.en : "This track has not been unlocked";
                go.transform.Find("名字父物体").Find("名字3").GetComponent<TransText>().text = isUnlock ? row.cn : "该曲目尚未解锁";
                break;
            default:
                go.transform.Find("名字父物体").Find("名字1").GetComponent<TransText>().text = isUnlock ? row.en : "This track has not been unlocked";
                go.transform.Find("名字父物体").Find("名字2").GetComponent<TransText>().text = isUnlock ? row.cn : "该曲目尚未解锁";
                go.transform.Find("名字父物体").Find("名字3").GetComponent<TransText>().text = isUnlock ? row.jp : "この曲はロック解除されていません";
                break;
        }

        // Locked rows hide the duration text and show the lock icon.
        if (isUnlock)
        {
            go.transform.Find("锁").gameObject.SetActive(false);
        }
        else
        {
            go.transform.Find("时长").GetComponent<TransText>().gameObject.SetActive(false);
            go.transform.Find("锁").gameObject.SetActive(true);
        }
    }

    public void InitBtnEvent()
    {
        m_CurSelectedIndex = 0;
        for (int i = 0; i < Btns.Count; i++)
        {
            // A per-iteration copy, so each closure keeps its own button index instead of the loop
            // variable's final value.
            var index = i;
            Btns[index].EnterAction = (a) =>
            {
                m_CurSelectedIndex = index;
                // Locked rows clear the info text instead of showing the introduction.
                if (ToolFun.ExecuteJudgeEvents(Total[m_CurSelectedIndex].condition))
                {
                    Info.UpdateTrans(Total[m_CurSelectedIndex].funIntroduce);
                }
                else
                {
                    Info.text = "";
                }

                // A mouse hover syncs highlights through MoveV(0) in Mouse mode, so the list does
                // not scroll under the cursor.
                if (a == CallMode.Mouse)
                {
                    m_TempCallMode = CallMode.Mouse;
                    MoveV(0);
                }
            };
        }
        for (int i = 0; i < Btns.Count; i++)
        {
            var index = i;
            Btns[index].ClickAction = (a) =>
            {
                // Only an unlocked row whose track is not already playing triggers a change; the
                // row is read through m_CurSelectedIndex.
                if (ToolFun.ExecuteJudgeEvents(Total[m_CurSelectedIndex].condition) &&
                    m_OldBGMName != Total[m_CurSelectedIndex].bgm)
                {
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Idle20MInTrain);

                    m_OldBGMName = Total[m_CurSelectedIndex].bgm;
                    // With no default pinned, the chosen track also becomes CurTrainBGMName; a
                    // pinned default leaves that value unchanged here.
                    if (string.IsNullOrEmpty(BaseSingleTon<SaveManager>.Instance.CurSave3Data.DefaultBGM))
                    {
                        print(8888888 + m_OldBGMName);
                        BaseSingleTon<Dranelor.IntermissionManager>.Instance.CurTrainBGMName = m_OldBGMName;
                    }

                    if (m_OldBGMName == BaseSingleTon<SaveManager>.Instance.CurSave3Data.DefaultBGM)
                    {
                        LockBtn.Type = 1;
                    }
                    else
                    {
                        LockBtn.Type = 0;
                    }
                    EventMgr.ExecuteEvent(EventName.PlayMusic, m_OldBGMName);
                    // The interactable object plays "转转" once with patrolling switched off, then
                    // returns to "待机" when that animation completes.
                    var go = BaseSingleTon<Dranelor.IntermissionManager>.Instance.FindInteractableObject((int)EnumInteractableObject.EnumInteractableObject2);
                    go.GetComponent<Dranelor.InteractableObject>().m_Patroling = false;
                    go.GetComponentInChildren<SpineBase>().SetAnimForce("转转", false)
                        .Complete += (TrackEntry a) =>
                    {
                        go.GetComponentInChildren<SpineBase>().SetAnimForce("待机");
                    };
                    
                    // Clears every note marker, then shows it only on the clicked button.
                    for (int i = 0; i < Btns.Count; i++)
                    {
                        Btns[i].transform.Find("音符").gameObject.SetActive(false);
                    }

                    Btns[index].transform.Find("音符").gameObject.SetActive(true);
                }
            };
        }
    }

    public void LockOrUnlock(float obj)
    {
        if (UIMgr.NeedReturn(gameObject)) return;
        // Toggles the pin: if the playing track is already the default, the default is cleared;
        // otherwise the playing track is saved as default. Either way CurTrainBGMName is set to
        // it.
        if (m_OldBGMName == BaseSingleTon<SaveManager>.Instance.CurSave3Data.DefaultBGM)
        {
            LockBtn.Type = 0;
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.DefaultBGM = "";
            BaseSingleTon<Dranelor.IntermissionManager>.Instance.CurTrainBGMName = m_OldBGMName;
        }
        else
        {
            LockBtn.Type = 1;
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.DefaultBGM = m_OldBGMName;
            BaseSingleTon<Dranelor.IntermissionManager>.Instance.CurTrainBGMName = m_OldBGMName;
        }
    }
}

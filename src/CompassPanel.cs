/*
 * Runs a compass menu panel with four tabs: a main task, a challenge task list, a review task list
 * and a teaching task. Each time the panel is shown, DelayShow rebuilds the tab contents in a
 * fixed order: GetCurTasks sorts the config rows into the tabs, CreateTaskListItem makes one
 * button per row, and InitBtnEvent wires those buttons. Input handlers switch tabs, move the list
 * selection, and open a task's depart page. A second confirm on that page calls GoToTask.
 * m_CurMenuIndex, m_CurSelectedIndex and m_DepartPage are shared by every handler and decide what
 * Back, NorthDown and EnterSelectedTask act on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using Dranelor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CompassPanel : PanelBase
{
    [FieldName("挑战关滑动条背景")] public GameObject A1;
    [FieldName("回顾关滑动条背景")] public GameObject A2;

    [FieldName("界面动画控制器")] public Animator Anim;
    [FieldName("外层父物体")] public Transform TaskListPage;
    [FieldName("挑战任务预制体")] public GameObject ChallengeItemPrefab;
    [FieldName("回顾任务预制体")] public GameObject ReviewItemPrefab;
    [FieldName("任务列表页面")] public Transform TaskPage;
    [FieldName("主线_回顾_教程任务启程页面")] public Transform Main_Review_TeachTaskDepartPage;
    [FieldName("挑战任务启程页面")] public Transform ChallengeTaskDepartPage;
    [FieldName("挑战任务列表父物体")] public Transform ChallengeTaskListParent;
    [FieldName("回顾任务列表父物体")] public Transform ReviewTaskListParent;
    [FieldName("挑战任务列表")] public Transform ChallengeTaskList;
    [FieldName("回顾任务列表")] public Transform ReviewTaskList;
    [FieldName("立即启程1")] public TortabexButton Depart1;
    [FieldName("立即启程2")] public TortabexButton Depart2;
    [FieldName("教学提示按钮")] public GameObject TipBtn;
    [FieldName("返回按钮")] public PanelFade BackBtn;
    [FieldName("菜单按钮父物体")] public GameObject MenuBtnParent;
    [Header("菜单按钮")] public List<TortabexButton> MenuBtns;
    [FieldName("锁住的任务预制体")] public GameObject LockedTaskPrefab;
    /// <summary>
    /// Camera settings that DelayShow passes straight to GameManager.SetShot.
    /// </summary>
    [Header("镜头配置")] public Data CameraCfg;
    /// <summary>
    /// These button lists are filled in the same order as ChallengeTasks and ReviewTasks, so one
    /// index selects both a button and its task row.
    /// </summary>
    [HideInInspector] public List<TortabexButton> ChallengeTaskBtn = new();
    [HideInInspector] public List<TortabexButton> ReviewTaskBtn = new();
    [HideInInspector] public List<RowCfgTask> ChallengeTasks = new();
    [HideInInspector] public List<RowCfgTask> ReviewTasks = new();
    /// <summary>
    /// Position in the visible task list. NorthDown, GoToTask and EnterSelectedTask all index
    /// ChallengeTasks or ReviewTasks with it.
    /// </summary>
    private int m_CurSelectedIndex;
    /// <summary>
    /// Set by GoToTask before it hides the panel, so that DelayHide skips the camera reset, the
    /// PlayerFree event and the NPC re-show.
    /// </summary>
    private bool m_Performancing = false;

    public string Challenging34, Challenging56;

    public static CompassPanel Instance;
    /// <summary>
    /// Tab index: 1 is the main task, 2 challenge, 3 review, 4 teaching. Values 0 and 5 exist only
    /// so MenuChange can wrap and skip them.
    /// </summary>
    private int m_CurMenuIndex;
    private RowCfgTask m_CurMainTask;
    private RowCfgTask m_TeachTask;
    private bool m_DepartPage;
    /// <summary>
    /// Counted down in Update. Back is ignored while it is above zero, and Show sets it to 0.3.
    /// </summary>
    private float m_Delay;

    /// <summary>
    /// Seven camera values in the argument order used by GameManager.SetShot.
    /// </summary>
    [System.Serializable]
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

    public override void Init()
    {
        base.Init();
        // Other code reaches the panel through the static Instance.
        Instance = this;
        gameObject.SetActive(false);
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
        InputMgr.SelectD += OpenTeaching;
        InputMgr.SouthD += CloseTeaching;
        InputMgr.Mouse0D += CloseTeaching;
        InputMgr.LTD += (float a) => { MenuChange(-1); };
        InputMgr.RTD += (float a) => { MenuChange(1); };
        InputMgr.VAction += TaskListMoveV;
        InputMgr.VActionLong += TaskListMoveV;
        // SouthD is also bound to CloseTeaching above, so one confirm press can close the teaching
        // view and confirm the selection in the same event.
        InputMgr.SouthD += NorthDown;
        Depart1.ClickAction += (a) => { NorthDown(0); };
        Depart2.ClickAction += (a) => { NorthDown(0); };
        for (int i = 0; i < MenuBtns.Count; i++)
        {
            // The menu buttons map to tabs 1 to 4, one higher than their list index, because tab 0
            // has no button.
            var index = i + 1;
            MenuBtns[i].ClickAction = a =>
            {
                m_CurMenuIndex = index;
                // Only CallMode.Input clicks run MenuChange(0). MenuChange itself calls Click on
                // the chosen button.
                if (a == CallMode.Input)
                    MenuChange(0);
            };
        }

        EventMgr.RegisterEvent(EventName.EnterSelectedTask, EnterSelectedTask);
    }

    /// <summary>
    /// Backs out one level. If a teaching view is open, it only closes that. On the challenge or
    /// review tab with a depart page open, it returns to the list. Everywhere else it hides the
    /// panel.
    /// </summary>
    public void Back(float obj)
    {
        // Blocks Back for the first 0.3 s after Show.
        if (m_Delay > 0) return;
        if (UIMgr.NeedReturn(this.gameObject, 5)) return;
        if (DynamicPanel.Instance.ExistTeaching)
        {
            DynamicPanel.Instance.CloseTeaching();
            return;
        }

        switch (m_CurMenuIndex)
        {
            case 1:
            case 4:
                Hide();
                break;
            case 2:
                if (m_DepartPage)
                {
                    ShowTaskListPage(true);
                }
                else
                    Hide();

                break;
            case 3:
                if (m_DepartPage)
                {
                    ShowTaskListPage(false);
                }
                else
                    Hide();

                break;
        }
    }

    public void OpenTeaching(float obj)
    {
        if (UIMgr.NeedReturn(this.gameObject, 5, false))
            return;
        if (!DynamicPanel.Instance.ExistTeaching)
        {
            // Teaching is offered only on the challenge tab's depart page. This is the same
            // condition under which Update shows TipBtn.
            if (m_CurMenuIndex == 2 && m_DepartPage)
            {
                DynamicPanel.Instance.ShowTeaching(2);
            }
        }
    }

    private void CloseTeaching(float obj)
    {
        // Does nothing while DynamicPanel's close delay is still running.
        if (DynamicPanel.Instance.TeachingCloseDelay > 0 || !DynamicPanel.Instance.ExistTeaching)
            return;
        DynamicPanel.Instance.CloseTeaching();
    }

    /// <summary>
    /// index is the step: -1 or 1 from the triggers, or 0 to re-apply the current tab. The
    /// selection resets to the first item, and both scroll views are moved back to it.
    /// </summary>
    public void MenuChange(int index)
    {
        if (UIMgr.NeedReturn(this.gameObject, 5, false)) return;

        m_CurSelectedIndex = 0;
        ChallengeViewScoree.Selected(m_CurSelectedIndex, 0);
        ReviewViewScoree.Selected(m_CurSelectedIndex, 0);
        // Adding 6 keeps the modulo non-negative. For example, from tab 1 with index -1: (1-1+6)%6
        // = 0, which the loop below skips.
        m_CurMenuIndex = (m_CurMenuIndex + index + 6) % 6;
        // Steps on in the same direction past tabs 0 and 5 and past tabs whose menu child is
        // inactive. From tab 4 going +1: 5 is skipped, then 0, and the loop ends on 1.
        while (!MenuBtnParent.transform.GetChild(m_CurMenuIndex).gameObject.activeInHierarchy ||
               m_CurMenuIndex == 0 || m_CurMenuIndex == 5) //筛出0和没解锁的
        {
            m_CurMenuIndex = (m_CurMenuIndex + index + 6) % 6;
        }

        // Highlights only the button for the chosen tab, at list index tab-1.
        for (int i = 0; i < MenuBtns.Count; i++)
        {
            if (i == m_CurMenuIndex - 1)
            {
                MenuBtns[i].Click();
            }
            else
            {
                MenuBtns[i].UnClick();
            }
        }


        switch (m_CurMenuIndex)
        {
            case 1:
                ShowMain_Review_TeachDepartPage(m_CurMainTask);
                break;

            case 2:
                ShowTaskListPage(true);
                break;
            case 3:
                ShowTaskListPage(false);
                break;
            case 4:
                ShowMain_Review_TeachDepartPage(m_TeachTask);
                break;
        }
    }


    public TortabexViewScoree ChallengeViewScoree;
    public TortabexViewScoree ReviewViewScoree;
    private Vector2 m_D;
    private Vector3 m_OldPos;
    private Vector3 m_Delta;
    /// <summary>
    /// Hover cooldown. Update sets it to 0.25 on mouse movement and 0.5 on scroll, then counts it
    /// down.
    /// </summary>
    private float cd;

    /// <summary>
    /// 键盘上下选择任务
    /// </summary>
    /// <param name="obj"></param>
    void TaskListMoveV(int obj)
    {
        // obj is the vertical step. It is subtracted from the index, and 0 just re-applies the
        // current highlight. Nothing happens while a depart page is open.
        if (m_DepartPage)
            return;
        // A zero step still runs when UIMgr.NeedReturn reports true, so refreshing the highlight
        // is never blocked.
        if (UIMgr.NeedReturn(this.gameObject, 5, false) && obj != 0)
            return;
        if (m_CurMenuIndex == 2)
        {
            m_CurSelectedIndex = ToolFun.MapIndex(m_CurSelectedIndex - obj, ChallengeTaskBtn.Count);
            // The scroll view is moved only when the mouse has not scrolled this frame and the
            // hover cooldown has run out. While the mouse is in use, the pointer decides the
            // scroll position instead.
            if (m_D == Vector2.zero && cd < 0)
                ChallengeViewScoree.Selected(m_CurSelectedIndex);
            for (int i = 0; i < ChallengeTaskBtn.Count; i++)
            {
                if (i == m_CurSelectedIndex)
                {
                    ChallengeTaskBtn[i].Enter(CallMode.Other);
                }
                else
                {
                    ChallengeTaskBtn[i].Exit(CallMode.Other);
                }
            }
        }
        else
        {
            m_CurSelectedIndex = ToolFun.MapIndex(m_CurSelectedIndex - obj, ReviewTaskBtn.Count);
            if (m_D == Vector2.zero && cd < 0)
                ReviewViewScoree.Selected(m_CurSelectedIndex);
            for (int i = 0; i < ReviewTaskBtn.Count; i++)
            {
                if (i == m_CurSelectedIndex)
                {
                    ReviewTaskBtn[i].Enter(CallMode.Other);
                }
                else
                {
                    ReviewTaskBtn[i].Exit(CallMode.Other);
                }
            }
        }
    }

    /// <summary>
    /// Confirm. On a list, it opens the depart page for the selected row. A challenge row whose
    /// condition fails stays on the list. On a depart page, it starts the task.
    /// </summary>
    public void NorthDown(float a)
    {
        if (UIMgr.NeedReturn(this.gameObject, 5, false)) return;
        if (!m_DepartPage)
        {
            if (m_CurMenuIndex == 2)
            {
                if (string.IsNullOrEmpty(ChallengeTasks[m_CurSelectedIndex].condition) ||
                    ToolFun.ExecuteJudgeEvents(ChallengeTasks[m_CurSelectedIndex].condition))
                    ShowChallengeDepartPage(ChallengeTasks[m_CurSelectedIndex]);
            }
            else
                ShowMain_Review_TeachDepartPage(ReviewTasks[m_CurSelectedIndex]);
            return;
        }

        GoToTask();
    }

    /// <summary>
    /// Event handler that resolves the current tab's task id and raises GotoTargetTask. It does not
    /// play any performance, unlike GoToTask.
    /// </summary>
    object EnterSelectedTask(object[] arg)
    {
        int taskId = 0;
        switch (m_CurMenuIndex)
        {
            case 1:
                taskId = m_CurMainTask.id;
                break;
            case 2:
                taskId = ChallengeTasks[m_CurSelectedIndex].id;
                break;
            case 3:
                taskId = ReviewTasks[m_CurSelectedIndex].id;
                break;
            case 4:
                taskId = m_TeachTask.id;
                break;
        }

        //前往该任务
        if (taskId == 7 && HasStone())
        {
            taskId = 107; //闯关界面
        }

        EventMgr.ExecuteEvent(EventName.GotoTargetTask, taskId);
        return null;
    }

    /// <summary>
    /// Rebuilds both list views from ChallengeTasks and ReviewTasks, so GetCurTasks must run first.
    /// Destroy removes old children only at the end of the frame.
    /// </summary>
    public void CreateTaskListItem()
    {
        ChallengeTaskBtn.Clear();
        ReviewTaskBtn.Clear();
        foreach (Transform item in ChallengeTaskList)
        {
            Destroy(item.gameObject);
        }

        foreach (Transform item in ReviewTaskList)
        {
            Destroy(item.gameObject);
        }

        // Every challenge row gets a button, locked or not, so button indices stay aligned with
        // ChallengeTasks. A locked row shows Challenging34 for ids below 105 and Challenging56
        // otherwise.
        ChallengeTasks.ForEach(a =>
        {
            if (string.IsNullOrEmpty(a.condition) || ToolFun.ExecuteJudgeEvents(a.condition))
            {
                var obj = Instantiate(ChallengeItemPrefab, ChallengeTaskList);
                ChallengeTaskBtn.Add(obj.GetComponent<TortabexButton>());
                obj.transform.Find("任务名").GetComponent<TransImage>().SetSpriteAsync(a.taskName);
                obj.transform.Find("地点").Find("地点").GetComponent<TransText>()
                    .UpdateTrans(a.taskSite);
            }
            else
            {
                var obj = Instantiate(LockedTaskPrefab, ChallengeTaskList);
                ChallengeTaskBtn.Add(obj.GetComponent<TortabexButton>());
                obj.transform.Find("任务名").GetComponent<TransImage>().SetSpriteAsync(a.id < 105 ? Challenging34 : Challenging56);
            }
        });

        ReviewTasks.ForEach(a =>
        {
            var obj = Instantiate(ReviewItemPrefab, ReviewTaskList);
            ReviewTaskBtn.Add(obj.GetComponent<TortabexButton>());
            obj.transform.Find("任务名").GetComponent<TransImage>().SetSpriteAsync(a.taskName);
            obj.transform.Find("地点").Find("地点").GetComponent<TransText>()
                .UpdateTrans(a.taskSite);
        });
        // The slider backgrounds appear only when a list has more than four entries.
        A1.SetActive(ChallengeTasks.Count > 4);
        A2.SetActive(ReviewTasks.Count > 4);
    }

    /// <summary>
    /// 设置任务列表项的按钮逻辑
    /// </summary>
    public void InitBtnEvent()
    {
        m_CurSelectedIndex = 0;
        for (int i = 0; i < ChallengeTaskBtn.Count; i++)
        {
            // Copies the loop variable so each closure keeps its own index.
            int index = i;
            ChallengeTaskBtn[index].EnterAction = a =>
            {
                m_CurSelectedIndex = index;
                if (a == CallMode.Input)
                    TaskListMoveV(0);
            };
            ChallengeTaskBtn[index].ClickAction = a =>
            {
                // Clicking acts on m_CurSelectedIndex, which EnterAction set when the pointer
                // entered this button.
                if (string.IsNullOrEmpty(ChallengeTasks[m_CurSelectedIndex].condition) ||
                    ToolFun.ExecuteJudgeEvents(ChallengeTasks[m_CurSelectedIndex].condition))
                    ShowChallengeDepartPage(ChallengeTasks[m_CurSelectedIndex]);
            };
        }

        for (int i = 0; i < ReviewTaskBtn.Count; i++)
        {
            int index = i;
            ReviewTaskBtn[index].EnterAction = a =>
            {
                m_CurSelectedIndex = index;
                if (a == CallMode.Input)
                    TaskListMoveV(0);
            };
            ReviewTaskBtn[index].ClickAction = a => { ShowMain_Review_TeachDepartPage(ReviewTasks[m_CurSelectedIndex]); };
        }
    }

    /// <summary>
    /// 展示任务列表页面
    /// </summary>
    /// <param name="isChallenge"></param>
    public async void ShowTaskListPage(bool isChallenge)
    {
        // Shows the challenge or review list and hides both depart pages. Any caller, including
        // Back, therefore lands on the list view.
        m_DepartPage = false;
        TaskPage.gameObject.SetActive(true);
        ChallengeTaskListParent.gameObject.SetActive(isChallenge);
        ReviewTaskListParent.gameObject.SetActive(!isChallenge);
        ChallengeTaskDepartPage.gameObject.SetActive(false);
        Main_Review_TeachTaskDepartPage.gameObject.SetActive(false);
        TaskListMoveV(0);
        // After 50 ms the highlight is applied again, but only if the selection is still the first
        // item.
        await Task.Delay(50);
        if (m_CurSelectedIndex == 0)
            TaskListMoveV(0);
    }

    /// <summary>
    /// 展示回顾/教学/主任务介绍页面
    /// </summary>
    /// <param name="row"></param>
    public void ShowMain_Review_TeachDepartPage(RowCfgTask row)
    {
        // Used for the main, review and teaching tabs.
        m_DepartPage = true;
        TaskPage.gameObject.SetActive(false);
        ChallengeTaskDepartPage.gameObject.SetActive(false);
        Main_Review_TeachTaskDepartPage.gameObject.SetActive(true);
        if (row == null)
        {
            print("没有任务");
        }

        Main_Review_TeachTaskDepartPage.Find("任务名").GetComponent<TransImage>().SetSpriteAsync(row.taskName1);
        // Rows with id 100 or above always show their portrait. Lower ids show it only when
        // IsBattleStart finds one of their levels in the save, and show the question-mark image
        // otherwise.
        if (row.id >= 100)
        {
            Main_Review_TeachTaskDepartPage.Find("右上角头像背景").Find("右上角头像").GetComponent<TransImage>()
                .SetSpriteAsync(row.portrait);
        }
        else
        {
            Main_Review_TeachTaskDepartPage.Find("右上角头像背景").Find("右上角头像").GetComponent<TransImage>()
                .SetSpriteAsync(IsBattleStart(row) ? row.portrait : "罗盘问号");
        }

        // The text is cleared before UpdateTrans sets the new one.
        Main_Review_TeachTaskDepartPage.Find("介绍文本").GetComponent<TransText>().text = "";
        Main_Review_TeachTaskDepartPage.Find("介绍文本").GetComponent<TransText>().UpdateTrans(row.taskInfo);
        Main_Review_TeachTaskDepartPage.Find("中间的一张大图").GetComponent<TransImage>().SetSpriteAsync(row.bigPicture);
    }

    /// <summary>
    /// 展示挑战关介绍页面
    /// </summary>
    /// <param name="row"></param>
    public async void ShowChallengeDepartPage(RowCfgTask row)
    {
        m_DepartPage = true;
        TaskPage.gameObject.SetActive(false);
        ChallengeTaskDepartPage.gameObject.SetActive(true);
        Main_Review_TeachTaskDepartPage.gameObject.SetActive(false);
        ChallengeTaskDepartPage.Find("任务名").GetComponent<TransImage>().SetSpriteAsync(row.taskName1);
        ChallengeTaskDepartPage.Find("右上角头像背景").Find("右上角头像").GetComponent<TransImage>()
            .SetSpriteAsync(row.portrait);
        ChallengeTaskDepartPage.Find("介绍文本").GetComponent<TransText>().text = "";
        ChallengeTaskDepartPage.Find("介绍文本").GetComponent<TransText>().UpdateTrans(row.taskInfo);
//  表情
        var IconGroup = ChallengeTaskDepartPage.Find("中间内容").Find("头像组");
        // The task's saved State sets how many of the three icon slots fill: slot 0 when State >
        // 0, slot 1 when > 1, slot 2 when > 3. Child 0 shows when the id is in that slot's
        // NoCapTask set, child 1 when it is not. The slot's own Image turns off whenever child 1
        // shows.
        var stage = BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[row.id].State;
        IconGroup.GetChild(0).GetChild(0).gameObject.SetActive(stage > 0 &&
                                                               BaseSingleTon<SaveManager>.Instance.CurSave3Data
                                                                   .NoCapTask.Contains(row.id));
        IconGroup.GetChild(0).GetChild(1).gameObject.SetActive(stage > 0 &&
                                                               !BaseSingleTon<SaveManager>.Instance.CurSave3Data
                                                                   .NoCapTask.Contains(row.id));
        IconGroup.GetChild(0).GetComponent<Image>().enabled = !IconGroup.GetChild(0).GetChild(1).gameObject.activeSelf;
        IconGroup.GetChild(1).GetChild(0).gameObject.SetActive(stage > 1 &&
                                                               BaseSingleTon<SaveManager>.Instance.CurSave3Data
                                                                   .NoCapTask1.Contains(row.id));
        IconGroup.GetChild(1).GetChild(1).gameObject.SetActive(stage > 1 &&
                                                               !BaseSingleTon<SaveManager>.Instance.CurSave3Data
                                                                   .NoCapTask1.Contains(row.id));
        IconGroup.GetChild(1).GetComponent<Image>().enabled = !IconGroup.GetChild(1).GetChild(1).gameObject.activeSelf;
        IconGroup.GetChild(2).GetChild(0).gameObject.SetActive(stage > 3 &&
                                                               BaseSingleTon<SaveManager>.Instance.CurSave3Data
                                                                   .NoCapTask2.Contains(row.id));
        IconGroup.GetChild(2).GetChild(1).gameObject.SetActive(stage > 3 &&
                                                               !BaseSingleTon<SaveManager>.Instance.CurSave3Data
                                                                   .NoCapTask2.Contains(row.id));
        IconGroup.GetChild(2).GetComponent<Image>().enabled = !IconGroup.GetChild(2).GetChild(1).gameObject.activeSelf;
        //  时间
        var sec = BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[row.id].MinTime;
        // A MinTime of 0 shows a fixed text instead of a formatted time.
        if (sec == 0)
            ChallengeTaskDepartPage.Find("中间内容").Find("计时").Find("时长").GetComponent<TransText>().text =
                "横横冒横横冒横横";
        else
        {
            // Two-digit minutes plus seconds to two decimals. For example, 125 gives min 2 and
            // "02", and remainder 5 gives "05.00". After joining and replacing '.', the parts are
            // 02, 05 and 00, each separated by the same character.
            int min = Mathf.FloorToInt(sec / 60); //分
            var ss = min < 10 ? "0" + min : min + "";
            var mm = sec % 60 < 10 ? "0" + (sec % 60).ToString("#0.00") : (sec % 60).ToString("#0.00");
            ChallengeTaskDepartPage.Find("中间内容").Find("计时").Find("时长").GetComponent<TransText>().text =
                (ss + "冒" + mm).Replace(".", "冒");
        }

        // Only on the first challenge depart page ever opened: the flag is cleared and saved
        // before the 200 ms wait, then OpenTeaching shows the teaching view, since this is tab 2
        // on a depart page.
        if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.FirstOpenChallengeCompass)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.FirstOpenChallengeCompass = false;
            BaseSingleTon<SaveManager>.Instance.SavePlayerData(false, false);
            await Task.Delay(200);
            OpenTeaching(0f);
        }
    }

    /// <summary>
    /// Returns true as soon as any of the row's levels appears in the save's BattleStartLevels.
    /// </summary>
    bool IsBattleStart(RowCfgTask row)
    {
        foreach (var dat in BaseSingleTon<SaveManager>.Instance.CurSave2Data.BattleStartLevels)
        {
            foreach (var levelId in row.levels)
            {
                if (dat == levelId)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void GoToTask()
    {
        if (UIMgr.NeedReturn(this.gameObject, 5, false)) return;
        // Set before Hide so DelayHide sees it.
        m_Performancing = true;
        Hide();
        RowCfgTask tmpTask = null;
        switch (m_CurMenuIndex)
        {
            case 1:
                tmpTask = m_CurMainTask;
                break;
            case 2:
                tmpTask = ChallengeTasks[m_CurSelectedIndex];
                break;
            case 3:
                tmpTask = ReviewTasks[m_CurSelectedIndex];
                break;
            case 4:
                tmpTask = m_TeachTask;
                break;
        }

        // The same task 7 to 107 swap as EnterSelectedTask, here using the config row for 107.
        if (tmpTask.id == 7)
        {
            if (HasStone())
            {
                tmpTask = BaseSingleTon<ConfigManager>.Instance.cfgTask[107]; //闯关界面
            }
        }

        //前往该任务
        if (!BaseSingleTon<SaveManager>.Instance.CurSave2Data.OldChallengePerformance.Contains(tmpTask.id) &&
            tmpTask.taskPerformance != 0)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.OldChallengePerformance.Add(tmpTask.id);
            EventMgr.ExecuteEvent(EventName.ExecutePerformanc, "", tmpTask.taskPerformance);
        }
        else
            EventMgr.ExecuteEvent(EventName.GotoTargetTask, tmpTask.id);
        if (Player.Instance != null && Player.Instance.gameObject != null)
            Player.Instance.DontReadySkill();
    }

    /// <summary>
    /// True when any currently equipped prop has ID 149.
    /// </summary>
    bool HasStone()
    {
        bool has = false;

        Player.Data.CurRealEquipProps.ForEach(a =>
        {
            if (a.ID == 149) //定位仪破碎.宝石
                has = true;
        });
        return has;
    }

    /// <summary>
    /// Sorts the task configs into tabs by id. 324 is teaching. Below 100 with a passing condition
    /// is the main task, and the last such row wins. 100–199 except 107 are challenges, all kept so
    /// locked ones can be listed. 300–399 with an empty or passing condition are reviews. Other ids
    /// are ignored.
    /// </summary>
    public void GetCurTasks()
    {
        m_CurMainTask = null;
        ChallengeTasks.Clear();
        ReviewTasks.Clear();
        BaseSingleTon<ConfigManager>.Instance.cfgTask.AllConfigs.ForEach(a =>
        {
            if (a == null || a.id == 0)
                return;
            if (a.id == 324) //教学
            {
                m_TeachTask = a;
            }
            else if (a.id < 100 && ToolFun.ExecuteJudgeEvents(a.condition))
                m_CurMainTask = a;
            else if (a.id >= 100 && a.id < 200 && a.id != 107)
                ChallengeTasks.Add(a);
            else if (a.id >= 300 && a.id < 400)
            {
                if (string.IsNullOrEmpty(a.condition) || ToolFun.ExecuteJudgeEvents(a.condition))
                    ReviewTasks.Add(a);
            }
        });
        // Menu children 1 to 4 are toggled here. MenuChange skips inactive ones, so an empty tab
        // cannot be reached. The challenge tab also needs CurrentIntermission of at least 4.
        MenuBtnParent.transform.GetChild(1).gameObject.SetActive(m_CurMainTask != null);
        MenuBtnParent.transform.GetChild(2).gameObject.SetActive(ChallengeTasks.Count > 0 &&
                                                                 BaseSingleTon<SaveManager>.Instance.CurSave1Data
                                                                     .CurrentIntermission >= 4);
        MenuBtnParent.transform.GetChild(3).gameObject.SetActive(ReviewTasks.Count > 0);
        MenuBtnParent.transform.GetChild(4).gameObject.SetActive(m_TeachTask != null);
    }

    public override void Show(System.Action hideEvent = null)
    {
        m_Delay = 0.3f;
        // These values are undone in DelayHide.
        Player.Instance.CanOpenPauseTime = 1f;
        IntermissionManager.Instance.PanelShow = true;
        base.Show(hideEvent);
    }

    protected override async void DelayShow(System.Action hideEvent = null)
    {
        // The order matters: tasks first, then the list items built from them, then their button
        // events.
        GetCurTasks();
        CreateTaskListItem();
        InitBtnEvent();
        EventMgr.ExecuteEvent(EventName.FadeInMask, MaskType.FurnitureMask);
        EventMgr.ExecuteEvent(EventName.LayerUp, EnumInteractableObject.EnumInteractableObject4);
        m_DepartPage = false;
        m_Performancing = false;
        IntermissionManager.Instance.HideOrShowAllNPC(HideOrShow.Hide, true);
        GameManager.Instance.SetShot(CameraCfg.PosX, CameraCfg.PosY, CameraCfg.PosMoveTime, CameraCfg.PosMoveBackTime,
            CameraCfg.TargetSize,
            CameraCfg.SizeMoveTime, CameraCfg.SizeMoveTimeBack);
        base.DelayShow(hideEvent);
        FadeIn(Time.timeScale == 0);
        await Task.Delay(20);
        Anim.Play("打开罗盘");
        m_CurSelectedIndex = 0;
        // With a main task, starting from 0 and stepping +1 lands on tab 1. Without one, starting
        // from 1 moves on to the next active tab. The first challenge item is then highlighted
        // after 100 ms.
        if (m_CurMainTask != null)
        {
            m_CurMenuIndex = 0;
            MenuChange(1);
            BackBtn.FadeIn();
        }
        else
        {
            m_CurMenuIndex = 1;
            MenuChange(1);
            await Task.Delay(100);
            for (int i = 0; i < ChallengeTaskBtn.Count; i++)
            {
                if (i == m_CurSelectedIndex)
                {
                    ChallengeTaskBtn[i].Enter(CallMode.Other);
                }
                else
                {
                    ChallengeTaskBtn[i].Exit(CallMode.Other);
                }
            }

            BackBtn.FadeIn();
        }
    }

    protected override async void DelayHide()
    {
        BackBtn.gameObject.SetActive(false);
        base.DelayHide();
        FadeOut(Time.timeScale == 0);
        Anim.Play("关闭罗盘");
        if (!m_Performancing)
            GameManager.Instance.ResetShot(false);
        // Waits 1.25 times FadeOutTime, in milliseconds, before restoring game state. For example,
        // 0.4 gives 500 ms.
        await Task.Delay((int)(FadeOutTime * 1250f));
        // A queued opening moves ToolFun.QueueIndex on once the panel has closed.
        if (Queue)
            ToolFun.QueueIndex++;
        DialogueMgr.Instance.NPCDialogue = false;
        // When GoToTask started a task, the player and NPCs are left to that task instead of being
        // freed here.
        if (!m_Performancing)
            EventMgr.ExecuteEvent(EventName.PlayerFree);
        Queue = false;
        Player.Instance.CanOpenPauseTime = 0f;
        if (!m_Performancing)
            IntermissionManager.Instance.HideOrShowAllNPC(HideOrShow.Show, true);
        IntermissionManager.Instance.PanelShow = false;
        EventMgr.ExecuteEvent(EventName.FadeOutMask, MaskType.FurnitureMask);
        EventMgr.ExecuteEvent(EventName.LayerReset, EnumInteractableObject.EnumInteractableObject4);
    }

// Update is called once per frame
    void Update()
    {
        // m_Delay uses TimeManager.DeltaTime while cd uses Time.deltaTime, so the two timers can
        // run at different rates.
        m_Delay -= TimeManager.DeltaTime;
        m_Delta = Input.mousePosition - m_OldPos;
        m_OldPos = Input.mousePosition;
        if (m_Delta.magnitude > 0.1f)
        {
            cd = 0.25f;
        }

        // Any mouse scroll this frame also stops TaskListMoveV from moving the scroll view.
        m_D = Input.mouseScrollDelta;
        if (m_D != Vector2.zero)
        {
            cd = 0.5f;
        }

        cd -= Time.deltaTime;
        TipBtn.gameObject.SetActive(m_CurMenuIndex == 2 && m_DepartPage);
    }
}

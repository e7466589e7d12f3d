using DG.Tweening;
using Dranelor;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就墙
/// </summary>
public class AchievementWallPanel : PanelBase
{
    /// <summary>
    /// 报童兔子预制体
    /// </summary>
    [FieldName("报童兔子预制体")]
    public GameObject Prefab;
    /// <summary>
    /// 镜头缩放事件
    /// </summary>
    [FieldName("镜头缩放事件")]
    public string SizeEventStr = "【镜头缩放，2.58，0.25】";
    /// <summary>
    /// 镜头移动事件
    /// </summary>
    [FieldName("镜头移动事件")]
    public string PosEventStr = "【镜头移动，-14.69，2.6，0.25，Linear】";
    /// <summary>
    /// 视野归还动画用时
    /// </summary>
    [FieldName("视野归还动画用时")]
    public float SizeBackTime = 0.25f;
    /// <summary>
    /// 位置归还动画用时
    /// </summary>
    [FieldName("位置归还动画用时")]
    public float PosBackTime = 0.25f;
    /// <summary>
    /// 兔子进入延时
    /// </summary>
    [FieldName("兔子进入延时")]
    public float DranelorShowDelay = 0.25f;
    /// <summary>
    /// 兔子起始点位
    /// </summary>
    [FieldName("兔子起始点位")]
    public Vector3 DranelorStartPoint = new Vector3(-19.79f, 0.05f, 0);
    /// <summary>
    /// 兔子目标点位
    /// </summary>
    [FieldName("兔子目标点位")]
    public Vector3 DranelorEndPoint = new Vector3(-18f, 0.05f, 0);
    /// <summary>
    /// 兔子移动用时
    /// </summary>
    [FieldName("兔子移动用时")]
    public float DranelorMoveTime = 0.5f;
    /// <summary>
    /// 移动动画延时
    /// </summary>
    [FieldName("移动动画延时")]
    public float MoveDelay;
    /// <summary>
    /// 对话框
    /// </summary>
    [FieldName("对话框")]
    public RectTransform Frame;
    /// <summary>
    /// 对话文本
    /// </summary>
    [FieldName("对话文本")]
    public TransText Text;
    /// <summary>
    /// 是否存在剧情动画
    /// </summary>
    [HideInInspector]
    public bool ExistCG;
    /// <summary>
    /// CameraFollow's Performance flag as it was before the show; the hide tween's completion
    /// callback puts it back.
    /// </summary>
    bool m_OldPerformance;
    /// <summary>
    /// 展示是否结束
    /// </summary>
    [HideInInspector]
    public bool m_ShowFinish;
    /// <summary>
    /// The spawned Prefab instance, one per show; HideTask destroys it when its walk back ends, and
    /// DelayShow destroys any leftover before a new show.
    /// </summary>
    GameObject m_Dranelor;
    /// <summary>
    /// 当前纵坐标
    /// </summary>
    [HideInInspector]
    public int m_CurY;
    /// <summary>
    /// 当前横坐标
    /// </summary>
    [HideInInspector]
    public int m_CurX;
    /// <summary>
    /// Zoom saved in Show_1 and fed back into the zoom event in HideTask.
    /// </summary>
    float m_OldSize;
    Vector3 m_OldPos;
    /// <summary>
    /// 数据展示
    /// </summary>
    public List<List<AchievementItem1>> Datas = new List<List<AchievementItem1>>() { new List<AchievementItem1>() { null, null, null, null, null }, new List<AchievementItem1>() { null, null, null, null, null } };

    /// <summary>
    /// Set in Init so other code can reach the single panel.
    /// </summary>
    public static AchievementWallPanel Instance;

    /// <summary>
    /// The handlers are subscribed once here and never removed, so each one gates itself with
    /// UIMgr.NeedReturn and, except OpenTeaching, with m_ShowFinish.
    /// </summary>
    public override void Init()
    {
        base.Init();

        Instance = this;
        // The panel stays inactive until it is shown.
        gameObject.SetActive(false);

        // Start, East and the right mouse button all close the panel through Back.
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
        InputMgr.NorthD += Click;
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;
        // The long-press variants go to the same move handlers as single presses.
        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;
    }

    void OpenTeaching(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        // Calls ShowTeaching(1) only when no teaching is already up.
        if (!DynamicPanel.Instance.ExistTeaching)
        {
            DynamicPanel.Instance.ShowTeaching(1);
        }
    }

    public override void Show(System.Action hideEvent = null)
    {
        EventMgr.ExecuteEvent("刷新碰撞器");
        // Cleared again at the end of HideTask.
        IntermissionManager.Instance.PanelShow = true;
        base.Show(hideEvent);
    }
    [HideInInspector]
    public int X;
    [HideInInspector]
    public int Y;
    /// <summary>
    /// 打开面板延迟时间
    /// </summary>
    protected override void DelayShow(System.Action hideEvent = null)
    {
        // -1 means no cell has been selected yet; Renew sets X and Y to the chosen cell, while the
        // cursor itself starts at column 0, row 0.
        X = -1;
        Y = -1;
        // Clearing the flag lets Say run again after a previous hide had blocked it.
        m_Hiding = false;
        m_CurX = 0;
        m_CurY = 0;
        Frame.gameObject.SetActive(false);
        // Removes a character left over from an earlier show whose hide did not finish.
        this.DestroySafe(m_Dranelor);
        base.DelayShow(hideEvent);
        FadeIn(false, null, null, true);

        StartCoroutine(Show_1());
    }

    IEnumerator Show_1()
    {
        Player.StateDic[State.Static].OnEnter();
        // Both values are captured before the events below change the camera.
        m_OldPerformance = CameraFollow.Instance.Performance;
        CameraFollow.Instance.Performance = true;
        m_OldSize = Camera.main.orthographicSize;
        m_OldPos = CameraFollow.Instance.transform.position;
        // With the defaults, the camera zooms to 2.58 over 0.25 s; HideTask later builds the same
        // event form from m_OldSize and SizeBackTime.
        ToolFun.ExecuteEvents(SizeEventStr);
        ToolFun.ExecuteEvents(PosEventStr);
        Player.Animator.Play("主角消失");
        // With the defaults, the character appears 0.25 s after the camera events. It then waits
        // MoveDelay (0) and walks from x −19.79 to x −18 over 0.5 s.
        yield return new WaitForSeconds(DranelorShowDelay);
        m_Dranelor = Instantiate(Prefab);
        m_Dranelor.transform.position = DranelorStartPoint;
        m_Dranelor.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "动画/移动";
        yield return new WaitForSeconds(MoveDelay);
        m_Dranelor.transform.DOMove(DranelorEndPoint, DranelorMoveTime).SetUpdate(UpdateType.Fixed).OnComplete(() =>
        {
            m_Dranelor.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "动画/待机";
            // Speaks text 6000 after a 500 ms delay, as the walk-in finishes.
            Say(6000, 500);
            EventMgr.ExecuteEvent("刷新碰撞器");
            // A single unscaled 500 ms timer, so navigation opens at about the moment the greeting
            // starts typing.
            TimeManager.Timer.AddUnscaledTimeTask((a) =>
            {
                m_ShowFinish = true;
            }, 500, TimeUnit.Millisecond, 1);
        });
    }

    protected override void DelayHide()
    {
        // Set before anything else so that any Say still waiting on its delay returns without
        // opening the frame.
        m_Hiding = true;
        base.DelayHide();
        StartCoroutine(HideTask());
    }

    IEnumerator HideTask()
    {
        Frame.gameObject.SetActive(false);
        m_Dranelor.transform.eulerAngles = new Vector3(0, 0, 0);
        m_Dranelor.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "动画/移动";
        yield return new WaitForSeconds(MoveDelay);
        // Camera follow mode is restored only once the rabbit has walked fully off, since the
        // tween and the wait below both use DranelorMoveTime.
        m_Dranelor.transform.DOMove(DranelorStartPoint, DranelorMoveTime).SetUpdate(UpdateType.Fixed).OnComplete(() =>
        {
            CameraFollow.Instance.Performance = m_OldPerformance;
            Destroy(m_Dranelor);
        });
        yield return new WaitForSeconds(DranelorMoveTime);
        // For example, a saved zoom of 5 with SizeBackTime 0.25 produces the zoom event with 5 and
        // 0.25. The move event targets the player's position plus FollowOffset.
        ToolFun.ExecuteEvents(string.Format("【镜头缩放，{0}，{1}】", m_OldSize, SizeBackTime));
        ToolFun.ExecuteEvents(string.Format("【镜头移动，{0}，{1}，{2}，Linear】", Player.Instance.transform.position.x + CameraFollow.Instance.FollowOffset.x, Player.Instance.transform.position.y + CameraFollow.Instance.FollowOffset.y, PosBackTime));
        Player.Animator.Play("主角快速出现");
        FadeOut(false, null, null, false, true);

        // A queued show advances ToolFun.QueueIndex exactly once, and clearing Queue keeps a later
        // hide from advancing it again.
        if (Queue)
        {
            ToolFun.QueueIndex++;
        }
        Queue = false;

        for (int i = 0; i < Datas.Count; i++)
        {
            for (int j = 0; j < Datas[0].Count; j++)
            {
                if (Datas[i][j].gameObject.activeInHierarchy)
                {
                    Datas[i][j].Exit();
                }
            }
        }
        // Blocks input until the next show's timer sets the flag again.
        m_ShowFinish = false;
        IntermissionManager.Instance.PanelShow = false;
    }

    /// <summary>
    /// In English, the writing sound and its wait happen once every this many characters, rather
    /// than on every character.
    /// </summary>
    int EnglishCount = 2;

    /// <summary>
    /// 说话
    /// </summary>
    /// <param name="id"></param>
    public async void Say(int id, int delay = 0)
    {
        // The check is repeated after the delay because a hide may start while Say is waiting.
        if (m_Hiding)
        {
            return;
        }
        await Task.Delay(delay);
        if (m_Hiding)
        {
            return;
        }
        Frame.gameObject.SetActive(true);
        // 99 already reaches EnglishCount, so in English the first character plays the sound and
        // waits, then the counter restarts at 0.
        m_CurCount = 99;
        Text.text = "";
        // Stopping the previous tween and typing coroutine lets a new line replace one that is
        // still in progress.
        m_ShowTween.Kill();
        if (m_SayCo != null)
            StopCoroutine(m_SayCo);
        RectTransform rectTransform = Frame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>();
        // The box first collapses to zero width, then grows to the text width over 0.15 s.
        rectTransform.sizeDelta = new Vector2(0, rectTransform.sizeDelta.y);
        // The language's enum value selects the translation column.
        string str = ConfigManager.Instance.cfgText[id].contents[GameManager.Instance.LanguageId.GetHashCode()];
        // '^' splits the line in two, and the box width is the wider of the first two parts plus
        // Offset. For example, widths 120 and 180 with Offset 40 give 220.
        string[] str1 = str.Split('^');
        int length = ToolFun.CalculateLengthOfText(str1[0], Text);
        int length1 = 0;
        if (str1.Length > 1)
        {
            length1 = ToolFun.CalculateLengthOfText(str1[1], Text);
        }
        m_ShowTween = rectTransform.DOSizeDelta(new Vector2(Mathf.Max(length, length1) + Offset, rectTransform.sizeDelta.y), 0.15f);
        m_SayCo = StartCoroutine(SayWordByWord(str));
    }

    bool m_Hiding;
    Tween m_ShowTween;
    Coroutine m_SayCo;
    public List<float> Speeds;
    public float Offset;
    int m_CurCount;

    IEnumerator SayWordByWord(string str)
    {
        string cur = "";
        // Each step appends one character, turning '^' into a line break, and rewrites the whole
        // text.
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '^')
            {
                cur += "\n";
                Text.text = cur;
            }
            else
            {
                cur += str[i];
                Text.text = cur;
            }
            if (GameManager.Instance.LanguageId == LanguageId.English)
            {
                m_CurCount++;
                if (m_CurCount >= EnglishCount)
                {
                    m_CurCount = 0;
                    AudioMgr.PlaySoundGP(EnumBind.Write);
                    // Speeds is indexed by the language's enum value, giving a per-language pause
                    // between sound beats.
                    yield return new WaitForSeconds(Speeds[LanguageId.English.GetHashCode()]);
                }
            }
            else
            {
                AudioMgr.PlaySoundGP(EnumBind.Write);
                yield return new WaitForSeconds(Speeds[GameManager.Instance.LanguageId.GetHashCode()]);
            }
        }
    }

    public void Back(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5, true))
        {
            return;
        }
        // Closing is blocked until the entrance finishes, so the hide never runs before m_Dranelor
        // exists.
        if (!m_ShowFinish)
        {
            return;
        }
        Hide();
    }

    void Click(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (!m_ShowFinish)
        {
            return;
        }
        // Triggers the selected item's Down action.
        Datas[m_CurY][m_CurX].Down();
    }

    void MoveH(int dir)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (!m_ShowFinish)
        {
            return;
        }
        // If the target column's item is inactive, moving right wraps to column 0. Moving left
        // falls back to the last active item in the row. For example, with columns 0–2 active and
        // the cursor on 2, pressing right gives 3, which is inactive, so the cursor goes to 0.
        int s = ToolFun.MapIndex(m_CurX + dir, Datas[0].Count);
        if (dir > 0)
        {
            if (!Datas[m_CurY][s].gameObject.activeInHierarchy)
            {
                s = 0;
            }
        }
        else
        {
            if (!Datas[m_CurY][s].gameObject.activeInHierarchy)
            {
                s = Datas[m_CurY].Count - 1;
                while (!Datas[m_CurY][s].gameObject.activeInHierarchy)
                    s--;
            }
        }
        if (m_CurX != s)
        {
            m_CurX = s;
            Renew();
        }
    }

    void MoveV(int dir)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (!m_ShowFinish)
        {
            return;
        }
        // The row index is reduced by dir. The move only happens when the same column in the
        // target row holds an active item; otherwise the cursor stays.
        int s = ToolFun.MapIndex(m_CurY - dir, 2);
        if (Datas[s][m_CurX].gameObject.activeInHierarchy)
        {
            if (m_CurY != s)
            {
                m_CurY = s;
                Renew();
            }
        }
    }

    /// <summary>
    /// Clears every highlight, enters the selected item and records it in X and Y. It then speaks
    /// Info3, Info2 or Info1 according to the item's level; any other level stays silent.
    /// </summary>
    public void Renew()
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            for (int j = 0; j < Datas[0].Count; j++)
            {
                if (Datas[i][j].gameObject.activeInHierarchy)
                {
                    Datas[i][j].Exit();
                }
            }
        }
        Datas[m_CurY][m_CurX].Enter();

        X = m_CurX;
        Y = m_CurY;

        if (Datas[m_CurY][m_CurX].m_Level == 3)
        {
            Say(Datas[m_CurY][m_CurX].Info3);
        }
        else if (Datas[m_CurY][m_CurX].m_Level == 2)
        {
            Say(Datas[m_CurY][m_CurX].Info2);
        }
        else if (Datas[m_CurY][m_CurX].m_Level == 1)
        {
            Say(Datas[m_CurY][m_CurX].Info1);
        }
    }
}

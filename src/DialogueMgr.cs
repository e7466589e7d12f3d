/*
 * Runs the in-game dialogue. It opens a dialogue by id and shows either portrait rows, with up to
 * three figure slots and a text frame sized to the text, or bubble rows anchored over characters
 * in the world. It types each row out character by character and runs the events written into the
 * row's start, inline and end text. InitDialogue resets shared state and, after a timer delay,
 * starts SayNormal or SayBubble; each runs condition checks, start events, frame building and
 * WordByWord, then either waits for Next or goes to HandleEndEvents, which starts the row named by
 * nextID through NextScentence or closes the panel when nextID is 0. Flags shared between the
 * coroutines, Update and Next decide whether input is ignored, speeds up typing or moves on.
 * ReadExcel fills the row lists from spreadsheets under StreamingAssets.
 */
using DG.Tweening;
using Dranelor;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Excel;
using Object = UnityEngine.Object;
/// <summary>
/// 对话Manager
/// </summary>
public class DialogueMgr : TortabexMono
{
    /// <summary>
    /// Assigned in Init rather than on creation, so it stays null until Init has run.
    /// </summary>
    public static DialogueMgr Instance;

    /// <summary>
    /// Seconds; InitDialogue multiplies both delays by 1000 because the timer task is given
    /// milliseconds.
    /// </summary>
    [FieldName("普通对话显示延时")]
    public float NormalStartDelay = 0.5f;
    [FieldName("气泡对话显示延时")]
    public float BubbleStartDelay = 0.5f;
    [FieldName("幕间气泡对话出选项时相机高度")]
    public float IntermissionBubbleDialogueY;
    [FieldName("小标识偏移")]
    public float EndIconOffset = 55f;

    [Header("事件相关具体参数设置")]

    [Header("入场离场")]
    [FieldName("入场离场用时")]
    public float EnterExitTime = 1f;

    [FieldName("入场离场移动距离")]
    public float EnterExitMoveDistance = 100f;

    [FieldName("过去用时")]
    public float MoveTime;
    [FieldName("回去用时")]
    public float MoveTimeBack;
    [FieldName("触发长按效果时长")]
    public float LongPressTime = 0.5f;
    [Header("各语言普通字速")]
    public List<float> SpeakSpeedNormal;
    [Header("各语言加速字速")]
    public List<float> SpeakSpeedAcce;
    [Header("立绘位置变化")]
    [FieldName("立绘移动速度")]
    [SerializeField] private float FigureMoveSpeed;
    [Header("立绘抖动&&立绘切换")]
    [FieldName("X抖动半径")]
    [SerializeField]
    private float m_ShakingXRnge;
    [FieldName("Y抖动半径")]
    [SerializeField]
    private float m_ShakingYRange;
    [FieldName("每次时长")]
    [SerializeField]
    private float m_ShakingInterval;
    [FieldName("循环次数")]
    [SerializeField]
    private int m_ShakingLoopTimes;
    [Header("话框震动")]
    [SerializeField]
    private Vector4 m_BubbleFrameShaking;
    [SerializeField]
    private Vector4 m_NormalFrameShaking;
    [Header("界面震动")]
    [SerializeField]
    private Vector4 m_PanelShaking;
    [HideInInspector]
    public int CurrentEnterId = 0;
    /// <summary>
    /// Id of the row being shown. InitDialogue sets it to -1; Next, FigurePosAdjust and
    /// HighlightOrDark treat 0 and -1 as having no current row.
    /// </summary>
    private int m_CurrentID = 0;
    /// <summary>
    /// Id a Say coroutine was started with, written before its condition checks; a failed check
    /// jumps to this id plus one.
    /// </summary>
    private int m_CheckingID = 0;
    /// <summary>
    /// Name objects created by ShowName; InitDialogue destroys them all before a new dialogue.
    /// </summary>
    private List<GameObject> m_NameGo = new List<GameObject>();
    /// <summary>
    /// One list per figure slot (slot number minus one as index), holding objects created by
    /// ShowExpression so ClearExpression can find them by slot and name.
    /// </summary>
    private List<List<GameObject>> m_Expressions = new List<List<GameObject>>() { new List<GameObject>(), 
                                                                                  new List<GameObject>(), 
                                                                                  new List<GameObject>() };
    [FieldName("超级加速触发所需时长")]
    public float MaxAcceTime = 2.5f;
    [HideInInspector]
    public DialogueType DialogueType = DialogueType.Action;
    /// <summary>
    /// Remaining pause for StopSpeak, counted down in 0.1 s steps; Next zeroes it when speed-up is
    /// allowed, which ends the pause at the next step.
    /// </summary>
    private float m_StopTime;
    /// <summary>
    /// Recomputed on every Update: true only while an input has been held more than 2.5 s and
    /// m_CanSpeedUp is set. While true, characters appear without waiting, some inline events are
    /// skipped and frame tweens use shorter durations.
    /// </summary>
    private bool m_Acce = true;
    /// <summary>
    /// Set when a row has finished typing and reset when the next row starts; Next only moves on to
    /// end events while it is true.
    /// </summary>
    private bool m_IsFinish = false;
    /// <summary>
    /// Makes PlaySoundAndDelay use the SpeakSpeedAcce delay and the speed-up sound, and makes
    /// StopSpeak do nothing; set by Next during typing and carried over from m_SpeedUp at row
    /// start.
    /// </summary>
    private bool m_IsSpeedUp = false;

    [HideInInspector]
    public bool InitFinish;

    /// <summary>
    /// Set for the whole run of HandleEndEvents so repeated Next calls cannot start end events a
    /// second time; cleared when NextScentence starts another row or when a Say coroutine resets
    /// state. When the dialogue closes it stays true until the next Say starts.
    /// </summary>
    private bool m_IsDuringHandleEndEvent = false;
    /// <summary>
    /// In English, WordByWord waits once every this many visible steps instead of after every
    /// character.
    /// </summary>
    public int EnglishCount = 2;
    [HideInInspector]
    public bool m_Shaking;
    /// <summary>
    /// Chooses between bubble and portrait handling in Next, WordByWord, PlaySoundAndDelay,
    /// NextScentence and the condition jump.
    /// </summary>
    [HideInInspector]
    public bool m_IsBubbleType;
    /// <summary>
    /// Filled by ReadExcel from the portrait-dialogue sheet; the two lists are appended to, never
    /// cleared here.
    /// </summary>
    [HideInInspector]
    public List<RowCfgDialogue> RowCfgDialogues = new List<RowCfgDialogue>();
    [HideInInspector]
    public List<RowCfgDialogueBubble> RowCfgDialogueBubbles = new List<RowCfgDialogueBubble>();
    private bool m_CanSpeedUp;
    private bool m_EventDuration; //事件持续中(最高优先级)
    /// <summary>
    /// Set by the secondary advance input and copied into m_IsSpeedUp when the next row starts, so
    /// that row types at the faster speed.
    /// </summary>
    private bool m_SpeedUp;
    [HideInInspector]
    public GameObject DialogueFrame;
    /// <summary>
    /// End icon inside the current portrait frame; kept hidden while typing and shown when a
    /// finished row waits for input.
    /// </summary>
    private GameObject EndGo;

    /// <summary>
    /// Handle of the latest Say coroutine; each Say coroutine stops the one held here before
    /// building its frame.
    /// </summary>
    Coroutine SayCo;

    /// <summary>
    /// Time any of the four advance inputs has been held; reset to 0 on the first frame where all
    /// four read below 0.1.
    /// </summary>
    [HideInInspector]
    public float GetKeyTime;
    public bool NPCDialogue = false;
    /// <summary>
    /// 冷却Btn是否已经按下
    /// </summary>
    [HideInInspector]
    public bool BtnDown;
    /// <summary>
    /// 是否排队播放 
    /// </summary>
    [HideInInspector]
    public bool Queue;
    /// <summary>
    /// Hold time used to decide acceleration, counting mouse buttons, Space, Return and the gamepad
    /// South axis.
    /// </summary>
    private float m_AcceTime;
    private float m_DownTime;
    /// <summary>
    /// Hold time counting mouse buttons, Space and Return only, without the gamepad.
    /// </summary>
    public float MouseDownTime;

    /// <summary>
    /// Width tween of the current portrait frame; it is killed before that frame is shrunk and
    /// destroyed so it no longer drives the frame.
    /// </summary>
    private Tween m_FrameTween;
    /// <summary>
    /// Screen position of the previous bubble. When the new bubble lands elsewhere, the box is
    /// hidden and its width restarts from 0; when it lands in the same place, the box stays visible
    /// and tweens from its current width.
    /// </summary>
    private Vector2 m_OldPos = Vector2.zero;

    /// <summary>
    /// Makes the NextAction event fire at most once per Action dialogue; InitDialogue clears it.
    /// </summary>
    private bool Closing;
    /// <summary>
    /// Set by the "自动下句" event for the current row and cleared when the next row starts; it lets
    /// Next run end events and changes how SayNormal ends.
    /// </summary>
    private bool m_AutoNext;
    /// <summary>
    /// Face tint colours used by EnterOrExit: 1 is the tint at the start of an entrance, 3 is the
    /// entrance target and 2 is the exit target.
    /// </summary>
    public Color MaskColor1;
    public Color MaskColor2;
    public Color MaskColor3;

    public async void Init()
    {
        // Set before the delay so other code can reach the instance immediately, even though input
        // is not yet routed.
        Instance = this;
        // Input handlers are registered only after 2000 ms, so button presses before then do not
        // advance dialogue.
        await Task.Delay(2000);
        // Primary inputs (Mouse0, South) go to Next(float) and secondary inputs (Mouse1, East) to
        // Next1, which also marks the next row as sped up.
        InputMgr.Mouse0D += Next;
        InputMgr.Mouse1D += Next1;
        InputMgr.SouthD += Next;
        InputMgr.EastD += Next1;
    }

    /// <summary>
    /// 提前预备台词框
    /// </summary>
    public void InitDialogue(int dialogueDataID, bool bubble = false, DialogueType type = DialogueType.Action, bool queue = false)
    {
        // Clears all hold timers so a button still held from before does not instantly long-press
        // or accelerate the new dialogue.
        MouseDownTime = 0f;
        m_SpeedUp = false;
        GetKeyTime = 0;
        m_AcceTime = 0f;
        Queue = queue;
        Closing = false;
        // The three figure images stay hidden until SetFigure has loaded a sprite into them and
        // enabled them again.
        DialoguePanel.Instance.Image1.enabled = false;
        DialoguePanel.Instance.Image2.enabled = false;
        DialoguePanel.Instance.Image3.enabled = false;
        // An index other than 1 or 2 deactivates both bubble frames, so no bubble from an earlier
        // dialogue stays on screen.
        ShowTargetFrame(99);
        BattlePanel.Instance.Hide();
        // Puts the player into the Static state for the duration of the dialogue.
        Player.StateDic[State.Static].OnEnter();
        DialogueType = type;
        // -1 marks that no row has been shown yet, so the first SayNormal skips position moves and
        // the speaker-change wait.
        m_CurrentID = -1;
        CurrentEnterId = dialogueDataID;
        m_Shaking = false;
        InitFinish = false;
        m_IsBubbleType = bubble;
        // Destroys the names, expressions and bubble emojis of the previous dialogue and starts
        // with fresh lists.
        m_NameGo.ForEach(a => this.DestroySafe(a));
        m_NameGo.Clear();
        m_Expressions.ForEach(a => a.ForEach(b => this.DestroySafe(b)));
        m_Expressions = new List<List<GameObject>>() { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
        DialoguePanel.Instance.Emojs.ForEach(a => this.DestroySafe(a));
        DialoguePanel.Instance.Emojs = new List<GameObject>();
        // Portrait frames are shrunk to zero scale at once and destroyed after 3 s; frames whose
        // name contains "气泡对话" are the reusable bubble objects and are left alone.
        if (DialogueFrame != null && !DialogueFrame.name.Contains("气泡对话"))
        {
            m_FrameTween.Kill();
            var f = DialogueFrame;
            f.transform.localScale = Vector3.zero;
            Destroy(f, 3);
        }

        if (bubble)
            DialoguePanel.Instance.CurrentBubbleDialogueId = dialogueDataID;
        else
            DialoguePanel.Instance.CurrentDialogueId = dialogueDataID;

        // The mask object's name is set to the "颜色" prefix followed by 0.0 for bubble dialogue or
        // by the panel's MaskAlpha otherwise.
        DialoguePanel.Instance.Mask.name = bubble ? "颜色0.0" : "颜色" + DialoguePanel.Instance.MaskAlpha;
        DialoguePanel.Instance.Show();

        if (bubble)
        {
            // One-shot timer: with BubbleStartDelay 0.5 it fires after 500 ms. InitFinish becomes
            // true only when it fires, and Update and the input handlers ignore everything until
            // then.
            GameManager.DelayTimeTask.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                InitFinish = true;
                SayCo = StartCoroutine(SayBubble(dialogueDataID));
            }, BubbleStartDelay * 1000, TimeUnit.Millisecond, count: 1));
        }
        else
        {
            GameManager.DelayTimeTask.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                InitFinish = true;
                SayCo = StartCoroutine(SayNormal(dialogueDataID));
            }, NormalStartDelay * 1000, TimeUnit.Millisecond, count: 1));
        }

    }
    private void Update()
    {
        // Update returns early, in this order, when the game blocks operation, a dynamic-panel
        // frame exists, the button cooldown is running, or dialogue has not started.
        if (!GameManager.Instance.CanOparte)
        {
            return;
        }
        //冷却特殊情况
        if (DynamicPanel.Instance.ExistFrame)
        {
            return;
        }
        //冷却特殊情况
        if (DynamicPanel.Instance.BtnClickCD>0)
        {
            return;
        }
        if (!InitFinish)
            return;
        // Each input counts as held at 0.1 or more. For example, with LongPressTime 0.5, holding
        // South for 0.6 s calls Next on every frame after the first 0.5 s.
        if (InputMgr.Mouse0 < 0.1 && InputMgr.Mouse1 < 0.1 && InputMgr.South < 0.1 && InputMgr.East < 0.1f)
        {
            GetKeyTime = 0;
        }
        else
        {
            GetKeyTime += Time.deltaTime;
            if (GetKeyTime > LongPressTime)
            {
                Next();
            }
        }
        // Acceleration timer; uses Unity's raw mouse and key state plus the South axis, so the
        // East axis does not count here.
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || InputMgr.South > 0.1f)
        {
            m_AcceTime += Time.deltaTime;
        }
        else
        {
            m_AcceTime = 0f;
        }

        // Acceleration needs more than 2.5 s of holding and a row that allows speed-up; a "禁止加速"
        // event clears m_CanSpeedUp and so keeps m_Acce false for that row.
        if (m_AcceTime > 2.5f && m_CanSpeedUp)
        {
            m_Acce = true;
        }
        else
        {
            m_Acce = false;
        }

        // Like m_AcceTime but without the gamepad axis.
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return))
        {
            MouseDownTime += Time.deltaTime;
        }
        else
            MouseDownTime = 0f;
    }
    /// <summary>
    /// Secondary advance handler; it matches Next(float) except that it also sets m_SpeedUp before
    /// advancing.
    /// </summary>
    private void Next1(float value)
    {
        // Ignores input while the application window is not focused.
        if (!Application.isFocused)
            return;
        // Power grows with every press that reaches this point, even when the press is later
        // rejected by the checks below.
        DialoguePanel.Instance.m_CurPower += DialoguePanel.Instance.PowerPerClick;
        //当前能量超过100 且未显示过终极按钮
        if(DialoguePanel.Instance.m_CurPower >= 100f&&!DialoguePanel.Instance.m_ArealdyShowTip)
        {
            // The first time power reaches 100, the Tip object is deactivated if it is active and
            // then activated again; m_ArealdyShowTip keeps this from happening twice.
            if(DialoguePanel.Instance.Tip.gameObject.activeSelf == true)
            {
                DialoguePanel.Instance.Tip.gameObject.SetActive(false);
            }
            DialoguePanel.Instance.Tip.gameObject.SetActive(true);
            //展示终极按钮
            DialoguePanel.Instance.m_ArealdyShowTip = true;
        }

        if (UIMgr.NeedReturn(gameObject, 5))
            return;
        // While choices are on screen, presses do not advance the dialogue.
        if (DialoguePanel.Instance.InTheOptionsDisplay)
            return;
        // A press advances only when this object is active, the game allows operation, dialogue
        // has started and the pause panel is not showing.
        if (gameObject.activeInHierarchy && GameManager.Instance.CanOparte && InitFinish && !PausePanel.Instance.gameObject.activeInHierarchy)
        {
            // Setting m_SpeedUp before Next means the row started next begins with m_IsSpeedUp set
            // and types at SpeakSpeedAcce.
            m_SpeedUp = true;
            Next();
        }
    }
    /// <summary>
    /// Primary advance handler, also wired to the South axis; same gating as Next1 without the
    /// speed-up carry-over.
    /// </summary>
    private void Next(float value)
    {
        if (!Application.isFocused)
            return;
        DialoguePanel.Instance.m_CurPower += DialoguePanel.Instance.PowerPerClick;
        //当前能量超过100 且未显示过终极按钮
        if (DialoguePanel.Instance.m_CurPower >= 100f && !DialoguePanel.Instance.m_ArealdyShowTip)
        {
            if (DialoguePanel.Instance.Tip.gameObject.activeSelf == true)
            {
                DialoguePanel.Instance.Tip.gameObject.SetActive(false);
            }
            DialoguePanel.Instance.Tip.gameObject.SetActive(true);
            //展示终极按钮
            DialoguePanel.Instance.m_ArealdyShowTip = true;
        }

        if (UIMgr.NeedReturn(gameObject, 5))
            return;
        if (DialoguePanel.Instance.InTheOptionsDisplay)
            return;
        if (gameObject.activeInHierarchy && GameManager.Instance.CanOparte && InitFinish && !PausePanel.Instance.gameObject.activeInHierarchy)
        {
            Next();
        }
    }
    /// <summary>
    /// Advances dialogue for input, long presses and the handlers. After a finished row it starts
    /// end events; while a row is still typing, it switches typing to the faster speed.
    /// </summary>
    public void Next()
    {
        // Zeroing the pause lets a running StopSpeak end at its next 0.1 s step.
        if (m_CanSpeedUp)
        {
            m_StopTime = 0f;
        }
        if (DialoguePanel.Instance.InTheOptionsDisplay)
        {
            return;
        }
        // While an event coroutine runs, m_EventDuration is true and input is ignored entirely.
        if (m_EventDuration)
        {
            return;
        }
        if (m_IsFinish) // 如果已经讲述完毕，则切换下一句话
        {
            // A finished row moves on only when speed-up is allowed or "自动下句" was set; otherwise
            // the Say coroutine has already started end events itself.
            if (m_CanSpeedUp || m_AutoNext)
            {
                if (!m_IsDuringHandleEndEvent)
                {
                    if (m_IsBubbleType)
                    {
                        // With no current row (0 or -1), HandleEndEvents gets no events and next
                        // id 0, which closes the dialogue.
                        if (m_CurrentID == 0 || m_CurrentID == -1)
                        {
                            StartCoroutine(HandleEndEvents("", 0));
                            return;
                        }
                        // Bubble rows pass the row itself so HandleEndEvents can show its choices
                        // instead of moving to nextID.
                        StartCoroutine(HandleEndEvents(DataMgr.DialogueBubbleDatasDic[m_CurrentID].endEvents, DataMgr.DialogueBubbleDatasDic[m_CurrentID].nextID, DataMgr.DialogueBubbleDatasDic[m_CurrentID]));
                        return;
                    }
                    else
                    {
                        if (m_CurrentID == 0 || m_CurrentID == -1)
                        {
                            StartCoroutine(HandleEndEvents("", 0));
                            return;
                        }
                        StartCoroutine(HandleEndEvents(DataMgr.DialogueDatasDic[m_CurrentID].endEvents, DataMgr.DialogueDatasDic[m_CurrentID].nextID));
                        return;
                    }
                }
            }
        }
        // Reached while typing, during end events, or when a finished row cannot move on; sets the
        // faster typing speed, which also makes StopSpeak pauses be skipped.
        if (m_CanSpeedUp)
        {
            m_IsSpeedUp = true;
        }
    }
    /// <summary>
    /// Plays one portrait row and, through its end events, chains to the next. Its steps run in a
    /// fixed order: condition checks, state reset, figures, faces, positions, start events,
    /// highlight, name events, frame, then typing.
    /// </summary>
    IEnumerator SayNormal(int sentenceId)
    {
        // 99 is at least any EnglishCount below 100, so the first English step waits immediately
        // and the counter then restarts from 0.
        m_CurCount = 99;
        m_CheckingID = sentenceId;
        RowCfgDialogue curSentence = DataMgr.DialogueDatasDic[sentenceId];
        // 判断是否需要执行开始事件
        if (!string.IsNullOrEmpty(curSentence.startEvnets))
        {
            string[] eventDatas = curSentence.startEvnets.Split('。');
            foreach (var e in eventDatas)
            {
                if (e.Contains("条件判断"))
                {
                    var e1 = e.Substring(1, e.Length - 2);
                    yield return StartCoroutine(ExecuteEvent(e1));
                }
            }
        }
        // State for the new row is reset only after the checks pass, so a jump to another row
        // starts from that row's own reset.
        m_EventDuration = false;
        //执行开始事件时，事件持续中，不可加速
        m_CanSpeedUp = true;
        m_AutoNext = false;
        m_IsFinish = false;
        m_Shaking = false;
        m_IsDuringHandleEndEvent = false;
        // Takes over a speed-up requested by Next1 during the previous row and clears the request.
        m_IsSpeedUp = m_SpeedUp;
        m_SpeedUp = false;
        SayCo.StopCoroutineSafe(this);
        // The previous portrait frame is shrunk and destroyed before a new one is built; both
        // kills target the same tween.
        if (DialogueFrame != null && !DialogueFrame.name.Contains("气泡对话"))
        {
            m_FrameTween.Kill();
            m_FrameTween.Kill();
            var go = DialogueFrame;
            go.transform.localScale = Vector3.zero;
            Destroy(go, 3);
        }
        // Kept so position moves and the speaker-change wait can compare the new row with the
        // previous one.
        var oldID = m_CurrentID;
        m_CurrentID = sentenceId;
        // ChangeFigure waits until the slot sprites match the row unless accelerating, so faces
        // and frames below see the new figures.
        yield return StartCoroutine(ChangeFigure(m_CurrentID));
        yield return StartCoroutine(ChangeFace(m_CurrentID));
        yield return StartCoroutine(FigurePosAdjust(oldID));
        // 显示文本之前的事件允许在加速时执行
        yield return StartCoroutine(HandleStartEvents(curSentence.startEvnets));
        yield return StartCoroutine(HighlightOrDark(oldID));
        yield return StartCoroutine(HandleStartEvents1(curSentence.startEvnets));
        // Picks the text for the current language and turns '^' into a line break and '%' into '#'
        // before any markup is read.
        string content = curSentence.contents[(int)BaseSingleTon<SaveManager>.Instance.Save2.SettingData.CurrentLanguageId].Replace("^", "\n").Replace("%", "#");
        // The frame is sized from the text with event, tag and segment markup removed, while
        // WordByWord still receives the full marked-up text.
        var realContent = GetRealContent(content);
        yield return StartCoroutine(CreateFrame(realContent, curSentence));
        yield return StartCoroutine(WordByWord(content, curSentence.speakSpeed));
        m_IsSpeedUp = false;
        m_IsFinish = true;
        //开启持续加速，并且已经说完话了
        if (!m_CanSpeedUp && m_AutoNext)
        {
            StartCoroutine(HandleEndEvents(curSentence.endEvents, curSentence.nextID));
        }
        //开启持续加速，并且已经说完话了
        else if (m_CanSpeedUp && EndGo != null)
        {
            EndGo.SetActive(true);
        }
        else
            StartCoroutine(HandleEndEvents(curSentence.endEvents, curSentence.nextID));
    }
    /// <summary>
    /// Returns the text as it will appear, for width measurement. It drops 【...】 and &lt;...&gt;
    /// spans, every '{', '}' and '|', and then every "KKK". For example,
    /// "你【立绘抖动,1,0】好&lt;b&gt;呀&lt;/b&gt;|a,b,c|" becomes "你好呀a,b,c". An opening bracket with no
    /// closing one is dropped alone and the text after it is kept.
    /// </summary>
    string GetRealContent(string content)
    {
        string real = "";
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i] == '【')
            {
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '】')
                    {
                        i = j;
                        break;
                    }
                }
                continue;
            }
            if (content[i] == '<')
            {
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '>')
                    {
                        i = j;
                        break;
                    }
                }
                continue;
            }
            if (content[i] == '{' || content[i] == '}' || content[i] == '|')
            {
                continue;
            }
            real += content[i];
        }
        return real.Replace("KKK", "");
    }
    /// <summary>
    /// Builds the portrait frame for a row. It picks the prefab by line count and side, waits for
    /// the speaker's portrait, skins the frame from the matching configuration, measures the text
    /// and tweens the frame open.
    /// </summary>
    IEnumerator CreateFrame(string realContent, RowCfgDialogue currentSentence)
    {

        string[] strs = realContent.Split('\n');
        var index = currentSentence.speakerIndex;
        var att = index == 1 ? currentSentence.att1 : index == 2 ? currentSentence.att2 : currentSentence.att3;
        // The prefab name is frameName plus "双行" for two or more lines or "单行" for one, plus "左"
        // when the speaker's att is "0" or "右" otherwise; for example "普通" with two lines and att
        // "1" gives "普通双行右".
        var frameName = currentSentence.frameName +( strs.Length > 1? "双行" : "单行") + (att == "0" ? "左" : "右");
        // Speaker index 1 or 2 picks that slot's parent; any other value uses slot 3, which also
        // applies to att and the portrait image.
        var frameParent = index == 1 ? DialoguePanel.Instance.FrameParent1 : index == 2 ? DialoguePanel.Instance.FrameParent2 : DialoguePanel.Instance.FrameParent3;
        DialogueFrame = Instantiate(AssetManager.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[frameName], AssetLoadType.Permanent), frameParent.transform);
        DialogueFrame.AddComponent<PanelFade>();
        // Kept inactive until a matching configuration has skinned it.
        DialogueFrame.SetActive(false);
        var image = index == 1 ? DialoguePanel.Instance.Image1 : currentSentence.speakerIndex == 2 ? DialoguePanel.Instance.Image2 : DialoguePanel.Instance.Image3;
        // Polls every 0.02 s until the speaker's portrait holds a sprite not named "空256", since
        // SetFigure loads sprites asynchronously.
        while (image.sprite == null || image.sprite.name == "空256")
        {
            yield return new WaitForSeconds(0.02f);
        }


        string roleName = "";
        switch (index)
        {
            case 1:
                roleName = DialoguePanel.Instance.Image1.sprite.name;
                break;
            case 2:
                roleName = DialoguePanel.Instance.Image2.sprite.name;
                break;
            case 3:
                roleName = DialoguePanel.Instance.Image3.sprite.name;
                break;
            default:
                break;
        }
        // Every configuration whose name is contained in the portrait sprite's name is applied in
        // turn, and the last match decides the sprites; with no match the frame stays inactive.
        foreach (var frame in DataMgr.DialogueConfigDic)
        {
            if (roleName.Contains(frame.Value.name))
            {
                // att must be numeric here. "普通" frames use index att and other frames use 2 +
                // att, so att "1" on a non-"普通" frame reads entry 3.
                int attIndex = int.Parse(att);
                string frameCfg = strs.Length > 1 ? frame.Value.frameDoubles[currentSentence.frameName == "普通" ? attIndex : 2 + attIndex] : frame.Value.frameSingles[currentSentence.frameName == "普通" ? attIndex : 2 + attIndex];

                DialogueFrame.transform.Find("对话框").GetComponent<Image>().SetSpriteAsync(frameCfg, false);
                DialogueFrame.transform.Find("对话框").Find("Text").Find("小标识").GetComponent<Image>().SetSpriteAsync(frame.Value.endIcon, false);
                yield return new WaitForSeconds(0.02f);
                DialogueFrame.SetActive(true);
            }
        }
        // The visible text starts empty and is filled by WordByWord; the "对话框1" child holds a
        // hidden copy of the text used only for measuring.
        TransMeshPro text = DialogueFrame.transform.Find("对话框").Find("Text").GetComponent<TransMeshPro>();
        DialogueFrame.transform.Find("对话框").gameObject.SetActive(false);
        TransMeshPro text1 = DialogueFrame.transform.Find("对话框1").GetChild(0).GetComponent<TransMeshPro>();
        text.text = "";
        RectTransform rect = DialogueFrame.transform.Find("对话框").GetComponent<RectTransform>();

        // Each assignment is followed by one frame so the text component updates its layout before
        // CurrentFontWidth is read.
        text1.text = strs[0];
        yield return null;
        float first = text1.CurrentFontWidth;

        text1.text = strs[strs.Length - 1];
        yield return null;

        float c = text1.CurrentFontWidth;
        float offset1 = 0f;
        // Width is the wider of the first and last lines plus 400, rounded up to a multiple of 5
        // for frame names containing "普" and of 292 otherwise. A widest line of 530 gives 930,
        // which stays 930 with step 5 and becomes 4 × 292 = 1168 with step 292.
        float cc = Mathf.Max(c, first) * 1 + 400f;
        int a = frameName.Contains("普")? 5 : 292;
        var x = Mathf.CeilToInt((cc - offset1) / a) * a + offset1;
        Vector2 targetSize = new Vector2(x, rect.sizeDelta.y);
        // The box opens from zero width to the target over 0.05 s when accelerating or 0.15 s
        // otherwise, and fades in at the same time.
        rect.sizeDelta = new Vector2(0, rect.sizeDelta.y);
        DialogueFrame.transform.Find("对话框").gameObject.SetActive(true);
        rect.gameObject.AddComponent<PanelFade>().FadeIn(0.08f);
        m_FrameTween = DOTweenModuleUI.DOSizeDelta(rect, targetSize, m_Acce ? 0.05f : 0.15f);
        Tweens.Add(m_FrameTween);
        EndGo = DialogueFrame.transform.Find("对话框").Find("Text").Find("小标识").gameObject;
        // The end icon is placed by the last line's width, since that is where the text ends.
        EndGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(c+ EndIconOffset, 0);
        EndGo.SetActive(false);
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// Builds the bubble for a row. It picks the left or right bubble object from where the speaker
    /// stands, scales it with the camera size, pins it over the speaker and sizes it from the
    /// measured text and name.
    /// </summary>
    IEnumerator CreateFrameBubble(string realContent, RowCfgDialogueBubble currentSentence)
    {
        string[] strs = realContent.Split('\n');
        // The speaker name must be a key in TargetIdDic, and the speaker's transform stack must be
        // non-empty, for the Peek calls below.
        var id = DataMgr.TargetIdDic[currentSentence.speakerName];
        string dir = "";
        // With no frameName, the side comes from positions: for 琪露诺 the player is compared with
        // the current interaction object, and otherwise the speaker with the player. For example,
        // a speaker right of the player gives "左". "反" gives the opposite side, and any other text
        // is used as the side itself.
        if (string.IsNullOrEmpty(currentSentence.frameName))
        {
            if (id == EnumTargetId.琪露诺)
            {
                var target = IntermissionManager.Instance._interactableObjectDict[IntermissionManager.Instance.CurInteractionNpc].transform;
                dir = Player.Instance.transform.position.x - target.transform.position.x > 0 ? "左" : "右";
            }
            else
            {
                dir = TargetBuffer.TargetTransStack[id].Peek().transform.position.x - Player.Instance.transform.position.x > 0 ? "左" : "右";
            }
        }
        else
        {
            if (currentSentence.frameName == "反")
                dir = TargetBuffer.TargetTransStack[id].Peek().transform.position.x - Player.Instance.transform.position.x > 0 ? "右" : "左";
            else
                dir = currentSentence.frameName;
        }

        // 根据对话框朝向确定对话框位置和大小
        switch (dir)
        {
            case "右":
                DialogueFrame = ShowTargetFrame(1);
                // Scale is FrameSize + (orthographicSize − 6) × RateScale, clamped per axis
                // between Min and Max. FrameSize (1,1), RateScale (0.1,0.1) and a camera size of 8
                // give (1.2,1.2). The left bubble mirrors the box by negating x.
                var scale = FrameSize + (Camera.main.orthographicSize - 6) * RateScale;
                scale = new Vector2(Mathf.Clamp(scale.x, Min.x, Max.x), Mathf.Clamp(scale.y, Min.y, Max.y));
                DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().localScale = scale;

                break;
            case "左":
                DialogueFrame = ShowTargetFrame(2);
                var scale1 = FrameSize + (Camera.main.orthographicSize - 6) * RateScale;
                scale1 = new Vector2(Mathf.Clamp(scale1.x, Min.x, Max.x), Mathf.Clamp(scale1.y, Min.y, Max.y));
                DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().localScale = new Vector2(-scale1.x, scale1.y);
                break;
            default:
                break;
        }
        //根据对话框位置确定对话框指向
        var target1 = TargetBuffer.TargetTransStack[id].Peek();
        // Converts the speaker's viewport point into a 1920-wide reference with the height scaled
        // by the screen ratio. On a 1920×1080 screen, viewport (0.5,0.5) becomes (960,540).
        var anchored = (Vector2)Camera.main.WorldToViewportPoint(target1.position);
        var anchored1 = new Vector2(1920f * anchored.x, 1920f * anchored.y * Screen.height / Screen.width);
        DialogueFrame.GetComponent<RectTransform>().anchoredPosition = anchored1;
        // A bubble that moves is hidden until it has been resized below, so it never shows at its
        // old size in the new place.
        if (m_OldPos != anchored1)
        {
            DialogueFrame.transform.Find("对话框父物体").Find("对话框").gameObject.SetActive(false);
        }
        // After this the bubble keeps following the speaker's transform as it moves.
        DialogueFrame.GetComponent<FollowWorldPos>().Target = target1;
        TransMeshPro text = DialogueFrame.transform.Find("对话框父物体").Find("对话框").Find("Text").GetComponent<TransMeshPro>();
        TransMeshPro text1 = DialogueFrame.transform.Find("对话框1").Find("颜色0.000001").GetComponent<TransMeshPro>();
        text.text = "";
        RectTransform rect = DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>();

        text1.text = strs[0];
        text.alignment = TextAlignmentOptions.Converted;
        text.horizontalAlignment = HorizontalAlignmentOptions.Left;
        // Single-line text is centred vertically and multi-line text starts at the top.
        text.verticalAlignment = strs.Length == 1 ? VerticalAlignmentOptions.Middle : VerticalAlignmentOptions.Top;
        TransMeshPro text2 = DialogueFrame.transform.Find("对话框父物体").Find("对话框").Find("名字框").Find("名字").GetComponent<TransMeshPro>();
        TransMeshPro text3 = DialogueFrame.transform.Find("对话框1").Find("颜色0.0").Find("颜色0.0").GetComponent<TransMeshPro>();
        var name = DataMgr.TargetDataDic[currentSentence.speakerName].names[(int)BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId];
        // The visible name is cleared only when it differs from the new one, so an unchanged name
        // stays visible while the hidden copy is measured.
        if (text2.text != name) { text2.text = ""; }
        text2.color = ("#" + DataMgr.TargetDataDic[currentSentence.speakerName].color).StringToColor();
        RectTransform rect1 = DialogueFrame.transform.Find("对话框父物体").Find("对话框").Find("名字框").GetComponent<RectTransform>();
        text3.text = name;
        // Waits one frame per text change so measured widths reflect the new text.
        yield return null;
        float first = text1.CurrentFontWidth;
        var c = text3.CurrentFontWidth;
        text1.text = strs[strs.Length - 1];
        yield return null;
        c = text3.CurrentFontWidth;
        float c1 = text1.CurrentFontWidth;
        // The name box is Offset1 wider than the measured name.
        rect1.sizeDelta = new Vector2(Offset1 + c, rect1.sizeDelta.y);
        text2.text = name;
        float offset = 0f;
        // Width is the wider of the first and last lines plus Offset, rounded up to a multiple of
        // 5; height is 400 for one line and 600 for more, and the text rect's height delta is 0 or
        // −320 to match.
        float cc = Mathf.Max(c1, first) * 1 + Offset;
        float a = 5;
        var x = Mathf.CeilToInt((cc - offset) / a) * a + offset;
        Vector2 targetSize = new Vector2(x, strs.Length == 1 ? 400 : 600);
        text.GetComponent<RectTransform>().sizeDelta = new Vector2(text.GetComponent<RectTransform>().sizeDelta.x, strs.Length == 1 ? 0 : -320);
        if (m_OldPos != anchored1)
        {
            // Only a moved bubble restarts from zero width; otherwise the width tween starts from
            // the previous bubble's width.
            rect.sizeDelta = new Vector2(0, strs.Length == 1 ? 400 : 600);
        }
        DialogueFrame.transform.Find("对话框父物体").Find("对话框").gameObject.SetActive(true);
        m_OldPos = anchored1;
        // Tweens the box to its target size over 0.05 s when accelerating or 0.125 s otherwise.
        Tweens.Add(DOTweenModuleUI.DOSizeDelta(rect, targetSize, m_Acce ? 0.05f : 0.125f));
        yield return new WaitForSeconds(0.01f);
    }
    /// <summary>
    /// Multiplies the camera's size difference from 6 in the bubble scale formula; Max and Min
    /// clamp the result per axis.
    /// </summary>
    [FieldName("视野系数")]
    public Vector2 RateScale;
    public Vector2 Max;
    public Vector2 Min;
    /// <summary>
    /// 气泡对话框初始缩放
    /// </summary>
    [FieldName("气泡对话框初始缩放")]
    public Vector2 FrameSize;
    /// <summary>
    /// Added to the measured text width of every bubble, and used as the box width when
    /// ShowTargetFrame activates a bubble side that was inactive.
    /// </summary>
    [FieldName("气泡对话框基础宽度")]
    public int Offset;
    /// <summary>
    /// Added to the measured name width to size the name box.
    /// </summary>
    [FieldName("气泡对话框名字基础宽度")]

    public int Offset1;

    /// <summary>
    /// Activates the Left bubble object for index 1 or the Right one for index 2 and deactivates
    /// the other; any other index deactivates both and returns Left. While a side is active and
    /// another index is requested, the box inside DialogueFrame is shrunk to zero over 0.15 s.
    /// </summary>
    private GameObject ShowTargetFrame(int index)
    {
        if (DialoguePanel.Instance.Left.activeInHierarchy && index != 1)
        {
            Tweens.Add(DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().DOScale(Vector2.zero, 0.15f));
        }
        if (DialoguePanel.Instance.Right.activeInHierarchy && index != 2)
        {
            Tweens.Add(DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().DOScale(Vector2.zero, 0.15f));
        }
        // A side that was inactive gets its box reset to width Offset before it becomes active, so
        // its width tween starts from the base width.
        if (!DialoguePanel.Instance.Left.activeSelf && index == 1)
        {
            DialoguePanel.Instance.Left.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().sizeDelta = new Vector2(Offset, DialoguePanel.Instance.Left.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().sizeDelta.y);
        }
        else if (!DialoguePanel.Instance.Right.activeSelf && index == 2)
        {
            DialoguePanel.Instance.Right.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().sizeDelta = new Vector2(Offset, DialoguePanel.Instance.Right.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().sizeDelta.y);
        }
        DialoguePanel.Instance.Left.SetActive(index == 1);
        DialoguePanel.Instance.Right.SetActive(index == 2);
        switch (index)
        {
            case 1:
                return DialoguePanel.Instance.Left;
            case 2:
                return DialoguePanel.Instance.Right;
            default:
                return DialoguePanel.Instance.Left;
        }
    }
    /// <summary>
    /// 返回e多语言情况下正确的长度
    /// </summary>
    /// <param name="message"></param>
    /// <param name="tex"></param>
    /// <returns></returns>
    int CalculateLengthOfText(string message, Text tex)
    {
        int totalLength = 0;

        Font myFont = tex.font;
        myFont.RequestCharactersInTexture(message, tex.fontSize, tex.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();

        char[] arr = message.ToCharArray();

        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, tex.fontSize, tex.fontStyle);
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }
    /// <summary>
    /// Steps typed since the last English wait; reset to 99 at row start and to 0 at each wait.
    /// </summary>
    int m_CurCount;
    bool m_SpeedNext;
    /// <summary>
    /// Types the marked-up text into the current frame. 【...】 runs the named event inline, |...|
    /// wraps each of its characters, {...} appends its whole text as one step, and any other
    /// character is one step. After each step, accelerating only plays a sound, English waits once
    /// every EnglishCount steps, and other languages wait after every step.
    /// </summary>
    IEnumerator WordByWord(string content, float speakSpeed)
    {
        TransMeshPro text = m_IsBubbleType ? DialogueFrame.transform.Find("对话框父物体").Find("对话框").Find("Text").GetComponent<TransMeshPro>() : DialogueFrame.transform.Find("对话框").Find("Text").GetComponent<TransMeshPro>();
        StringBuilder dialogue = new StringBuilder();
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i] == '【')
            {
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '】')
                    {
                        int length = i + 1;
                        var str = content.Substring(length, j - length);
                        i = j;
                        //加速阶段会错过一些事件执行，所以做一些排除
                        if (!m_Acce)
                        {
                            yield return StartCoroutine(ExecuteEvent(str));
                            break;
                        }
                        // While accelerating, events containing these names are skipped and all
                        // other inline events still run.
                        if (str.Contains("对话暂停") || str.Contains("话框抖动") || str.Contains("立绘抖动"))
                        {
                            break;
                        }
                        yield return StartCoroutine(ExecuteEvent(str));
                        break;
                    }
                }
            }
            else if (content[i] == '|')
            {
                string info = "";
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '|')
                    {
                        int length = i + 1;
                        info = content.Substring(length, j - length);
                        i = j;
                        break;
                    }
                }
                // The |...| body is split by SplitTortabex and must yield at least three parts:
                // prefix, characters, suffix. Example: |<color=red>,好的,</color>| appends
                // "<color=red>好</color><color=red>的</color>".
                var infos = info.SplitTortabex().ToArray();
                // The middle part supplies the characters and the first and third parts wrap each
                // of them; each wrapped character is one step.
                var s = infos[1];
                for (int j = 0; j < s.Length; j++)
                {
                    char a = s[j];
                    dialogue.Append(infos[0] + a + infos[2]);
                    text.text = dialogue.ToString();
                    if (m_Acce)
                    {
                        if (m_IsBubbleType)
                        {
                            if (!m_IsSpeedUp)
                                DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动");
                            else
                                DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动默认");
                        }
                        AudioMgr.PlaySoundGP(m_IsSpeedUp ? EnumBind.WriteSppedUp : EnumBind.Write);
                        continue;
                    }
                    // 英文句子太长，所以每一大段一起显示字母
                    if (GameManager.Instance.LanguageId == LanguageId.English)
                    {
                        m_CurCount++;
                        if (m_CurCount >= EnglishCount)
                        {
                            m_CurCount = 0;
                            yield return PlaySoundAndDelay(speakSpeed);
                        }
                        continue;
                    }
                    yield return PlaySoundAndDelay(speakSpeed);
                }
            }
            else if (content[i] == '{')
            {
                // An opening brace with no closing brace appends nothing and typing continues
                // after the brace.
                string toJoin = "";
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '}')
                    {
                        int length = i + 1;
                        toJoin = content.Substring(length, j - length);
                        i = j;
                        // The whole braced text appears at once and gets a single sound and wait,
                        // not one per character.
                        dialogue.Append(toJoin);
                        text.text = dialogue.ToString();
                        if (m_Acce)
                        {
                            if (m_IsBubbleType)
                            {
                                if (!m_IsSpeedUp)
                                    DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动");
                                else
                                    DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动默认");
                            }
                            AudioMgr.PlaySoundGP(m_IsSpeedUp ? EnumBind.WriteSppedUp : EnumBind.Write);
                            break;
                        }
                        // 英文句子太长，所以每一大段一起显示字母
                        if (GameManager.Instance.LanguageId == LanguageId.English)
                        {
                            m_CurCount++;
                            if (m_CurCount >= EnglishCount)
                            {
                                m_CurCount = 0;
                                yield return PlaySoundAndDelay(speakSpeed);
                            }
                            break;
                        }
                        yield return PlaySoundAndDelay(speakSpeed);
                        break;
                    }
                }
            }
            else
            {
                // Rich-text tags outside braces are appended one character per step like ordinary
                // text.
                dialogue.Append(content[i]);
                text.text = dialogue.ToString();
                if (m_Acce)
                {
                    if (m_IsBubbleType)
                    {
                        if (!m_IsSpeedUp)
                            DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动");
                        else
                            DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动默认");
                    }
                    AudioMgr.PlaySoundGP(m_IsSpeedUp ? EnumBind.WriteSppedUp : EnumBind.Write);
                    continue;
                }
                // 英文句子太长，所以每一大段一起显示字母
                if (GameManager.Instance.LanguageId == LanguageId.English)
                {
                    m_CurCount++;
                    if (m_CurCount >= EnglishCount)
                    {
                        m_CurCount = 0;
                        yield return PlaySoundAndDelay(speakSpeed);
                    }
                    continue;
                }
                yield return PlaySoundAndDelay(speakSpeed);
            }
        }
    }
    /// <summary>
    /// Plays the bubble shake animation (or its "默认" variant when sped up) and the typing sound,
    /// then waits. The wait is SpeakSpeedAcce when sped up, otherwise the row speed or, when that
    /// is 0, SpeakSpeedNormal; for example, row speed 0 with SpeakSpeedNormal [0.05, 0.03] and
    /// language 1 waits 0.03 s.
    /// </summary>
    IEnumerator PlaySoundAndDelay(float speakSpeed1)
    {
        if (m_IsBubbleType)
        {
            if (!m_IsSpeedUp)
                DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动");
            else
                DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<Animator>().Play("气泡对话框抖动默认");
        }
        AudioMgr.PlaySoundGP(m_IsSpeedUp ? EnumBind.WriteSppedUp : EnumBind.Write);
        float speakSpeed = speakSpeed1 == 0 ? SpeakSpeedNormal[(int)BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId] : speakSpeed1;
        // While accelerating there is no wait at all, so consecutive characters appear in the same
        // frame.
        if (m_Acce)
            yield break;
        yield return new WaitForSeconds(m_IsSpeedUp ? SpeakSpeedAcce[(int)BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId] : speakSpeed);
    }
    /// <summary>
    /// Plays one bubble row: the same condition checks, state reset and start events as SayNormal,
    /// without the figure, face, position and highlight steps, and with choices possible at its
    /// end.
    /// </summary>
    IEnumerator SayBubble(int sentenceId)
    {
        m_CurCount = 99;
        m_CheckingID = sentenceId;
        RowCfgDialogueBubble curSentence = DataMgr.DialogueBubbleDatasDic[sentenceId];
        // 判断是否需要执行开始事件
        if (!string.IsNullOrEmpty(curSentence.startEvnets))
        {
            string[] eventDatas = curSentence.startEvnets.Split('。');
            foreach (var t in eventDatas)
            {
                if (t.Contains("条件判断"))
                {
                    var e1 = t.Substring(1, t.Length - 2);
                    yield return StartCoroutine(ExecuteEvent(e1));
                }
            }
        }
        m_EventDuration = false;
        //执行开始事件时，事件持续中，不可加速
        m_CanSpeedUp = true;
        m_AutoNext = false;
        m_IsFinish = false;
        m_Shaking = false;
        m_IsDuringHandleEndEvent = false;
        m_IsSpeedUp = m_SpeedUp;
        m_SpeedUp = false;
        SayCo.StopCoroutineSafe(this);
        if (DialogueFrame != null && !DialogueFrame.name.Contains("气泡对话"))
        {
            m_FrameTween.Kill();
            m_FrameTween.Kill();
            var go = DialogueFrame;
            go.transform.localScale = Vector3.zero;
            Destroy(go, 3);
        }

        // The row id is recorded before start events so the events and Next refer to this row.
        m_CurrentID = sentenceId;
        // 显示文本之前的事件允许在加速时执行
        yield return StartCoroutine(HandleStartEvents(curSentence.startEvnets));
        // Text is picked by the language id from SettingData here, while SayNormal reads it from
        // Save2.SettingData.
        string content = curSentence.contents[(int)BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId].Replace("^", "\n").Replace("%", "#");
        var realContent = GetRealContent(content);
        yield return StartCoroutine(CreateFrameBubble(realContent, curSentence));
        // Two frames pass between building the bubble and typing into it.
        yield return null;
        yield return null;
        yield return StartCoroutine(WordByWord(content, curSentence.speakSpeed));
        m_IsSpeedUp = false;
        m_IsFinish = true;
        //开启持续加速，并且已经说完话了
        if (m_CanSpeedUp)
        {
            if (EndGo != null)
            {
                EndGo.SetActive(true);
            }
        }
        else
            StartCoroutine(HandleEndEvents(curSentence.endEvents, curSentence.nextID, curSentence));
    }

    /// <summary>
    /// Runs start events in order, separated by '。'. Entries that are empty, contain a space,
    /// contain "条件判断" (already run) or contain "显示名字" (run later) are skipped. Each entry loses its
    /// first and last characters, so "【自动下句】" runs as "自动下句".
    /// </summary>
    public IEnumerator HandleStartEvents(string startEvents)
    {
        string[] eventDatas = startEvents.Split('。');
        foreach (var e in eventDatas)
        {
            if (!string.IsNullOrEmpty(e) && !e.Contains(" ") && !e.Contains("条件判断") && !e.Contains("显示名字"))
            {
                string e1 = e.Substring(1, e.Length - 2);
                yield return StartCoroutine(ExecuteEvent(e1));
            }
        }
    }
    /// <summary>
    /// Runs only the "显示名字" start events, so names appear after figures are highlighted and before
    /// the frame is built.
    /// </summary>
    public IEnumerator HandleStartEvents1(string startEvents)
    {
        string[] eventDatas = startEvents.Split('。');
        foreach (var e in eventDatas)
        {
            if (!string.IsNullOrEmpty(e) && !e.Contains(" ") && e.Contains("显示名字"))
            {
                string e1 = e.Substring(1, e.Length - 2);
                yield return StartCoroutine(ExecuteEvent(e1));
            }
        }
    }
    /// <summary>
    /// Runs a row's end events in order and then shows the row's choices or moves on. Events are
    /// skipped when the current row id is 0. When a bubble row has first-language text for its
    /// first choice, ShowSelect takes over and nothing here advances.
    /// </summary>
    public IEnumerator HandleEndEvents(string endEvents, int nextID, RowCfgDialogueBubble currentSentence = null)
    {
        m_IsDuringHandleEndEvent = true;
        //执行结束事件
        if (m_CurrentID != 0)
        {
            string[] eventDatas = endEvents.Split('。');
            foreach (var e in eventDatas)
            {
                if (!string.IsNullOrEmpty(e) && !e.Contains(" "))
                {
                    string e1 = e.Substring(1, e.Length - 2);
                    yield return StartCoroutine(ExecuteEvent(e1));
                }
            }
        }
        // 显示选项
        if (currentSentence != null && !string.IsNullOrEmpty(currentSentence.aContents[0]))
        {
            DialoguePanel.Instance.ShowSelect(currentSentence);
            yield break;
        }
        NextScentence(nextID);
    }
    /// <summary>
    /// A non-zero id starts that row in the current dialogue mode and allows end events again. Id 0
    /// shrinks the frame's box over 0.15 s and hides the panel; an Action dialogue also raises
    /// NextAction, once until the next InitDialogue.
    /// </summary>
    public void NextScentence(int nextID)
    {
        // 如果存在下一句话
        if (nextID != 0)
        {
            SayCo = StartCoroutine(m_IsBubbleType ? SayBubble(nextID) : SayNormal(nextID));
            m_IsDuringHandleEndEvent = false;
        }
        else // 如果不存在下一句话则关闭台词框
        {
            if (DialogueFrame != null)
            {
                if (m_IsBubbleType)
                {
                    Tweens.Add(DialogueFrame.transform.Find("对话框父物体").Find("对话框").GetComponent<RectTransform>().DOScale(Vector2.zero, 0.15f));
                }
                else
                {
                    Tweens.Add(DialogueFrame.transform.Find("对话框").GetComponent<RectTransform>().DOScale(Vector2.zero, 0.15f));
                }
            }
            if (DialogueType == DialogueType.Action && !Closing)
            {
                Closing = true;
                DialoguePanel.Instance.Hide();
                EventMgr.ExecuteEvent(EventName.NextAction, null);
            }
            else
            {
                DialoguePanel.Instance.Hide();
            }
        }
    }
    /// <summary>
    /// Runs one event and holds m_EventDuration true until it finishes, which makes Next ignore
    /// input. The first argument selects the handler, and names with no case do nothing.
    /// </summary>
    IEnumerator ExecuteEvent(string eventData)
    {
        m_EventDuration = true;
        // Arguments are split on ',' when the text has one and on '，' otherwise; "入场离场,1,1" gives
        // ["入场离场", "1", "1"].
        string[] eventArgs = eventData.Contains(",") ? eventData.Split(',') : eventData.Split('，');
        switch (eventArgs[0])
        {
            case "入场离场":
                yield return StartCoroutine(EnterOrExit(eventArgs));
                break;
            case "显示名字":
                yield return StartCoroutine(ShowName(eventArgs));
                break;
            case "显示表情":
                yield return StartCoroutine(ShowExpression(eventArgs));
                break;
            case "清除表情":
                yield return StartCoroutine(ClearExpression(eventArgs));
                break;
            case "显示气泡表情":
                yield return StartCoroutine(ShowExpressionBubble(eventArgs));
                break;
            case "清除气泡表情":
                yield return StartCoroutine(ClearExpressionBubble(eventArgs));
                break;
            case "切换立绘":
                yield return StartCoroutine(ChangeFigure(eventArgs));
                break;
            case "立绘抖动":
                yield return StartCoroutine(FigureShaking(eventArgs));
                break;
            case "禁止加速":
                yield return StartCoroutine(ForbidAcce(eventArgs));
                break;
            case "自动下句":
                yield return StartCoroutine(AutoNext(eventArgs));
                break;
            case "话框抖动":
                yield return StartCoroutine(FrameShaking(eventArgs));
                break;
            case "界面抖动":
                yield return StartCoroutine(PanelShaking(eventArgs));
                break;
            case "播放音效":
                yield return StartCoroutine(PlaySound(eventArgs));
                break;
            case "对话暂停":
                yield return StartCoroutine(StopSpeak(eventArgs));
                break;
            case "与判断":
            case "或判断":
                // Condition events receive the whole unsplit text, since the judge parses it
                // itself.
                yield return StartCoroutine(ConditionJudge(eventData));
                break;
            case "打开弹框":
                yield return StartCoroutine(PopWindow(eventArgs));
                break;
            case "存储进度":
                yield return StartCoroutine(StorageProgress(eventArgs));
                break;
            case "解锁成就":
                yield return StartCoroutine(UnlockAchievement(eventArgs));
                break;
            case "特殊事件":
                yield return StartCoroutine(SpecialEvent(eventArgs));
                break;
            default:
                break;
        }
        m_EventDuration = false;
        yield break;
    }
    /// <summary>
    /// Lets the current row move on without speed-up; see the endings in SayNormal and the check in
    /// Next.
    /// </summary>
    IEnumerator AutoNext(string[] param)
    {
        m_AutoNext = true;
        yield return null;
    }
    /// <summary>
    /// Sets the three slot sprites from the row, then checks every 0.1 s until CheckChange confirms
    /// all are loaded, unless accelerating, in which case it does not wait.
    /// </summary>
    IEnumerator ChangeFigure(int currentID)
    {
        var sentence = DataMgr.DialogueDatasDic[currentID];
        SetFigure(DialoguePanel.Instance.SpriteParent1, sentence.name1);
        SetFigure(DialoguePanel.Instance.SpriteParent2, sentence.name2);
        SetFigure(DialoguePanel.Instance.SpriteParent3, sentence.name3);
        while (!m_Acce && !CheckChange(sentence.name1, sentence.name2, sentence.name3))
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// A slot with an empty name passes. Otherwise the slot passes when its sprite is set and the
    /// asset path of the expected name contains that sprite's name. "琪露诺常规" is replaced by
    /// "琪露诺常规鸡鸡帽" when OpenCap is set, matching what SetFigure loads.
    /// </summary>
    bool CheckChange(string name1, string name2, string name3)
    {
        name1 = name1 == "琪露诺常规" && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap ? "琪露诺常规鸡鸡帽" : name1;
        name2 = name2 == "琪露诺常规" && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap ? "琪露诺常规鸡鸡帽" : name2;
        name3 = name3 == "琪露诺常规" && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap ? "琪露诺常规鸡鸡帽" : name3;
        if (!string.IsNullOrEmpty(name1))
        {
            if (DialoguePanel.Instance.Image1.sprite == null || !DataMgr.AssetPathDic[name1].Contains(DialoguePanel.Instance.Image1.sprite.name))
            {
                return false;
            }
        }
        if (!string.IsNullOrEmpty(name2))
        {
            if (DialoguePanel.Instance.Image2.sprite == null || !DataMgr.AssetPathDic[name2].Contains(DialoguePanel.Instance.Image2.sprite.name))
            {
                return false;
            }
        }
        if (!string.IsNullOrEmpty(name3))
        {
            if (DialoguePanel.Instance.Image3.sprite == null || !DataMgr.AssetPathDic[name3].Contains(DialoguePanel.Instance.Image3.sprite.name))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Starts the sprite swap for a slot without waiting for it. After loading the sprite asset, it
    /// sets the pivot to the sprite's pivot divided by its texture size: pivot (512,0) on a
    /// 1024×2048 texture gives (0.5,0). An empty name leaves the slot as it is.
    /// </summary>
    async void SetFigure(GameObject go, string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }
        Image image = go.transform.Find("立绘").GetComponent<Image>();
        image.SetSpriteAsync(spriteName == "琪露诺常规" && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap ? "琪露诺常规鸡鸡帽" : spriteName, false);
        image.SetNativeSize();
        /*
		 立绘需要重新计算偏移（中心点）
		  */
        var s = await AssetManager.Instance.LoadAssetAsync<Sprite>(ToolFun.Get1K2K4KPath(DataMgr.AssetPathDic[spriteName]), AssetLoadType.Permanent);
        // The image is enabled only once the sprite has loaded, which undoes InitDialogue hiding
        // it.
        image.enabled = true;
        image.GetComponent<RectTransform>().pivot = new Vector2(s.pivot.x / s.texture.width, s.pivot.y / s.texture.height);
        // The face child is told which figure it sits on.
        image.transform.Find("表情").GetComponent<FaceAdjustPos>().Name = spriteName;
    }
    /// <summary>
    /// Starts face changes for all three slots and returns at once; the faces finish loading later.
    /// </summary>
    IEnumerator ChangeFace(int currentID)
    {
        var sentence = DataMgr.DialogueDatasDic[currentID];
        SetFace(DialoguePanel.Instance.SpriteParent1, sentence.face1);
        SetFace(DialoguePanel.Instance.SpriteParent2, sentence.face2);
        SetFace(DialoguePanel.Instance.SpriteParent3, sentence.face3);
        yield break;
    }
    /// <summary>
    /// Sets a slot's face sprite and, after the asset loads, moves it to the offset from
    /// TachieCfgDic whose key is contained in the figure sprite's name, or to (0,0) when none
    /// matches. When several keys match, the last in dictionary order wins.
    /// </summary>
    async void SetFace(GameObject go, string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }
        Image image = go.transform.Find("立绘").Find("表情").GetComponent<Image>();
        image.SetSpriteAsync(spriteName, false);
        image.SetNativeSize();
        await AssetManager.Instance.LoadAssetAsync<Sprite>(ToolFun.Get1K2K4KPath(DataMgr.AssetPathDic[spriteName]), AssetLoadType.Permanent);
        var name = go.transform.Find("立绘").GetComponent<Image>().sprite.name;
        Vector2 pos = Vector2.zero;
        TachieCfgDic.ForEach(a =>
        {
            if (name.Contains(a.Key))
            {
                pos = a.Value;
            }
        });
        image.SetSpriteAsync(spriteName, false);
        image.SetNativeSize();
        image.GetComponent<RectTransform>().anchoredPosition = pos;
    }
    /// <summary>
    /// Skipped for the first row. When any slot position differs from the previous row, every slot
    /// moves at once and the coroutine waits for the longest move.
    /// </summary>
    IEnumerator FigurePosAdjust(int oldID)
    {
        if (oldID == 0 || oldID == -1)
        {
            yield break;
        }
        var curSentence = DataMgr.DialogueDatasDic[m_CurrentID];
        var sentenceOld = DataMgr.DialogueDatasDic[oldID];

        if (sentenceOld.pos1 != curSentence.pos1 || sentenceOld.pos2 != curSentence.pos2 || sentenceOld.pos3 != curSentence.pos3)
        {
            var time1 = FigurePosAdjust(DialoguePanel.Instance.SpriteParent1, sentenceOld.pos1, curSentence.pos1);
            var time2 = FigurePosAdjust(DialoguePanel.Instance.SpriteParent2, sentenceOld.pos2, curSentence.pos2);
            var time3 = FigurePosAdjust(DialoguePanel.Instance.SpriteParent3, sentenceOld.pos3, curSentence.pos3);
            var maxTime = Mathf.Max(Mathf.Max(time1, time2), time3);
            yield return new WaitForSeconds(maxTime);
        }
    }
    /// <summary>
    /// Returns the move duration in seconds. An empty new position means no change and 0. Without
    /// an old position the slot jumps there and returns 0. Otherwise it tweens for distance ÷
    /// FigureMoveSpeed, so 300 units at speed 600 take 0.5 s.
    /// </summary>
    float FigurePosAdjust(GameObject go, string posOld, string posNew)
    {
        if (string.IsNullOrEmpty(posNew))
        {
            return 0;
        }
        float distance = 0;
        if (!string.IsNullOrEmpty(posOld))
        {
            distance = Vector2.Distance(posOld.ViewStringToScreenV2(), posNew.ViewStringToScreenV2()) / FigureMoveSpeed;
            // The slot's Animator is off while the tween runs and is turned back on when it
            // completes.
            go.GetComponent<Animator>().enabled = false;
            var tween = DOTweenModuleUI.DOAnchorPos(go.GetComponent<RectTransform>(), posNew.ViewStringToScreenV2(), distance);
            tween.onComplete += () => go.GetComponent<Animator>().enabled = true;
            Tweens.Add(tween);
        }
        else
            go.GetComponent<RectTransform>().anchoredPosition = posNew.ViewStringToScreenV2();
        return distance;
    }
    /// <summary>
    /// Lights the speaker and dims the others, then waits 0.25 s when the speaker differs from the
    /// previous row. Slot 1 uses SetFigureAnim. Slots 2 and 3 read the digit after '_' in their
    /// current clip name and play the matching "对话a_b" transition, so those clip names must contain
    /// '_'.
    /// </summary>
    public IEnumerator HighlightOrDark(int oldId)
    {
        var currentSentence = DataMgr.DialogueDatasDic[m_CurrentID];
        SetFigureAnim(DialoguePanel.Instance.SpriteParent1, currentSentence, currentSentence.speakerIndex != 1, currentSentence.att1);
        Animator anim2 = DialoguePanel.Instance.SpriteParent2.GetComponent<Animator>();
        Animator anim3 = DialoguePanel.Instance.SpriteParent3.GetComponent<Animator>();
        switch (currentSentence.speakerIndex)
        {
            case 1:
                if (anim2.gameObject.activeInHierarchy)
                {
                    if (anim2.GetCurrentAnimatorClipInfo(0)[0].clip.name.Split('_')[1] == "1")
                        anim2.Play("对话1_2");
                }
                if (anim3.gameObject.activeInHierarchy)
                {
                    if (anim3.GetCurrentAnimatorClipInfo(0)[0].clip.name.Split('_')[1] == "1")
                        anim3.Play("对话1_2");
                }
                break;
            case 2:
                // The speaking slot is moved to sibling index 3 so it draws above the slots before
                // it.
                anim2.gameObject.transform.SetSiblingIndex(3);
                if (anim2.gameObject.activeInHierarchy)
                {
                    switch (anim2.GetCurrentAnimatorClipInfo(0)[0].clip.name.Split('_')[1])
                    {
                        case "2":
                            anim2.Play("对话2_1");
                            break;
                        case "3":
                            anim2.Play("对话3_1");
                            break;
                        default:
                            break;
                    }
                }
                if (anim3.gameObject.activeInHierarchy)
                {
                    switch (anim3.GetCurrentAnimatorClipInfo(0)[0].clip.name.Split('_')[1])
                    {
                        case "1":
                            anim3.Play("对话1_3");
                            break;
                        case "2":
                            anim3.Play("对话2_3");
                            break;
                        default:
                            break;
                    }
                }
                break;
            case 3:
                anim3.gameObject.transform.SetSiblingIndex(3);
                if (anim2.gameObject.activeInHierarchy)
                {
                    switch (anim2.GetCurrentAnimatorClipInfo(0)[0].clip.name.Split('_')[1])
                    {
                        case "1":
                            anim2.Play("对话1_3");
                            break;
                        case "2":
                            anim2.Play("对话2_3");
                            break;
                        default:
                            break;
                    }
                }
                if (anim3.gameObject.activeInHierarchy)
                {
                    switch (anim3.GetCurrentAnimatorClipInfo(0)[0].clip.name.Split('_')[1])
                    {
                        case "2":
                            anim3.Play("对话2_1");
                            break;
                        case "3":
                            anim3.Play("对话3_1");
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }
        if (oldId == 0 || oldId == -1)
        {
            yield break;
        }
        if (DataMgr.DialogueDatasDic[oldId].speakerIndex != currentSentence.speakerIndex)
        {
            yield return new WaitForSeconds(0.25f);
        }
    }
    /// <summary>
    /// Only acts on an active slot. A dark slot in "默认" plays "暗淡1", one already in "暗淡0" or "暗淡1"
    /// is left alone, and any other clip plays "暗淡0". A lit slot moves to sibling index 3 and plays
    /// "高亮0" when att is "0", or "高亮1" otherwise.
    /// </summary>
    void SetFigureAnim(GameObject go, RowCfgDialogue currentSentence, bool dark, string att)
    {
        Animator anim = go.GetComponent<Animator>();
        if (anim.gameObject.activeInHierarchy)
        {
            if (dark)
            {
                if (anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "默认")
                {
                    anim.Play(att == "0" ? "暗淡1" : "暗淡1");
                }
                else if (anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "暗淡1" || anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "暗淡0")
                {

                }
                else
                {
                    anim.Play(att == "0" ? "暗淡0" : "暗淡0");
                }
            }
            else
            {
                anim.gameObject.transform.SetSiblingIndex(3);
                anim.Play(att == "0" ? "高亮0" : "高亮1");
            }
        }
    }
    /// <summary>
    /// Event arguments: [1] slot, [2] "1" to enter or anything else to exit, and an optional [3]
    /// wait in seconds; without [3] it waits EnterExitTime. Sprite, face, position and side come
    /// from the current portrait row, so this expects a portrait row.
    /// </summary>
    public IEnumerator EnterOrExit(string[] param)
    {
        var currentSentence = DataMgr.DialogueDatasDic[m_CurrentID];
        GameObject spriteParentGo = GetSpriteParent(param[1]);
        string spriteName = param[1] == "1" ? currentSentence.name1 : param[1] == "2" ? currentSentence.name2 : currentSentence.name3;
        var faceName = param[1] == "1" ? currentSentence.face1 : param[1] == "2" ? currentSentence.face2 : currentSentence.face3;
        var pos = param[1] == "1" ? currentSentence.pos1 : param[1] == "2" ? currentSentence.pos2 : currentSentence.pos3;
        var att = param[1] == "1" ? currentSentence.att1 : param[1] == "2" ? currentSentence.att2 : currentSentence.att3;

        Image image = spriteParentGo.transform.Find("立绘").GetComponent<Image>();
        Image face = spriteParentGo.transform.Find("立绘").Find("表情").GetComponent<Image>();
        RectTransform rect = spriteParentGo.GetComponent<RectTransform>();
        Animator anim = spriteParentGo.GetComponent<Animator>();

        // An entrance starts transparent and offset to the side, then fades in, slides to the row
        // position and tints the face from MaskColor1 to MaskColor3, all over EnterExitTime.
        // ColorFollow stays off until the tint ends.
        if (param[2] == "1")
        {
            spriteName = spriteName == "琪露诺常规" && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap ? "琪露诺常规鸡鸡帽" : spriteName;
            print(spriteName);
            image.SetSpriteAsync(spriteName, false);
            image.SetNativeSize();
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);

            face.SetSpriteAsync(faceName, false);
            face.SetNativeSize();
            face.GetComponent<ColorFollow>().enabled = false;
            face.GetComponent<TransImage>().color = MaskColor1;
            face.GetComponent<FaceAdjustPos>().Name = spriteName;
            spriteParentGo.gameObject.SetActive(true);
            // The starting clip depends on the Animator object's name: "立绘1" plays "默认", "立绘2"
            // plays "对话初始_2", and any other name plays "对话初始_3".
            anim.Play(anim.name == "立绘1" ? "默认" : anim.name == "立绘2" ? "对话初始_2" : "对话初始_3");
            Vector2 vec2 = pos.StringToV2();
            // Positions are fractions of a 1920×1080 reference; (0.25, 0.5) becomes (480, 540).
            vec2 = new Vector2(vec2.x * 1920, vec2.y * 1080);
            rect.anchoredPosition = vec2 + new Vector2(att == "0" ? -EnterExitMoveDistance : EnterExitMoveDistance, 0);
            var Tween = image.DOFade(1, EnterExitTime);
            Tween.onComplete += () => anim.enabled = true;
            Tweens.Add(Tween);
            Tweens.Add(DOTweenModuleUI.DOAnchorPosX(rect, vec2.x, EnterExitTime));
            var Tween2 = DOTweenModuleUI.DOColor(face, MaskColor3, EnterExitTime);
            Tween2.onComplete += () => face.GetComponent<ColorFollow>().enabled = true;
            Tweens.Add(Tween2);
        }
        else
        {
            // An exit fades out, slides away by EnterExitMoveDistance and tints the face to
            // MaskColor2; when the fade ends, the slot is deactivated and its image disabled.
            var Tween = image.DOFade(0, EnterExitTime);
            Tween.onComplete += () =>
            {
                spriteParentGo.gameObject.SetActive(false);
                spriteParentGo.transform.Find("立绘").GetComponent<Image>().enabled = false;
                anim.enabled = true;
            };
            Tweens.Add(Tween);
            image.transform.Find("表情").GetComponent<ColorFollow>().enabled = false;
            Tweens.Add(DOTweenModuleUI.DOColor(image.transform.Find("表情").GetComponent<Image>(), MaskColor2, EnterExitTime));
            Tweens.Add(DOTweenModuleUI.DOAnchorPosX(rect, spriteParentGo.GetComponent<RectTransform>().anchoredPosition.x + (att == "0" ? -EnterExitMoveDistance : EnterExitMoveDistance), EnterExitTime));
            // The current portrait frame is also shrunk and destroyed, so no text frame stays for
            // a figure that leaves.
            if (DialogueFrame != null && !DialogueFrame.name.Contains("气泡对话"))
            {
                m_FrameTween.Kill();
                m_FrameTween.Kill();
                var go = DialogueFrame;
                go.transform.localScale = Vector3.zero;
                Destroy(go, 3);
            }
        }
        if (param.Length <= 3)
        {
            yield return new WaitForSeconds(EnterExitTime);
        }
        else
        {
            yield return new WaitForSeconds(param[3].TortabexToFloat());
        }
    }
    /// <summary>
    /// "1" and "2" pick those slots; any other value, including a missing one, picks slot 3.
    /// </summary>
    GameObject GetSpriteParent(object obj)
    {
        switch (obj.ToString())
        {
            case "1":
                return DialoguePanel.Instance.SpriteParent1;
            case "2":
                return DialoguePanel.Instance.SpriteParent2;
            default:
                return DialoguePanel.Instance.SpriteParent3;
        }
    }
    /// <summary>
    /// Creates the prefab named by [1] under this object at ([2] × 1920, [3] × 1080), tracks it for
    /// cleanup in InitDialogue, then holds the row for 2 s.
    /// </summary>
    IEnumerator ShowName(string[] param)
    {
        GameObject go = Instantiate(AssetManager.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[param[1]], AssetLoadType.Permanent), transform);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(param[2].TortabexToFloat() * 1920, param[3].TortabexToFloat() * 1080);
        m_NameGo.Add(go);
        yield return new WaitForSeconds(2f);
    }
    /// <summary>
    /// Arguments: [1] slot, [2] prefab, [3] and [4] position as fractions, and [5] "-1" to flip.
    /// The position is divided by the figure's world scale so the offset stays the same on screen:
    /// 0.1 on a figure scaled 0.5 gives a local x of 384.
    /// </summary>
    IEnumerator ShowExpression(string[] param)
    {
        GameObject spriteParentGo = GetSpriteParent(param[1]);
        GameObject go = Instantiate(AssetManager.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[param[2]], AssetLoadType.Permanent), spriteParentGo.transform.Find("立绘"));
        go.name = param[2];
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(param[3].TortabexToFloat() * (1920 / go.transform.parent.transform.lossyScale.x), param[4].TortabexToFloat() * (1080 / go.transform.parent.transform.lossyScale.y));
        // The object is kept in its slot's list under the prefab name so ClearExpression can
        // remove it by name.
        m_Expressions[int.Parse(param[1]) - 1].Add(go);
        if (param[5] == "-1")
        {
            go.transform.FlipHorizontal();
        }
        yield return null;
    }
    /// <summary>
    /// Arguments: [1] target name and [2] mode. Mode "0" places prefab [3] over the target, offset
    /// by ([4], [5]), flips it when [6] is "-1" and names it after the target. Any other mode plays
    /// the looping Spine animation [3] on the target.
    /// </summary>
    IEnumerator ShowExpressionBubble(string[] param)
    {
        EnumTargetId id = DataMgr.TargetIdDic[param[1]];

        var target = TargetBuffer.TargetTransStack[id].Peek();
        if (param[2] == "0")
        {
            var anchored = (Vector2)Camera.main.WorldToViewportPoint(target.position);
            // Viewport coordinates become a centred 1920×1080 reference, so viewport (0.75, 0.5)
            // maps to (480, 0) before the offset.
            var anchored1 = new Vector2(1920f * anchored.x - 960, 1080f * anchored.y - 540);
            Vector2 offset = new Vector2(param[4].TortabexToFloat(), param[5].TortabexToFloat());

            GameObject newGo = Instantiate(AssetManager.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[param[3]], AssetLoadType.Permanent), DialoguePanel.Instance.transform);
            newGo.GetComponent<RectTransform>().anchoredPosition = anchored1 + offset;
            DialoguePanel.Instance.Emojs.Add(newGo);
            newGo.name = param[1];
            if (param[6] == "-1")
            {
                newGo.transform.FlipHorizontal();
            }
        }
        else
        {
            if (target.GetComponent<TargetTool>().TargetId == EnumTargetId.Player || target.GetComponent<TargetTool>().TargetId == EnumTargetId.琪露诺)
            {
                Player.Spine.Anim.Skeleton.SetAttachment("eye1", "eye1");
            }
            // For every target in this mode, the player's skeleton slot "eye1" gets attachment
            // "eye1" before the target's animation changes.
            Player.Spine.Anim.Skeleton.SetAttachment("eye1", "eye1");
            SkeletonAnimation anim = target.GetComponent<TargetTool>().SpineAnim;
            Debug.Log("设置小人动画:" + param[3] + anim.name + ":" + anim.transform.parent.name);
            anim.state.SetAnimation(0, param[3], true);
        }
        yield return null;
    }
    /// <summary>
    /// Mode "0" shrinks every bubble emoji named after the target to zero over 0.25 s; the objects
    /// remain until InitDialogue destroys them. Any other mode sets the target's Spine track 0 to a
    /// looping idle clip chosen by target id, and ids with empty cases keep their current
    /// animation.
    /// </summary>
    IEnumerator ClearExpressionBubble(string[] param)
    {
        EnumTargetId id = DataMgr.TargetIdDic[param[1]];

        var target = TargetBuffer.TargetTransStack[id].Peek();
        if (param[2] == "0")
        {
            DialoguePanel.Instance.Emojs.ForEach(a =>
            {
                if (a.name == param[1])
                {
                    Tweens.Add(a.transform.DOScale(Vector3.zero, 0.25f));
                }
            });
        }
        else
        {
            SkeletonAnimation anim = target.GetComponent<TargetTool>().SpineAnim;
            if (id == EnumTargetId.琪露诺)
            {
                anim.state.SetAnimation(0, "普通呼吸", true);
            }
            else
            {
                switch (id)
                {
                    case EnumTargetId.None:
                        break;
                    case EnumTargetId.Dranelor1:
                        break;
                    case EnumTargetId.Dranelor2:
                        break;
                    case EnumTargetId.Dranelor3:
                        break;
                    case EnumTargetId.Dranelor4:
                        break;
                    case EnumTargetId.Dranelor5:
                        break;
                    case EnumTargetId.Dranelor6:

                        break;
                    case EnumTargetId.Player:
                        anim.state.SetAnimation(0, "普通呼吸", true);
                        break;
                    case EnumTargetId.琪露诺:
                        anim.state.SetAnimation(0, "普通呼吸", true);
                        break;
                    case EnumTargetId.皮丝:
                        anim.state.SetAnimation(0, "呼吸", true);
                        break;
                    case EnumTargetId.Marisa:
                        anim.state.SetAnimation(0, "breathing", true);
                        break;
                    case EnumTargetId.Youmu:
                        anim.state.SetAnimation(0, "妖梦A/架势", true);
                        break;
                    case EnumTargetId.Miyoi:
                        anim.state.SetAnimation(0, "呼吸", true);
                        break;
                    case EnumTargetId.Suika:
                        anim.state.SetAnimation(0, "anim/idle", true);
                        break;
                    case EnumTargetId.Reisen:
                        anim.state.SetAnimation(0, "anime/待机1/微笑", true);
                        break;
                    case EnumTargetId.Reisen_1:
                        anim.state.SetAnimation(0, "anime/待机1/微笑", true);
                        break;
                    case EnumTargetId.Tewi:
                        // Tewi's idle depends on the current intermission: intermission 1 uses a
                        // different clip from all others.
                        if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.CurrentIntermission != 1)
                        {
                            anim.state.SetAnimation(0, "待机/微笑", true);
                        }
                        else
                        {
                            anim.state.SetAnimation(0, "看板子对话2", true);
                        }

                        break;
                    default:
                        break;
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// With no argument it clears every slot, with [1] it clears that slot, and with [1] and [2] it
    /// clears only objects named [2] in that slot. Clearing only shrinks objects over 0.08 s, and
    /// InitDialogue destroys them.
    /// </summary>
    IEnumerator ClearExpression(string[] param)
    {
        if (param.Length < 2)
        {
            m_Expressions.ForEach(items =>
            {
                ClearAllExpression(items);
            });
            yield break;
        }
        else if (param.Length < 3)
        {
            ClearAllExpression(m_Expressions[int.Parse(param[1]) - 1]);
            yield break;
        }
        ClearTargetExpression(m_Expressions[int.Parse(param[1]) - 1], param[2]);
        yield break;
    }
    /// <summary>
    /// 清除所有表情
    /// </summary>
    /// <param name="items"></param>
    void ClearAllExpression(List<GameObject> items)
    {
        // Entries already destroyed are skipped.
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                Tweens.Add(item.GetComponent<RectTransform>().DOScale(0, 0.08f));
            }
        }
    }
    void ClearTargetExpression(List<GameObject> items, string name)
    {
        foreach (GameObject item in items)
        {
            if (item != null && item.name == name)
            {
                Tweens.Add(item.GetComponent<RectTransform>().DOScale(0, 0.08f));
            }
        }
    }
    /// <summary>
    /// Inspector entry pairing a figure-name fragment with the face offset used by SetFace.
    /// </summary>
    [System.Serializable]
    public struct TachieCfg
    {
        [FieldName("立绘名字")]

        public string Name;
        [FieldName("偏移值")]

        public Vector2 Offset;
    }
    /// <summary>
    /// Cache built from TachieCfgDatas on first use.
    /// </summary>
    Dictionary<string, Vector2> m_TachieCfgDic;
    [Header("立绘表情坐标配置")]
    public List<TachieCfg> TachieCfgDatas;

    /// <summary>
    /// Builds the cache when it is missing or empty, keeping the first offset for a repeated name
    /// and logging a warning. With an empty configuration list it is rebuilt on every read.
    /// </summary>
    public Dictionary<string, Vector2> TachieCfgDic
    {
        get
        {
            if (m_TachieCfgDic == null || m_TachieCfgDic.Count == 0)
            {
                m_TachieCfgDic = new Dictionary<string, Vector2>();
                TachieCfgDatas.ForEach(a =>
                {
                    if (!m_TachieCfgDic.ContainsKey(a.Name))
                    {
                        m_TachieCfgDic.Add(a.Name, a.Offset);
                    }
                    else
                    {
                        Debug.LogWarning("立绘表情配置存在相同键");
                    }
                });
            }
            return m_TachieCfgDic;
        }
    }
    #region 以下为事件方法
    /// <summary>
    /// Event arguments: [1] slot, [2] shake axis, [3] face sprite and, when there are at least
    /// five, [4] a new figure sprite. [2] "1" shakes along x and "2" along y; other values do not
    /// shake. The face is always set, so at least four arguments are needed.
    /// </summary>
    public IEnumerator ChangeFigure(string[] param)
    {
        GameObject spriteParentGo = GetSpriteParent(param[1]);
        RectTransform rect = spriteParentGo.GetComponent<RectTransform>();
        if (param.Length >= 5)
        {
            Image image = spriteParentGo.transform.Find("立绘").GetComponent<Image>();
            var start = rect.anchoredPosition;

            // The new figure is applied in the load callback, which also recomputes the pivot from
            // the sprite and tells the face which figure it sits on.
            AssetManager.Instance.LoadAssetAsync<Sprite>(DataMgr.AssetPathDic[param[4]], (s) =>
            {
                image.SetSpriteAsync(param[4], false);
                image.SetNativeSize();
                image.GetComponent<RectTransform>().pivot = new Vector2(image.sprite.pivot.x / image.sprite.texture.width, image.sprite.pivot.y / image.sprite.texture.height);
                spriteParentGo.transform.Find("立绘").Find("表情").GetComponent<FaceAdjustPos>().Name = param[4];
            }, AssetLoadType.Temp);
            if (param[2] == "1")
            {
                m_Shaking = true;
                var end = rect.anchoredPosition.x + m_ShakingXRnge;
                // Yoyo loops alternate out and back. With range 10, interval 0.05 and 4 loops, the
                // slot goes out and back twice in 0.2 s, then spends 0.05 s returning to its
                // start, after which m_Shaking clears.
                Tween tween = DOTweenModuleUI.DOAnchorPosX(rect, end, m_ShakingInterval).SetLoops(m_ShakingLoopTimes, LoopType.Yoyo);
                Tweens.Add(tween);
                tween.onComplete += () =>
                {
                    Tween back = DOTweenModuleUI.DOAnchorPos(rect, start, m_ShakingInterval);
                    back.onComplete += () => m_Shaking = false;
                    Tweens.Add(back);
                };
            }
            else if (param[2] == "2")
            {
                m_Shaking = true;
                var end = rect.anchoredPosition.y + m_ShakingYRange;
                Tween tween = DOTweenModuleUI.DOAnchorPosY(rect, end, m_ShakingInterval).SetLoops(m_ShakingLoopTimes, LoopType.Yoyo);
                Tweens.Add(tween);
                tween.onComplete += () =>
                {
                    Tween back = DOTweenModuleUI.DOAnchorPos(rect, start, m_ShakingInterval);
                    back.onComplete += () => m_Shaking = false;
                    Tweens.Add(back);
                };
            }
        }
        Image image1 = spriteParentGo.transform.Find("立绘").Find("表情").GetComponent<Image>();
        image1.SetSpriteAsync(param[3] == "琪露诺常规" && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap ? "琪露诺常规鸡鸡帽" : param[3], false);
        image1.SetNativeSize();
        yield return null;
    }
    /// <summary>
    /// Shakes a slot without changing its sprite: [2] "0" shakes along x and any other value along
    /// y, with the same loop and return as ChangeFigure. The event returns after one frame while
    /// the shake continues.
    /// </summary>
    public IEnumerator FigureShaking(string[] param)
    {
        m_Shaking = true;
        GameObject spriteParentGo = GetSpriteParent(param[1]);
        RectTransform rect = spriteParentGo.GetComponent<RectTransform>();
        var start = rect.anchoredPosition;
        if (param[2] == "0")
        {
            var end = rect.anchoredPosition.x + m_ShakingXRnge;
            Tween tween = DOTweenModuleUI.DOAnchorPosX(rect, end, m_ShakingInterval).SetLoops(m_ShakingLoopTimes, LoopType.Yoyo);
            Tweens.Add(tween);
            tween.onComplete += () =>
            {
                Tween back = DOTweenModuleUI.DOAnchorPos(rect, start, m_ShakingInterval);
                back.onComplete += () => m_Shaking = false;
                Tweens.Add(back);
            };
        }
        else
        {
            var end = rect.anchoredPosition.y + m_ShakingYRange;
            Tween tween = DOTweenModuleUI.DOAnchorPosY(rect, end, m_ShakingInterval).SetLoops(m_ShakingLoopTimes, LoopType.Yoyo);
            Tweens.Add(tween);
            tween.onComplete += () =>
            {
                Tween back = DOTweenModuleUI.DOAnchorPos(rect, start, m_ShakingInterval);
                back.onComplete += () => m_Shaking = false;
                Tweens.Add(back);
            };
        }
        yield return null;
    }
    /// <summary>
    /// Blocks acceleration and speed-up for the rest of the current row; the next Say coroutine
    /// allows them again.
    /// </summary>
    IEnumerator ForbidAcce(string[] param)
    {
        m_CanSpeedUp = false;
        m_IsSpeedUp = false;
        yield break;
    }
    /// <summary>
    /// With arguments, [1] to [4] give duration, strength, vibrato and randomness; without them the
    /// per-type Vector4 is used. m_Shaking clears when the shake ends.
    /// </summary>
    public IEnumerator FrameShaking(string[] param)
    {
        m_Shaking = true;
        if (param.Length > 1)
        {
            Tween tween = DOTweenModuleUI.DOShakeAnchorPos(DialogueFrame.GetComponent<RectTransform>(), param[1].TortabexToFloat(), param[2].TortabexToFloat(), Convert.ToInt32(param[3]), param[4].TortabexToFloat());
            Tweens.Add(tween);
            tween.onComplete += () => m_Shaking = false;
        }
        else
        {
            if (m_IsBubbleType)
            {
                Tween tween = DOTweenModuleUI.DOShakeAnchorPos(DialogueFrame.GetComponent<RectTransform>(), m_BubbleFrameShaking.x, m_BubbleFrameShaking.y, (int)m_BubbleFrameShaking.z, m_BubbleFrameShaking.w);
                Tweens.Add(tween);
                tween.onComplete += () => m_Shaking = false;
            }
            else
            {
                Tween tween = DOTweenModuleUI.DOShakeAnchorPos(DialogueFrame.GetComponent<RectTransform>(), m_NormalFrameShaking.x, m_NormalFrameShaking.y, (int)m_NormalFrameShaking.z, m_NormalFrameShaking.w);
                Tweens.Add(tween);
                tween.onComplete += () => m_Shaking = false;
            }
        }
        yield return null;
    }
    /// <summary>
    /// Shakes every object in ShakeGos at once with the same settings and returns after one frame.
    /// </summary>
    public IEnumerator PanelShaking(string[] param)
    {
        if(param.Length > 1)
        {
            DialoguePanel.Instance.ShakeGos.ForEach(a => Tweens.Add(DOTweenModuleUI.DOShakeAnchorPos(a, param[1].TortabexToFloat(), param[2].TortabexToFloat(), Convert.ToInt32(param[3]), param[4].TortabexToFloat())));
        }
        else
        {
            DialoguePanel.Instance.ShakeGos.ForEach(a => Tweens.Add(DOTweenModuleUI.DOShakeAnchorPos(a, m_PanelShaking.x, m_PanelShaking.y, (int)m_PanelShaking.z, m_PanelShaking.w)));
        }
        yield return null;
    }
    /// <summary>
    /// [1] must name an EnumAudioClip member or parsing throws. [2] "voice" plays on the voice
    /// channel; any other value, or no [2], plays as a sound.
    /// </summary>
    public IEnumerator PlaySound(string[] param)
    {
        if (param.Length > 2)
        {
            switch (param[2].ToString())
            {
                case "sound":
                    AudioMgr.PlaySound((EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), param[1]), AudioMgr.AudioType.Sound,true);
                    break;
                case "voice":
                    AudioMgr.PlaySound((EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), param[1]), AudioMgr.AudioType.Voice, true);
                    break;
                default:
                    AudioMgr.PlaySound((EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), param[1]), AudioMgr.AudioType.Sound, true);
                    break;
            }
            yield break;
        }
        AudioMgr.PlaySound((EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), param[1]), AudioMgr.AudioType.Sound, true);
        yield return null;
    }
    /// <summary>
    /// Pauses typing for [1] seconds in 0.1 s steps unless sped up. For 0.35 it waits four steps
    /// (0.35, 0.25, 0.15, 0.05), about 0.4 s. During end events the end icon is hidden for the
    /// pause, and Next can cut the pause short.
    /// </summary>
    public IEnumerator StopSpeak(string[] param)
    {
        if (!m_IsSpeedUp)
        {
            if (m_IsDuringHandleEndEvent && EndGo != null)
            {
                EndGo.SetActive(false);
            }
            m_StopTime = param[1].TortabexToFloat();
            while (m_StopTime > 0)
            {
                yield return new WaitForSeconds(0.1f);
                m_StopTime -= 0.1f;
            }
        }
    }
    /// <summary>
    /// A failing check stops every coroutine on this object and starts the row whose id is
    /// one past the row being checked.
    /// </summary>
    public IEnumerator ConditionJudge(string eventStr)
    {
        // A passing check does nothing and the row carries on.
        if (!ToolFun.ExecuteJudgeEvents(eventStr))
        {
            NextSentence();
        }
        yield return null;
    }

    /// <summary>
    /// Stopping every coroutine ends the current Say, any typing and any running event before the
    /// following row starts in the same mode. That row id must exist in the data.
    /// </summary>
    void NextSentence()
    {
        StopAllCoroutines();
        if (m_IsBubbleType)
        {
            StartCoroutine(SayBubble(m_CheckingID + 1));
        }
        else
        {
            StartCoroutine(SayNormal(m_CheckingID + 1));
        }
    }
    /// <summary>
    /// Stops everything, advances the current row id by one and plays that row in the current mode.
    /// </summary>
    void SayNext()
    {
        StopAllCoroutines();
        // 不是气泡对话
        if (!m_IsBubbleType)
        {
            StartCoroutine(SayNormal(++m_CurrentID));
        }
        else
        {
            StartCoroutine(SayBubble(++m_CurrentID));
        }
    }
    /// <summary>
    /// When [1] is "停留", [2] is a wait in seconds and the arguments from [3] on are joined with '，'
    /// and run through ToolFun.ExecuteEvents before the wait. Otherwise everything from [1] on is
    /// joined and run, with no wait. For example, ["特殊事件","停留","1.5","A","B"] runs "A，B" and waits
    /// 1.5 s. "停留" with a wait of 0 falls into the second form and passes "停留，0" along.
    /// </summary>
    public IEnumerator SpecialEvent(string[] param)
    {
        float wT = 0;
        if (param[1] == "停留")
        {
            wT = param[2].TortabexToFloat();
        }
        if (wT == 0f)
        {
            string name = "";
            for (int i = 1; i < param.Length; i++)
            {
                if (i == param.Length - 1)
                {
                    name += param[i];
                }
                else
                    name += param[i]+"，";
            }
            print(name);
            ToolFun.ExecuteEvents(name);
            yield return null;
        }
        else
        {
            string name = "";
            for (int i = 3; i < param.Length; i++)
            {
                if (i == param.Length - 1)
                {
                    name += param[i];
                }
                else
                    name += param[i] + "，";
            }
            print(name);
            ToolFun.ExecuteEvents(name);
            yield return new WaitForSeconds(wT);
        }
    }
    public IEnumerator PopWindow(string[] param)
    {
        yield return null;
    }
    public IEnumerator StorageProgress(string[] param)
    {
        yield return null;
    }
    public IEnumerator UnlockAchievement(string[] param)
    {
        yield return null;
    }
    #endregion

    /// <summary>
    /// Loads the spreadsheets. Dialogue.xlsx sheet 1 gives portrait rows from row index 3 on, in 25
    /// columns. Sheet 0 gives, from row index 1, an id (column 1) and a bubble flag (column 0 equal
    /// to "1") for every row whose column 0 is not empty. DialogueBubble.xlsx sheet 1 gives bubble
    /// rows from row index 3 on, in 35 columns, including four choices of three texts, a next id
    /// and an event each.
    /// </summary>
    public void ReadExcel()
    {
        print(6666);
        var tableCollection = ReadExcel(Application.streamingAssetsPath + "/Dialogue.xlsx", 1);
        for (int i = 3; i < tableCollection.Count; i++)
        {
            RowCfgDialogue row = new RowCfgDialogue();
            // Portrait ids are parsed without an empty check, so every portrait row needs an id;
            // other numeric cells that are empty become 0.
            row.id = int.Parse(tableCollection[i][0].ToString());
            row.nextID = string.IsNullOrEmpty(tableCollection[i][1].ToString()) ? 0 : int.Parse(tableCollection[i][1].ToString());
            row.z = string.IsNullOrEmpty(tableCollection[i][2].ToString()) ? 0 : int.Parse(tableCollection[i][2].ToString());
            row.d = string.IsNullOrEmpty(tableCollection[i][3].ToString()) ? 0 : int.Parse(tableCollection[i][3].ToString());
            row.j = string.IsNullOrEmpty(tableCollection[i][4].ToString()) ? 0 : int.Parse(tableCollection[i][4].ToString());
            row.startEvnets = tableCollection[i][5].ToString();
            row.endEvents = tableCollection[i][6].ToString();
            row.speakerIndex = string.IsNullOrEmpty(tableCollection[i][7].ToString()) ? 0 : int.Parse(tableCollection[i][7].ToString());
            row.contents = new string[3];
            row.contents[0] = tableCollection[i][8].ToString();
            row.contents[1] = tableCollection[i][9].ToString();
            row.contents[2] = tableCollection[i][10].ToString();
            row.frameName = tableCollection[i][11].ToString();
            row.name1 = tableCollection[i][12].ToString();
            row.face1 = tableCollection[i][13].ToString();
            row.pos1 = tableCollection[i][14].ToString();
            row.att1 = tableCollection[i][15].ToString();
            row.name2 = tableCollection[i][16].ToString();
            row.face2 = tableCollection[i][17].ToString();
            row.pos2 = tableCollection[i][18].ToString();
            row.att2 = tableCollection[i][19].ToString();
            row.name3 = tableCollection[i][20].ToString();
            row.face3 = tableCollection[i][21].ToString();
            row.pos3 = tableCollection[i][22].ToString();
            row.att3 = tableCollection[i][23].ToString();
            row.speakSpeed = tableCollection[i][24].ToString().TortabexToFloat();
            RowCfgDialogues.Add(row);
        }

        //幕间气泡对话填充
        tableCollection = ReadExcel(Application.streamingAssetsPath + "/Dialogue.xlsx", 0);
        // Ids and flags are added in step, so the same index in both lists describes one sheet
        // row.
        GameManager.Instance.Ids = new List<int>();
        GameManager.Instance.Bubbles = new List<bool>();
        for (int i = 1; i < tableCollection.Count; i++)
        {
            if (!string.IsNullOrEmpty(tableCollection[i][0].ToString()))
            {
                GameManager.Instance.Ids.Add(int.Parse(tableCollection[i][1].ToString()));
                GameManager.Instance.Bubbles.Add((tableCollection[i][0].ToString() == "1" ? true : false));
            }
            else
            {
                continue;
            }
        }


        tableCollection = ReadExcel(Application.streamingAssetsPath + "/DialogueBubble.xlsx", 1);
        for (int i = 3; i < tableCollection.Count; i++)
        {
            RowCfgDialogueBubble row = new RowCfgDialogueBubble();
            row.id = string.IsNullOrEmpty(tableCollection[i][0].ToString()) ? 0 : int.Parse(tableCollection[i][0].ToString());
            row.nextID = string.IsNullOrEmpty(tableCollection[i][1].ToString()) ? 0 : int.Parse(tableCollection[i][1].ToString());
            row.z = string.IsNullOrEmpty(tableCollection[i][2].ToString()) ? 0 : int.Parse(tableCollection[i][2].ToString());
            row.d = string.IsNullOrEmpty(tableCollection[i][3].ToString()) ? 0 : int.Parse(tableCollection[i][3].ToString());
            row.j = string.IsNullOrEmpty(tableCollection[i][4].ToString()) ? 0 : int.Parse(tableCollection[i][4].ToString());
            row.startEvnets = tableCollection[i][5].ToString();
            row.endEvents = tableCollection[i][6].ToString();
            row.speakerName = tableCollection[i][7].ToString();
            row.contents = new string[3];
            row.contents[0] = tableCollection[i][8].ToString();
            row.contents[1] = tableCollection[i][9].ToString();
            row.contents[2] = tableCollection[i][10].ToString();
            row.frameName = tableCollection[i][11].ToString();
            row.targetId = tableCollection[i][12].ToString();
            row.frameDir = string.IsNullOrEmpty(tableCollection[i][13].ToString()) ? 0 : int.Parse(tableCollection[i][13].ToString());
            row.aContents = new string[3];
            row.aContents[0] = tableCollection[i][14].ToString();
            row.aContents[1] = tableCollection[i][15].ToString();
            row.aContents[2] = tableCollection[i][16].ToString();
            row.aNext = string.IsNullOrEmpty(tableCollection[i][17].ToString()) ? 0 : int.Parse(tableCollection[i][17].ToString());
            row.aEvent = tableCollection[i][18].ToString();
            row.bContents = new string[3];
            row.bContents[0] = tableCollection[i][19].ToString();
            row.bContents[1] = tableCollection[i][20].ToString();
            row.bContents[2] = tableCollection[i][21].ToString();
            row.bNext = string.IsNullOrEmpty(tableCollection[i][22].ToString()) ? 0 : int.Parse(tableCollection[i][22].ToString());
            row.bEvent = tableCollection[i][23].ToString();
            row.cContents = new string[3];
            row.cContents[0] = tableCollection[i][24].ToString();
            row.cContents[1] = tableCollection[i][25].ToString();
            row.cContents[2] = tableCollection[i][26].ToString();
            row.cNext = string.IsNullOrEmpty(tableCollection[i][27].ToString()) ? 0 : int.Parse(tableCollection[i][27].ToString());
            row.cEvent = tableCollection[i][28].ToString();
            row.dContents = new string[3];
            row.dContents[0] = tableCollection[i][29].ToString();
            row.dContents[1] = tableCollection[i][30].ToString();
            row.dContents[2] = tableCollection[i][31].ToString();
            row.dNext = string.IsNullOrEmpty(tableCollection[i][32].ToString()) ? 0 : int.Parse(tableCollection[i][32].ToString());
            row.dEvent = tableCollection[i][33].ToString();
            row.speakSpeed = tableCollection[i][34].ToString().TortabexToFloat();
            RowCfgDialogueBubbles.Add(row);
        }
    }
    /// <summary>
    /// Opens the .xlsx read-only while allowing other readers, reads the whole workbook into a
    /// DataSet and returns the rows of the sheet at the given index.
    /// </summary>
    DataRowCollection ReadExcel(string _path, int _sheetIndex = 0)
    {
        IExcelDataReader excelDataReader = ExcelReaderFactory.CreateOpenXmlReader(File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read));
        return excelDataReader.AsDataSet().Tables[_sheetIndex].Rows; ;
    }
}
/// <summary>
/// 对话类型
/// </summary>
public enum DialogueType
{
    /// <summary>
    /// 动作
    /// </summary>
    Action,
    /// <summary>
    /// 战斗
    /// </summary>
    Battle,
    /// <summary>
    /// NPC对话
    /// </summary>
    Npc
}

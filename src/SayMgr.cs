/*
 * Runs a dialogue box that types out configured lines one step at a time. Say opens the box,
 * schedules the opening sound and starts Saying. Saying finds a row in the communication config,
 * types its localized text through SayWordByWord, waits the row's waitTime, then chains to nextId
 * or calls CloseFrame. SayWordByWord reads inline markup: 【…】 runs events through ExecuteEvent,
 * |…| wraps each character in a prefix and suffix, and {…} appears as one unit. The m_Close flag
 * lets a scene-switch event or a battle restart close an open box after stopping every running
 * coroutine.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using System;
using Spine;
using JetBrains.Annotations;
using System.Text;
using Spine.Unity.Examples;

/// <summary>
/// 对话框管理器
/// </summary>
public class SayMgr : MonoBehaviour
{
    /// <summary>单例</summary>
    public static SayMgr Instance;

    /// <summary>通用对话音效</summary>
    [EnumName("音效")]
    public EnumAudioClip Clip;

    /// <summary>spine动画组件</summary>
    [FieldName("头像Spine")]
    public SkeletonGraphic SpineAnim;

    /// <summary>对话框动画组件</summary>
    [FieldName("动画组件")]
    public Animator Anim;

    /// <summary>文本组件</summary>
    [FieldName("文本组件")]
    public TransText Text;

    /// <summary>边框RectTransform</summary>
    [FieldName("需要动态调整宽度的部分")]
    public RectTransform Frame;

    /// <summary>最小宽度</summary>
    [FieldName("最小宽度")]
    public float Min;

    /// <summary>多少个英文字母播放一次音效</summary>
    [FieldName("多少个英文字母播放一次音效")]
    public int EnglishCount = 2;

    /// <summary>各种语言的说话速度</summary>
    [FieldName("各种语言说话速度")]
    public List<float> SpeakSpeed = new List<float>();

    /// <summary>弹出音效</summary>
    [EnumName("出现音效")]
    public EnumAudioClip ShowClip;

    /// <summary>出现音效延时</summary>
    [FieldName("出现音效延时")]
    public float ShowClipDelay;

    /// <summary>隐藏音效</summary>
    [EnumName("消失音效")]
    public EnumAudioClip HideClip;

    /// <summary>隐藏音效延时</summary>
    [FieldName("消失音效延时")]
    public float HideClipDelay;

    /// <summary>当前说话数量</summary>
    private int m_CurCount;

    /// <summary>是否关闭了</summary>
    [HideInInspector]
    public bool m_Close;

    // 设置整个脚本的实例为本脚本
    private void Awake()
    {
        // Each Awake overwrites Instance, so the most recently awakened SayMgr is the one other
        // code reaches.
        Instance = this;
    }
    private void Start()
    {
        // The box counts as closed until Say runs, so the scene-switch handler and Update do
        // nothing before then.
        m_Close = true;
        // On a scene switch an open box is closed; StopAllCoroutines runs first so a typing or
        // chained Saying coroutine cannot keep writing after the close animation starts. The
        // handler returns null because it produces no result.
        EventMgr.RegisterEvent("切换场景", (a) =>
        {
            if (!m_Close)
            {
                StopAllCoroutines();
                StartCoroutine(CloseFrame());
            }
            return null;
        });
    }

    private void Update()
    {
        // Polled every frame; CloseFrame sets m_Close to true at once, so the close starts only
        // once per restart rather than once per frame.
        if (!m_Close && BattleManager.Instance.ReStarting)
        {
            StopAllCoroutines();
            StartCoroutine(CloseFrame());
        }
    }

    /// <summary>
    /// 监听聊天框
    /// </summary>
    public void Say(int dialogueID)
    {
        // Stops any earlier conversation so two Saying chains cannot write into the same text at
        // the same time.
        StopAllCoroutines();
        m_Close = false;
        transform.localScale = Vector3.one;
        // One-shot timer for the opening sound; the delay is set in seconds and the task takes
        // milliseconds, e.g. ShowClipDelay 0.2 becomes 200 ms.
        TimeManager.Timer.AddTimeTask((a) =>
        {
            AudioMgr.PlaySound(ShowClip, AudioMgr.AudioType.Sound, true);
        }, ShowClipDelay * 1000, TimeUnit.Millisecond, 1);
        Anim.Play("打开对话框");
        StartCoroutine(Saying(dialogueID));
    }

    /// <summary>
    /// 说话
    /// </summary>
    /// <param name="dialogueID"></param>
    /// <returns></returns>
    public IEnumerator Saying(int dialogueID)
    {
        //获取当前对话行
        RowCfgCommunication row = null;
        // The scan does not stop at the first match, so if two rows share an id the last one wins.
        ConfigManager.Instance.cfgCommunication.AllConfigs.ForEach((a) =>
        {
            if (a.id == dialogueID)
            {
                row = a;
            }
        });
        // A row whose non-empty condition fails is skipped, and the row with the next id (id + 1)
        // is tried in its place. This coroutine then ends while the new one runs on its own.
        if (!string.IsNullOrEmpty(row.condition) && !ToolFun.ExecuteJudgeEvents(row.condition))
        {
            StartCoroutine(Saying(row.id + 1));
            yield break;
        }
        SpineAnim.AnimationState.SetAnimation(0, row.spineAnim, true);
        // The language enum's hash code is its underlying value, so it indexes contents in enum
        // order. "^" becomes a line break and "%" becomes "#" before typing.
        string content = row.contents[GameManager.Instance.LanguageId.GetHashCode()].Replace("^", "\n").Replace("%", "#");
        //逐字说话
        yield return StartCoroutine(SayWordByWord(content));
        //停留
        yield return new WaitForSeconds(row.waitTime);
        // A nextId of 0 ends the conversation. Otherwise a new Saying is started without being
        // awaited, and this one finishes.
        if (row.nextId != 0)
        {
            StartCoroutine(Saying(row.nextId));
        }
        else
        {
            StartCoroutine(CloseFrame());
        }
    }

    /// <summary>
    /// Returns only the visible characters. 【…】 and &lt;…&gt; spans are skipped whole, the
    /// characters {, } and | are dropped but their contents kept, then "KKK" is removed; e.g.
    /// "a【x】{bc}&lt;b&gt;d" gives "abcd". A 【 or &lt; with no closing mark is dropped, and the rest
    /// is kept.
    /// </summary>
    private string GetRealContent(string content)
    {
        string realStr = "";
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
            }
            else if (content[i] == '<')
            {
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '>')
                    {
                        i = j;
                        break;
                    }
                }
            }
            else if (content[i] != '{' && content[i] != '}' && content[i] != '|')
            {
                realStr += content[i];
            }
        }

        return realStr.Replace("KKK", "");
    }

    /// <summary>
    /// 逐字说话
    /// </summary>
    /// <returns></returns>
    private IEnumerator SayWordByWord(string content)
    {
        // Seconds to wait after each sound step, chosen by the same language index as the row's
        // contents.
        float speakSpeed = SpeakSpeed[GameManager.Instance.LanguageId.GetHashCode()];
        StringBuilder dialogue = new StringBuilder();
        for (int i = 0; i < content.Length; i++)
        {
            // The text between 【 and 】 is passed to ExecuteEvent, and typing stays paused until
            // that event's coroutine ends. An unclosed 【 is skipped, and typing goes on from the
            // next character.
            if (content[i] == '【')
            {
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '】')
                    {
                        int begin = i + 1;
                        string eventStr = content.Substring(begin, j - begin);
                        i = j;
                        yield return StartCoroutine(ExecuteEvent(eventStr));
                        break;
                    }
                }
            }
            else if (content[i] == '|')
            {
                string rhythmStr = "";
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '|')
                    {
                        int begin = i + 1;
                        rhythmStr = content.Substring(begin, j - begin);
                        i = j;
                        break;
                    }
                }

                // Part 0 is the prefix, part 1 the characters to type and part 2 the suffix. E.g.
                // prefix P, characters "ab" and suffix S append "PaS" and then "PbS", with a sound
                // step after each.
                string[] rhythmParam = rhythmStr.SplitTortabex().ToArray();
                string temp2 = rhythmParam[1];
                for (int j = 0; j < temp2.Length; j++)
                {
                    char cc = temp2[j];
                    dialogue.Append(rhythmParam[0] + cc.ToString() + rhythmParam[2]);
                    Text.text = dialogue.ToString();

                    // In English a sound and wait happen only when the counter reaches
                    // EnglishCount. Every other language gets one per character.
                    if (GameManager.Instance.LanguageId == LanguageId.English)
                    {
                        m_CurCount += 1;
                        if (m_CurCount >= EnglishCount)
                        {
                            m_CurCount = 0;
                            yield return PlaySoundAndDelay(speakSpeed);
                        }

                    }
                    else
                    {
                        yield return PlaySoundAndDelay(speakSpeed);
                    }
                }
            }
            else if (content[i] == '{')
            {
                // The whole {…} span is appended at once and counts as a single typing step, e.g.
                // {abc} shows three letters with one sound.
                string temp = "";
                for (int j = i + 1; j < content.Length; j++)
                {
                    if (content[j] == '}')
                    {
                        int begin = i + 1;
                        temp = content.Substring(begin, j - begin);
                        i = j;
                        dialogue.Append(temp);
                        Text.text = dialogue.ToString();
                        if (GameManager.Instance.LanguageId == LanguageId.English)
                        {
                            m_CurCount += 1;
                            if (m_CurCount >= EnglishCount)
                            {
                                m_CurCount = 0;
                                yield return PlaySoundAndDelay(speakSpeed);
                            }
                        }
                        else
                        {
                            yield return PlaySoundAndDelay(speakSpeed);
                        }
                        break;
                    }
                }
            }
            else
            {
                // A plain character is appended and shown, followed by the same language-dependent
                // sound step.
                dialogue.Append(content[i]);
                Text.text = dialogue.ToString();
                if (GameManager.Instance.LanguageId == LanguageId.English)
                {
                    m_CurCount += 1;
                    if (m_CurCount >= EnglishCount)
                    {
                        m_CurCount = 0;
                        yield return PlaySoundAndDelay(speakSpeed);
                    }
                }
                else
                {
                    yield return PlaySoundAndDelay(speakSpeed);
                }
            }
        }
    }

    /// <summary>
    /// The event is split on the ASCII comma if one is present, otherwise on the full-width comma.
    /// param[0] picks the handler, and an unknown name does nothing.
    /// </summary>
    private IEnumerator ExecuteEvent(string eventData)
    {
        string[] param = eventData.Contains(",")?eventData.Split(',') : eventData.Split('，');
        switch (param[0])
        {
            case "特殊事件":
                yield return StartCoroutine(SpecialEvent(param));
                break;
            case "对话暂停":
                yield return StartCoroutine(Pause(param));
                break;
            case "话框抖动":
                yield return StartCoroutine(FrameShake(param));
                break;
            case "切换动画":
                yield return StartCoroutine(SetSpineAnim(param));
                break;
            case "显示气泡表情":
                yield return StartCoroutine(ShowExpressionBubble(param));
                break;
            case "清除气泡表情":
                yield return StartCoroutine(ClearExpressionBubble(param));
                break;
        }
    }

    private IEnumerator ShowExpressionBubble(string[] param)
    {
        // The target is looked up by name from param[1]. The transform on top of that target's
        // stack is used.
        EnumTargetId target = DataMgr.TargetIdDic[param[1]];
        Transform targetTrans = TargetBuffer.TargetTransStack[target].Peek();
        // Mode "0" spawns a UI emoji near the target. Any other mode instead loops the Spine
        // animation named in param[3] on the target itself.
        if (param[2] == "0")
        {
            // Viewport coordinates (0–1) are mapped to a 1920×1080 space centred on zero; e.g.
            // viewport (0.75, 0.5) becomes (480, 0).
            Vector2 Point = Camera.main.WorldToViewportPoint(targetTrans.position);
            Vector2 ViewportPoint = new Vector2(
                1920 * Point.x - 1920 * 0.5f,
                1080 * Point.y - 1080 * 0.5f);
            Vector2 selfOffset = new Vector2(param[4].TortabexToFloat(), param[5].TortabexToFloat());
            // The prefab path comes from param[3] and is loaded as permanent, then parented under
            // the dialogue panel.
            GameObject emoji = GameObject.Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[param[3]], AssetLoadType.Permanent), DialoguePanel.Instance.transform);
            emoji.GetComponent<RectTransform>().anchoredPosition = ViewportPoint + selfOffset;
            // The emoji is stored and named after the target's name, which is how
            // ClearExpressionBubble finds it later.
            DialoguePanel.Instance.Emojs.Add(emoji);
            emoji.name = param[1];
            // A param[6] of "-1" mirrors the emoji horizontally.
            if (param[6] == "-1")
            {
                emoji.transform.FlipHorizontal(true);
            }
        }
        else
        {
            if (targetTrans.GetComponent<TargetTool>().TargetId == EnumTargetId.Player || targetTrans.GetComponent<TargetTool>().TargetId == EnumTargetId.琪露诺)
            {
                Player.Spine.Anim.Skeleton.SetAttachment("eye1", "eye1");
            }
            Player.Spine.Anim.Skeleton.SetAttachment("eye1", "eye1");
          
            SkeletonAnimation spineAnim = targetTrans.GetComponent<TargetTool>().SpineAnim;
            
            Debug.Log("设置小人动画:" + param[3]);
            
            spineAnim.state.SetAnimation(0, param[3], true);
        }
        yield return null;
    }

    /// <summary>
    /// Mode "0" shrinks every emoji with this target's name to zero scale over 0.25 s; the objects
    /// stay in the list. Other modes return the target's Spine to an idle animation chosen per
    /// target, and targets not listed keep their current animation.
    /// </summary>
    private IEnumerator ClearExpressionBubble(string[] param)
    {
        EnumTargetId target = DataMgr.TargetIdDic[param[1]];
        Transform targetTrans = TargetBuffer.TargetTransStack[target].Peek();
        if (param[2] == "0")
        {
            DialoguePanel.Instance.Emojs.ForEach((a) =>
            {
                if (a.name == param[1])
                {
                    a.transform.DOScale(Vector3.zero, 0.25f);
                }
            });
        }
        else
        {
            SkeletonAnimation spineAnim = targetTrans.GetComponent<TargetTool>().SpineAnim;
            switch (target)
            {
                case EnumTargetId.琪露诺:
                    spineAnim.state.SetAnimation(0, "普通呼吸", true);
                    break;
                case EnumTargetId.Player:
                    spineAnim.state.SetAnimation(0, "普通呼吸", true);
                    break;
                case EnumTargetId.皮丝:
                    spineAnim.state.SetAnimation(0, "呼吸", true);
                    break;
                case EnumTargetId.Marisa:
                    spineAnim.state.SetAnimation(0, "breathing", true);
                    break;
                case EnumTargetId.Youmu:
                    spineAnim.state.SetAnimation(0, "妖梦A/架势", true);
                    break;
                case EnumTargetId.Miyoi:
                    spineAnim.state.SetAnimation(0, "呼吸", true);
                    break;
                case EnumTargetId.Suika:
                    spineAnim.state.SetAnimation(0, "anim/idle", true);
                    break;
                case EnumTargetId.Reisen:
                    spineAnim.state.SetAnimation(0, "anime/待机1/微笑", true);
                    break;
                    case EnumTargetId.Reisen_1:
                        spineAnim.state.SetAnimation(0, "anime/待机1/微笑", true);
                        break;
                    case EnumTargetId.Tewi:
                    // Tewi's idle depends on the save's CurrentIntermission: 1 uses the board-talk
                    // loop, and any other value uses the smiling idle.
                    if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.CurrentIntermission != 1)
                    {
                        spineAnim.state.SetAnimation(0, "待机/微笑", true);
                    }
                    else
                    {
                        spineAnim.state.SetAnimation(0, "看板子对话2", true);
                    }
                    break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Loops the portrait animation named in param[1], then finishes at once.
    /// </summary>
    public IEnumerator SetSpineAnim(string[] param)
    {
        SpineAnim.AnimationState.SetAnimation(0, param[1], true);
        yield break;
    }

    /// <summary>
    /// If param[1] is "停留", param[2] gives a wait in seconds, and the events start at index 3;
    /// otherwise they start at index 1. The parts are joined with full-width commas for
    /// ExecuteEvents; e.g. [特殊事件, 停留, 2, A, B] runs "A，B", then waits 2 s.
    /// </summary>
    public IEnumerator SpecialEvent(string[] param)
    {
        float isWait = 0;
        if (param[1] == "停留")
        {
            isWait = ToolFun.TortabexToFloat(param[2]);
        }
        if (isWait == 0)
        {
            string events = "";
            for (int i = 1; i < param.Length; i++)
            {
                if (i == param.Length - 1)
                {
                    events += param[i];
                }
                else
                {
                    events += param[i] + "，";
                }
            }
            ToolFun.ExecuteEvents(events);
            yield return null;
        }
        else
        {
            string events = "";
            for (int i = 3; i < param.Length; i++)
            {
                if (i == param.Length - 1)
                {
                    events += param[i];
                }
                else
                {
                    events += param[i] + "，";
                }
            }
            ToolFun.ExecuteEvents(events);
            yield return new WaitForSeconds(isWait);
        }
    }

    /// <summary>
    /// 对话暂停
    /// </summary>
    public IEnumerator Pause(string[] param)
    {
        // Holds the typing for param[1] seconds.
        yield return new WaitForSeconds(ToolFun.TortabexToFloat(param[1]));
    }

    /// <summary>
    /// 话框抖动
    /// </summary>
    public IEnumerator FrameShake(string[] param)
    {
        //播放抖动动画
        Anim.Play("话框抖动");
        // Starts the shake animation and resumes after one frame without waiting for it to finish.
        yield return null;
    }

    /// <summary>
    /// 播放音效并延迟
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlaySoundAndDelay(float speakSpeed1)
    {
        // One typing step: the dialogue sound plays, then the coroutine waits speakSpeed1 seconds.
        AudioMgr.PlaySoundGP(Clip, 0, AudioMgr.AudioType.Sound, true);
        yield return new WaitForSeconds(speakSpeed1);
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    public IEnumerator CloseFrame()
    {
        // The flag is set first so Update and the scene-switch handler do not start another close.
        // The hide sound uses the same seconds-to-milliseconds delay as the opening sound.
        m_Close = true;
        TimeManager.Timer.AddTimeTask((a) =>
        {
            AudioMgr.PlaySound(HideClip, AudioMgr.AudioType.Sound, true);
        }, HideClipDelay * 1000, TimeUnit.Millisecond, 1);
        Anim.Play("关闭对话框");
        yield break;
    }
}

/*
 * Runs one battle phase as a scene singleton, answering named EventMgr events whose handlers are
 * registered in Start and removed in OnDestroy. Heat sinks (SanReZhuangZhi) and ZZZSlot objects
 * add themselves to Items and Slots. While ZZZStart is set and no restart, skip or player death is
 * in effect, each frame advances Progress, fires config-driven events about ten times a second
 * and, on a random timer, shows one idle heat sink chosen by weight. A looping warning sound fades
 * in while any heat sink shows its Warning object and fades out otherwise. Reward and fire-support
 * requests spawn prefabs into free slots, and ZZZP1Finish or BossDes end the phase by destroying
 * this object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ZZZMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that ZZZSlot.Start, which runs after the scene's Awake calls, finds it and
    /// registers directly.
    /// </summary>
    public static ZZZMgr Instance;
    
    [Header("散热器配置")]
    [EnumName("散热装置警报音效")]
    public EnumAudioClip WarningClip;
    [EnumName("降温音效")]
    public EnumAudioClip DownClip;
    [Tooltip("可以设置多个一样的预制体，也可以设置不同的预制体，让散热装置有差分")]
    [FieldName("散热装置预制体")]
    public List<GameObject> SanReZhuangZhiPrefabs;
    /// <summary>
    /// Start assigns this to every heat sink already in Items, so an item that registers later
    /// keeps whatever weight it had.
    /// </summary>
    [FieldName("散热器初始随机权重")]
    public float InitWeight;
    /// <summary>
    /// WeightAdjust adds this to every item other than the one passed in.
    /// </summary>
    [FieldName("散热器每次出现增加别人权重")]
    public float AddWeight;
    /// <summary>
    /// Passed to Show each time ShowSanReZhuangZhi picks an item.
    /// </summary>
    [FieldName("散热器初始温度")]
    public float InitTemperature;
    [FieldName("散热器温度上限")]
    public float MaxTemperature;
    [FieldName("散热器升温速度")]
    public float AddSpeed;
    [FieldName("散热器升温延时")]
    public float AddDelay;
    [FieldName("散热器出现时降温延时")]
    public float MinusDelay;
    [FieldName("散热器降温速度")]
    public float MinusSpeed;
    [FieldName("笨蛋散热半径")]
    public float SanReRadius;
    /// <summary>
    /// x and y are the lower and upper bounds, in seconds, of the random wait between timed
    /// appearances; Random.Range with floats can return either end.
    /// </summary>
    [FieldName("散热器出现随机时长范围")]
    public Vector2 TimeRange;
    
    /// <summary>
    /// The level argument of CallGoods and FireSupport picks a list: 1 and 2 map to the first two,
    /// any other value to the third. The picked list must not be empty, since Random.Range(0, 0)
    /// returns 0 and indexing an empty list throws.
    /// </summary>
    [Header("各级别奖励预制体数组"), Tooltip("释放时，会从对应等级的数组里随机抽取一个")]
    public List<GameObject> Goods1;
    public List<GameObject> Goods2, Goods3;
    
    [Header("各级别火力支援预制体数组")]
    public List<GameObject> Fire1;
    public List<GameObject> Fire2, Fire3;
    
    /// <summary>
    /// Filled by ZZZSlot.AddSlot, which skips duplicates; a slot counts as free while its Child is
    /// null.
    /// </summary>
    [HideInInspector] 
    public List<ZZZSlot> Slots = new List<ZZZSlot>();
    /// <summary>
    /// Heat sinks that have added themselves; Update, the Show event and the temperature and count
    /// events read this list.
    /// </summary>
    [HideInInspector] 
    public List<SanReZhuangZhi> Items = new List<SanReZhuangZhi>();
    /// <summary>
    /// Seconds added in Update only while all its gates pass, so time spent stopped, restarting,
    /// skipping or dead does not count; handed with a setter to ToolFun.EventTemplate for the
    /// ZZZProgress event.
    /// </summary>
    [HideInInspector] 
    public float Progress;
    /// <summary>
    /// Ids of config events already fired; CheckEvent uses it so that each id fires at most once
    /// while this manager lives.
    /// </summary>
    [HideInInspector] 
    public List<int> HistoryEventId = new List<int>();
    /// <summary>
    /// While this is false, Update does nothing except fade out the warning sound.
    /// </summary>
    [HideInInspector] 
    public bool ZZZStart;
    
    /// <summary>
    /// Gates both the timed appearances and the warning sound in Update; Open, SRZZTempOpen and
    /// ZZZPerformanceFinish case 1 set it, while Close, SRZZTempClose and Close1 clear it.
    /// </summary>
    public bool m_ShowSanReZhuangZhi;
    
    /// <summary>
    /// Accumulates frame time; once it passes 0.1 s, CheckEvent runs and the value goes back to
    /// zero.
    /// </summary>
    private float m_CurEventCheckCD;
    /// <summary>
    /// Countdown to the next timed appearance; -1 means no wait has been rolled yet, and Update
    /// rolls one from TimeRange when it sees that value.
    /// </summary>
    private float m_CurShowCDTime = -1;

    /// <summary>
    /// Player HP as it was when Start ran; the field is static, so it stays readable after this
    /// object is destroyed.
    /// </summary>
    public static float m_MaxHP;
    public bool StartT;
    
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Resets RobotDesCount, the restart flag that Update checks, and SRZZNumb, which
        // ZZZP1Finish later compares with 3.
        GameManager.Instance.RobotDesCount = 0;
        PausePanel.Instance.Restarting=false;
        GameManager.Instance.SRZZNumb = 3;
        m_MaxHP = Player.Instance.CurHP;
        BattleManager.Instance.ZZZP1 = true;
        
        #region 事件监听
        EventMgr.RegisterEvent(EventName.OpenSRZZ, Open);
        EventMgr.RegisterEvent(EventName.CloseSRZZ, Close);
        EventMgr.RegisterEvent(EventName.SRZZTempClose, SRZZTempClose);
        EventMgr.RegisterEvent(EventName.SRZZTempOpen, SRZZTempOpen);
        EventMgr.RegisterEvent(EventName.SRZZFinish, Close1);
        EventMgr.RegisterEvent(EventName.ZZZP1Finish, ZZZP1Finish);
        EventMgr.RegisterEvent(EventName.ZZZPerformance, ZZZPerformance);
        EventMgr.RegisterEvent(EventName.ZZZPerformanceFinish, ZZZPerformanceFinish);
        EventMgr.RegisterEvent(EventName.ShowSanReZhuangZhi, ShowSanReZhuangZhiEvent);
        EventMgr.RegisterEvent(EventName.ZZZProgress, ZZZProgressEvent);
        EventMgr.RegisterEvent(EventName.BossDes, Des);
        EventMgr.RegisterEvent(EventName.CallGoods, CallGoodsEvent);
        EventMgr.RegisterEvent(EventName.FireSupport, FireSupportEvent);
        EventMgr.RegisterEvent(EventName.SanReZhuangZhiCount, SanReZhuangZhiCountEvent);
        EventMgr.RegisterEvent(EventName.SanReZhuangZhiT, SanReZhuangZhiTEvent);
        #endregion
        
        // Each slot and heat sink that has started adds itself when this fires; one that starts
        // later adds itself from its own Start.
        EventMgr.ExecuteEvent(EventName.AddSlot);
        
        // This must come after the AddSlot broadcast, because only items already in Items receive
        // InitWeight.
        Items.ForEach(a => a.Weight = InitWeight);
        Player.Spine.CanChange=true;
        // Tracks above index 0 are cleared so that only the base track plays the breathing
        // animation forced next.
        if (Player.Spine.Anim.state.Tracks.Count > 1)
        {
            for (int i = 1; i < Player.Spine.Anim.state.Tracks.Count; i++)
            {
                Player.Spine.Anim.state.ClearTrack(i);
            }
        }
        Player.Spine.SetAnimForce(Player.Spine.普通呼吸, true,true);
        DynamicPanel.Instance.ShowNPCTip = true;
        
        // Frees the player 1000 ms after Start.
        TimeManager.Timer.AddTimeTask((int a) =>
        {
            Player.Instance.Free(true);
        }, 1000f, TimeUnit.Millisecond, 1);
        // During an intermission the battle panels are left as they are.
        if (!BattleManager.Instance.IsIntermission)
        {
            BattlePanel.Instance.BossFade.gameObject.SetActive(false);
            BattlePanel.Instance.PlayerFade.gameObject.SetActive(true);
            BattlePanel.Instance.Show();
        }
    }

    /// <summary>
    /// Counts heat sinks not marked dead and hands the count and a setter to ToolFun.EventTemplate.
    /// </summary>
    private object SRZZCount(object[] arg)
    {
        int count = 0;
        foreach (var VARIABLE in Items)
        {
            if(!VARIABLE.IsDie) count++;
        }
        return ToolFun.EventTemplate(count, arg, x => count = x, OwnerType.None);
    }

    /// <summary>
    /// Re-enables timed appearances and immediately shows one idle heat sink, where idle means not
    /// dead, not showing and Hiding at or below zero. When one is shown, the countdown is rerolled
    /// from TimeRange; otherwise the old countdown carries on.
    /// </summary>
    private object SRZZTempOpen(object[] arg)
    {
        print("散热装置临时性开启逻辑");
        m_ShowSanReZhuangZhi = true;
        List<SanReZhuangZhi> idleItems = new List<SanReZhuangZhi>();
        foreach (var VARIABLE in Items)
        {
            if (!VARIABLE.IsDie && !VARIABLE.IsShow && VARIABLE.Hiding <= 0)
            {
                idleItems.Add(VARIABLE);
            }
        }
        if (idleItems.Count > 0)
        {
            m_CurShowCDTime = Random.Range(TimeRange.x, TimeRange.y);
            ShowSanReZhuangZhi(idleItems);
        }

        return null;
    }

    /// <summary>
    /// Disables timed appearances and calls Hide on every heat sink, whether it is showing or not;
    /// m_CurShowCDTime is kept and resumes when appearances are re-enabled.
    /// </summary>
    private object SRZZTempClose(object[] arg)
    {
        m_ShowSanReZhuangZhi = false;
        print("散热装置临时性暂停逻辑");

        Items.ForEach(a => a.Hide());
        return null;
    }

    /// <summary>
    /// Same as Close, but also hides the heat sinks that are showing, and only those.
    /// </summary>
    private object Close1(object[] arg)
    {
        Close(null);
        Items.ForEach(a =>
        {
            if (a.IsShow)
            {
                a.Hide();
            }
        });
        return null;
    }

    /// <summary>
    /// arg[1] selects the branch: with fewer than two entries the first branch runs without
    /// parsing, 1 also runs it, 2 runs the second, and any other value does nothing. Both branches
    /// hide the battle panel, clear the upper animation tracks, block pausing and hold the player
    /// in Static; they differ only in the camera-move string and where the player is placed.
    /// </summary>
    private object ZZZPerformance(object[] arg)
    {
        if (arg.Length<2||int.Parse(arg[1].ToString())==1)
        {
            BattlePanel.Instance.Hide();
            
            if (Player.Spine.Anim.state.Tracks.Count > 1)
            {
                for (int i = 1; i < Player.Spine.Anim.state.Tracks.Count; i++)
                {
                    Player.Spine.Anim.state.ClearTrack(i);
                }
            }

            Player.CanOpenPause = false;
            Player.StateDic[State.Static].OnEnter();
            // Re-enters Static at 0, 20, 80, 180 and 320 ms (i*i*20 for i = 0..4), on top of the
            // immediate call above.
            for (int i = 0; i < 5; i++)
            {
                TimeManager.Timer.AddTimeTask((int a) =>
                {
                    Player.StateDic[State.Static].OnEnter();
                    
                }, i*i*20, TimeUnit.Millisecond, 1);
            }

            // At 800 ms the vanish animation and camera commands run, and the nested task moves
            // the player 800 ms after that, 1600 ms after the call.
            TimeManager.Timer.AddTimeTask((int a) =>
            {
                Player.Animator.Play("主角消失");
                EventMgr.ExecuteEvent(EventName.BanAux);
                ToolFun.ExecuteEvents("分身小怪延迟消失");
                ToolFun.ExecuteEvents("镜头移动，0，3，0.3");
                ToolFun.ExecuteEvents("镜头缩放，4，0.3");
                TimeManager.Timer.AddTimeTask((int b) =>
                {
                    Player.Instance.transform.position = new Vector3(-10, 0, 0);
                }, 800, TimeUnit.Millisecond, 1); 
            }, 800, TimeUnit.Millisecond, 1);
        }
        else if (int.Parse(arg[1].ToString()) == 2)
        {
            BattlePanel.Instance.Hide();
            
            if (Player.Spine.Anim.state.Tracks.Count > 1)
            {
                for (int i = 1; i < Player.Spine.Anim.state.Tracks.Count; i++)
                {
                    Player.Spine.Anim.state.ClearTrack(i);
                }
            }

            Player.CanOpenPause = false;
            Player.StateDic[State.Static].OnEnter();
            for (int i = 0; i < 5; i++)
            {
                TimeManager.Timer.AddTimeTask((int a) =>
                {
                    Player.StateDic[State.Static].OnEnter();
                    
                }, i*i*20, TimeUnit.Millisecond, 1);
            }

            TimeManager.Timer.AddTimeTask((int a) =>
            {
                Player.Animator.Play("主角消失");
                EventMgr.ExecuteEvent(EventName.BanAux);
                ToolFun.ExecuteEvents("分身小怪延迟消失");
                ToolFun.ExecuteEvents("镜头移动，-13，3，0.3");
                ToolFun.ExecuteEvents("镜头缩放，4，0.3");
                TimeManager.Timer.AddTimeTask((int b) =>
                {
                    Player.Instance.transform.position = new Vector3(8, 0, 0);
                }, 800, TimeUnit.Millisecond, 1); 
            }, 800, TimeUnit.Millisecond, 1);
        }

        return null;
    }
    
    /// <summary>
    /// Unlike ZZZPerformance, this needs arg to hold at least two entries, because every branch
    /// parses arg[1]. Case 1 also re-enables timed appearances, case 2 leaves them as they are, and
    /// case 3 does nothing. In cases 1 and 2 the appear animation and InitAux run at once, while
    /// releasing the camera, allowing pause and returning the player to Normal wait 600 ms.
    /// </summary>
    private object ZZZPerformanceFinish(object[] arg)
    {
        if (int.Parse(arg[1].ToString()) == 1)
        {
            m_ShowSanReZhuangZhi = true;
            StartT = true;
            TimeManager.Timer.AddTimeTask((int b) =>
            {
                ToolFun.ExecuteEvents("镜头释放");
                Player.CanOpenPause = true;
                Player.StateDic[State.Normal].OnEnter();
            }, 600, TimeUnit.Millisecond, 1);
            Player.Animator.Play("主角出现");
            EventMgr.ExecuteEvent(EventName.InitAux);

            print(8888);
            ToolFun.ExecuteEvents("镜头移动，-4.670619，5.85，0.4");
            ToolFun.ExecuteEvents("镜头缩放，7，0.4");
            BattlePanel.Instance.Show();
        }
        else if (int.Parse(arg[1].ToString()) == 2)
        {
            StartT = true;
            TimeManager.Timer.AddTimeTask((int b) =>
            {
                ToolFun.ExecuteEvents("镜头释放");
                Player.CanOpenPause = true;
                Player.StateDic[State.Normal].OnEnter();
            }, 600, TimeUnit.Millisecond, 1);
            Player.Animator.Play("主角出现");
            EventMgr.ExecuteEvent(EventName.InitAux);

            ToolFun.ExecuteEvents("镜头移动，4.670619，5.85，0.4");
            ToolFun.ExecuteEvents("镜头缩放，7，0.4");
            
            BattlePanel.Instance.Show();
        }
        else if (int.Parse(arg[1].ToString()) == 3)
        {
        }

        return null;
    }

    private object Open(object[] arg)
    {
        m_ShowSanReZhuangZhi = true;
        
        return null;
    }
    
    private object Close(object[] arg)
    {
        m_ShowSanReZhuangZhi = false;
        
        return null;
    }

    /// <summary>
    /// Picks by weight among heat sinks whose GameObject name contains 中 and shows the chosen one
    /// with first set. When none match, the total weight is 0 and nothing is shown.
    /// </summary>
    private object ShowSanReZhuangZhiEvent(object[] arg)
    {
        List<SanReZhuangZhi> items = new List<SanReZhuangZhi>();
        Items.ForEach(a =>
        {
            if (a.name.Contains("中"))
            {
                items.Add(a);
            }
        });
        
        ShowSanReZhuangZhi(items, true);
        
        return null;
    }

    /// <summary>
    /// Adds the integer in arg[1] to every heat sink's CurTemperature, dead or not; a negative
    /// value lowers it.
    /// </summary>
    private object SanReZhuangZhiTEvent(object[] arg)
    {
        Items.ForEach(a => a.CurTemperature += int.Parse(arg[1].ToString()));
        return null;
    }

    /// <summary>
    /// Counts heat sinks that are neither dead nor showing. Unlike the spawn filter, it ignores
    /// Hiding, so an item that is still hiding is counted.
    /// </summary>
    private object SanReZhuangZhiCountEvent(object[] arg)
    {
        List<SanReZhuangZhi> idleItems = new List<SanReZhuangZhi>();
        foreach (var VARIABLE in Items)
        {
            if (!VARIABLE.IsDie && !VARIABLE.IsShow)
            {
                idleItems.Add(VARIABLE);
            }
        }

        int count = idleItems.Count;
        return ToolFun.EventTemplate(count, arg, x => count = x, OwnerType.None);
    }

    /// <summary>
    /// Ends the phase. Des destroys this object, but Unity carries out Destroy at the end of the
    /// frame, so the clamping and saving below still run.
    /// </summary>
    private object ZZZP1Finish(object[] arg)
    {
        EventMgr.ExecuteEvent(EventName.BanAux);
        BattleManager.Instance.ZZZP1 = false;
        BattleManager.Instance.Step = 1;
        Des(null);
        // When HP is at or below the floor InitHP + Data.InitialHP, it is raised to that floor
        // (capped at 10) and snowflake fragments are reset; e.g. a floor of 3 and CurHP 1 gives 3.
        if (Player.Instance.CurHP<=Player.Instance.InitHP+Player.Data.InitialHP)
        {
            Player.Instance.CurHP =Mathf.Clamp(Player.Instance.CurHP, Player.Instance.InitHP+Player.Data.InitialHP, 10);
            Player.Instance.SnowflakeFragment =(int) Player.Instance.InitHPFragment;
        }

        Player.StateDic[State.Static].OnEnter();
        // Level is clamped into [InitLevel + Data.InitialLevel, MaxLevel]; e.g. bounds of 2 and 5
        // turn 1 into 2 and 7 into 5.
        Player.Instance.CurLevel = Mathf.Clamp(Player.Instance.CurLevel, Player.Instance.InitLevel + Player.Data.InitialLevel, Player.Instance.MaxLevel);
        BaseSingleTon<SaveManager>.Instance.CurSave1Data.ZZZP1Finish = true;
        BaseSingleTon<SaveManager>.Instance.SavePlayerData(true, true, true);
        BaseSingleTon<BattleManager>.Instance.AlreadyReStart = false;
        // Start sets SRZZNumb to 3, so the achievement comes 7000 ms later only if it is still 3.
        // The delayed lambda touches only static members, so the destroyed manager does not affect
        // it.
        if (GameManager.Instance.SRZZNumb == 3)
        {
            TimeManager.Timer.AddTimeTask((int a) =>
            {
                print("散热装置完好");
                GameManager.Instance.UnlockedAchievement(EventName.ZZZPerfect);
            }, 7000, TimeUnit.Millisecond, 1);
        }
        return null;
    }
    
    private object ZZZProgressEvent(object[] arg)
    {
        return ToolFun.EventTemplate(Progress, arg, x => Progress = x, OwnerType.None);
    }

    /// <summary>
    /// Also serves as the BossDes handler; NextAction is skipped while a restart is in progress.
    /// </summary>
    private object Des(object[] arg)
    {
        EventMgr.ExecuteEvent(EventName.DesAllBossSummon);
        Destroy(gameObject);
        if (!BattleManager.Instance.ReStarting)
        {
            EventMgr.ExecuteEvent(EventName.NextAction);
        }
        return null;
    }

    /// <summary>
    /// Spawns a reward from the list for level arg[1] into a random free slot, meaning one whose
    /// Child is null. When no slot is free, the request is dropped and arg[1] is never parsed.
    /// </summary>
    private object CallGoodsEvent(object[] arg)
    {
        List<ZZZSlot> slots = new List<ZZZSlot>();
        Slots.ForEach(a =>
        {
            if (a.Child == null)
            {
                slots.Add(a);
            }
        });
        if (slots.Count > 0)
        {
            var index = Random.Range(0, slots.Count);
            var p = int.Parse(arg[1].ToString());
            var slot = slots[index];
            switch (p)
            {
                case 1: slot.Open(Goods1[Random.Range(0, Goods1.Count)]);
                    break;
                case 2: slot.Open(Goods2[Random.Range(0, Goods2.Count)]);
                    break;
                default: slot.Open(Goods3[Random.Range(0, Goods3.Count)]);
                    break;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Same slot choice as CallGoodsEvent, but draws from the Fire lists.
    /// </summary>
    private object FireSupportEvent(object[] arg)
    {
        List<ZZZSlot> slots = new List<ZZZSlot>();
        Slots.ForEach(a =>
        {
            if (a.Child == null)
            {
                slots.Add(a);
            }
        });
        if (slots.Count > 0)
        {
            var index = Random.Range(0, slots.Count);
            var p = int.Parse(arg[1].ToString());
            var slot = slots[index];
            switch (p)
            {
                case 1: slot.Open(Fire1[Random.Range(0, Fire1.Count)]);
                    break;
                case 2: slot.Open(Fire2[Random.Range(0, Fire2.Count)]);
                    break;
                default: slot.Open(Fire3[Random.Range(0, Fire3.Count)]);
                    break;
            }
        }
        
        return null;
    }
    
    private void Update()
    {
        // Fades out the warning sound before the early returns below, which would otherwise leave
        // it looping while the phase is stopped, restarting, skipped or the player is dead.
        if (m_WarningAudio != null&&(!ZZZStart||PausePanel.Instance.Restarting||BattleManager.Instance.Skip
            ||Player.Instance == null||Player.Instance.Die))
        {
            RecyleAudio();
        }
        if (!ZZZStart) return;
        if (PausePanel.Instance.Restarting) return;
        if (BattleManager.Instance.Skip) return;
        if (Player.Instance == null || Player.Instance.Die) return;
        
        if (m_ShowSanReZhuangZhi)
        {
            var warning = false;
            // The sound starts when any heat sink's Warning object is active in the hierarchy, and
            // a single looping source is kept for as long as that holds.
            Items.ForEach(a =>
            {
                if (a.Warning.activeInHierarchy)
                {
                    warning = true;
                }
            });
            if (warning)
            {
                if (m_WarningAudio == null)
                {
                    m_WarningAudio = AudioMgr.PlaySound(WarningClip, loop:true);
                    // The clip starts muted and fades over 0.5 s to the volume it was played at.
                    var targetV = m_WarningAudio.volume;
                    m_WarningAudio.volume = 0;
                    m_WarningAudio.loop = true;
                    m_AudioTween?.Kill();
                    m_AudioTween = DOTween.To(() => m_WarningAudio.volume, x => m_WarningAudio.volume = x, targetV, 0.5f);
                }
            }
            else
            {
                RecyleAudio();
            }
        }
        else
        {
            RecyleAudio();
        }

        Progress += Time.deltaTime;
        m_CurEventCheckCD += Time.deltaTime;
        // Config events are checked about ten times a second rather than every frame.
        if (m_CurEventCheckCD > 0.1f)
        {
            m_CurEventCheckCD = 0;
            CheckEvent();
        }

        if (m_ShowSanReZhuangZhi)
        {
            // While m_ShowSanReZhuangZhi is false this block is skipped, so the countdown pauses
            // and later resumes where it stopped.
            if (m_CurShowCDTime == -1)
            {
                m_CurShowCDTime = Random.Range(TimeRange.x, TimeRange.y);
            }
            m_CurShowCDTime -= Time.deltaTime;
            if (m_CurShowCDTime < 0)
            {
                List<SanReZhuangZhi> idleItems = new List<SanReZhuangZhi>();
                foreach (var VARIABLE in Items)
                {
                    if (!VARIABLE.IsDie && !VARIABLE.IsShow&&VARIABLE.Hiding<=0)
                    {
                        idleItems.Add(VARIABLE);
                    }
                }
                if (idleItems.Count > 0)
                {
                    m_CurShowCDTime = Random.Range(TimeRange.x, TimeRange.y);
                    ShowSanReZhuangZhi(idleItems);
                }
                else
                {
                    // With no idle item, the next try comes in 0.5 s rather than after a full
                    // TimeRange wait.
                    m_CurShowCDTime = 0.5f;
                }
            }
        }
    }

    private AudioSource m_WarningAudio;
    private Tween m_AudioTween;
    /// <summary>
    /// Stops the loop, fades the source to 0 over 0.5 s and returns it to AudioMgr after 1000 ms.
    /// The field is cleared at once so Update can start a new source, while the lambdas capture the
    /// local audio and so still reach the old one.
    /// </summary>
    public void RecyleAudio()
    {
        if (m_WarningAudio != null)
        {
            m_AudioTween?.Kill();
            m_WarningAudio.loop = false;
            var audio = m_WarningAudio;
            m_AudioTween = DOTween.To(() => audio.volume, x => audio.volume = x, 0, 0.5f);
            TimeManager.Timer.AddTimeTask((int a) =>
            {
                AudioMgr.RecyleAudio(audio);
            }, 1000, TimeUnit.Millisecond, 1);
            m_WarningAudio = null;
        }
    }
    /// <summary>
    /// Weighted pick: a value in [0, total] is drawn, and the first item whose running sum reaches
    /// it is shown. E.g. weights 1, 2, 3 give a total of 6; a draw of 2.5 passes 1 and stops at 3,
    /// so the second item shows. Because the float range includes its top, a draw of 6 still lands
    /// on the last item.
    /// </summary>
    private void ShowSanReZhuangZhi(List<SanReZhuangZhi> items, bool first = false)
    {
        float totalWeight = 0; 
        items.ForEach(a => totalWeight += a.Weight);
        float randomValue = Random.Range(0, totalWeight); 
        float cumulativeWeight = 0;
        foreach (var item in items)
        {
            cumulativeWeight += item.Weight;
            if (randomValue <= cumulativeWeight)
            {
                item.Show(InitTemperature, first);
                break;
            }
        }
    }

    /// <summary>
    /// Walks every ZZZ event config, skipping entries with id 0. Each other entry fires once:
    /// immediately when its condition is empty, otherwise when ToolFun.ExecuteJudgeEvents returns
    /// true. The id is recorded after its events run, so a condition that stays true does not fire
    /// again.
    /// </summary>
    private void CheckEvent()
    {
        BaseSingleTon<ConfigManager>.Instance.cfgZZZEvents.AllConfigs.ForEach(a =>
        {
            if (a.id != 0 && !HistoryEventId.Contains(a.id))
            {
                if (string.IsNullOrEmpty(a.condition) || ToolFun.ExecuteJudgeEvents(a.condition))
                {
                    ToolFun.ExecuteEvents(a.events);
                    HistoryEventId.Add(a.id);
                }
            }
        });
    }

    /// <summary>
    /// Raises every other heat sink's weight by AddWeight, so the ones passed over become likelier
    /// in later picks; e.g. three items at weight 1 with AddWeight 0.5, adjusted for the first, end
    /// at 1, 1.5 and 1.5.
    /// </summary>
    public void WeightAdjust(SanReZhuangZhi item)
    {
        Items.ForEach(a =>
        {
            if (a != item)
            {
                a.Weight += AddWeight;
            }
        });
    }

    /// <summary>
    /// Fades out the warning sound and unregisters all fifteen handlers registered in Start, so
    /// none stays registered after this object is gone.
    /// </summary>
    private void OnDestroy()
    {
        RecyleAudio();
        EventMgr.UnRegisterEvent(EventName.SRZZTempClose, SRZZTempClose);
        EventMgr.UnRegisterEvent(EventName.SRZZTempOpen, SRZZTempOpen);
        EventMgr.UnRegisterEvent(EventName.OpenSRZZ, Open);
        EventMgr.UnRegisterEvent(EventName.CloseSRZZ, Close);
        EventMgr.UnRegisterEvent(EventName.SRZZFinish, Close1);
        EventMgr.UnRegisterEvent(EventName.ZZZPerformance, ZZZPerformance);
        EventMgr.UnRegisterEvent(EventName.ZZZPerformanceFinish, ZZZPerformanceFinish);
        EventMgr.UnRegisterEvent(EventName.ShowSanReZhuangZhi, ShowSanReZhuangZhiEvent);
        EventMgr.UnRegisterEvent(EventName.ZZZP1Finish, ZZZP1Finish);
        EventMgr.UnRegisterEvent(EventName.ZZZProgress, ZZZProgressEvent);
        EventMgr.UnRegisterEvent(EventName.BossDes, Des);
        EventMgr.UnRegisterEvent(EventName.CallGoods, CallGoodsEvent);
        EventMgr.UnRegisterEvent(EventName.FireSupport, FireSupportEvent);
        EventMgr.UnRegisterEvent(EventName.SanReZhuangZhiCount, SanReZhuangZhiCountEvent);
        EventMgr.UnRegisterEvent(EventName.SanReZhuangZhiT, SanReZhuangZhiTEvent);
    }
}

/// <summary>
/// Spawn point for reward and fire-support prefabs; it adds itself to ZZZMgr.Instance.Slots and
/// counts as free while Child is null.
/// </summary>
public class ZZZSlot : MonoBehaviour
{
    [HideInInspector]
    public bool Idle = true;
    [HideInInspector] 
    public GameObject Child;
    
    /// <summary>
    /// Listens for the AddSlot broadcast and also registers directly when the manager exists,
    /// because a slot that starts after ZZZMgr.Start would miss the broadcast.
    /// </summary>
    private void Start()
    {
        EventMgr.RegisterEvent(EventName.AddSlot, AddSlot);
        EventMgr.RegisterEvent(EventName.BossDes, DesChild);
        if (ZZZMgr.Instance != null)
        {
            AddSlot(null);
        }
    }

    /// <summary>
    /// By Unity's equality rules, Child compares equal to null once the spawned object is
    /// destroyed, so Idle returns to true without any callback.
    /// </summary>
    private void Update()
    {
        Idle = Child == null;
    }

    private object AddSlot(object[] arg)
    {
        // A slot can be reached both by the broadcast and by its own Start, so the Contains check
        // keeps it from being listed twice.
        if (!ZZZMgr.Instance.Slots.Contains(this))
        {
            ZZZMgr.Instance.Slots.Add(this);
        }
        return null;
    }
    
    /// <summary>
    /// On BossDes, removes the spawned prefab through ToolFun.DesSafe.
    /// </summary>
    private object DesChild(object[] arg)
    {
        ToolFun.DesSafe(Child);
        return null;
    }

    /// <summary>
    /// Spawns a copy of item at the slot's position and records it as Child, which marks the slot
    /// as busy for ZZZMgr's free-slot search.
    /// </summary>
    public void Open(GameObject item)
    {
        Idle = false;
        Child = Instantiate(item);
        Child.transform.position = transform.position;
    }
    
    /// <summary>
    /// Unregisters both handlers that Start added.
    /// </summary>
    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.AddSlot, AddSlot);
        EventMgr.UnRegisterEvent(EventName.BossDes, DesChild);
    }
}

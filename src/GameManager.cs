/*
 * Runs as the game's central singleton: Awake builds a list of IMonoManager subsystems and
 * initialises them, and Update, LateUpdate, FixedUpdate and OnDestroy forward each tick or
 * teardown to that same list after invoking the Common* delegates. Start registers dozens of named
 * script events with EventMgr. Each handler either passes a value and a setter to
 * ToolFun.EventTemplate, or acts at once on dialogue, camera, video, prefabs, movement or saves.
 * When AutoStart is on, InitPrucedure then loads the save, builds the procedure state machine,
 * loads the UI prefab and enters StartPrucedure. The CurTaskId setter rebuilds the level list that
 * CurLevel and the teleport methods read, and Update calls CheckAchievement about every ten units
 * of elapsed time to push Steam achievements.
 */
using DG.Tweening;
using LitJson;
using Dranelor;
using Rewired;
using Rewired.Platforms.Custom;
using Spine;
using Steamworks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Debug = UnityEngine.Debug;
using static UnityEngine.ParticleSystem;
using ColorUtility = UnityEngine.ColorUtility;

/// <summary>
/// 游戏管理器
/// 用于本地测试
/// 希望在没有链接的时候可以直接游玩
/// </summary>
public class GameManager : BaseMonoSingleTon<GameManager>
{
    #region System
    /// <summary>
    /// Hacker
    /// </summary>
    public bool DialogueTest = false;

    [HideInInspector]
    public List<int> Ids;
    [HideInInspector]
    public List<bool> Bubbles;

    public GameObject ShuiJing;
    /// <summary>
    /// 频率转换
    /// </summary>
    public bool ZZZ
    {
        get
        {
            // Reads through CurTaskId, so only tasks 320 and 321 give true; task 319 or 322 falls
            // through to false.
            if (CurTaskId == 320)
            {
                return true;
            }
            if (CurTaskId == 321)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 双人模式
    /// </summary>
    public bool BW;

    public bool zzz;
    /// <summary>
    ///不开启帮助模式
    /// </summary>
    [FieldName("不开启帮助模式")]
    public bool DontOpenCap = false;
    /// <summary>
    /// 学习关
    /// </summary>
    public int CapLevel2 = 0;
    /// <summary>
    /// 指示关
    /// </summary>
    public int CapLevel3 = 0;
    /// <summary>
    /// A plain member that is not saved; VisionEvent reads and writes it, while SaveVisionEvent
    /// works on the SaveVision value held in CurSave1Data.
    /// </summary>
    public int Vision = 0;
    /// <summary>
    /// 双人模式
    /// </summary>
    public bool ZhanHui = false;
    /// <summary>
    /// 水晶迅弹
    /// </summary>
    public bool CloseNew;
    /// <summary>
    /// 测试名字
    /// </summary>
    public string TestName;
    /// <summary>
    /// 加密
    /// </summary>
    [FieldName("加密")]
    public bool Encryption;
    /// <summary>
    /// 步骤模式
    /// </summary>
    [FieldName("步骤模式")]
    public bool StepMode;
    /// <summary>
    /// 显示多语言界面
    /// </summary>
    [FieldName("显示多语言界面")]
    public bool ShowLanguagePanel;
    /// <summary>
    /// 制作Boss时便捷通道
    /// <para>通过直接进入目标任务进入目标任务的第一个关卡来制作Boss的过场演出</para>
    /// </summary>
    [FieldName("制作Boss时便捷通道")]
    public bool BossMake;
    /// <summary>
    ///小游戏制作
    /// </summary>
    [FieldName("小游戏制作")]
    public bool MiniGame;
    /// <summary>
    /// 制作幕间的便捷通道
    /// <para>通过直接进入目标任务进入目标任务的第一个关卡来制作Boss的过场演出</para>
    /// </summary>
    [FieldName("制作幕间的便捷通道")]
    public bool IntermisiionMake;
    [FieldName("目标任务Id")]
    public int TaskID;
    /// <summary>
    /// 目标任务ID的关卡数组
    /// </summary>
    [Header("目标任务ID的关卡数组")]
    public List<int> TargetLevelIDs = new List<int>();
    /// <summary>
    /// 当前任务关卡数组
    /// </summary>
    [HideInInspector]
    public List<int> CurTaskLevels = new List<int>();

    /// <summary>
    /// 启动流程
    /// </summary>
    [FieldName("启动流程")]
    public bool AutoStart = false;

    [FieldName("角色初始数据")]
    public PlayerData InitData;
    [FieldName("测试模式角色初始数据")]
    public PlayerData TestData;
    /// <summary>
    /// 敌人是否可以发射子弹
    /// </summary>
    [HideInInspector]
    public int EnemyCanShoot = 1;

    /// <summary>
    /// 幕间主角分身预制体
    /// </summary>
    [FieldName("幕间主角分身预制体")]
    public GameObject PlayerPrefab;

    /// <summary>
    /// kai shi 移除所有系统托管
    /// </summary>
    private readonly List<IMonoManager> _managerList = new List<IMonoManager>();

    /// <summary>
    /// Starts at -1 and is read or written by scripts through LevelBackEvent under the event name
    /// 关卡返回.
    /// </summary>
    public int LevelBack = -1;

    /// <summary>
    /// Holds the timer ids queued by CreatePrefabToWorldPos for staggered spawns, so ClearDelay can
    /// delete every pending one from TimeManager and empty the list.
    /// </summary>
    [HideInInspector]
    public List<int> DelayTasks = new List<int>();

    /// <summary>
    /// These static lists are drained by ClearDelay. Each id goes to the matching TimeManager
    /// delete call (scaled, unscaled, frame or fixed frame) and each tween is killed. Being static,
    /// they are shared by every GameManager and outlive any single instance.
    /// </summary>
    public static List<int> DelayTimeTask = new List<int>();
    public static List<int> DelayUnscaleTimeTask = new List<int>();
    public static List<int> DelayFrameTask = new List<int>();
    public static List<int> DelayFixedFrameTask = new List<int>();
    public static List<Tween> Tweens = new List<Tween>();

    /// <summary>
    /// Filled in InitPrucedure from the loaded UI object's CanvasScaler, so it stays unset until
    /// that async startup reaches that point.
    /// </summary>
    public CanvasScaler CanvasScaler;

    [HideInInspector]
    public bool HeroMode;
    /// <summary>
    /// Camera size stored by BubbleDialogueEvent before an intermission bubble dialogue zooms in.
    /// BubbleDialogueFinishEvent zooms back to it 80 ms after the dialogue ends.
    /// </summary>
    [HideInInspector]
    public float OldCameraSize;
    /// <summary>
    /// 进入关卡前记录的相机初始位置
    /// </summary>
    [HideInInspector]
    public Vector3 OldCameraPos;
    /// <summary>
    /// Set in Awake by a lookup by object name; the null-conditional leaves it null when no object
    /// named UICamera exists.
    /// </summary>
    [HideInInspector]
    public Camera UiCamera;

    /// <summary>
    /// Copied from CurTaskId in GotoTargetTask. ReimuBackEvent, DoremyBackEvent,
    /// Intermission7To10Event and Intermission10To7Event compare it with fixed task ids.
    /// </summary>
    [HideInInspector]
    public int OldTaskID;
    [HideInInspector]
    public int OldIntermisiionID;

    /// <summary>
    /// Static and possibly null. CheckAchievement skips all of its work while it is null, and each
    /// statistics event returns false instead of a number.
    /// </summary>
    public static StatisticsMgr StatisticsMgr;
    #endregion
    #region Data
    /// <summary>
    /// Static, so the value set through CurLevelStateEvent is shared across instances and survives
    /// scene loads.
    /// </summary>
    public static int CurLevelState;
    /// <summary>
    /// Assigning a task id rebuilds CurTaskLevels and resets CurLevelIndex to 0, so assign it
    /// before reading CurLevel. GotoTargetTask relies on this when it takes CurTaskLevels[0] right
    /// after setting the id.
    /// </summary>
    public int CurTaskId
    {
        get => m_CurTaskId;
        set
        {
            m_CurTaskId = value;
            // With BossMake on and TargetLevelIDs filled, the inspector list replaces the
            // configured levels. CurTaskLevels then refers to that same List object, and the
            // history filtering in the else branch is not applied.
            if (BossMake && TargetLevelIDs.Count > 0)
            {
                CurTaskLevels = TargetLevelIDs;
            }
            else
            {
                // A new List is built from the configured levels, so the removals below change the
                // copy and leave the config's own array untouched.
                CurTaskLevels = new List<int>(ConfigManager.Instance.cfgTask[CurTaskId].levels);
                int delBegin = 0;
                

                SaveManager.Instance.CurSave2Data.HistoryComicScene.ForEach(a =>
                {
                });

                if (delBegin != 0)
                {
                    SaveManager.Instance.CurSave2Data.HistoryComicScene.Clear();
                }
                // Only tasks 2 to 299 drop levels already recorded in HistoryComicScene. For
                // example, levels [11,12,13] with 12 in the history leave [11,13]. Task 1 and ids
                // from 300 up keep every configured level.
                if (CurTaskId > 1 && CurTaskId < 300)
                {
                    //正常未完成关卡不无法重复进入
                    List<int> del = new List<int>();
                    // Matches are gathered into del first and removed afterwards, because
                    // List.ForEach throws InvalidOperationException when its list is modified
                    // during the walk.
                    CurTaskLevels.ForEach(a =>
                    {
                        if (SaveManager.Instance.CurSave2Data.HistoryComicScene.Contains(a))
                        {
                            del.Add(a);
                        }
                    });
                    del.ForEach(a =>
                    {
                        // List.Remove drops one matching entry per call. A level that appears
                        // twice in the task is also added to del twice, so both copies go.
                        CurTaskLevels.Remove(a);
                    });
                }
            }
            // Points CurLevel at the first remaining level of the new task. If every level was
            // filtered out, CurTaskLevels is empty and reading CurLevel throws
            // ArgumentOutOfRangeException.
            CurLevelIndex = 0;
        }
    }
    /// <summary>
    /// 当前任务关卡索引
    /// </summary>
    [HideInInspector]
    public int CurLevelIndex;
    private int m_CurTaskId;
    public int CurLevel
    {
        // Reads the level id at CurLevelIndex in CurTaskLevels on every access, so changing either
        // of them changes the result.
        get => CurTaskLevels[CurLevelIndex];
        set => m_CurLevel = value;
    }
    private int m_CurLevel;

    /// <summary>
    /// Read from the current settings on every access, so a language change shows up at once.
    /// </summary>
    public LanguageId LanguageId => SaveManager.Instance.Save2.SettingData.CurrentLanguageId;

    [HideInInspector]
    public int AllStageNoHit;
    [HideInInspector]
    public int AllStageNoKill;

    /// <summary>
    /// 今天星期几
    /// </summary>
    public int Week
    {
        // Maps DayOfWeek to 1 for Monday through 7 for Sunday; DayOfWeek itself numbers Sunday 0.
        // A Wednesday gives 3. The local clock is read on every get.
        get => DateTime.Now.DayOfWeek switch
        {
            DayOfWeek.Monday => 1,
            DayOfWeek.Tuesday => 2,
            DayOfWeek.Wednesday => 3,
            DayOfWeek.Thursday => 4,
            DayOfWeek.Friday => 5,
            DayOfWeek.Saturday => 6,
            DayOfWeek.Sunday => 7,
            _ => 1,
        };
        set => m_Week = value;
    }
    [FieldName("今天星期几")]
    public int m_Week;
    /// <summary>
    /// Null until Random() runs, then holds one number from 0 to 100 per interactable object
    /// config, keyed by its annotate text. The 幕间NPC随机数字典 event exposes it to scripts.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, float> IntermissionNPCRandom;
    /// <summary>
    /// The four managers are added and then initialised in list order, and InputMgr gets its OnInit
    /// after them. Update, LateUpdate, FixedUpdate and OnDestroy later walk this same list in the
    /// same order.
    /// </summary>
    private void Awake()
    {
        Application.focusChanged += AAA;
        UiCamera = GameObject.Find("UICamera")?.GetComponent<Camera>();
        _managerList.Add(AssetManager.Instance);
        _managerList.Add(SceneManager.Instance);
        _managerList.Add(ObjectPoolManager.Instance);
        //状态机管理器
        _managerList.Add(FsmManager.Instance);

        // Each listed manager gets OnInit once here; OnDestroy calls OnClear on the same list.
        foreach (var manager in _managerList)
        {
            manager.OnInit();
        }
        InputMgr.Instance.OnInit();
    }

    

    private void AAA(bool obj)
    {
    }

    public void Random()
    {
        // While CurrentIntermission is below 6, the || short-circuits and the flag is 0 without
        // rolling. From 6 on, Random.Range(0,100) returns 0 to 99, so rolls 0 to 30 (31 of 100)
        // give 0 and the rest give 1. The line below rolls its own flag the same way.
        IntermissionManager.Instance.杂鱼标识 = SaveManager.Instance.CurSave1Data.CurrentIntermission < 6 || UnityEngine.Random.Range(0, 100) <= 30 ? 0 : 1;
        IntermissionManager.Instance.肥宅标识 = SaveManager.Instance.CurSave1Data.CurrentIntermission < 6 || UnityEngine.Random.Range(0, 100) <= 30 ? 0 : 1;

        // A fresh dictionary replaces the previous one, so entries from an earlier roll do not
        // linger. Two configs sharing one annotate keep only the later roll.
        IntermissionNPCRandom = new Dictionary<string, float>();
        BaseSingleTon<ConfigManager>.Instance.cfgInteractableObject.AllConfigs.ForEach(a =>
        {
            // Null entries and the config with id 0 get no roll.
            if (a != null && a.id != 0)
            {
                IntermissionNPCRandom[a.annotate] = UnityEngine.Random.Range(0f, 100f);
            }
        });
    }

    private object IntermissionNPCRandomEvent(object[] arg)
    {
        // Hands the whole dictionary to ToolFun.EventTemplate together with the script arguments
        // and returns its result.
        return ToolFun.EventTemplate(IntermissionNPCRandom, arg);
    }

    public void CheckAchievement()
    {
        // Zeroing the interval first restarts Update's ten-unit count, even when StatisticsMgr is
        // null and nothing else runs.
        m_Interval = 0;
        if (StatisticsMgr != null)
        {
            // The distance thresholds add up. A total of 6000 passes the 500 and 5000 checks, so
            // MoveDistance1 and MoveDistance2 are both set in the same call, and earlier ones are
            // set again on every later call.
            if (StatisticsMgr.TotalMoveDistance > 500)
            {
                UnlockedAchievement(EventName.MoveDistance1);
            }
            if (StatisticsMgr.TotalMoveDistance > 5000)
            {
                UnlockedAchievement(EventName.MoveDistance2);
            }
            if (StatisticsMgr.TotalMoveDistance > 10000)
            {
                UnlockedAchievement(EventName.MoveDistance3);
            }
            if (StatisticsMgr.TotalMoveDistance > 30000)
            {
                UnlockedAchievement(EventName.MoveDistance4);
            }
            if (StatisticsMgr.TotalMoveDistance > 50000)
            {
                UnlockedAchievement(EventName.MoveDistance5);
            }

            // Hit counts work the same way. HitTimes 1000 passes the first four checks and 1001
            // passes all five, since each comparison is strict.
            if (StatisticsMgr.HitTimes > 100)
            {
                UnlockedAchievement(EventName.HitTimes1);
            }
            if (StatisticsMgr.HitTimes > 200)
            {
                UnlockedAchievement(EventName.HitTimes2);
            }
            if (StatisticsMgr.HitTimes > 500)
            {
                UnlockedAchievement(EventName.HitTimes3);
            }
            if (StatisticsMgr.HitTimes > 999)
            {
                UnlockedAchievement(EventName.HitTimes4);
            }
            if (StatisticsMgr.HitTimes > 1000)
            {
                UnlockedAchievement(EventName.HitTimes5);
            }


            // Task ids 100 to 300 are treated as challenge tasks. State 2 or 4 with the id in
            // NoCapTask1 sets both ChallengingLevel2 and ChallengingLevel1, with X in the name
            // replaced by the id (task 103 puts 103 in both names). Every other id with a positive
            // state sets the Level achievement.
            SaveManager.Instance.CurSave1Data.TaskStateDic.ForEach(a =>
            {
                if (a.Key >= 100 && a.Key <= 300)
                {
                    if (a.Value.State == 2 || a.Value.State == 4)
                    {
                        if (SaveManager.Instance.CurSave3Data.NoCapTask1.Contains(a.Key))
                        {
                            GameManager.Instance.UnlockedAchievement(EventName.ChallengingLevel2.Replace("X", a.Key.ToString()));
                            GameManager.Instance.UnlockedAchievement(EventName.ChallengingLevel1.Replace("X", a.Key.ToString()));
                            // The return leaves only this lambda, so ForEach goes on with the next
                            // task. It stops the ChallengingLevel1 call below from running a
                            // second time for this id.
                            return;
                        }
                    }
                    // Any positive state sets ChallengingLevel1 alone, including 2 or 4 when the
                    // id is missing from NoCapTask1.
                    if (a.Value.State > 0)
                    {
                        //挑战
                        GameManager.Instance.UnlockedAchievement(EventName.ChallengingLevel1.Replace("X", a.Key.ToString()));
                    }
                }
                else
                {
                    if (a.Value.State > 0)
                    {
                        GameManager.Instance.UnlockedAchievement(EventName.Level.Replace("X", a.Key.ToString()));
                    }
                }
            });
            // Each Save3 flag below sets the achievement of the same name whenever the flag is
            // true, on every check.
            if (SaveManager.Instance.CurSave3Data.HP9)
            {
                UnlockedAchievement(EventName.HP9);
            }
            if (SaveManager.Instance.CurSave3Data.Beer)
            {
                UnlockedAchievement(EventName.Beer);
            }
            if (SaveManager.Instance.CurSave3Data.Sword)
            {
                UnlockedAchievement(EventName.Sword);
            }
            if (SaveManager.Instance.CurSave3Data.GZZY)
            {
                UnlockedAchievement(EventName.GZZY);
            }
            if (SaveManager.Instance.CurSave3Data.Double)
            {
                UnlockedAchievement(EventName.Double);
            }
            if (SaveManager.Instance.CurSave3Data.IceShield)
            {
                UnlockedAchievement(EventName.IceShield);
            }
            if (SaveManager.Instance.CurSave3Data.Drum)
            {
                UnlockedAchievement(EventName.Drum);
            }
            if (SaveManager.Instance.CurSave3Data.Suck)
            {
                UnlockedAchievement(EventName.Suck);
            }
            if (SaveManager.Instance.CurSave3Data.Eat)
            {
                UnlockedAchievement(EventName.Eat);
            }
            if (SaveManager.Instance.CurSave3Data.Storm)
            {
                UnlockedAchievement(EventName.Storm);
            }
            if (SaveManager.Instance.CurSave3Data.Besom)
            {
                UnlockedAchievement(EventName.Besom);
            }
        }
    }

    public void GetGlobal(string name)
    {
        // RequestGlobalStats(999) asks Steam for 999 days of history. IsAPICallCompleted checks
        // the returned call handle straight away, so GetGlobalStat runs only if that call has
        // already finished without failure.
        if (SteamUserStats.RequestCurrentStats())
        {
            bool failed;
            if (SteamUtils.IsAPICallCompleted(SteamUserStats.RequestGlobalStats(999), out failed) && !failed)
            {
                long num;
                SteamUserStats.GetGlobalStat(name, out num);
            }
        }
    }

    public void SetStat(string name, int addValue)
    {
        // Nothing happens when Steam is not initialised or RequestCurrentStats returns false.
        if (SteamManager.Initialized && SteamUserStats.RequestCurrentStats())
        {
            int num3;
            // Reads the integer stat, writes it back increased by addValue, then StoreStats
            // uploads it. A stat at 7 with addValue 3 becomes 10, and a negative addValue lowers
            // it.
            SteamUserStats.GetStat(name, out num3);
            SteamUserStats.SetStat(name, num3 + addValue);
            SteamUserStats.GetStat(name, out num3);
            SteamUserStats.StoreStats();
        }
    }

    private void LateUpdate()
    {
        // CDA1 counts down by scaled frame time on every LateUpdate and keeps going negative until
        // other code sets it again.
        CDA1 -= Time.deltaTime;
        // The shared delegate runs before the managers, matching the order in Update and
        // FixedUpdate.
        CommonLateUpdate?.Invoke();
        foreach (var manager in _managerList)
        {
            manager.LateUpdate();
        }
    }

    /// <summary>
    /// 通用Update
    /// </summary>
    public Action CommonUpdate;
    /// <summary>
    /// Hook points other code can add to. Update, LateUpdate and FixedUpdate invoke them with
    /// null-conditional calls, so an empty delegate is skipped.
    /// </summary>
    public Action CommonLateUpdate;
    public Action CommonFixedUpdate;
    public bool TestMode;
    /// <summary>
    /// Registers every script event name with its handler. Handlers read their parameters from
    /// arg[1] onward, as the methods below show. Registration happens whatever AutoStart says, so
    /// events work even when the startup procedure is not run from here.
    /// </summary>
    private void Start()
    {
        EventMgr.RegisterEvent("幕间4演出B首次完成", A12);
        EventMgr.RegisterEvent(EventName.KillRobotCount, KillRobotCount);
        EventMgr.RegisterEvent("主线关返回或结束", A18);

        EventMgr.RegisterEvent("创建预制体到主角对应X", CreatePrefabXEvent);

        EventMgr.RegisterEvent("幕间NPC随机数字典", IntermissionNPCRandomEvent);

        EventMgr.RegisterEvent(EventName.SaveDic4, SaveDic4Event);

        EventMgr.RegisterEvent(EventName.Vision, VisionEvent);
        EventMgr.RegisterEvent(EventName.SaveVision, SaveVisionEvent);

        EventMgr.RegisterEvent(EventName.ReimuBack, ReimuBackEvent);
        EventMgr.RegisterEvent(EventName.DoremyBack, DoremyBackEvent);

        EventMgr.RegisterEvent(EventName.Intermission7To10, Intermission7To10Event);
        EventMgr.RegisterEvent(EventName.Intermission10To7, Intermission10To7Event);
        EventMgr.RegisterEvent(EventName.FragmentCount, FragmentCountEvent);

        EventMgr.RegisterEvent(EventName.TargetRoleMove, TargetRoleMoveEvent);

        EventMgr.RegisterEvent(EventName.SRZZCount, SRZZCount);


        EventMgr.RegisterEvent(EventName.Communication, CommunicationEvent);
        EventMgr.RegisterEvent(EventName.StartZZZ, StartZZZ);
        EventMgr.RegisterEvent(EventName.BuffAdd, BuffAddEvent);
        EventMgr.RegisterEvent(EventName.BossHpRate, BossHpRateEvent);
        EventMgr.RegisterEvent(EventName.BossAndPlayerDistance, BossAndPlayerDistanceEvent);
        EventMgr.RegisterEvent(EventName.RemainHandCount, RemainHandCountEvent);
        EventMgr.RegisterEvent(EventName.CurLevelId, CurLevelIdEvent);
        EventMgr.RegisterEvent(EventName.Cap, CapEvent);


        EventMgr.RegisterEvent(EventName.ChangeColliderIndex, ChangeColliderIndex);

        EventMgr.RegisterEvent(EventName.NewIntermission, NewIntermissionEvent);
        EventMgr.RegisterEvent(EventName.FogDisperseAction, FogDisperseActionEvent);

        EventMgr.RegisterEvent(EventName.ShowVideo, ShowVideoEvent);

        EventMgr.RegisterEvent(EventName.ShowSceneName, ShowSceneNameEvent);
        EventMgr.RegisterEvent(EventName.ShowBgmName, ShowBgmNameEvent);

        EventMgr.RegisterEvent(EventName.Award, AwardEvent);
        EventMgr.RegisterEvent(EventName.RailSpeed, RailSpeedEvent);

        EventMgr.RegisterEvent(EventName.CurLevelState, CurLevelStateEvent);


        EventMgr.RegisterEvent(EventName.EnemyCanShoot, EnemyCanShootEvent);

        EventMgr.RegisterEvent(EventName.DranelorSingleDialogue, DranelorSingleDialogue);

        EventMgr.RegisterEvent(EventName.DefaultGravity, DefaultGravityEvent);

        EventMgr.RegisterEvent("关卡返回", LevelBackEvent);
        EventMgr.RegisterEvent(EventName.ChallengingBack, ChallengingBackEvent);


        EventMgr.RegisterEvent(EventName.ZhuanChangMask, ZhuanChangMaskEvent);
        EventMgr.RegisterEvent(EventName.SetSpineAnim, SetSpineAnimEvent);

        EventMgr.RegisterEvent(EventName.UpdatePatch, UpdatePatchEvent);

        EventMgr.RegisterEvent(EventName.PatchRandom, PatchRandomEvent);

        EventMgr.RegisterEvent(EventName.ExecutePerformanc, ExecutePerformancEvent);

        EventMgr.RegisterEvent(EventName.PlaySound, PlaySoundEvent);

        EventMgr.RegisterEvent(EventName.Knapsack, KnapsackEvent);

        EventMgr.RegisterEvent(EventName.Dialogue, DialogueEvent);
        EventMgr.RegisterEvent(EventName.BubbleDialogue, BubbleDialogueEvent);
        EventMgr.RegisterEvent("启动小游戏", MiniGameEvent);


        EventMgr.RegisterEvent(EventName.BubbleDialogueFinish, BubbleDialogueFinishEvent);

        //传送到目标任务
        EventMgr.RegisterEvent(EventName.GotoTargetTask, GotoTargetTask);
        EventMgr.RegisterEvent(EventName.GotoTargetLevel, GotoTargetLevel);
        EventMgr.RegisterEvent(EventName.GotoNextLevel, GotoNextLevel);
        EventMgr.RegisterEvent(EventName.CreatePrefabToWorldPos, CreatePrefabToWorldPos);

        EventMgr.RegisterEvent(EventName.JumpTimes, JumpTimesEvent);
        EventMgr.RegisterEvent(EventName.FlyTimes, FlyTimesEvent);
        EventMgr.RegisterEvent(EventName.SprintTimes, SprintTimesEvent);
        EventMgr.RegisterEvent(EventName.SpellCardUsedTimes, SpellCardUsedTimesEvent);
        EventMgr.RegisterEvent(EventName.Deaths, DeathsEvent);
        EventMgr.RegisterEvent(EventName.HitTimes, HitTimesEvent);
        EventMgr.RegisterEvent(EventName.HistoryMangaCount, HistoryMangaCountEvent);
        EventMgr.RegisterEvent(EventName.MainSpellCardCount, MainSpellCardCountEvent);
        EventMgr.RegisterEvent(EventName.NoHitTaskCount, NoHitTaskCountEvent);
        EventMgr.RegisterEvent(EventName.Week, WeekEvent);

        //库
        EventMgr.RegisterEvent(EventName.Dic1, Dic1Event);
        EventMgr.RegisterEvent(EventName.Dic2, Dic2Event);
        EventMgr.RegisterEvent(EventName.Dic3, Dic3Event);
        EventMgr.RegisterEvent(EventName.Dic4, Dic4Event);
        //任务
        EventMgr.RegisterEvent(EventName.TaskState, TaskStateEvent);
        EventMgr.RegisterEvent(EventName.IntermissionLevel, IntermissionLevelEvent);

        EventMgr.RegisterEvent(EventName.Achievement, AchievementEvent);

        EventMgr.RegisterEvent(EventName.UnclaimedAwardsCount, UnclaimedAwardsCountEvent);

        EventMgr.RegisterEvent(EventName.BossPlayerInterval_X, BossPlayerInterval_XEvent);
        EventMgr.RegisterEvent(EventName.HistoryDialogue, HistoryDialogueEvent);
        EventMgr.RegisterEvent(EventName.HistoryBubbleDialogue, HistoryBubbleDialogueEvent);

        EventMgr.RegisterEvent(EventName.Versions, VersionsEvent);
        EventMgr.RegisterEvent(EventName.PerformanceFinishAll, PerformanceFinishAllEvent);

        EventMgr.RegisterEvent(EventName.NextStep, NextStep);
        EventMgr.RegisterEvent(EventName.SetStep, SetStep);
        EventMgr.RegisterEvent(EventName.GamepadShake, GamepadShake);
        EventMgr.RegisterEvent("对话界面震动", ShakePanel);
        EventMgr.RegisterEvent("对话界面震动1", ShakePanel1);

        EventMgr.RegisterEvent("销毁对象", DesObj);
        EventMgr.RegisterEvent("小火箭排名", RocketRankEvent);
        //显示日志
        EventMgr.RegisterEvent(EventName.ShowLog, ShowLogEvent);

        EventMgr.RegisterEvent("显示提示框", ShowTipEvent);
        EventMgr.RegisterEvent("小游戏排名有第一",A14);

        EventMgr.RegisterEvent("杂鱼一次性",A16);
        EventMgr.RegisterEvent("杂鱼标识",A25);
        EventMgr.RegisterEvent("肥宅标识",A26);
        EventMgr.RegisterEvent("前情提要",A27);
        EventMgr.RegisterEvent("创建演出场景",A34);
        
        






        EventMgr.RegisterEvent("哆来咪返回",A28);
        EventMgr.RegisterEvent("幕间7进入",A29);
        EventMgr.RegisterEvent("幕间10返回",A30);
        EventMgr.RegisterEvent("通过6个挑战关",A31);
        EventMgr.RegisterEvent("解锁绘本",A32);
        EventMgr.RegisterEvent("主线关返回",A33);

        EventMgr.RegisterEvent("更新前进入过幕间7",A35);
        EventMgr.RegisterEvent("切换幕间", A36);
        EventMgr.RegisterEvent("一段时间前", A37);
        // Returning here skips InitPrucedure and leaves this object without DontDestroyOnLoad, so
        // it is destroyed with its scene.
        if (!AutoStart)
            return;
        // InitPrucedure is async void, so DontDestroyOnLoad runs as soon as InitPrucedure reaches
        // its first await, before the UI prefab is loaded.
        InitPrucedure();
        DontDestroyOnLoad(this);
    }

    private object A37(object[] arg)
    {
        // Turning the 场景名1 child off and on again makes components that react to enabling run
        // again, even when the object was already active.
        UIMgr.Instance.transform.Find("场景名1").gameObject.SetActive(false);
        UIMgr.Instance.transform.Find("场景名1").gameObject.SetActive(true);
        return null;
    }

    private object A36(object[] arg)
    {
        // arg[1] is parsed as the intermission number and written to the save before
        // BattleManager.GotoIntermission is called.
        SaveManager.Instance.CurSave1Data.CurrentIntermission = int.Parse(arg[1].ToString());
        BattleManager.Instance.GotoIntermission();
        return null;
    }

    private object A35(object[] arg)
    {
        // Turns the saved Enter7 flag into 1 or 0. The setter only changes the local, so scripts
        // can read Enter7 through this event but cannot change it.
        int a = SaveManager.Instance.CurSave2Data.Enter7 ? 1 : 0;
        return ToolFun.EventTemplate(a, arg, x => a = x);
    }

    private object ShowTipEvent(object[] arg)
    {
        // arg[1] is the tip id. The PlayerFree event is sent from the callback given to
        // ShowTipFrame, not when the tip opens.
        DynamicPanel.Instance.ShowTipFrame(int.Parse(arg[1].ToString()), () =>
        {
            EventMgr.ExecuteEvent(EventName.PlayerFree);
        });
        return null;
    }

    private object ShowLogEvent(object[] arg)
    {
        // With no parameter after the event name nothing is printed.
        if (arg.Length > 1)
        {
            print(arg[1].ToString());
        }
        return null;
    }

    /// <summary>
    /// Duration, strength, vibrato and randomness passed to DOShakeAnchorPos by ShakePanel; the
    /// fields ending in 1 feed ShakePanel1 in the same order.
    /// </summary>
    [FieldName("对话界面震动时长")]
    public float ATime;
    [FieldName("对话界面震动强度")]
    public float Astrength;
    [FieldName("对话界面震动频率")]
    public int AV;
    [FieldName("对话界面震动随机度")]
    public float AR;
    [FieldName("对话界面震动时长1")]
    public float ATime1;
    [FieldName("对话界面震动强度1")]
    public float Astrength1;
    [FieldName("对话界面震动频率1")]
    public int AV1;
    [FieldName("对话界面震动随机度1")]
    public float AR1;

    private object ShakePanel(object[] arg)
    {
        // When the shake completes, anchoredPosition is set to zero, so the dialogue panel ends at
        // the origin whatever offset it had before the shake.
        DialogueMgr.Instance.GetComponent<RectTransform>().DOShakeAnchorPos(ATime, Astrength, AV, AR).onComplete += () =>
        {
            DialogueMgr.Instance.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        };
        return null;
    }

    private object ShakePanel1(object[] arg)
    {
        DialogueMgr.Instance.GetComponent<RectTransform>().DOShakeAnchorPos(ATime1, Astrength1, AV1, AR1).onComplete += () =>
        {
            DialogueMgr.Instance.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        };
        return null;
    }


    private object DesObj(object[] arg)
    {
        // arg[1] must be an EnumTargetId name; Enum.Parse throws on any other text.
        EnumTargetId targetId = (EnumTargetId)Enum.Parse(typeof(EnumTargetId), arg[1].ToString());
        print(targetId.ToString());
        // Destroys the GameObject on top of that target's stack. Peek leaves the entry on the
        // stack.
        GameObject.Destroy(TargetBuffer.TargetTransStack[targetId].Peek().gameObject);
        return null;
    }

    private object RocketRankEvent(object[] arg)
    {
        // Exposes the saved rocket mini-game rank; the setter writes straight into Save2.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave2Data.RocketRank, arg, x => SaveManager.Instance.CurSave2Data.RocketRank = x);
    }

    [HideInInspector]
    public int RobotDesCount;
    private object KillRobotCount(object[] arg)
    {
        // RobotDesCount is a plain member, not save data, so a value set through this event lasts
        // only as long as this object.
        return ToolFun.EventTemplate(RobotDesCount, arg, x => RobotDesCount = x);
    }
    #endregion
    #region 自定义事件
    public int MainBackOrFinish;
    private object A18(object[] arg)
    {
        // Backs the 主线关返回或结束 event with a field that is not saved.
        return ToolFun.EventTemplate(MainBackOrFinish, arg, x => MainBackOrFinish = x);
    }
    /// <summary>
    /// 杂鱼身上的值
    /// </summary>
    [HideInInspector]
    public int A16Value;
    /// <summary>
    /// Backs the 杂鱼一次性 event. A16Value is a plain field, so it returns to 0 when a new GameManager
    /// is created.
    /// </summary>
    private object A16(object[] arg)
    {
        return ToolFun.EventTemplate(A16Value, arg, x => A16Value = x);
    }
    /// <summary>
    /// 哆来咪返回, 幕间7进入 and 幕间10返回 are plain fields, each exposed under the event of the same name by
    /// A28, A29 and A30 with a setter that writes the field back.
    /// </summary>
    [HideInInspector]
    public int 哆来咪返回;
    private object A28(object[] arg)
    {
        return ToolFun.EventTemplate(哆来咪返回, arg, x => 哆来咪返回 = x);
    }
    [HideInInspector]
    public int 幕间7进入;
    private object A29(object[] arg)
    {
        return ToolFun.EventTemplate(幕间7进入, arg, x => 幕间7进入 = x);
    }
    [HideInInspector]
    public int 幕间10返回;
    private object A30(object[] arg)
    {
        return ToolFun.EventTemplate(幕间10返回, arg, x => 幕间10返回 = x);
    }

    
    
    
    
    
    public int 通过6个挑战关
    {
        get
        {
            // Gives 1 only if tasks 101 through 106 all have state 1 or more; the first one below
            // 1 returns 0. Indexing TaskStateDic throws KeyNotFoundException if any of the six ids
            // is missing.
            for (int i = 101; i < 107; i++)
            {
                if (SaveManager.Instance.CurSave1Data.TaskStateDic[i].State < 1)
                {
                    return 0;
                }
            }
            return 1;
        }
    }
    private object A31(object[] arg)
    {
        int a = 0;
        // The setter writes a throwaway local, so this value can be read by scripts but not
        // changed.
        return ToolFun.EventTemplate(通过6个挑战关, arg, x => a = x);
    }
    public int 解锁绘本
    {
        get
        {
            // Only the key's presence in CurSave4Data.Dic counts, whatever value it holds.
            if (SaveManager.Instance.CurSave4Data.Dic.ContainsKey("解锁绘本"))
            {
                return 1;
            }
            return 0;
        }
    }
    private object A32(object[] arg)
    {
        int a = 0;
        return ToolFun.EventTemplate(解锁绘本, arg, x => a = x);
    }
    [HideInInspector]
    public int 主线关返回;
    private object A33(object[] arg)
    {
        return ToolFun.EventTemplate(主线关返回, arg, x => 主线关返回 = x);
    }





    private object A14(object[] arg)
    {
        // 1 only when the saved rocket rank is exactly 1; the setter changes only the local.
        int a = SaveManager.Instance.CurSave2Data.RocketRank == 1 ? 1 : 0;
        return ToolFun.EventTemplate(a, arg, x=> a = x);
    }

    

    /// <summary>
    /// Dic4Event sets this to 1 when a script adds 幕间4演出B完成, and A12 exposes it under 幕间4演出B首次完成.
    /// </summary>
    [HideInInspector]
    public int First4Finish;
    /// <summary>
    /// 4号演出B完成的次数
    /// </summary>
    private object A12(object[] arg)
    {
        return ToolFun.EventTemplate(First4Finish, arg, x => First4Finish = x);
    }

    /// <summary>
    /// 创建演出场景
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object A34(object[] arg)
    {
        // The async overload starts the load, and this handler returns null before the prefab is
        // instantiated.
        A34(arg[1].ToString());
        return null;
    }

    private async void A34(string path)
    {
        // path is a key into DataMgr.AssetPathDic, and an unknown key throws KeyNotFoundException.
        // The prefab is instantiated with no parent, so it lands at the scene root.
        GameObject.Instantiate(await AssetManager.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[path], AssetLoadType.Temp));
    }

    /// <summary>
    /// 前情提要
    /// </summary>
    /// <returns></returns>
    private object A27(object[] arg)
    {
        // Returns at once; the 前情提要 prefab appears once the async load finishes.
        A27();
        return null;
    }

    public async void A27()
    {
        // Unlike A34, the copy is parented under DynamicPanel so it sits inside the UI.
        GameObject.Instantiate(await AssetManager.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic["前情提要"], AssetLoadType.Temp),  DynamicPanel.Instance.transform);
    }

    private object A26(object[] arg)
    {
        // Exposes the flag Random() rolls on IntermissionManager; writes from scripts go straight
        // to IntermissionManager. A25 below does the same for 杂鱼标识.
        return ToolFun.EventTemplate(IntermissionManager.Instance.肥宅标识, arg, x => IntermissionManager.Instance.肥宅标识 = x);
    }
    private object A25(object[] arg)
    {
        return ToolFun.EventTemplate(IntermissionManager.Instance.杂鱼标识, arg, x => IntermissionManager.Instance.杂鱼标识 = x);
    }
    private object CreatePrefabXEvent(object[] arg)
    {
        // arg[1] is an asset key; the handler returns before the prefab exists.
        CreatePrefabToPlayerX(arg[1].ToString());
        return null;
    }
    private async void CreatePrefabToPlayerX(string path)
    {
        GameObject prefabObj = GameObject.Instantiate(await AssetManager.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[path], AssetLoadType.Temp));
        // Only x is taken from Player.Heart. y keeps the prefab's own value, and z is forced to 0.
        prefabObj.transform.position = new Vector3(Player.Heart.transform.position.x, prefabObj.transform.position.y, 0);
    }
    public bool ExitIntermission;
    private object MiniGameEvent(object[] arg)
    {
        // The save with three true flags happens before ExitIntermission is raised and the mini
        // game starts.
        SaveManager.Instance.SavePlayerData(true, true, true);
        ExitIntermission = true;
        string gameName = arg[1].ToString();
        if (gameName == "小火箭")
        {
            MiniGameMgr.Instance.Play(0);
        }
        else
        {
            MiniGameMgr.Instance.Play(0);
        }
        return null;
    }
    private object VisionEvent(object[] arg)
    {
        return ToolFun.EventTemplate(Vision, arg, x => Vision = x);
    }
    private object SaveVisionEvent(object[] arg)
    {
        // Works on the saved copy in CurSave1Data, unlike VisionEvent which uses the in-memory
        // Vision field.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.SaveVision, arg, x => SaveManager.Instance.CurSave1Data.SaveVision = x);
    }
    private object ReimuBackEvent(object[] arg)
    {
        // 1 when the last task entered was 7 or 107 and IntermissionManager reports
        // BattleSceneBack. Writes only reach the local.
        int arg_1 = (OldTaskID == 7 || OldTaskID == 107) && IntermissionManager.Instance.BattleSceneBack ? 1 : 0;
        return ToolFun.EventTemplate(arg_1, arg, x => arg_1 = x);
    }
    private object DoremyBackEvent(object[] arg)
    {
        // DoremyBackEvent and the two intermission events below each test OldTaskID against one
        // fixed id (201, 7, 10) and are read-only for scripts.
        int arg_1 = OldTaskID == 201 ? 1 : 0;
        return ToolFun.EventTemplate(arg_1, arg, x => arg_1 = x);
    }
    private object Intermission7To10Event(object[] arg)
    {
        int arg_1 = OldTaskID == 7 ? 1 : 0;
        return ToolFun.EventTemplate(arg_1, arg, x => arg_1 = x);
    }
    private object Intermission10To7Event(object[] arg)
    {
        int arg_1 = OldTaskID == 10 ? 1 : 0;
        return ToolFun.EventTemplate(arg_1, arg, x => arg_1 = x);
    }
    /// <summary>
    /// 目前关卡1-6-C 7-9-B
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object FragmentCountEvent(object[] arg)
    {
        // Counts tasks 101 to 106 with a state above 0, plus one more if task 7 is above 0, so the
        // result runs from 0 to 7. Three challenge tasks and task 7 give 4. The setter changes
        // only the local.
        int count = 0;
        for (int i = 101; i < 107; i++)
        {
            count += SaveManager.Instance.CurSave1Data.TaskStateDic[i].State > 0 ? 1 : 0;
        }
        count += SaveManager.Instance.CurSave1Data.TaskStateDic[7].State > 0 ? 1 : 0;
        return ToolFun.EventTemplate(count, arg, x => count = x);
    }
    [HideInInspector]
    public int SRZZNumb;
    private object SRZZCount(object[] arg)
    {
        // SRZZNumb is a plain field and is not saved.
        return ToolFun.EventTemplate(SRZZNumb, arg, x => SRZZNumb = x);
    }
    private object TargetRoleMoveEvent(object[] arg)
    {
        // Moves the top transform of the target named in arg[1]. With 5 or 6 entries the move
        // starts from where the target stands: arg[2..3] end point, arg[4] timing, arg[5] optional
        // ease. Any other count uses arg[2..3] start, arg[4..5] end, arg[6] timing and arg[7]
        // optional ease.
        Transform target = TargetBuffer.TargetTransStack[(EnumTargetId)Enum.Parse(typeof(EnumTargetId), arg[1].ToString())].Peek();
        if (arg.Length == 5 || arg.Length == 6)
        {
            Vector2 endPos = new Vector2(UnityExtensions.ParseFloat(this, arg[2]), UnityExtensions.ParseFloat(this, arg[3]));
            float duration = 0;
            string dir = "0";
            Ease ease = Ease.Linear;
            // The timing field has three forms. 速度-v[-dir] gives duration = distance / v, so
            // distance 6 at speed 3 gives 2 seconds. t-dir gives duration t with a facing code. A
            // bare number is the duration itself.
            if (arg[4].ToString().Contains("速度"))
            {
                duration = Vector2.Distance(target.position, endPos) / UnityExtensions.ParseFloat(this, arg[4].ToString().Split('-')[1]);
                if (arg[4].ToString().Split('-').Length > 2)
                {
                    dir = arg[4].ToString().Split('-')[2];
                }
            }
            else if (arg[4].ToString().Contains("-"))
            {
                duration = UnityExtensions.ParseFloat(this, arg[4].ToString().Split('-')[0]);
                dir = arg[4].ToString().Split('-')[1];
            }
            else
            {
                duration = UnityExtensions.ParseFloat(this, arg[4]);
            }
            if (arg.Length == 6)
            {
                ease = (Ease)Enum.Parse(typeof(Ease), arg[5].ToString());
            }
            // Facing is set before the move: y rotation 180 when heading right, 0 otherwise. After
            // the tween, dir 1 forces 180, dir -1 forces 0, and the default 0 keeps the travel
            // facing.
            target.eulerAngles = new Vector3(0, endPos.x > target.position.x ? 180 : 0, 0);
            target.DOMove(endPos, duration).SetEase(ease).onComplete += () =>
            {
                if (dir == "1")
                {
                    target.eulerAngles = new Vector3(0, 180, 0);
                    return;
                }
                if (dir == "-1")
                {
                    target.eulerAngles = new Vector3(0, 0, 0);
                }
            };
        }
        else
        {
            // In this layout the target is snapped to the start point first, so the speed form
            // measures from that start rather than from the current position.
            Vector2 endPos = new Vector2(UnityExtensions.ParseFloat(this, arg[4]), UnityExtensions.ParseFloat(this, arg[5]));
            Vector2 startPos = new Vector2(UnityExtensions.ParseFloat(this, arg[2]), UnityExtensions.ParseFloat(this, arg[3]));
            target.position = startPos;
            float duration = 0;
            string dir = "0";
            Ease ease = Ease.Linear;
            if (arg[6].ToString().Contains("速度"))
            {
                duration = Vector2.Distance(startPos, endPos) / UnityExtensions.ParseFloat(this, arg[6].ToString().Split('-')[1]);
                if (arg[6].ToString().Split('-').Length > 2)
                {
                    dir = arg[6].ToString().Split('-')[2];
                }
            }
            else if (arg[6].ToString().Contains("-"))
            {
                duration = UnityExtensions.ParseFloat(this, arg[6].ToString().Split('-')[0]);
                dir = arg[6].ToString().Split('-')[1];
            }
            else
            {
                duration = UnityExtensions.ParseFloat(this, arg[6]);
            }
            // The ease is read only when exactly 8 entries are given; with 7 entries it stays
            // Linear.
            if (arg.Length == 8)
            {
                ease = (Ease)Enum.Parse(typeof(Ease), arg[7].ToString());
            }
            target.eulerAngles = new Vector3(0, endPos.x > startPos.x ? 180 : 0, 0);
            target.DOMove(endPos, duration).SetEase(ease).onComplete += () =>
            {
                if (dir == "1")
                {
                    target.eulerAngles = new Vector3(0, 180, 0);
                    return;
                }
                if (dir == "-1")
                {
                    target.eulerAngles = new Vector3(0, 0, 0);
                }
            };
        }
        return null;
    }
    private object CommunicationEvent(object[] arg)
    {
        // arg[1] is parsed as an int and passed to SayMgr.Say.
        SayMgr.Instance.Say(int.Parse(arg[1].ToString()));
        return null;
    }
    public GameObject ZZZMgrPrefab;
    private object BuffAddEvent(object[] arg)
    {
        print(arg[1].ToString() + ":" + arg[2].ToString());
        // arg[1] is a key into DataMgr.OwnerTypeDic and arg[2] the buff id. Both are printed, then
        // forwarded as a BuffAdd event to EventManager.
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffAdd, DataMgr.OwnerTypeDic[arg[1].ToString()], int.Parse(arg[2].ToString()), null, 0);
        return null;
    }
    public object StartZZZ(object[] arg)
    {
        // The prefab copy is created before ZZZStart is set.
        GameObject.Instantiate(ZZZMgrPrefab);
        ZZZMgr.Instance.ZZZStart = true;
        // After 1200 ms, InitAux is sent. One Fumo copy spawns at FumoFollowTrans when Fumo is
        // above 0, and another when NewFumo is above 0 and NewFumoCD is at or below 0, so both can
        // appear.
        TimeManager.Timer.AddTimeTask(a =>
        {
            EventMgr.ExecuteEvent(EventName.InitAux);
            if (Player.Instance.Fumo > 0)
            {
                GameObject.Instantiate(Player.Instance.FumoPrefab).transform.position = Player.Instance.FumoFollowTrans.position;
            }
            if (Player.Instance.NewFumo > 0 && Player.Instance.NewFumoCD <= 0)
            {
                GameObject.Instantiate(Player.Instance.FumoPrefab).transform.position = Player.Instance.FumoFollowTrans.position;
            }
        }, 1200, TimeUnit.Millisecond, 1);
        return null;
    }
    private object BossHpRateEvent(object[] arg)
    {
        // The ratio of current to maximum boss HP; 300 of 1200 gives 0.25. Writes change only the
        // local.
        float hpRate = Boss.Instance.CurHP / Boss.Instance.MaxHP;
        return ToolFun.EventTemplate(hpRate, arg, x => { hpRate = x; });
    }
    [HideInInspector]
    public int HandCount;
    private object RemainHandCountEvent(object[] arg)
    {
        // HandCount is copied into a local, so scripts can read the remaining hand count but not
        // change it here.
        int handCount = HandCount;
        return ToolFun.EventTemplate(handCount, arg, x => { handCount = x; });
    }
    private object BossAndPlayerDistanceEvent(object[] arg)
    {
        // Straight-line distance between Player.Heart and the boss transform; read-only for
        // scripts.
        float distance = Vector2.Distance(Player.Heart.position, Boss.Instance.transform.position);
        return ToolFun.EventTemplate(distance, arg, x => { distance = x; });
    }
    private object CurLevelIdEvent(object[] arg)
    {
        // Writes go through CurLevel's setter rather than changing CurTaskLevels.
        return ToolFun.EventTemplate(CurLevel, arg, x => CurLevel = x);
    }
    private int Cap;
    private object CapEvent(object[] arg)
    {
        // Cap is refreshed from CurSave3Data.OpenCap on every call, so a value a script writes
        // lasts only until the next call.
        Cap = SaveManager.Instance.CurSave3Data.OpenCap ? 1 : 0;
        return ToolFun.EventTemplate(Cap, arg, x => Cap = x);
    }
    private object ChangeColliderIndex(object[] arg)
    {
        // arg[1] is parsed as the collider index for Boss.ChangeCollider.
        Boss.Instance.ChangeCollider(int.Parse(arg[1].ToString()));
        return null;
    }

    private object NewIntermissionEvent(object[] arg)
    {
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.NewIntermission, arg, x => { SaveManager.Instance.CurSave1Data.NewIntermission = x; });
    }

    private object FogDisperseActionEvent(object[] arg)
    {
        // FindObjectsOfType returns only active Fog components. Each is faded out over the seconds
        // given by the last parameter, with isRealTime set.
        FindObjectsOfType<Fog>().ForEach(fog =>
        {
            fog.gameObject.特效淡入淡出(false, arg[arg.Length - 1].ToString().TortabexToFloat(), isRealTime: true);
        });
        return null;
    }

    /// <summary>
    /// Video is true from the moment the clip's object is spawned until its end timer fires.
    /// VideoTask holds that timer's id and VideoGo the spawned object.
    /// </summary>
    [HideInInspector]
    public bool Video;
    [HideInInspector]
    public int VideoTask;
    [HideInInspector]
    public GameObject VideoGo;
    private object ShowVideoEvent(object[] arg)
    {
        // The asset loads asynchronously and the handler returns null at once; the rest happens in
        // the load callback.
        BaseSingleTon<AssetManager>.Instance.LoadAssetAsync(DataMgr.AssetPathDic[arg[1].ToString()], new Action<GameObject>(a =>
        {
            Video = true;
            VideoGo = GameObject.Instantiate(a, DynamicPanel.Instance.transform);
            // The video is made the first child of DynamicPanel, so the other UI children draw
            // over it.
            VideoGo.transform.SetAsFirstSibling();
            VideoPlayer Film = VideoGo.GetComponent<VideoPlayer>();
            // Releasing the target RenderTexture discards whatever it held before this clip
            // starts.
            Film.targetTexture.Release();
            // Volume is global volume times music volume times 2.5; 0.8 and 0.5 give 1.0.
            Film.SetDirectAudioVolume(0, (AudioMgr.GlobalVolume * AudioMgr.MusicVolume) * 2.5f);
            // The end timer waits the clip length times 1010 ms, 1% longer than the clip, so a 10
            // s clip ends after 10100 ms. It then calls DynamicPanel.No, fades and destroys the
            // video object, and sends NextAction so the script moves on.
            VideoTask = TimeManager.Timer.AddTimeTask(b =>
            {
                DynamicPanel.Instance.No();
                Video = false;
                VideoGo.AddComponent<PanelFade>().FadeOut(-1, false, () =>
                {
                    GameObject.Destroy(VideoGo);
                });
                EventMgr.ExecuteEvent(EventName.NextAction);
            }, (int)(Film.clip.length * 1010), TimeUnit.Millisecond, 1);
        }), AssetLoadType.Temp);
        return null;
    }

    private object ShowBgmNameEvent(object[] arg)
    {
        // Toggling off and on replays the name display. A sprite is set only when AssetPathDic has
        // an entry for the current BGM name followed by 名字; otherwise the image keeps its previous
        // sprite.
        UIMgr.Instance.BgmNameGo.gameObject.SetActive(false);
        UIMgr.Instance.BgmNameGo.gameObject.SetActive(true);
        if (DataMgr.AssetPathDic.ContainsKey(AudioMgr.Instance.CurBgmName + "名字"))
        {
            UIMgr.Instance.BgmNameImage.SetSpriteAsync($"{AudioMgr.Instance.CurBgmName}名字");
        }
        return null;
    }

    private object ShowSceneNameEvent(object[] arg)
    {
        // Restarts the scene name display and loads the sprite whose key is arg[1].
        UIMgr.Instance.SceneNameGo.gameObject.SetActive(false);
        UIMgr.Instance.SceneNameGo.gameObject.SetActive(true);
        UIMgr.Instance.SceneNameImage.SetSpriteAsync($"{arg[1]}");
        return null;
    }




    private object SetStep(object[] arg)
    {
        print("设置步骤");
        // NextStep adds 1 before running, so SetStep with n makes the next NextStep run step n+1.
        CurStep = int.Parse(arg[1].ToString());
        return null;
    }
    private object RailSpeedEvent(object[] arg)
    {
        // Tweens the saved WindowSpeedRate linearly to arg[1] over arg[2] seconds.
        DOTween.To(() => SaveManager.Instance.CurSave1Data.WindowSpeedRate, (co) => SaveManager.Instance.CurSave1Data.WindowSpeedRate = co
        , ToolFun.TortabexToFloat(arg[1]), ToolFun.TortabexToFloat(arg[2])).SetEase(Ease.Linear);
        return null;
    }
    private object AwardEvent(object[] arg)
    {
        // Every parameter after the name is an item id added to the knapsack; duplicates are added
        // again. UpdateKnapsack runs once after the loop.
        for (int i = 1; i < arg.Length; i++)
        {
            Player.Data.Knapsack.Add(int.Parse(arg[i].ToString()));
        }
        Player.Data.UpdateKnapsack();

        return null;
    }
    private object CurLevelStateEvent(object[] arg)
    {
        // CurLevelState is static, so this value is shared by every instance.
        return ToolFun.EventTemplate(CurLevelState, arg, x => CurLevelState = x);
    }

    private object EnemyCanShootEvent(object[] arg)
    {
        // EnemyCanShoot starts at 1 and is a plain int, not a bool.
        return ToolFun.EventTemplate(EnemyCanShoot, arg, x => EnemyCanShoot = x);
    }

    [HideInInspector]
    public int DranelorSingle;
    private object DranelorSingleDialogue(object[] arg)
    {
        // When arg.IsQueue() is true, QueueIndex is advanced before the value goes to
        // EventTemplate. ChallengingBackEvent and the Dic events do the same.
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        return ToolFun.EventTemplate(DranelorSingle, arg, x => DranelorSingle = x);
    }

    private object DefaultGravityEvent(object[] arg)
    {
        // GravityEnemy takes arg[1], then returns to 0 after arg[2] seconds (1.5 gives 1500 ms). A
        // second call within that time starts its own timer, and the first timer still sets 0 at
        // its time.
        EventParamMgr.GravityEnemy = ToolFun.TortabexToFloat(arg[1].ToString());
        TimeManager.Timer.AddTimeTask(a =>
        {
            EventParamMgr.GravityEnemy = 0;
        }, (int)(ToolFun.TortabexToFloat(arg[2].ToString()) * 1000), TimeUnit.Millisecond, 1);
        return null;
    }

    private object SetSpineAnimEvent(object[] arg)
    {
        // arg[1] names the target, arg[2] the SpineAnimQueueMode, and arg[3] onward are animation
        // names in play order for the NPCSpine on the top transform.
        EnumTargetId targetId = (EnumTargetId)Enum.Parse(typeof(EnumTargetId), arg[1].ToString());
        print(targetId.ToString());
        SpineAnimQueueMode mode = (SpineAnimQueueMode)Enum.Parse(typeof(SpineAnimQueueMode), arg[2].ToString());
        Transform npc = TargetBuffer.TargetTransStack[targetId].Peek();
        List<string> animNames = new List<string>();
        for (int i = 3; i < arg.Length; i++)
        {
            animNames.Add(arg[i].ToString());
            print(arg[i]);
        }
        print("设置小人动画");
        print(npc.name);
        npc.GetComponent<NPCSpine>().SetAnimQueue(animNames, true, mode: mode);
        return null;
    }

    private object ZhuanChangMaskEvent(object[] arg)
    {
        UIMgr.Instance.ZhuanChangMask.gameObject.SetActive(true);
        // arg[1] picks the start colour: 0 for transparent white, 1 for transparent black. Any
        // other value keeps the mask's current colour.
        switch (arg[1].ToString())
        {
            case "0":
                //淡入淡出
                UIMgr.Instance.ZhuanChangMask.color = new Color(1, 1, 1, 0);
                break;
            case "1":
                //淡入淡出
                UIMgr.Instance.ZhuanChangMask.color = new Color(0, 0, 0, 0);
                break;
        }
        // Fades in linearly over arg[2] seconds, holds arg[3] seconds, fades out over arg[4]
        // seconds, then hides the mask. Values 0, 0.5, 1, 0.5 give a white flash lasting 2
        // seconds.
        UIMgr.Instance.ZhuanChangMask.DOFade(1, ToolFun.TortabexToFloat(arg[2])).SetEase(Ease.Linear).onComplete += () =>
        {
            TimeManager.Timer.AddTimeTask(a =>
            {
                UIMgr.Instance.ZhuanChangMask.DOFade(0, ToolFun.TortabexToFloat(arg[4].ToString())).onComplete += () =>
                {
                    UIMgr.Instance.ZhuanChangMask.gameObject.SetActive(false);
                };
            }, 1000 * ToolFun.TortabexToFloat(arg[3]), TimeUnit.Millisecond, 1);
        };
        return null;
    }
    private object ChallengingBackEvent(object[] arg)
    {
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        // Works on the saved ChallengingBack value in CurSave1Data.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.ChallengingBack, arg, x => SaveManager.Instance.CurSave1Data.ChallengingBack = x);
    }
    private object LevelBackEvent(object[] arg)
    {
        return ToolFun.EventTemplate(LevelBack, arg, x => LevelBack = x);
    }

    public int PatchRandom;
    private object PatchRandomEvent(object[] arg)
    {
        // PatchRandom is a public field exposed to scripts without change.
        return ToolFun.EventTemplate(PatchRandom, arg, x => PatchRandom = x);
    }
    private object HistoryBubbleDialogueEvent(object[] arg)
    {
        // arg[1] 包含 tests whether the id in arg[2] is in the history; any other word returns the
        // opposite. The bool is returned directly rather than through EventTemplate.
        if (arg[1].ToString() == "包含")
        {
            return SaveManager.Instance.CurSave2Data.HistoryBubbleDialogueIDs.Contains(int.Parse(arg[2].ToString()));
        }
        else
        {
            return !SaveManager.Instance.CurSave2Data.HistoryBubbleDialogueIDs.Contains(int.Parse(arg[2].ToString()));
        }
    }
    private object HistoryDialogueEvent(object[] arg)
    {
        if (arg[1].ToString() == "包含")
        {
            // Same test as the bubble version, against the history of normal dialogue ids.
            return SaveManager.Instance.CurSave2Data.HistoryDialogueIDs.Contains(int.Parse(arg[2].ToString()));
        }
        else
        {
            return !SaveManager.Instance.CurSave2Data.HistoryDialogueIDs.Contains(int.Parse(arg[2].ToString()));
        }
    }
    /// <summary>
    /// Boss和角色的x间距
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object BossPlayerInterval_XEvent(object[] arg)
    {
        // With no boss or no player this returns false instead of a number.
        if (Boss.Instance == null || Player.Instance == null)
        {
            return false;
        }
        // Horizontal distance only, from the boss's 中心点 to Player.Heart; x of 4 and -2 give 6.
        float interval = Mathf.Abs(Boss.Instance.中心点.position.x - Player.Heart.position.x);
        return ToolFun.EventTemplate(interval, arg, x => interval = x);
    }
    [FieldName("版本进度")]
    public int Version;
    public bool HaveCG;
    private object VersionsEvent(object[] arg)
    {
        // Version comes from the inspector and can be changed by scripts for this session.
        return ToolFun.EventTemplate(Version, arg, x => Version = x);
    }

    private object UpdatePatchEvent(object[] arg)
    {
        print("刷新补丁");
        // The queue flag is read before UpdatePatch runs, and QueueIndex is advanced after it.
        bool isQueue = arg.IsQueue();
        InteractPatchManager.Instance.UpdatePatch();
        if (isQueue)
            ToolFun.QueueIndex += 1;
        return null;
    }

    private object ExecutePerformancEvent(object[] arg)
    {
        bool isQueue = arg.IsQueue();
        //以免未执行下一条指令导致行动存在问题
        ActionManager.Instance.Playing = false;
        // arg[1] is the action id, and the queue flag is passed through to TryExecuteAction.
        ActionManager.Instance.TryExecuteAction(int.Parse(arg[1].ToString()), null, isQueue: isQueue);
        return null;
    }

    private object PlaySoundEvent(object[] arg)
    {
        // arg[1] is looked up in AudioClipPathDic1 to get an enum name, which is parsed into
        // EnumAudioClip and played with isStopOther set.
        var enumName = DataMgr.AudioClipPathDic1[arg[1].ToString()].enumName;
        AudioMgr.PlaySound((EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), enumName), isStopOther: true);
        return null;
    }
    private object KnapsackEvent(object[] arg)
    {
        // Passes the saved knapsack list itself to EventTemplate, with no setter.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.Data.Knapsack, arg);
    }

    private object DialogueEvent(object[] arg)
    {
        bool queue = arg.IsQueue();
        Player.CanOpenPause = true;
        // Random.Range(int,int) excludes its upper bound, so one of arg[1] to arg[Length-2] is
        // picked and the last entry never is. With 4 entries it is arg[1] or arg[2]; with 2
        // entries, Range(1,1) returns 1.
        DialogueMgr.Instance.InitDialogue(int.Parse(arg[UnityEngine.Random.Range(1, arg.Length - 1)].ToString()), false, queue: queue);
        return null;
    }

    private object BubbleDialogueEvent(object[] arg)
    {
        bool queue = arg.IsQueue();
        Player.CanOpenPause = true;
        // 幕间NPC的气泡对话：记下相机大小，按SettingMgr缩放、聚焦相机；对话结束后的“自由行动”发出气泡对话结束，相机回来
        if (BattleManager.Instance.IsIntermission)
        {
            // NPCDialogue is raised only for intermission bubbles. OldCameraSize is stored before
            // the zoom script runs, so the finish event can zoom back.
            DialogueMgr.Instance.NPCDialogue = true;
            OldCameraSize = SettingMgr.Instance.Size;
            ToolFun.ExecuteEvents(SettingMgr.Instance.BubbleDialogueCameraSizeEventStr);
            // The move keeps the camera's current x and changes only y, time and ease to the
            // configured bubble values.
            ToolFun.ExecuteEvents($"【镜头移动，{CameraFollow.Instance.transform.position.x}，{SettingMgr.Instance.BubbleDialogueCameraY}，{SettingMgr.Instance.BubbleDialogueCameraMoveTime}，{SettingMgr.Instance.BubbleDialogueCameraMoveEase}】");
        }
        // Uses the same random pick over the parameters as DialogueEvent, opening the dialogue in
        // bubble form.
        DialogueMgr.Instance.InitDialogue(int.Parse(arg[UnityEngine.Random.Range(1, arg.Length - 1)].ToString()), bubble: true, queue: queue);
        return null;
    }

    public Vector3 CameraBackPos
    {
        // DefaultDef.Vector3 marks it as unset; each assignment prints the new value.
        get => m_CameraBackPos;
        set
        {
            m_CameraBackPos = value;
            print($"相机归还坐标:{value}");
        }
    }

    private Vector3 m_CameraBackPos = DefaultDef.Vector3;

    

    private object BubbleDialogueFinishEvent(object[] arg)
    {
        // When no return position was set, the camera returns to the player position plus
        // FollowOffset; otherwise it returns to CameraBackPos.
        if (CameraBackPos == DefaultDef.Vector3)
        {
            print(888888);
            OldCameraPos = Player.Instance.transform.position + CameraFollow.Instance.FollowOffset;
        }
        else
        {
            OldCameraPos = CameraBackPos;
        }
        // Resetting to unset means the next bubble returns to the player again unless
        // CameraBackPos is set anew.
        CameraBackPos = DefaultDef.Vector3;
        // The zoom back starts 80 ms later over 0.35 s, while the move below starts at once.
        TimeManager.Timer.AddTimeTask(a =>
        {
            ToolFun.ExecuteEvents($"【镜头缩放，{OldCameraSize}，0.35】");
        }, 80, TimeUnit.Millisecond, 1);
        ToolFun.ExecuteEvents($"【镜头移动，{OldCameraPos.x}，{OldCameraPos.y}，{SettingMgr.Instance.BubbleDialogueCameraMoveTime}，{SettingMgr.Instance.BubbleDialogueCameraMoveEase}】");
        return null;
    }

    /// <summary>
    /// Filled by UpdateStep with one events string per step of the current group; NextStep runs
    /// them by index.
    /// </summary>
    [HideInInspector]
    public List<string> CurStepEvents = new List<string>();
    private object CreatePrefabToWorldPos(object[] arg)
    {
        // arg[1] is the asset key and arg[2..3] the spawn x and y.
        BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[arg[1].ToString()], new Action<GameObject>(a =>
        {
            // With more than 4 entries, arg[4] copies are spawned arg[5] seconds apart, the first
            // with no delay. 3 copies at 0.5 give 0, 500 and 1000 ms. Their timer ids go to
            // DelayTasks so ClearDelay can cancel copies not yet spawned.
            if (arg.Length > 4)
            {
                for (var i = 0; i < int.Parse(arg[4].ToString()); i++)
                {
                    DelayTasks.Add(TimeManager.Timer.AddTimeTask((s) =>
                    {
                        var enemyObj = GameObject.Instantiate(a);
                        enemyObj.transform.position = new Vector3(ToolFun.TortabexToFloat(arg[2].ToString()), ToolFun.TortabexToFloat(arg[3].ToString()), 0);
                    }, i * 1000 * ToolFun.TortabexToFloat(arg[5]), TimeUnit.Millisecond, 1));
                }
            }
            else
            {
                var enemyObj = GameObject.Instantiate(a);
                enemyObj.transform.position = new Vector3(ToolFun.TortabexToFloat(arg[2].ToString()), ToolFun.TortabexToFloat(arg[3].ToString()), 0);
            }
        }), AssetLoadType.Temp);
        return null;
    }
    /// <summary>
    /// 跳跃次数
    /// </summary>
    private object JumpTimesEvent(object[] arg)
    {
        // Returns false instead of a count when StatisticsMgr is unset. The same guard repeats in
        // the five statistics handlers below.
        if (StatisticsMgr == null)
        {
            return false;
        }
        return ToolFun.EventTemplate(StatisticsMgr.JumpTimes, arg, x => StatisticsMgr.JumpTimes = x);
    }
    /// <summary>
    /// 飞行总次数
    /// </summary>
    private object FlyTimesEvent(object[] arg)
    {
        if (StatisticsMgr == null)
        {
            return false;
        }
        return ToolFun.EventTemplate(StatisticsMgr.FlyTimes, arg, x => StatisticsMgr.FlyTimes = x);
    }
    /// <summary>
    /// 冲刺次数
    /// </summary>
    private object SprintTimesEvent(object[] arg)
    {
        if (StatisticsMgr == null)
        {
            return false;
        }
        return ToolFun.EventTemplate(StatisticsMgr.SprintTimes, arg, x => StatisticsMgr.SprintTimes = x);
    }
    /// <summary>
    /// 使用符卡总次数
    /// </summary>
    private object SpellCardUsedTimesEvent(object[] arg)
    {
        if (StatisticsMgr == null)
        {
            return false;
        }
        return ToolFun.EventTemplate(StatisticsMgr.SpellCardUsedTimes, arg, x => StatisticsMgr.SpellCardUsedTimes = x);
    }
    /// <summary>
    /// 死亡总次数
    /// </summary>
    private object DeathsEvent(object[] arg)
    {
        if (StatisticsMgr == null)
        {
            return false;
        }
        return ToolFun.EventTemplate(StatisticsMgr.Deaths, arg, x => StatisticsMgr.Deaths = x);
    }
    /// <summary>
    /// 被击中总次数
    /// </summary>
    private object HitTimesEvent(object[] arg)
    {
        if (StatisticsMgr == null)
        {
            return false;
        }
        return ToolFun.EventTemplate(StatisticsMgr.HitTimes, arg, x => StatisticsMgr.HitTimes = x);
    }
    /// <summary>
    /// 观看漫画总次数
    /// </summary>
    private object HistoryMangaCountEvent(object[] arg)
    {
        // The setter is empty, so the manga history count is read-only for scripts.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave2Data.HistoryMangaIDs.Count, arg, x => { });
    }
    /// <summary>
    /// 主体符卡库达成数
    /// </summary>
    private object MainSpellCardCountEvent(object[] arg)
    {
        // Counts the spell cards in the saved data; read-only like the manga count.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.Data.SpellCards.Count, arg, x => { });
    }
    /// <summary>
    /// 无击破通关关卡数
    /// </summary>
    private object NoHitTaskCountEvent(object[] arg)
    {
        // Counts every task, of any id, with a state above 1. States 1, 2 and 4 give 2.
        int count = 0;
        SaveManager.Instance.CurSave1Data.TaskStateDic.ForEach(a =>
        {
            if (a.Value.State > 1)
            {
                count++;
            }
        });
        return ToolFun.EventTemplate(count, arg, x => { });
    }
    /// <summary>
    /// 星期
    /// </summary>
    private object WeekEvent(object[] arg)
    {
        // Writes go to Week's setter, which stores them in m_Week.
        return ToolFun.EventTemplate(Week, arg, x => Week = x);
    }
    #endregion

    #region 库
    /// <summary>
    /// 用于存储个人信息或者角色创建表单
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object Dic1Event(object[] arg)
    {
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        // Passes the whole Save1 dictionary, with no setter; Dic2Event and Dic3Event do the same
        // for Save2 and Save3.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.Dic, arg);
    }
    /// <summary>
    /// 用于存储
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object Dic2Event(object[] arg)
    {
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave2Data.Dic, arg);
    }
    /// <summary>
    /// 用于存储
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object Dic3Event(object[] arg)
    {
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave3Data.Dic, arg);
    }
    /// <summary>
    /// 用于存储
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object SaveDic4Event(object[] arg)
    {
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        // Saves with the flags false, true. A call with no parameters after the name also
        // refreshes the interactable patches.
        SaveManager.Instance.SavePlayerData(false, true);
        print(6666);
        if (arg.Length <= 1)
        {
            InteractPatchManager.Instance.UpdatePatch();
        }
        return null;
    }
    private object Dic4Event(object[] arg)
    {
        if (arg.IsQueue())
            ToolFun.QueueIndex += 1;
        // Only the exact pair + and 幕间4演出B完成 sets First4Finish, before the dictionary change is
        // handed to EventTemplate.
        if (arg[1].ToString() == "+" && arg[2].ToString() == "幕间4演出B完成")
        {
            First4Finish = 1;
        }
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave4Data.Dic, arg);
    }
    #endregion
    #region 任务
    private object TaskStateEvent(object[] arg)
    {
        // Passes the saved task dictionary, with no setter.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.TaskDic, arg);
    }

    private object IntermissionLevelEvent(object[] arg)
    {
        // Writes go straight to the saved CurrentIntermission.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave1Data.CurrentIntermission, arg, x => { SaveManager.Instance.CurSave1Data.CurrentIntermission = x; });
    }
    #endregion
    private object AchievementEvent(object[] arg)
    {
        // Passes the list of unlocked achievement ids in Save2, with no setter.
        return ToolFun.EventTemplate(SaveManager.Instance.CurSave2Data.UnlockedAchievementIDs, arg);
    }

    // 未领取的道具数量
    private object UnclaimedAwardsCountEvent(object[] arg)
    {
        List<int> x = Player.Data.Knapsack;
        List<int> y = new List<int> ();
        // Gathers the awards of intermissions 1 up to CurrentIntermission - 1, so the current
        // one's awards are left out; CurrentIntermission 4 gathers 1, 2 and 3.
        for (int i = 1; i < SaveManager.Instance.CurSave1Data.CurrentIntermission; i++)
        {
            if (ConfigManager.Instance.cfgIntermission[i].awardList != null)
            {
                y.AddRange(ConfigManager.Instance.cfgIntermission[i].awardList);
            }
        }
        List<int> awards = new List<int> ();

        // An award id listed by two intermissions and missing from the knapsack counts twice.
        // Writes change nothing.
        y.ForEach(a =>
        {
            if (!x.Contains(a))
            {
                awards.Add(a);
            }
        });
        return ToolFun.EventTemplate(awards.Count, arg, count => { });

    }
    #region 传送相关
    /// <summary>
    /// 传送本情报所处的任务
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public object GotoTargetTask(params object[] arg)
    {
        // As an event, arg[1] holds the task id. A direct call with a single value reads arg[0].
        int offset = (arg.Length > 1) ? 1 : 0;
        // The setter rebuilds CurTaskLevels before the first level is read below. If every level
        // was filtered out, indexing [0] throws ArgumentOutOfRangeException.
        CurTaskId = int.Parse(arg[offset].ToString());
        OldTaskID = CurTaskId;
        GotoTargetLevel(new object[] { CurTaskLevels[0] });
        return null;
    }
    public object GotoTargetLevel(object[] arg)
    {
        LogUtil.Log("卸载");

        // Reads the level id from arg[1] in an event call, or from arg[0] when one value is passed
        // as GotoTargetTask does.
        int offset = (arg.Length > 1) ? 1 : 0;
        int targetLevelId = int.Parse(arg[offset].ToString());
        // Progress is saved before the scene change starts.
        SaveManager.Instance.SavePlayerData(true, true);
        // With ZhanHui on, the id is reduced modulo 100 before the config lookup, so 1203 becomes
        // 3.
        FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false, //不是主角死亡
            ConfigManager.Instance.cfgLevel[BaseMonoSingleTon<GameManager>.Instance.ZhanHui ? targetLevelId % 100 : targetLevelId]);
        return null;
    }
    private object GotoNextLevel(object[] arg)
    {
        return null;
    }
    public void UpdateStep(int groupId)
    {
        // CurStep -1 makes the first NextStep run index 0.
        CurStep = -1;
        CurStepEvents.Clear();
        try
        {
            // Collects each step's events string for the group in order. Any exception from the
            // lookup is swallowed, leaving CurStepEvents empty or partly filled.
            BaseSingleTon<ConfigManager>.Instance.cfgStep.GetListByGroupId(groupId).ForEach(a =>
            {
                BaseMonoSingleTon<GameManager>.Instance.CurStepEvents.Add(a.events);
            });
        }
        catch (Exception)
        {

        }
    }
    private object NextStep(object[] arg)
    {
        print("下一步骤");
        // CurStep grows on every call, even past the end of the list, where nothing runs. In
        // StepMode the game is saved after each step that runs.
        CurStep += 1;
        if (CurStepEvents.Count > CurStep)
        {
            ToolFun.ExecuteEvents(CurStepEvents[CurStep]);
            if (StepMode)
            {
                SaveManager.Instance.SavePlayerData(false);
            }
        }
        return null;
    }
    [HideInInspector]
    public int CurStep;
    [HideInInspector]
    public GameObject ShanBai;
    #endregion

    /// <summary>
    /// 使手柄震动
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object GamepadShake(object[] arg)
    {
        // Reads the EnumShakeData name from arg[1] in an event call, or from arg[0] on a direct
        // call with one value.
        int offset = (arg.Length > 1) ? 1 : 0;
        GamepadShakeMgr.SetVibration((EnumShakeData)Enum.Parse(typeof(EnumShakeData), arg[offset].ToString()));
        return null;
    }
    private object PerformanceFinishAllEvent(object[] arg)
    {
        // Saves with the flag false once every performance has finished.
        SaveManager.Instance.SavePlayerData(false);
        return null;
    }

    private void Update()
    {
        CommonUpdate?.Invoke();
        foreach (var manager in _managerList)
        {
            manager.Update();
        }

        // Total play time grows while Save2 is loaded and the main menu is hidden, using
        // TimeManager's delta rather than Time.deltaTime.
        if (SaveManager.Instance.CurSave2Data != null)
        {
            if (!MainMenuPanel.Instance.gameObject.activeInHierarchy)
            {
                SaveManager.Instance.CurSave2Data.TotalTime += TimeManager.DeltaTime;
            }
        }

        // Once the sum exceeds 10, CheckAchievement runs and zeroes it, so achievements are
        // checked about every ten units of TimeManager time.
        m_Interval += TimeManager.DeltaTime;
        if (m_Interval > 10)
        {
            CheckAchievement();
        }
    }
    private float m_Interval;

    private void FixedUpdate()
    {
        CommonFixedUpdate?.Invoke();
        foreach (var manager in _managerList)
        {
            manager.FixedUpdate();
        }
    }
    private void OnDestroy()
    {
        // Gives each manager from Awake its OnClear when this object is destroyed.
        foreach (var manager in _managerList)
        {
            manager.OnClear();
        }
    }
    #region 拉近镜头参数
    /// <summary>
    /// Saved by SetShot and read back by ResetShot.
    /// </summary>
    private float m_OldSize;
    private Vector2 m_OldPos;
    private float m_PosMoveBackTime;
    private float m_SizeMoveBackTime;
    /// <summary>
    /// Lowered every LateUpdate by scaled frame time.
    /// </summary>
    [HideInInspector]
    public float CDA1;
    public int StepIndex;

    public float Weight
    {
        get
        {
            // Compares the player's HP with ZZZMgr.m_MaxHP. Above 0.8 gives 1, above 0.6 gives
            // 1.3, above 0.4 gives 1.8, above 0.2 gives 2.5, and otherwise 3. 50 of 100 HP gives
            // 1.8; exactly 0.8 gives 1.3 because each test is strict.
            float HpRate = Player.Instance.CurHP / ZZZMgr.m_MaxHP;
            if (HpRate > 0.8f)
            {
                return 1f;
            }
            if (HpRate > 0.6f)
            {
                return 1.3f;
            }
            if (HpRate > 0.4f)
            {
                return 1.8f;
            }
            if (HpRate > 0.2f)
            {
                return 2.5f;
            }
            return 3f;
        }
    }
    #endregion
    #region 拉近镜头
    /// <summary>
    /// 拉近镜头
    /// </summary>
    /// <param name="size"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SetShot(float x, float y, float posMoveTime, float posMoveBackTime, float size, float sizeMoveTime, float sizeMoveBackTime)
    {
        // Packs the arguments into Vector7 fields A to G in parameter order.
        Vector7 data = new Vector7(x, y, posMoveTime, posMoveBackTime, size, sizeMoveTime, sizeMoveBackTime);
        SetShot(data);
    }

    public void SetShot(Vector7 data)
    {
        // The current size and position are recorded before zooming. Calling SetShot twice before
        // ResetShot overwrites them with the first shot's values.
        m_OldSize = Camera.main.orthographicSize;
        m_OldPos = CameraFollow.Instance.transform.position;
        m_PosMoveBackTime = data.D;
        m_SizeMoveBackTime = data.G;
        ToolFun.ExecuteEvents($"【镜头缩放，{data.E}，{data.F}】");
        ToolFun.ExecuteEvents($"【镜头移动，{data.A}，{data.B}，{data.C}，Linear】");
    }
    /// <summary>
    /// 复原
    /// </summary>
    public void ResetShot(bool moveToPlayerPos = false)
    {
        // Zooms back to the saved size. With moveToPlayerPos the camera goes to the player plus
        // FollowOffset instead of the saved position.
        ToolFun.ExecuteEvents($"【镜头缩放，{m_OldSize}，{m_SizeMoveBackTime}】");
        if (moveToPlayerPos)
        {
            ToolFun.ExecuteEvents($"【镜头移动，{Player.Instance.transform.position.x + CameraFollow.Instance.FollowOffset.x}，{Player.Instance.transform.position.y + CameraFollow.Instance.FollowOffset.y}，{m_PosMoveBackTime}，Linear】");

            return;
        }
        ToolFun.ExecuteEvents($"【镜头移动，{m_OldPos.x}，{m_OldPos.y}，{m_PosMoveBackTime}，Linear】");
    }
    #endregion

    private async void InitPrucedure()
    {
        //加载本地存档数据并绑定不重要的数据
        SaveManager.Instance.LoadPlayerData(false, false);
        //初始化状态机
        var gameFsm = FsmManager.Instance.GetFsm<GamePrucedureController>("GamePrucedure");

        //创建状态类
        StartPrucedure sceneEntry = new StartPrucedure();
        ChangeScenePrucedure changeScenePrucedure = new ChangeScenePrucedure();
        MainPanelScenePrucedure menuMainPrucedure = new MainPanelScenePrucedure();
        IntermissionPrucedure intermissionPrucedure = new IntermissionPrucedure();
        CommonScenePrucedure commonScenePrucedure = new CommonScenePrucedure();
        MiniGameScenePrucedure miniGameScenePrucedure = new MiniGameScenePrucedure();

        // Registers the six states before any ChangeState. GotoTargetLevel and Back later switch
        // to ChangeScenePrucedure, which is one of them.
        gameFsm.ResetStateList(new List<IFsmState>()
        {
            sceneEntry,
            changeScenePrucedure,
            menuMainPrucedure,
            intermissionPrucedure,
            commonScenePrucedure,
            miniGameScenePrucedure
        });
        // The UI prefab is loaded as Permanent and parented under this object, so it moves with
        // GameManager across scenes once DontDestroyOnLoad is set.
        Instantiate(await AssetManager.Instance.LoadAssetAsync<GameObject>("Assets/AddressableAssets/Mix/UI/All/UI.prefab", AssetLoadType.Permanent),transform);
        // Polls every 20 ms until UIMgr.Instance is set, because UIMgr.OnInit and the DialogueMgr
        // and DynamicPanel Init calls below need it.
        while (UIMgr.Instance == null)
        {
            await Task.Delay(20);
        }
        UIMgr.Instance.OnInit();
        transform.GetTInAll<DialogueMgr>().Init();
        transform.GetTInAll<DynamicPanel>().Init();
        CanvasScaler = UIMgr.Instance.GetComponent<CanvasScaler>();

        // StartPrucedure is entered only after the UI is set up.
        gameFsm.ChangeState<StartPrucedure>(false);
    }

    public bool CanOparte = true;

    public void Back(int targetLevelId)
    {
        //角色移动速度归零
        SaveManager.Instance.CurSave1Data.WindowSpeedRate = 0;

        // timeScale 0 freezes play, so the fade uses SetUpdate(true) to keep running on unscaled
        // time.
        Time.timeScale = 0;
        CanOparte = false;
        //摄像机抖动时间归0
        CameraShakeMgr.Instance.ClearAllShake();
        //对话归零
        if (DialogueMgr.Instance.gameObject.activeInHierarchy)
        {
            DialogueMgr.Instance.StopAllCoroutines();
        }

        //渐入黑色缓缓黑幕
        UIMgr.Instance.PanelFadeMask.color = new Color(0, 0, 0, 0);
        UIMgr.Instance.PanelFadeMask.gameObject.SetActive(true);
        UIMgr.Instance.PanelFadeMask.DOFade(1, 0.5f).SetUpdate(true).onComplete += () =>
        {
            // timeScale goes back to 1 before LoadingPanel and the scene change run.
            Time.timeScale = 1;

            LoadingPanel.Instance.Type = 0;
            //隐藏暂停菜单
            PausePanel.Instance.gameObject.SetActive(false);
            FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false, //不是主角死亡
                ConfigManager.Instance.cfgLevel[targetLevelId]);
        };
    }

    #region 完成成就
    public void UnlockedAchievement(string name)
    {
        // Does nothing when Steam is not initialised; otherwise it sets the achievement and stores
        // stats at once.
        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement(name);
            SteamUserStats.StoreStats();
        }
    }
    #endregion
    public void ClearDelay()
    {
        DelayTasks.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DelayTasks.Clear();
        // StopAllCoroutines affects only coroutines started on this GameManager.
        StopAllCoroutines();
        DelayTimeTask.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DelayTimeTask.Clear();
        DelayUnscaleTimeTask.ForEach(a =>
        {
            TimeManager.Timer.DeleteUnscaledTimeTask(a);
        });
        DelayUnscaleTimeTask.Clear();
        DelayFrameTask.ForEach(a =>
        {
            TimeManager.Timer.DeleteFrameTask(a);
        });
        DelayFrameTask.Clear();
        DelayFixedFrameTask.ForEach(a =>
        {
            TimeManager.Timer.DeleteFixedFrameTask(a);
        });
        DelayFixedFrameTask.Clear();
        Tweens.ForEach(a =>
        {
            a.Kill();
        });
        Tweens.Clear();
    }
    /// <summary>
    /// 剧情中完成了3次，10幕完成了5次
    /// </summary>
    /// <param name="save3"></param>
    /// <returns></returns>
    public bool UsedCap(Save3Data save3)
    {
        // True when any id in UsedCapLevels, UsedCapLevel1s or UsedCapLevel2s is missing from its
        // matching DontUsed list. UsedCapLevels [5,6] with DontUsedCapLevels [5] gives true, and
        // all-empty lists give false.
        bool cap = false;
        save3.UsedCapLevels.ForEach(a =>
        {
            if (!save3.DontUsedCapLevels.Contains(a))
            {
                cap = true;
            }
        });
        save3.UsedCapLevel1s.ForEach(a =>
        {
            if (!save3.DontUsedCapLevel1s.Contains(a))
            {
                cap = true;
            }
        });
        save3.UsedCapLevel2s.ForEach(a =>
        {
            if (!save3.DontUsedCapLevel2s.Contains(a))
            {
                cap = true;
            }
        });
        return cap;
    }
}

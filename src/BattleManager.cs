/*
 * Drives one battle level from set-up to exit and decides where the game goes next. OnInit picks
 * the performance to play and must run before OnEnter. OnEnter resets the scene flags, writes save
 * data, spawns the player and, two frames later, starts that performance with OnActionComplete as
 * its callback. OnActionComplete fades the screen and records cap, no-hit and no-kill results. It
 * then either loads the task's next level or, on the task's last level, raises stats, grants
 * rewards, shows tips and returns to the intermission through GotoIntermission. ReStart and Again
 * rebuild the fight after a death or reset, with CheckCap offering the cap between them, and the
 * card counters unlock achievements from their setters.
 */
using DG.Tweening;
using Dranelor;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Task = System.Threading.Tasks.Task;

public class BattleManager : BaseSingleTon<BattleManager>
{
    #region 外部调用字段
    /// <summary>
    /// 记录倒车开始的层
    /// </summary>
    public int OldLevel = 0;

    /// <summary>
    /// 记录倒车开始时赢家的血量
    /// </summary>
    public int OldHP = 0;

    /// <summary>
    /// 记录倒车开始时输家的血量
    /// </summary>
    public int OldHP_Clip = 0;

    /// <summary>
    /// Set to 1 by OnEnter; Again compares it with 2 and 3 to decide whether a cap-level prompt may
    /// still appear.
    /// </summary>
    public int CurCapLevel = 0;

    /// <summary>
    /// 场景面板实例
    /// </summary>
    public GameObject SceneMask;

    /// <summary>
    /// 是否在幕间切换转场
    /// </summary>
    public bool IsIntermission = false;

    /// <summary>
    /// 是否在重新开始中(目的是mask不消失，表示前后状态过度)
    /// </summary>
    public bool ReStarting = false;

    /// <summary>
    /// 战斗后部分允许执行
    /// </summary>
    public bool BattleAfter = false;

    /// <summary>
    /// 是否跳过
    /// </summary>
    public bool Skip
    {
        get 
        {
            return m_Skip;
        }
        set 
        {
            // Each assignment is logged; OnInit reads the value and then clears it, so a skip
            // request affects only the next level set-up.
            m_Skip = value;
            Debug.Log("跳过:" + value.ToString());
        }
    }
    private bool m_Skip = false;

    /// <summary>
    /// 已经是重开战斗
    /// </summary>
    public bool AlreadyReStart = false;

    /// <summary>
    /// 当前关卡Id
    /// </summary>
    public int _currentLevelId = -1;

    /// <summary>
    /// 当前BOSS的资源名
    /// </summary>
    public string BossName;

    #endregion

    /// <summary>
    /// Set to true by OnEnter and by ReStart.
    /// </summary>
    public bool GZZY = false;

    /// <summary>
    /// 是否延迟鸡机帽检测
    /// </summary>
    public bool CapDelay = false;

    #region 事件监听字段

    /// <summary>
    /// 进入战场时使用的当前的演出Id
    /// </summary>
    private int m_CurrentActionId;

    /// <summary>
    /// 战斗时间
    /// </summary>
    [HideInInspector]
    public float UsedTime = 0;

    /// <summary>
    /// Copy of Skip taken in OnInit; while it is set, OnEnter plays no level music, and OnExit
    /// clears it.
    /// </summary>
    public bool AreadySkip = false;
    /// <summary>
    /// Cleared by OnEnter; when set, ReStart and Again run the alternate scene events, rebuild only
    /// the player and raise StartZZZ instead of re-creating the boss.
    /// </summary>
    public bool ZZZP1 = false;

    /// <summary>
    /// 死亡次数(累计)
    /// </summary>
    [HideInInspector]
    public int DieTimes = 0;

    /// <summary>
    /// 玩家死亡次数
    /// </summary>
    [HideInInspector]
    public int DieTimes1 = 0;
    public int Step = 0;
/// <summary>
/// 本轮游戏是否已经结束，结束之后战斗的事件就都执行完了，boss无法激活；玩家无法攻击
/// </summary>
    [HideInInspector]
    public bool BattleFinish = false;
    #endregion

    #region Impl
    /// <summary>
    /// Prepares the level before OnEnter: stores the level id, picks performanceId1 when a skip was
    /// requested or performanceId otherwise, and mirrors the skip into AreadySkip and
    /// AlreadyReStart before clearing Skip. For example, with Skip true and level 5,
    /// m_CurrentActionId becomes cfgLevel[5].performanceId1 and the next OnInit starts unskipped.
    /// IsIntermission is reset to false whatever the argument.
    /// </summary>
    public void OnInit(int id,bool isIntermission = false)
    {
        this.BattleBefore = true;
        this.AlreadyReStart = false;
        this.IsIntermission = false;
        ActionManager.Instance.Playing = false;

        //一刀立马妈爸的时候，计时器要保持一致
        BattlePanel.Instance.ResetUsedTime();

        _currentLevelId = id;
        var LevelCfg = ConfigManager.Instance.cfgLevel[id];
        this.AreadySkip = Skip;
        if (Skip)
        {
            m_CurrentActionId = LevelCfg.performanceId1;
            LogUtil.Log("演出ID:" + m_CurrentActionId);
        }
        else
        {
            m_CurrentActionId = LevelCfg.performanceId;
            LogUtil.Log("演出ID:" + m_CurrentActionId);
        }

        Debug.Log("切换场景:" + m_CurrentActionId +  ":" + Time.time);
        // The copy is taken before Skip is cleared; swapping these two lines would leave
        // AlreadyReStart false every time.
        this.AlreadyReStart = Skip;
        Skip = false;

    }

    /// <summary>
    /// Runs as async void, so callers cannot await it and its exceptions are not returned to them.
    /// It resets per-battle flags, updates save fields, saves, starts music, waits half a second
    /// unless entering from an intermission, then spawns the player and queues the performance.
    /// </summary>
    public async void OnEnter(bool isIntermission = false,bool restart = false)
    {
        // The two intermission counters on GameManager are zeroed at the start of every battle.
        BaseMonoSingleTon<GameManager>.Instance.幕间7进入 = 0;
        BaseMonoSingleTon<GameManager>.Instance.幕间10返回 = 0;
        ZZZP1 = false;
        // Tasks 320 and 6 mark the intermission manager as Before; every other task clears it.
        if (BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 320 ||
            BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 6)
        {
            BaseSingleTon<IntermissionManager>.Instance.Before = true;
        }
        else
        {
            BaseSingleTon<IntermissionManager>.Instance.Before = false;
        }

        BaseMonoSingleTon<GameManager>.Instance.LevelBack = 1;
        // Tasks 1 to 20 inclusive and task 320 set MainBackOrFinish to 1; any other task sets 0.
        if ((BaseMonoSingleTon<GameManager>.Instance.CurTaskId >= 1 &&
             BaseMonoSingleTon<GameManager>.Instance.CurTaskId <= 20) ||
            BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 320)
        {
            BaseMonoSingleTon<GameManager>.Instance.MainBackOrFinish = 1;
        }
        else
        {
            BaseMonoSingleTon<GameManager>.Instance.MainBackOrFinish = 0;
        }

        // The current task id is stored as the intermission manager's old task, and
        // BattleSceneBack is cleared.
        BaseSingleTon<IntermissionManager>.Instance.m_OldTask =
            BaseMonoSingleTon<GameManager>.Instance.CurTaskId;
        BaseSingleTon<IntermissionManager>.Instance.BattleSceneBack = false;
        CurCapLevel = 1;

        // Adds the items of each tutorial entry with a non-zero id whose condition is empty or
        // passes ExecuteJudgeEvents to BattleTcs, skipping ids already present so repeated entries
        // leave the list unchanged.
        ConfigManager.Instance.cfgTCBattle.AllConfigs.ForEach(a =>
        {
            if (a.id != 0)
            {
                if (ToolFun.ExecuteJudgeEvents(a.condition) || string.IsNullOrEmpty(a.condition))
                {
                    a.items.ForEach(b =>
                    {
                        if (!SaveManager.Instance.CurSave3Data.BattleTcs.Contains(b))
                        {
                            SaveManager.Instance.CurSave3Data.BattleTcs.Add(b);
                        }
                    });
                }
            }
        });

        GZZY = true;
        BattleFinish = false;
        BattleAfter = false;
        // WindowSpeedRate starts at 0 for every battle; the last level of a task may raise it in
        // OnActionComplete.
        SaveManager.Instance.CurSave1Data.WindowSpeedRate = 0.0f;
        // Entering any level from 100 to 199 clears the NewIntermission flag.
        if (_currentLevelId >= 100 && _currentLevelId < 200)
        {
            SaveManager.Instance.CurSave1Data.NewIntermission = 0;
        }

        var taskCfg = ConfigManager.Instance.cfgTask[BaseMonoSingleTon<GameManager>.Instance.CurTaskId];
        // An empty windowscenery keeps the scenery already saved.
        if (!string.IsNullOrEmpty(taskCfg.windowscenery))
        {
            SaveManager.Instance.CurSave1Data.WindowScenery = taskCfg.windowscenery;
        }

        Debug.Log(BaseMonoSingleTon<GameManager>.Instance.CurTaskId + ":" + taskCfg.windowscenery);

        BaseSingleTon<InteractPatchManager>.Instance.NewIntermission = true;
        // Levels 0 and 1 set Progress to 1 and 2; other ids leave it as is.
        if (_currentLevelId == 0)
        {
            SaveManager.Instance.CurSave1Data.Progress = 1;
        }
        else if (_currentLevelId == 1)
        {
            SaveManager.Instance.CurSave1Data.Progress = 2;
        }

        // The save happens before ChallengingBack is assigned below, so that value reaches storage
        // only with a later save.
        SaveManager.Instance.SavePlayerData(true, false, true);
        SaveManager.Instance.CurSave1Data.ChallengingBack =
            (BaseMonoSingleTon<GameManager>.Instance.CurTaskId >= 100 &&
             BaseMonoSingleTon<GameManager>.Instance.CurTaskId < 200)
                ? 1
                : 0;

        // Level music plays when configured and no skip was taken; otherwise levels 0 and 1 fall
        // back to the music of level -4, but only while no BGM is playing.
        if (!string.IsNullOrEmpty(ConfigManager.Instance.cfgLevel[_currentLevelId].bgm) && !AreadySkip)
        {
            EventMgr.ExecuteEvent(EventName.PlayMusic, ConfigManager.Instance.cfgLevel[_currentLevelId].bgm);
        }
        else if (_currentLevelId == 0 || _currentLevelId == 1)
        {
            if (AudioMgr.Instance.BGM == null && !AreadySkip)
            {
                EventMgr.ExecuteEvent(EventName.PlayMusic, ConfigManager.Instance.cfgLevel[-4].bgm);
            }
        }

        //蛋白粉更新引导关卡步数
        BaseMonoSingleTon<GameManager>.Instance.UpdateStep(ConfigManager.Instance.cfgLevel[_currentLevelId].stepID);

        // Entry from an intermission skips the 500 ms pause.
        if (!isIntermission)
        {
            await Task.Delay(500);
        }

        // Input is enabled before the player object exists.
        BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;

        var playerId = ConfigManager.Instance.cfgLevel[_currentLevelId].playerId;
        if (!string.IsNullOrEmpty(playerId))
        {
            // The player prefab is loaded asynchronously as Permanent here, while Again loads it
            // synchronously as Temp.
            var playerPrefab =
                await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[playerId],
                    AssetLoadType.Permanent);

            Vector3 pos = Vector3.zero;
            var posStr = ConfigManager.Instance.cfgLevel[_currentLevelId].playerInitPos;
            if (!string.IsNullOrEmpty(posStr))
            {
                // Positions accept either an ASCII comma or a full-width comma; only x and y are
                // read, so "2.5,-1" gives (2.5, -1, 0), and an empty string leaves the origin.
                var posArr = posStr.Split(posStr.Contains(",") ? ',' : '，');
                pos = new Vector3(ToolFun.TortabexToFloat(posArr[0]), ToolFun.TortabexToFloat(posArr[1]));
            }

            GameObject.Instantiate(playerPrefab);
            // Placement and CanFly are applied one frame after instantiation, through
            // Player.Instance rather than the returned object.
            TimeManager.Timer.AddFrameTask(a =>
            {
                Player.Instance.transform.position = pos;
                if (Player.Instance != null)
                {
                    Player.Instance.CanFly = 1;
                }
            }, 1);
        }

        // The performance starts two frames later, after the player placement queued above, and
        // reports back through OnActionComplete.
        TimeManager.Timer.AddFrameTask(a =>
        {
            ActionManager.Instance.TryExecuteAction(m_CurrentActionId, OnActionComplete);
        }, 2);
    }

    /// <summary>
    /// The close-music event fires only for level -3. Battle objects are then cleared, the current
    /// Vision is copied into the save and AreadySkip is reset.
    /// </summary>
    public void OnExit()
    {
        if (_currentLevelId == -3 && _currentLevelId != -4 && _currentLevelId != 66)
        {
            EventMgr.ExecuteEvent(EventName.BGMClose);
        }

        ClearAll();
        SaveManager.Instance.CurSave1Data.SaveVision = BaseMonoSingleTon<GameManager>.Instance.Vision;
        AreadySkip = false;
    }

    /// <summary>
    /// Destroys the boss object and the player's parent object at once, then schedules the conveyor
    /// close, enemy clear and event clear at 0, 50, 200 and 450 ms (50 × i × i for i = 0..3), each
    /// on both the scaled and the unscaled timer, for eight runs in total.
    /// </summary>
    public void ClearAll()
    {
        //销毁玩家与BOSS
        if (Boss.Instance)
        {
            GameObject.Destroy(Boss.Instance.gameObject);
        }

        if (Player.Instance)
        {
            GameObject.Destroy(Player.Instance.transform.parent.gameObject);
        }

        for (int i = 0; i < 4; i++)
        {
            TimeManager.Timer.AddTimeTask(a =>
            {
                ConveyorManager.Instance.Close();
                ClearEnemy();
                ClearEvent();
            }, 50 * i * i);
            TimeManager.Timer.AddUnscaledTimeTask(a =>
                {
                    ConveyorManager.Instance.Close();
                    ClearEnemy();
                    ClearEvent();
                },
                50 * i * i);
        }
    }

    /// <summary>
    /// Drops every registered enemy reference; the enemy objects themselves are not destroyed here.
    /// </summary>
    public void ClearEnemy()
    {
        EnemyDict.Clear();
    }

    /// <summary>
    /// Raises the DesAllBossSummon, StopAllEmitter and DesAllBullets events in that order; the
    /// listeners do the removal.
    /// </summary>
    public void ClearEvent()
    {
        EventMgr.ExecuteEvent(EventName.DesAllBossSummon);
        EventMgr.ExecuteEvent(EventName.StopAllEmitter);
        EventMgr.ExecuteEvent(EventName.DesAllBullets);
    }

    /// <summary>
    /// Registered enemies keyed by instance id; AddEnemy ignores an id already present and
    /// RemoveEnemy ignores an unknown one, so neither throws on duplicates or repeats.
    /// </summary>
    public Dictionary<int, IEnemy> EnemyDict = new Dictionary<int, IEnemy>();
    public void AddEnemy(int instanceId, IEnemy enemy)
    {
        if (EnemyDict.ContainsKey(instanceId))
        {
            return;
        }

        EnemyDict.Add(instanceId, enemy);
    }
    public void RemoveEnemy(int instanceId)
    {
        if (!EnemyDict.ContainsKey(instanceId))
        {
            return;
        }

        EnemyDict.Remove(instanceId);
    }

    /// <summary>
    /// Called when the level's performance finishes. It marks the battle finished, hides the
    /// panels, fades to black, then records results and either advances inside the task or closes
    /// the task. As async void, its awaits let other frames run while BattleFinish is already set.
    /// </summary>
    public async void OnActionComplete()
    {
        // Set first, so code polling BattleFinish sees the round as over during the fade and waits
        // below.
        BattleFinish = true;

        DialoguePanel.Instance.Hide();
        PausePanel.Instance.Hide();
        BattlePanel.Instance.Hide();
        // Level 66 skips the fade; elsewhere a fully opaque mask is made transparent first so the
        // 0.4 s fade always plays from 0 to 1.
        if (_currentLevelId != 66)
        {
            if (UIMgr.Instance.SceneMask.color.a == 1)
            {
                UIMgr.Instance.SceneMask.color = new Color(0, 0, 0, 0);
            }

            UIMgr.Instance.SceneMask.gameObject.SetActive(true);
            UIMgr.Instance.SceneMask.DOFade(1, 0.4f);
        }

        // Matches the 0.4 s fade so the following work starts with the screen covered; for level
        // 66 it is only a pause.
        await Task.Delay(400);

        //休息室
        if (_currentLevelId == -7 || _currentLevelId == -8 || _currentLevelId == -10
            || _currentLevelId == -13 || _currentLevelId == -16 || _currentLevelId == -21
            || _currentLevelId == -23)
        {
            // Each of the listed level ids is added to HistoryComicScene once.
            if (!SaveManager.Instance.CurSave2Data.HistoryComicScene.Contains(_currentLevelId))
            {
                SaveManager.Instance.CurSave2Data.HistoryComicScene.Add(_currentLevelId);
            }
        }


        //如果战斗为普通战斗
        if (BaseSingleTon<ConfigManager>.Instance
                .cfgLevel[BaseMonoSingleTon<GameManager>.Instance.CurTaskLevels[BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex]]
                .battleType == 1 &&
            BaseSingleTon<ConfigManager>.Instance
                .cfgLevel[BaseMonoSingleTon<GameManager>.Instance.CurTaskLevels[BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex]]
                .id != 66)
        {
            //用鸡鸡帽开局了，不计
            //使用记录
            if (SaveManager.Instance.CurSave3Data.OpenCap)
            {
                // The normal-battle test guarding this block reads the level through CurTaskLevels
                // at the current index, before that index is advanced below. A battle finished
                // with the cap open marks UsedCap, which makes CheckCap stop offering the cap.
                SaveManager.Instance.CurSave3Data.UsedCap = true;
            }

            //取无伤和无杀记录，记记录，给故事模式提示
            BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit = Player.AllStageNoHit;
            // The run's no-hit and no-kill results are copied from Player and drive both the cap
            // lists here and the task state below.
            BaseMonoSingleTon<GameManager>.Instance.AllStageNoKill = Player.AllStageNoKill;

            // With the cap open, results go to the UsedCap lists, and ids from 100 to 299 are
            // handled apart from other ids.
            if (SaveManager.Instance.CurSave3Data.OpenCap)
            {
                if (BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit == 1 &&
                    BaseMonoSingleTon<GameManager>.Instance.AllStageNoKill == 1)
                {
                    // Outside 100 to 299 a clean run is recorded only in UsedCapLevels; inside it,
                    // the run goes to UsedCapLevel2s and UsedCapLevel1s but not UsedCapLevels.
                    if (_currentLevelId < 100 || _currentLevelId >= 300)
                    {
                        if (!SaveManager.Instance.CurSave3Data.UsedCapLevels.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.UsedCapLevels.Add(_currentLevelId);
                        }
                    }
                    else
                    {
                        if (!SaveManager.Instance.CurSave3Data.UsedCapLevel2s.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.UsedCapLevel2s.Add(_currentLevelId);
                        }

                        if (!SaveManager.Instance.CurSave3Data.UsedCapLevel1s.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.UsedCapLevel1s.Add(_currentLevelId);
                        }
                    }
                }
                else
                {
                    // A no-hit run follows the same range split with UsedCapLevel1s as the inner
                    // list; a run that was hit goes to UsedCapLevels for any id.
                    if (BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit == 1)
                    {
                        if (_currentLevelId < 100 || _currentLevelId >= 300)
                        {
                            if (!SaveManager.Instance.CurSave3Data.UsedCapLevels.Contains(_currentLevelId))
                            {
                                SaveManager.Instance.CurSave3Data.UsedCapLevels.Add(_currentLevelId);
                            }
                        }
                        else
                        {
                            if (!SaveManager.Instance.CurSave3Data.UsedCapLevel1s.Contains(_currentLevelId))
                            {
                                SaveManager.Instance.CurSave3Data.UsedCapLevel1s.Add(_currentLevelId);
                            }
                        }
                    }
                    else
                    {
                        if (!SaveManager.Instance.CurSave3Data.UsedCapLevels.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.UsedCapLevels.Add(_currentLevelId);
                        }
                    }
                }
            }
            else
            {
                // Without the cap the lists are cumulative: a no-hit, no-kill run on level 5 lands
                // in DontUsedCapLevel2s, DontUsedCapLevel1s and DontUsedCapLevels, a no-hit run in
                // the last two, and any other run only in DontUsedCapLevels.
                if (BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit == 1 &&
                    BaseMonoSingleTon<GameManager>.Instance.AllStageNoKill == 1)
                {
                    if (!SaveManager.Instance.CurSave3Data.DontUsedCapLevel2s.Contains(_currentLevelId))
                    {
                        SaveManager.Instance.CurSave3Data.DontUsedCapLevel2s.Add(_currentLevelId);
                    }

                    if (!SaveManager.Instance.CurSave3Data.DontUsedCapLevel1s.Contains(_currentLevelId))
                    {
                        SaveManager.Instance.CurSave3Data.DontUsedCapLevel1s.Add(_currentLevelId);
                    }

                    if (!SaveManager.Instance.CurSave3Data.DontUsedCapLevels.Contains(_currentLevelId))
                    {
                        SaveManager.Instance.CurSave3Data.DontUsedCapLevels.Add(_currentLevelId);
                    }
                }
                else
                {
                    if (BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit == 1)
                    {
                        if (!SaveManager.Instance.CurSave3Data.DontUsedCapLevel1s.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.DontUsedCapLevel1s.Add(_currentLevelId);
                        }

                        if (!SaveManager.Instance.CurSave3Data.DontUsedCapLevels.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.DontUsedCapLevels.Add(_currentLevelId);
                        }
                    }
                    else
                    {
                        if (!SaveManager.Instance.CurSave3Data.DontUsedCapLevels.Contains(_currentLevelId))
                        {
                            SaveManager.Instance.CurSave3Data.DontUsedCapLevels.Add(_currentLevelId);
                        }
                    }
                }
            }
        }

        //显示演出后面板
        if (BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex <
            BaseMonoSingleTon<GameManager>.Instance.CurTaskLevels.Count - 1)
        {
            // The index advances before the next level is read; with three task levels and index 1
            // the condition holds, the index becomes 2 and the third level loads, while at index 2
            // the task-end branch runs instead.
            BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex += 1;
            var newLevel =
                BaseMonoSingleTon<GameManager>.Instance.CurTaskLevels[BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex];
            var levelCfg = ConfigManager.Instance.cfgLevel[newLevel];
            // With BossMake set, the Temp overlay fades in over 0.5 s and the 520 ms wait lets it
            // finish before the scene change.
            if (BaseMonoSingleTon<GameManager>.Instance.BossMake)
            {
                UIMgr.Instance.Temp.color = new Color(0, 0, 0, 0);
                UIMgr.Instance.Temp.gameObject.SetActive(true);
                UIMgr.Instance.Temp.DOFade(1, 0.5f);
                await Task.Delay(520);
            }

            var task = BaseSingleTon<ConfigManager>.Instance.cfgTask[BaseMonoSingleTon<GameManager>.Instance.CurTaskId];

            // loadingTypes is indexed by the new level index; a shorter list falls back to type 0.
            if (task.loadingTypes.Count > BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex)
            {
                LoadingPanel.Instance.Type = task.loadingTypes[BaseMonoSingleTon<GameManager>.Instance.CurLevelIndex];
            }
            else
            {
                LoadingPanel.Instance.Type = 0;
            }

            BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>(
                "GamePrucedure", false, ConfigManager.Instance.cfgLevel[newLevel]);
        }
        else
        {
            // Last level of the task: the task's config is applied to the save, the task state and
            // rewards are recorded, and the flow goes to the intermission or to level 203 or 204.
            SaveManager.Instance.CurSave2Data.Enter7 = false;
            var task = BaseSingleTon<ConfigManager>.Instance.cfgTask[BaseMonoSingleTon<GameManager>.Instance.CurTaskId];

            //读取强度点、插槽等信息
            if (!string.IsNullOrEmpty(task.windowscenery))
            {
                SaveManager.Instance.CurSave1Data.WindowScenery = task.windowscenery;
                // With scenery configured, WindowSpeedRate becomes 1 only when CurSave4Data.Dic
                // holds the given key, and 0 otherwise.
                SaveManager.Instance.CurSave1Data.WindowSpeedRate =
                    SaveManager.Instance.CurSave4Data.Dic.ContainsKey("车开了") ? 1 : 0;
            }

            // A non-empty evn list replaces Evns; an empty or null one keeps the saved list.
            if (task.evn != null && task.evn.Count > 0)
            {
                SaveManager.Instance.CurSave1Data.Evns = task.evn;
                SaveManager.Instance.CurSave1Data.Evns.ForEach(a => Debug.Log("当前环境ID:" + a));
            }

            // NewIntermission is raised only when the task's intermission differs from the saved
            // one; an id of 0 changes neither field.
            if (task.intermissionId != 0)
            {
                if (SaveManager.Instance.CurSave1Data.CurrentIntermission != task.intermissionId)
                {
                    SaveManager.Instance.CurSave1Data.NewIntermission = 1;
                }

                SaveManager.Instance.CurSave1Data.CurrentIntermission = task.intermissionId;
            }


            // Strength only rises: power 3 over a saved 2 sets 3 and flags NewCost, while 0 or any
            // value not above the saved one only logs.
            if (task.power != 0 && task.power > SaveManager.Instance.CurSave1Data.Data.StrengthValue)
            {
                LogUtil.Log("增加了新的强度点");
                SaveManager.Instance.CurSave1Data.Data.StrengthValue = task.power;
                SaveManager.Instance.CurSave3Data.NewCost = true;
            }
            else
            {
                LogUtil.Log($"强度点:{task.power}:{SaveManager.Instance.CurSave1Data.Data.StrengthValue}");
            }

            // Prop slots follow the same rule as strength and flag NewSlot when raised.
            if (task.propSlotCount != 0 &&
                task.propSlotCount > SaveManager.Instance.CurSave1Data.Data.PropSlotCount)
            {
                LogUtil.Log("增加了新的插槽");
                SaveManager.Instance.CurSave1Data.Data.PropSlotCount = task.propSlotCount;
                SaveManager.Instance.CurSave3Data.NewSlot = true;
            }
            else
            {
                LogUtil.Log($"插槽:{task.propSlotCount}:{SaveManager.Instance.CurSave1Data.Data.PropSlotCount}");
            }

            //保存数据，存储玩家战斗地图的完成信息
            var newLevel = BaseMonoSingleTon<GameManager>.Instance.CurTaskId;

            // newLevel holds the task id, not a level id. A no-hit, no-kill run gives state 4, a
            // no-hit run 2, and any other run 1.
            if (BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit == 1 &&
                BaseMonoSingleTon<GameManager>.Instance.AllStageNoKill == 1)
            {
                GameManager.CurLevelState = 4;

                //记录无Cap完成的关卡
                if (!SaveManager.Instance.CurSave3Data.OpenCap &&
                    !SaveManager.Instance.CurSave3Data.NoCapTask2.Contains(newLevel))
                {
                    SaveManager.Instance.CurSave3Data.NoCapTask2.Add(newLevel);
                }

                if (!SaveManager.Instance.CurSave3Data.OpenCap &&
                    !SaveManager.Instance.CurSave3Data.NoCapTask1.Contains(newLevel))
                {
                    SaveManager.Instance.CurSave3Data.NoCapTask1.Add(newLevel);
                }

                if (!SaveManager.Instance.CurSave3Data.OpenCap &&
                    !SaveManager.Instance.CurSave3Data.NoCapTask.Contains(newLevel))
                {
                    SaveManager.Instance.CurSave3Data.NoCapTask.Add(newLevel);
                }

                // Mathf.Max keeps the best state, so a task saved at 4 stays 4 after a later
                // state-1 run; MinTime is carried over unchanged.
                Save1Data.KV kV = SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel];
                SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel] =
                    new Save1Data.KV(kV.TaskId, Mathf.Max(4, kV.State), kV.MinTime);

                // Task ids 100 to 300 inclusive get the ChallengingLevel1 achievement, and
                // ChallengingLevel2 only when the cap was not open; the X in the event name is
                // replaced by the task id, so task 105 puts 105 in place of X.
                if (newLevel >= 100 && newLevel <= 300)
                {
                    if (!SaveManager.Instance.CurSave3Data.OpenCap)
                    {
                        BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.ChallengingLevel2.Replace("X", newLevel.ToString()));
                    }

                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.ChallengingLevel1.Replace("X", newLevel.ToString()));

                }
                else
                {
                    // In this top branch every other task id, including 320, gets the Level
                    // achievement.
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Level.Replace("X", newLevel.ToString()));
                }
            }
            else if (BaseMonoSingleTon<GameManager>.Instance.AllStageNoHit == 1)
            {
                GameManager.CurLevelState = 2;

                //记录无Cap完成的关卡
                if (!SaveManager.Instance.CurSave3Data.OpenCap &&
                    !SaveManager.Instance.CurSave3Data.NoCapTask1.Contains(newLevel))
                {
                    SaveManager.Instance.CurSave3Data.NoCapTask1.Add(newLevel);
                }

                if (!SaveManager.Instance.CurSave3Data.OpenCap &&
                    !SaveManager.Instance.CurSave3Data.NoCapTask.Contains(newLevel))
                {
                    SaveManager.Instance.CurSave3Data.NoCapTask.Add(newLevel);
                }

                // Same state update with 2 as the floor.
                Save1Data.KV kV = SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel];
                SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel] =
                    new Save1Data.KV(kV.TaskId, Mathf.Max(2, kV.State), kV.MinTime);
                // ChallengingLevel2 again depends only on the cap being closed; outside 100 to 300
                // the Level achievement goes to ids below 100 and to 320, so other ids get none.
                if (newLevel >= 100 && newLevel <= 300)
                {
                    if (!SaveManager.Instance.CurSave3Data.OpenCap)
                    {
                        BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.ChallengingLevel2.Replace("X", newLevel.ToString()));
                    }

                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.ChallengingLevel1.Replace("X", newLevel.ToString()));
                }
                else if (newLevel < 100 || newLevel == 320)
                {
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Level.Replace("X", newLevel.ToString()));
                }
            }
            else
            {
                GameManager.CurLevelState = 1;

                // A run that was hit fills only the broadest NoCapTask list.
                if (!SaveManager.Instance.CurSave3Data.OpenCap &&
                    !SaveManager.Instance.CurSave3Data.NoCapTask.Contains(newLevel))
                {
                    SaveManager.Instance.CurSave3Data.NoCapTask.Add(newLevel);
                }

                Save1Data.KV kV = SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel];
                SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel] =
                    new Save1Data.KV(kV.TaskId, Mathf.Max(1, kV.State), kV.MinTime);
                // In this branch only ChallengingLevel1 is unlocked for 100 to 300.
                if (newLevel >= 100 && newLevel <= 300)
                {
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.ChallengingLevel1.Replace("X", newLevel.ToString()));
                }
                else if (newLevel < 100 || newLevel == 320)
                {
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Level.Replace("X", newLevel.ToString()));
                }
            }

            // Runs after the task state is saved and looks at the equipped props.
            CheckAchievement();


            // Best times are kept only for runs without the cap.
            if (!SaveManager.Instance.CurSave3Data.OpenCap)
            {
                LogUtil.Log("没有开启鸡鸡帽");
                // A MinTime of 0 counts as no record, so the first non-zero UsedTime is stored; a
                // UsedTime of 0 is never recorded.
                if (SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel].MinTime == 0 && UsedTime != 0)
                {
                    LogUtil.Log($"录入时间:{UsedTime}");
                    Save1Data.KV kV = SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel];
                    SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel] = new Save1Data.KV(kV.TaskId, kV.State, UsedTime);
                }
                else if (UsedTime != 0 &&
                         SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel].MinTime != 0 &&
                         UsedTime < SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel].MinTime)
                {
                    // Later runs replace the record only when faster: a saved 92.4 with a run of
                    // 88.1 stores 88.1, while 95.0 leaves 92.4.
                    LogUtil.Log($"录入时间:{UsedTime}");
                    Save1Data.KV kV = SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel];
                    SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel] = new Save1Data.KV(kV.TaskId, kV.State, UsedTime);
                }
            }


            //发放奖励 展示图鉴解锁记录
            List<int> newItem = new List<int>();
            // Gathers ids not yet owned: starting props and spell cards from InitData, plus each
            // task's unlock lists by state. An id may be gathered more than once when several
            // sources name it.
            BaseMonoSingleTon<GameManager>.Instance.InitData.PropsAndSpellCards.ForEach(a =>
            {
                if (!SaveManager.Instance.CurSave1Data.Data.ContainPropOrSpellCard(a.ID))
                {
                    newItem.Add(a.ID);
                }
            });

            ConfigManager.Instance.cfgTask.AllConfigs.ForEach(a =>
            {
                // The states compare with >=, so a task at state 4 contributes all three lists and
                // one at state 2 the first two.
                if (SaveManager.Instance.CurSave1Data.TaskStateDic[(int)a.id].State >= 1)
                {
                    a.unlockPropList1.ForEach(b =>
                    {
                        if (!SaveManager.Instance.CurSave1Data.Data.ContainPropOrSpellCard(b))
                        {
                            newItem.Add(b);
                        }
                    });
                }
                if (SaveManager.Instance.CurSave1Data.TaskStateDic[(int)a.id].State >= 2)
                {
                    a.unlockPropList2.ForEach(b =>
                    {
                        if (!SaveManager.Instance.CurSave1Data.Data.ContainPropOrSpellCard(b))
                        {
                            newItem.Add(b);
                        }
                    });
                }
                if (SaveManager.Instance.CurSave1Data.TaskStateDic[(int)a.id].State >= 4)
                {
                    a.unlockPropList3.ForEach(b =>
                    {
                        if (!SaveManager.Instance.CurSave1Data.Data.ContainPropOrSpellCard(b))
                        {
                            newItem.Add(b);
                        }
                    });
                }
            });

            // Ids in this list still enter NewItems and the knapsack but are never flagged in
            // CurSave2Data.NewItem.
            List<int> del = new List<int>() { 1, 2, 4, 102, 104, 106, 108, 112, 119, 120, 122,123 };
            newItem.ForEach(a =>
            {
                if (!SaveManager.Instance.CurSave3Data.NewItems.Contains(a))
                {
                    SaveManager.Instance.CurSave3Data.NewItems.Add(a);
                }

                // NewItem gets an id only once and only after NewItems holds it, which the step
                // above ensures.
                if (!SaveManager.Instance.CurSave2Data.NewItem.Contains(a) && !del.Contains(a) &&
                    SaveManager.Instance.CurSave3Data.NewItems.Contains(a))
                {
                    SaveManager.Instance.CurSave2Data.NewItem.Add(a);
                }

                // The knapsack add runs once per gathered entry with no duplicate check here;
                // UpdateKnapsack follows after the whole list.
                Player.Data.Knapsack.Add(a);
            });
            LogUtil.Log("战后给玩家发放完奖励了");
            Player.Data.UpdateKnapsack();

            //检测除污装备中的道具
            var cur1 = SaveManager.Instance.CurSave1Data.Data.CurEquipProps;
            // Any equipped prop or spell card no longer owned is set to -1, the value these slots
            // use for empty.
            for (int i = 0; i < cur1.Count; i++)
            {
                if (cur1[i].ID != -1 && !SaveManager.Instance.CurSave1Data.Data.ContainPropOrSpellCard(cur1[i].ID))
                {
                    cur1[i].ID = -1;
                }
            }

            var cur2 = SaveManager.Instance.CurSave1Data.Data.CurEquipSpellCards;
            for (int i = 0; i < cur2.Count; i++)
            {
                if (cur2[i].ID != -1 && !SaveManager.Instance.CurSave1Data.Data.ContainPropOrSpellCard(cur2[i].ID))
                {
                    cur2[i].ID = -1;
                }
            }


            // delay drives the tip waits below: 1e+11 is too large for subtracting 50 to change a
            // float, so each loop spins until the tip's close callback sets it to 1; the next pass
            // takes it to -49 and exits about 50 ms after closing.
            float delay = 0;

            // Level 201 skips both tips and the reward popup.
            if (_currentLevelId != 201)
            {
                LogUtil.Log("战后卸载不在玩家数据里的道具");

                // Shown once: FirstUnlocked34 is cleared before the tip opens, and it needs tasks
                // 101 and 102 both above state 0 and a current task from 100 to 200.
                if (SaveManager.Instance.CurSave3Data.FirstUnlocked34 &&
                    SaveManager.Instance.CurSave1Data.TaskStateDic[101].State > 0
                    && SaveManager.Instance.CurSave1Data.TaskStateDic[102].State > 0 &&
                    BaseMonoSingleTon<GameManager>.Instance.CurTaskId >= 100 &&
                    BaseMonoSingleTon<GameManager>.Instance.CurTaskId <= 200)
                {
                    SaveManager.Instance.CurSave3Data.FirstUnlocked34 = false;
                    delay = 1e+11f;
                    DynamicPanel.Instance.TipFrameCloseCD = 1f;
                    DynamicPanel.Instance.ShowTipFrame(999997, () => { delay = 1f; }, -1f, false, true);
                    while (delay > 0)
                    {
                        delay -= 50f;
                        LogUtil.Log("战后等待1");
                        await Task.Delay(50);
                    }
                }


                // This tip repeats for challenge tasks saved below state 2 until its close
                // callback clears FirstTZ.
                if (BaseMonoSingleTon<GameManager>.Instance.CurTaskId >= 100 && BaseMonoSingleTon<GameManager>.Instance.CurTaskId <= 200 &&
                    SaveManager.Instance.CurSave1Data.TaskStateDic[newLevel].State < 2 &&
                    SaveManager.Instance.CurSave3Data.FirstTZ)
                {
                    delay = 1e+11f;
                    DynamicPanel.Instance.TipFrameCloseCD = 1f;
                    DynamicPanel.Instance.ShowTipFrame(999998, () =>
                        {
                            SaveManager.Instance.CurSave3Data.FirstTZ = false;
                            delay = 1f;
                        }, -1f, false, true);
                    while (delay > 0)
                    {
                        delay -= 50f;
                        LogUtil.Log("战后等待2");
                        await Task.Delay(50);
                    }
                }
            }

            if (newItem.Count > 0 && _currentLevelId != 201)
            {
                // BtnClickCD is lowered by 0.05 every 50 ms, so a cooldown of 0.3 lets the reward
                // popup appear after about six passes.
                while (DynamicPanel.Instance.BtnClickCD > 0)
                {
                    LogUtil.Log("战后等待3");
                    DynamicPanel.Instance.BtnClickCD -= 0.05f;
                    await Task.Delay(50);
                }

                // After the reward popup closes, GotoIntermission runs 500 ms later on the timer.
                DynamicPanel.Instance.ShowTipFrame(999999, () => { TimeManager.Timer.AddTimeTask(a => GotoIntermission(true), 500); },
                    -1f, false, true);
            }
            else if (BaseMonoSingleTon<GameManager>.Instance.BW)
            {
                // With BW set and nothing new to show, the flow loads level 204 from level 203 and
                // level 203 from any other level.
                LoadingPanel.Instance.Type = 0;
                BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>(
                    "GamePrucedure", false, ConfigManager.Instance.cfgLevel[(_currentLevelId == 203 ? 204 : 203)]);
            }
            else
            {
                // Otherwise the task ends straight at the intermission, with the cap prompt
                // enabled.
                GotoIntermission(true);
            }
        }
    }

    /// <summary>
    /// Linear scan of the equipped prop slots; an id of -1 matches an empty slot.
    /// </summary>
    private bool CurContainProp(int id)
    {
        foreach (var prop in SaveManager.Instance.CurSave1Data.Data.CurEquipProps)
        {
            if (prop.ID == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same scan over the equipped spell card slots.
    /// </summary>
    private bool CurContainSpellcard(int id)
    {
        foreach (var prop in SaveManager.Instance.CurSave1Data.Data.CurEquipSpellCards)
        {
            if (prop.ID == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 重置各种卡片的生效数量
    /// </summary>
    public void ResetCount()
    {
        // Resetting through the properties runs their setters, but 0 is below every threshold so
        // no achievement fires.
        this.TieKao = 0;
        this.IceShield = 0;
        this.Drum = 0;
        this.Strom = 0;
        this.Suck = 0;
        this.Eat = 0;
    }

    public string CurDamageTag { get => m_CurDamegTage; set => m_CurDamegTage = value; }
    private string m_CurDamegTage;
    /// <summary>
    /// Unlocks on level 102 once the count reaches 5; it is not reset after unlocking, so each
    /// later assignment of 5 or more there calls the unlock again.
    /// </summary>
    public int TieKao
    {
        get => m_Tiekao;
        set
        {
            this.m_Tiekao = value;
            if (_currentLevelId == 102 && m_Tiekao >= 5)//铁砍：得到成就（破砍成玉）
            {
                SaveManager.Instance.CurSave3Data.Besom = true;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Besom);
            }
        }
    }
    private int m_Tiekao;
    public int IceShield
    {
        get => m_IceShield;
        set
        {
            this.m_IceShield = value;
            // After unlocking, the counter drops to -999, so it would need 1003 more increments to
            // reach 4 again; Drum, Strom, Suck and Eat reset the same way.
            if (m_IceShield >= 4)//冰盾：得到成就（玉碎・得以补足）
            {
                SaveManager.Instance.CurSave3Data.IceShield = true;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.IceShield);
                this.m_IceShield = -999;
            }
        }
    }
    private int m_IceShield;
    public int Drum
    {
        get => m_Drum;
        set
        {
            this.m_Drum = value;
            if (m_Drum >= 9)//打鼓：得到成就（玉碎・猜枚）
            {
                SaveManager.Instance.CurSave3Data.Drum = true;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Drum);
                this.m_Drum = -999;
            }
        }
    }
    private int m_Drum;
    public int Strom
    {
        get => m_Strom;
        set
        {
            this.m_Strom = value;
            if (m_Strom >= 4)//狂龙：得到成就（玉碎・暴力）
            {
                SaveManager.Instance.CurSave3Data.Storm = true;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Storm);
                this.m_Strom = -999;
            }
        }
    }
    private int m_Strom;
    public int Suck
    {
        get => m_Suck;
        set
        {
            this.m_Suck = value;
            if (m_Suck >= 9)//吸血鬼：得到成就（玉碎・苦力）
            {
                SaveManager.Instance.CurSave3Data.Suck = true;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Suck);
                this.m_Suck = -999;
            }
        }
    }
    private int m_Suck;
    public int Eat
    {
        get => m_Eat;
        set
        {
            this.m_Eat = value;
            // From -999, Eat needs 1035 increments to reach 36 again.
            if (m_Eat >= 36)//吞噬：得到成就（玉碎・饕餮）
            {
                SaveManager.Instance.CurSave3Data.Eat = true;
                BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Eat);
                this.m_Eat = -999;
            }
        }
    }
    private int m_Eat;


    /// <summary>
    /// Looks only at equipped props, not owned ones: 116 with 117 on any level, 118 on level 103
    /// and 128 on level 104. Each match sets its save flag and calls the unlock again at every task
    /// end.
    /// </summary>
    private void CheckAchievement()
    {
        //双喜：收集到椅子和约定卡，得到成就（双喜临门）
        if (CurContainProp(116) && CurContainProp(117))
        {
            SaveManager.Instance.CurSave3Data.Double = true;
            BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Double);

        }

        //刀：铁砍 装备玉灭，得到成就（玉碎・遁空）
        if (_currentLevelId == 103 && CurContainProp(118))
        {
            SaveManager.Instance.CurSave3Data.Sword = true;
            BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Sword);
        }

        //朗姆酒：冰盾 装备热饮，得到成就（玉碎・极寒）
        if (_currentLevelId == 104 && CurContainProp(128))
        {
            SaveManager.Instance.CurSave3Data.Beer = true;
            BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.Beer);
        }
    }

    /// <summary>
    /// Loads level -1's config through the scene procedure. When called after a battle, it first
    /// waits for BtnClickCD to reach 0, which it polls without lowering, and, if the cap is open,
    /// asks whether to turn it off.
    /// </summary>
    public async void GotoIntermission(bool battle = false)
    {
        if (battle)
        {
            while (DynamicPanel.Instance.BtnClickCD > 0)
            {
                await Task.Delay(50);
            }

            bool next = true;
            // next stays false until a dialog path sets it: declining 100205 continues at once,
            // while accepting closes the cap and continues only after the 100206 alert, shown 500
            // ms later, is closed.
            if (SaveManager.Instance.CurSave3Data.OpenCap)
            {
                next = false;
                DynamicPanel.Instance.ShowComfirm(100205, () =>
                {
                    SaveManager.Instance.CurSave3Data.OpenCap = false;
                    TimeManager.Timer.AddTimeTask(a =>
                    {
                        DynamicPanel.Instance.ShowAlert(100206, () =>
                        {
                            next = true;
                        }, false);
                    }, 500);
                }, true, () =>
                {
                    next = true;
                });
            }

            while (!next)
            {
                await Task.Delay(50);
            }
        }


        LoadingPanel.Instance.Type = 0;


        // Same BossMake fade as between levels.
        if (BaseMonoSingleTon<GameManager>.Instance.BossMake)
        {
            UIMgr.Instance.Temp.color = new Color(0, 0, 0, 0);
            UIMgr.Instance.Temp.gameObject.SetActive(true);
            UIMgr.Instance.Temp.DOFade(1, 0.5f);
            await Task.Delay(520);
        }

        BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>(
            "GamePrucedure",
            false, ConfigManager.Instance.cfgLevel[-1]);
    }

    #region 战斗监听逻辑
    /// <summary>
    /// 是否是在战斗前
    /// </summary>
    public bool BattleBefore = true;

    /// <summary>
    /// 场景开始重启
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReStart(bool playerIsDie = false)
    {   
        // Coroutine that tears down the current attempt and hands over to Again on GameManager. It
        // sets InvincibleTime to 5, cancels the player's pending animation task, removes player
        // summons and the boss, hides UI, resets the timer and freezes the player. A death plays a
        // slowed defeat sequence on unscaled timers; otherwise the scene mask fades and Again
        // starts after 0.55 s.
        Player.Instance.InvincibleTime = 5;
        TimeManager.Timer.DeleteTimeTask(Player.Instance.AnimTaskDelay);
        EventMgr.ExecuteEvent(EventName.ChangeBgmTrack, 0, 0);
        GZZY = true;
        EventMgr.ExecuteEvent(EventName.DesPlayerSummon);
        // ReStarting stays true until the end of Again, and Invincible reports true for that whole
        // span.
        ReStarting = true;
        EventMgr.ExecuteEvent(EventName.BossDes);
        BattlePanel.Instance.Hide();
        AlreadyReStart = true;
        if (PausePanel.Instance.XuanYan != null)
        {
            GameObject.Destroy(PausePanel.Instance.XuanYan);
        }
        //重置计时器
        BattlePanel.Instance.ResetUsedTime();
        //重置人物状态
        SetDieState();
        if (playerIsDie)
        {
            PlayerDieEffect();
            yield return new WaitForSecondsRealtime(0.25f);
            // Time scale eases to 0.3 over 0.5 s, so the later steps use unscaled timers and
            // SetUpdate(true) tweens to keep real-time pacing.
            DOTween.To(() => { return Time.timeScale; },
                a => { Time.timeScale = a; }, 0.3f, 0.5f);
            // Steps run after 500, 500, 2000 and 500 ms of real time: defeat mask at half alpha,
            // defeat animation, fade of the death graphic and scene mask, then the scene reset and
            // Again, about 3.75 s after the death including the 0.25 s wait.
            TimeManager.Timer.AddUnscaledTimeTask(a =>
            {
                UIMgr.Instance.DefeatMask.color = new Color(0, 0, 0, 0);
                UIMgr.Instance.DefeatMask.gameObject.SetActive(true);
                UIMgr.Instance.DefeatMask.DOFade(0.5f, 0.25f).SetUpdate(true);
                TimeManager.Timer.AddUnscaledTimeTask((b) =>
                {
                    UIMgr.Instance.Anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                    UIMgr.Instance.Anim.Play("战败动画");
                        TimeManager.Timer.AddUnscaledTimeTask((c) =>
                        {
                            // The first child of Die is faded only when it exists and has a
                            // SkeletonGraphic.
                            if (UIMgr.Instance.Die.childCount > 0 && (UIMgr.Instance.Die.GetChild(0)).GetComponent<SkeletonGraphic>() != null)
                            {
                                (UIMgr.Instance.Die.GetChild(0)).GetComponent<SkeletonGraphic>().DOFade(0, 0.5f)
                                    .SetUpdate(true);
                            }

                            UIMgr.Instance.SceneMask.color = new Color(0, 0, 0, 0);
                            UIMgr.Instance.SceneMask.gameObject.SetActive(true);
                            UIMgr.Instance.SceneMask.DOFade(1, 0.5f).SetUpdate(true);
                            TimeManager.Timer.AddUnscaledTimeTask(d =>
                            {
                                // Only this death path also clears AlreadyReStart for the
                                // alternate scene.
                                if (ZZZP1)
                                {
                                    BattleManager.Instance.AlreadyReStart = false;
                                    LogUtil.Log("555555");
                                    EventMgr.ExecuteEvent(EventName.BGMClose, 0.5f);
                                    ToolFun.ExecuteEvents("【播放动画，起飞动画前的场景】");
                                    ZZZMgr.Instance.Items.ForEach(D => D.ResetState());
                                }
                                else
                                {
                                    ToolFun.ExecuteEvents("【重置场景动画】");
                                }
                                // Time scale is restored to 1 before Again runs its scaled waits.
                                Time.timeScale = 1;
                                BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(Again(playerIsDie));
                            }, 500);

                        }, 2000);
                }, 500);
            }, 500);
        }
        else
        {
            Time.timeScale = 1;
            UIMgr.Instance.SceneMask.color = new Color(0, 0, 0, 0);
            UIMgr.Instance.SceneMask.gameObject.SetActive(true);
            UIMgr.Instance.SceneMask.DOFade(1, 0.5f);
            // Scaled seconds, at the time scale of 1 just set, covering the 0.5 s fade.
            yield return new WaitForSeconds(0.55f);
            if (ZZZP1)
            {
                LogUtil.Log("555555");
                EventMgr.ExecuteEvent(EventName.BGMClose, 0.5f);
                ToolFun.ExecuteEvents("【播放动画，起飞动画前的场景】");
                ZZZMgr.Instance.Items.ForEach(a => a.ResetState());
            }
            BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(Again(playerIsDie));
        }
    }


    /// <summary>
    /// Rebuilds the fight behind the black mask: clears delayed tasks and battle objects, may show
    /// the boss taunt and the cap offer, re-creates the player and boss or only the player, then
    /// fades the mask out and returns control.
    /// </summary>
    private IEnumerator Again(bool playerIsDie = false)
    {
        // Cancels GameManager's pending delay tasks before clearing the list, so none fire in the
        // new attempt.
        GameManager.Instance.DelayTasks.ForEach(a => { TimeManager.Timer.DeleteTimeTask(a); });
        GameManager.Instance.DelayTasks.Clear();

        if (ZZZP1)
        {
            LogUtil.Log("555555");
            EventMgr.ExecuteEvent(EventName.BGMClose, 0.5f);
        }
        // Read before ClearAll destroys the boss object; without a boss the id is -1 and the name
        // empty, which the taunt check rejects.
        int id = Boss.Instance == null ? -1 : Boss.Instance.SneerId;
        string bossName = Boss.Instance == null ? "" : Boss.Instance.name;
        //清理存留对象
        ClearAll();
        // These clears run at once, while ClearAll's own timed clears keep running for 450 ms.
        EventMgr.ExecuteEvent("清理战场");
        ConveyorManager.Instance.Close();
        TargetBuffer.Clear();

        // A taunt dialog plays once per boss name, only after a death with DieTimes1 at 3 or more,
        // outside GameManager.ZZZ and for a non-zero taunt id; the name is saved before the dialog
        // starts.
        if (!GameManager.Instance.ZZZ && playerIsDie && !string.IsNullOrEmpty(bossName) && !SaveManager.Instance.CurSave2Data.HistoryBossSneerIDs.Contains(bossName) && id != 0 && DieTimes1 >= 3)
        {
            SaveManager.Instance
                .CurSave2Data.HistoryBossSneerIDs.Add(bossName);
            SaveManager.Instance.SavePlayerData(true, false, false);
            DialogueMgr.Instance.InitDialogue(id);
            GameManager.Instance.CanOparte = true;
            yield return new WaitForSeconds(1f);
            // Waits at least 1 s, then polls every 0.1 s until the dialogue panel closes, with
            // input allowed meanwhile.
            while (DialoguePanel.Instance.gameObject.activeInHierarchy)
            {
                yield return new WaitForSeconds(0.1f);
            }

            GameManager.Instance.CanOparte = false;
        }

        //重启处理
        yield return GameManager.Instance.StartCoroutine(CheckCap());

        // The level-3 prompt takes precedence over level 2; declining sets DieTimes to -999999 so
        // neither threshold is met again until it is reset. Both need the cap open and CurCapLevel
        // below the level asked.
        if (DieTimes >= GameManager.Instance.CapLevel3 && SaveManager.Instance.CurSave3Data.OpenCap && CurCapLevel < 3)
        {
            DynamicPanel.Instance.ShowComfirm(100204, () => { }, true, () =>
            {
                DieTimes = -999999;
            });
        }
        else if (DieTimes >= GameManager.Instance.CapLevel2 && SaveManager.Instance.CurSave3Data.OpenCap && CurCapLevel < 2)
        {
            DynamicPanel.Instance.ShowComfirm(100203, () => { }, true, () =>
            {
                DieTimes = -999999;
            });
        }

        yield return new WaitForSeconds(0.5f);

        //1. 玩家回到初始处位置

        //2. BOSS挪到指定位置
        //重新实例化BOSS
        if (!ZZZP1)
        {
            //重新实例化玩家
            var id1 = ConfigManager.Instance.cfgLevel[_currentLevelId].playerId;
            // Loaded synchronously as Temp, unlike the Permanent async load in OnEnter.
            var playerPrefab1 =
                BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[id1],
                    AssetLoadType.Temp);
            var playerObj1 = GameObject.Instantiate(playerPrefab1);

            //玩家自己的位置计算
            Vector3 pos = Vector3.zero;
            var posStr = ConfigManager.Instance.cfgLevel[_currentLevelId].playerRestartPos;
            if (!string.IsNullOrEmpty(posStr))
            {
                var posArr = posStr.Split(posStr.Contains(",") ? ',' : '，');
                pos = new Vector3(ToolFun.TortabexToFloat(posArr[0]), ToolFun.TortabexToFloat(posArr[1]));
            }

            // The position is applied through Player.Instance after the 0.1 s wait.
            yield return new WaitForSeconds(0.1f);
            Player.Instance.transform.position = pos;

            var id2 = BossName;
            // The boss asset key is BossName, with every "A" replaced by "B" when Player.A equals
            // "B"; Replace changes all occurrences, not only a suffix.
            var playerPrefab2 =
                BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[Player.A == "B" ? id2.Replace("A", "B") : id2],
                    AssetLoadType.Temp);
            var playerObj2 = GameObject.Instantiate(playerPrefab2);
            // Boss.Instance is assigned here directly from the new object.
            Boss.Instance = playerObj2.GetComponent<Boss>();
            // Task 106 forces the idle animation before the pre-battle performance coroutine
            // starts.
            if (GameManager.Instance.CurTaskId == 106)
            {
                Boss.Instance.GetComponentInChildren<BossSpine>().SetAnimForce("B_0_idle",true);
            }
            GameManager.Instance.StartCoroutine(Boss.Instance.Performance.ReopenBattleBeforePerformance());

            // Boss placement uses the same comma rule with bossRestartPos; empty means the origin.
            posStr = ConfigManager.Instance.cfgLevel[_currentLevelId].bossRestartPos;
            pos = Vector3.zero;
            if (!string.IsNullOrEmpty(posStr))
            {
                var posArr = posStr.Split(posStr.Contains(",") ? ',' : '，');
                pos = new Vector3(ToolFun.TortabexToFloat(posArr[0]), ToolFun.TortabexToFloat(posArr[1]));
            }

            playerObj2.transform.position = pos;

            // The first stage's camera is set after the boss is placed.
            Boss.Instance.Stages[0].SetCamera();

            //3. 战后BOSS相机镜头复位到裁剪3处，Player相机镜头复位到初始处

            TimeManager.Timer.AddTimeTask(a =>
            {
                // BattleStart is raised 800 ms after queuing, on the scaled timer.
                EventMgr.ExecuteEvent(EventName.BattleStart);
            }, 800);
        }
        else
        {
            //重新实例化玩家
            yield return new WaitForSeconds(0.5f);
            // The alternate path waits an extra 0.5 s and re-creates only the player.
            var id1 = ConfigManager.Instance.cfgLevel[_currentLevelId].playerId;
            var playerPrefab1 =
                BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[id1],
                    AssetLoadType.Temp);
            var playerObj1 = GameObject.Instantiate(playerPrefab1);

            //玩家自己的位置计算
            Vector3 pos = Vector3.zero;
            var posStr = ConfigManager.Instance.cfgLevel[_currentLevelId].playerRestartPos;
            if (!string.IsNullOrEmpty(posStr))
            {
                var posArr = posStr.Split(posStr.Contains(",") ? ',' : '，');
                pos = new Vector3(ToolFun.TortabexToFloat(posArr[0]), ToolFun.TortabexToFloat(posArr[1]));
            }

            yield return new WaitForSeconds(0.1f);
            Player.Instance.transform.position = pos;
            TimeManager.Timer.AddTimeTask(a =>
            {
                    Debug.Log("重新开战");
                    // StartZZZ takes the place of BattleStart on this path.
                    EventMgr.ExecuteEvent(EventName.StartZZZ);
            }, 800);
        }



        // One second after the start is queued, the defeat mask is hidden and the scene mask fades
        // out over 0.5 s and is then deactivated.
        yield return new WaitForSeconds(1f);

        UIMgr.Instance.DefeatMask.gameObject.SetActive(false);
        UIMgr.Instance.SceneMask.DOFade(0, 0.5f).onComplete += () =>
        {
            UIMgr.Instance.SceneMask.gameObject.SetActive(false);
        };

        // Input returns and ReStarting clears, ending the span in which Invincible returns true
        // for restarts.
        GameManager.Instance.CanOparte = true;
        ReStarting = false;
    }

    /// <summary>
    /// Offers the cap after enough attempts. It stops at once when DontOpenCap is set or the cap
    /// was already unlocked or used; otherwise it compares a saved per-level counter with
    /// unlockedCapTimes1 and DieTimes with unlockedCapTimes2. For example, with thresholds 2 and 3,
    /// a stored "2" and DieTimes 3 both pass.
    /// </summary>
    public IEnumerator CheckCap()
    {
        if (GameManager.Instance.DontOpenCap)
        {
            yield break;
        }

        if (SaveManager.Instance.CurSave3Data.UnlockedCap || SaveManager.Instance.CurSave3Data.UsedCap)
        {
            yield break;
        }

        var levelId = BattleManager.Instance._currentLevelId;
        // CapDelay is raised before the check and is lowered only by the dialog callbacks below.
        CapDelay = true;
        int curTimes = 0;
        // A missing key or unparsable value leaves the counter at 0, since the exception is
        // swallowed.
        try
        {
            curTimes = int.Parse(SaveManager.Instance.CurSave3Data.Dic[levelId.ToString()]);
        }
        catch (Exception)
        {
        }

        if (curTimes >= ConfigManager.Instance.cfgLevel[levelId].unlockedCapTimes1 &&
            BattleManager.Instance.DieTimes >= ConfigManager.Instance.cfgLevel[levelId].unlockedCapTimes2)
        {
            // Both death counters reset to 0 when the offer appears.
            BattleManager.Instance.DieTimes = 0;
            BattleManager.Instance.DieTimes1 = 0;
            GameManager.Instance.CanOparte = true;
            EventMgr.ExecuteEvent(EventName.ShowTC, "暂停教程弹窗_帮助模式");
            yield return new WaitForSeconds(0.5f);
            // Accepting 100200 shows 100201 after 1000 ms; accepting that one unlocks and opens
            // the cap and sets CapTip, while closing either dialog any other way unlocks the cap
            // without opening it.
            DynamicPanel.Instance.ShowComfirm(100200,
                () =>
                {
                    TimeManager.Timer.AddTimeTask((a) =>
                    {
                        DynamicPanel.Instance.ShowComfirm(100201
                            , () =>
                            {
                                SaveManager.Instance.CurSave3Data.CapTip = true;
                                CapDelay = false;
                                SaveManager.Instance.CurSave3Data.UnlockedCap = true;
                                SaveManager.Instance.CurSave3Data.OpenCap = true;
                            }, CheckBox: false, ClickOtherClostCallBack: () =>
                            {
                                CapDelay = false; SaveManager.Instance.CurSave3Data.UnlockedCap = true;
                            });
                    }, 1000);
                }, CheckBox: false, ClickOtherClostCallBack: () =>
                {
                    CapDelay = false;
                    SaveManager.Instance.CurSave3Data.UnlockedCap = true;
                });
            // Holds Again here, polling every 0.1 s until a callback lowers CapDelay.
            while (CapDelay)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }


    /// <summary>
    /// Freezes the player for the restart: pausing disabled, Static state entered, camera shakes
    /// cleared, battle panel hidden.
    /// </summary>
    public void SetDieState()
    {
        Player.CanOpenPause = false;
        Player.StateDic[State.Static].OnEnter();
        MonoSingleton<CameraShakeMgr>.Instance.ClearAllShake();
        BattlePanel.Instance.Hide();
    }


    /// <summary>
    /// Async void: plays the vanish animation on unscaled time and spawns the death effect at the
    /// player. With die set it waits 400 ms and, if the player still exists and is dead, shrinks
    /// the parent to zero over 0.15 s, keeping the tween in Tween1. The effect object is destroyed
    /// after 5 s.
    /// </summary>
    public async void PlayerDieEffect(bool die = true)
    {
        EventMgr.ExecuteEvent(EventName.HideAux);
        Player.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Player.Animator.Play("主角消失");
        GameObject effect = GameObject.Instantiate(Player.Instance.PlayerDieEffect);
        effect.transform.position = Player.Transform.position;
        if (die)
        {
            await Task.Delay(400);
            if (Player.Instance != null && Player.Instance.gameObject != null && Player.Instance.Die)
            {
                Player.Instance.Tween1 = Player.Instance.transform.parent.DOScale(Vector3.zero, 0.15f);
            }
        }
        GameObject.Destroy(effect, 5f);
    }

    /// <summary>
    /// Plays the revive sound and spawns the revive effect at the player; the effect object is
    /// destroyed after 5 s.
    /// </summary>
    public void PlayerResurgenceEffect()
    {
        AudioMgr.PlaySound(EnumAudioClip.A74);
        Player.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        GameObject effect = GameObject.Instantiate(Player.Instance.PlayerResurgenceEffect);
        effect.transform.position = Player.Transform.position;
        GameObject.Destroy(effect, 5f);
    }

    public bool Invincible()
    {
        // && binds tighter than ||, so this is true while restarting, or when the player exists
        // and is dead, or when the boss exists and is dead.
        if (ReStarting || (Player.Instance != null && Player.Instance.Die ||
                           Boss.Instance != null && Boss.Instance.Die))
        {
            return true;
        }

        return false;
    }

    #endregion

    #endregion
}

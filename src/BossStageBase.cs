/*
 * Runs one boss stage as a Unity component and keeps most of its state on the Boss, Player and
 * BattlePanel singletons. Enter records the stage index, fires events and, on the first stage of a
 * battle, sets up player state and saves; it then starts OnEnter. OnEnter resets boss flags, sets
 * the camera and UI, and moves the boss to its start point. It then plays the opening skill or
 * skills and starts Duration, which keeps cycling loop skills or skill groups until it is stopped.
 * Each skill runs the same way: Enter, count down Boss.SkillTime, wait for Boss.CanContinue, run
 * the skill's Exit coroutine, then an optional after-delay. Exit is the teardown: it stops the
 * current skill, resets the animation, kills the move tweens and stops this component's
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

/// <summary>
/// A stage is configured in the inspector. Subclasses can override Enter, Update, OnEnter,
/// Duration, Exit, MoveToFirstPoint and BeforeSkill.
/// </summary>
public class BossStageBase : MonoBehaviour
{

    [FieldName("进入事件")]
    public string EnterEvent;
    [FieldName("退出事件")]
    public string ExitEvent;
    [FieldName("此阶段不显示BossUI")]
    public bool DontShowBossUI;
    [FieldName("阶段结束时的Spine动画，不填则用呼吸动画")]
    public string StageEndSpineAnim;

    /// <summary>
    /// X and Y are the lower and upper camera size bounds that SetCamera clamps SettingMgr.Size
    /// into.
    /// </summary>
    [FieldName("相机视野范围")]
    public Vector2 FovRange;
    /// <summary>
    /// Zero means keep the camera's current follow Y offset.
    /// </summary>
    [FieldName("相机跟随Y偏移")]
    public float Offset_Y;

    [FieldName("阶段名")]
    public int StageNameID;
    [FieldName("无敌阶段")]
    public bool IsInvincible;
    [FieldName("阶段时长")]
    public float DurationTime;
    /// <summary>
    /// Copied into Boss.MaxHP by ReFreshUI each time the stage is entered.
    /// </summary>
    [FieldName("阶段血量")]
    public float HP;
    [FieldName("奖励经验")]
    public int AwardExp;

    /// <summary>
    /// A zero vector means unset. A component equal to 9999 keeps the boss's current coordinate on
    /// that axis. When nonzero, this takes priority over StartPosView.
    /// </summary>
    [FieldName("阶段开始时的世界坐标，高优先级")]
    public Vector2 StartPosWorld;
    [FieldName("阶段开始时的屏幕坐标")]
    public Vector2 StartPosView;
    /// <summary>
    /// Checked before OnlyY, so if both are set only X moves.
    /// </summary>
    [FieldName("仅移动X")]
    public bool OnlyX;
    [FieldName("仅移动Y")]
    public bool OnlyY;
    /// <summary>
    /// When nonzero, this is used as the move duration and MoveSpeed is ignored.
    /// </summary>
    [FieldName("移动到起始点用时，高优先级")]
    public float MoveTime;
    [FieldName("移动到起始点速度")]
    public float MoveSpeed;
    /// <summary>
    /// Minimum wait in MoveToFirstPoint. It is also the whole wait when no start point is set.
    /// </summary>
    [FieldName("阶段开始延时")]
    public float EnterDelay;

    /// <summary>
    /// When true, each pass through LoopSkills or LoopSkillGroups follows an index list from
    /// ToolFun.GetRandomIndexList, read at positions 0 to Count-1.
    /// </summary>
    [FieldName("随机抽取循环技能或循环技能组")]
    public bool Random;
    /// <summary>
    /// When set, it replaces StartSkills entirely. If it is not usable, no opening skill plays at
    /// all.
    /// </summary>
    [FieldName("起手技能")]
    public BossSkillBase StartSkill;
    [Header("循环技能")]
    public List<BossSkillBase> LoopSkills;
    [Header("起手技能组")]
    public List<BossSkillBase> StartSkills;
    [FieldName("仅从起手技能组里随机一个使用")]
    public bool OnlyRandomOne;
    [Header("循环技能组")]
    public List<Data> LoopSkillGroups;

    [Header("符卡宣言")]
    [FieldName("符卡宣言资源名")]
    public string XuanYanPath;
    [FieldName("符卡宣言位置")]
    public Vector2 XuanYanPos;
    [FieldName("符卡宣言持续时长")]
    public float XuanYanTime;
    [EnumName("符卡宣言音效")]
    public EnumAudioClip XuanYanClip;

    /// <summary>
    /// When true, Duration does nothing and no loop skills run.
    /// </summary>
    [HideInInspector]
    public bool AI;
    /// <summary>
    /// Stage index captured in Enter and compared with Boss.CurrentStageIndex in Update.
    /// </summary>
    [HideInInspector]
    public int Stage;

    /// <summary>
    /// The skill currently or last played. Exit stops it and runs its teardown.
    /// </summary>
    [HideInInspector]
    public BossSkillBase m_CurrentSkill;

    public static bool CanBreak;

    protected Tween m_MoveTween1;
    protected Tween m_MoveTween2;

    /// <summary>
    /// Both start at -99 so no real list index matches them on the first pass.
    /// </summary>
    private int m_OldGroupIndex = -99;
    private int m_OldIndex = -99;

    /// <summary>
    /// Set once the declaration plays and never cleared here, so each component instance shows it
    /// at most once.
    /// </summary>
    bool AlreadyXuanYan;
    /// <summary>
    /// True from Enter until the end of Exit's body. Update uses it together with
    /// Boss.StageDuration.
    /// </summary>
    protected bool m_Duration;
    protected bool AlreadyExit;
    public virtual void Enter()
    {
        AlreadyExit = false;
        // The enter event runs before the stage index is captured and before any battle setup.
        ToolFun.ExecuteEvents(EnterEvent, null);

        Stage = Boss.Instance.CurrentStageIndex;
        m_Duration = true;
        // BattleStart is false only before the first stage of a battle, so this setup runs once
        // per battle.
        if (!Player.Instance.BattleStart)
        {
            PausePanel.Instance.Restarting = false;
            Player.Instance.BattleStart = true;
            EventMgr.ExecuteEvent(EventName.InitAux);
            // The two Fumo checks are independent, so both can spawn a copy at the same follow
            // point.
            if (Player.Instance.Fumo > 0)
            {
                GameObject Fumo = Instantiate(Player.Instance.FumoPrefab);
                Fumo.transform.position = Player.Instance.FumoFollowTrans.position;
            }
            if (Player.Instance.NewFumo>0&&Player.Instance.NewFumoCD<=0)
            {
                GameObject Fumo = Instantiate(Player.Instance.FumoPrefab);
                Fumo.transform.position = Player.Instance.FumoFollowTrans.position;
            }
            // The level id is added and saved only the first time the battle starts on it. Later
            // starts skip the save.
            if (!SaveManager.Instance.CurSave2Data.BattleStartLevels.Contains(BattleManager.Instance._currentLevelId))
            {
                SaveManager.Instance.CurSave2Data.BattleStartLevels.Add(BattleManager.Instance._currentLevelId);
                SaveManager.Instance.SavePlayerData(true, false, false);
            }

        }
        // StageStart fires on every stage entry, not just the first.
        EventManager.Instance.ExecuteEvent(EventId.StageStart, new object[] { Player.Instance });
        // The rest of the stage runs as a coroutine on this component, so StopAllCoroutines here
        // ends it.
        StartCoroutine(OnEnter());
    }

    protected virtual void Update()
    {
        // True when the boss has moved to another stage index, or when Boss.StageDuration was
        // cleared while this stage still counts as running. Nothing is checked while
        // GameManager.CloseNew is set.
        if (!GameManager.Instance.CloseNew && (Stage != Boss.Instance.CurrentStageIndex || (!Boss.Instance.StageDuration && m_Duration)))
        {
            Exit();
        }
    }

    public void SetCamera()
    {
        CameraFollow.Instance.FovRange = FovRange;
        // Only the Y of FollowOffset changes; X is kept and Z is forced to 0.
        CameraFollow.Instance.FollowOffset = new Vector3(CameraFollow.Instance.FollowOffset.x, Offset_Y != 0 ? Offset_Y : CameraFollow.Instance.FollowOffset.y, 0);
        // Nothing changes when Size is already inside [x, y]. Otherwise Size is tweened over 0.5 s
        // to the nearer bound.
        if (SettingMgr.Instance.Size > FovRange.y || SettingMgr.Instance.Size < FovRange.x)
        {
            // Example with FovRange (5, 8): Size 10 gives 5 > 2, so it tweens to 8. Size 3 gives 2
            // vs 5, so it tweens to 5. A tie goes to x.
            if (Mathf.Abs(SettingMgr.Instance.Size - FovRange.x) > Mathf.Abs(SettingMgr.Instance.Size - FovRange.y))
            {
                DOTween.To(() => SettingMgr.Instance.Size, a => SettingMgr.Instance.Size = a, FovRange.y, 0.5f);
            }
            else
            {
                DOTween.To(() => SettingMgr.Instance.Size, a => SettingMgr.Instance.Size = a, FovRange.x, 0.5f);
            }
        }
    }

    protected virtual IEnumerator OnEnter()
    {
        // These flags are reset on every entry. Inv keeps the boss invulnerable until the move to
        // the start point finishes.
        Boss.Instance.Nexting = false;
        Debug.Log(string.Format("进入{0}阶段{1}", Boss.Instance.name, Boss.Instance.CurrentStageIndex));
        Boss.Instance.JiPoStage = false;
        Player.Instance.StageNoHit = 1;
        Boss.Instance.CameraAdjust = false;
        Boss.Instance.CanContinue = true;
        Boss.Instance.Inv = true;
        Boss.Instance.InvincibleStage = IsInvincible;
        SetCamera();
        ReFreshUI();
        // The move is awaited, so no skill and no stage timer starts until the boss arrives or the
        // delay passes.
        yield return StartCoroutine(MoveToFirstPoint());
        // Only after the move does the stage count as running and the boss become hittable.
        Boss.Instance.StageDuration = true;
        Boss.Instance.Inv = false;
        Boss.Instance.CameraAdjust = true;
        Boss.Instance.MaxDurationTime = DurationTime;
        // ReFreshUI hid the countdown; it is shown again only for invincible stages.
        BattlePanel.Instance.CountDownText.gameObject.SetActive(IsInvincible);
        // The declaration is async void, so it loads in the background while skills start.
        FuKaXuanYan();
        Boss.Instance.Closing = false;
        if (StartSkill != null)
        {
            if (StartSkill.IsUsable())
            {
                m_CurrentSkill = StartSkill;
                var extraTime = m_CurrentSkill.GetExtraTime();
                m_CurrentSkill.Enter();
                // Example: TotalDurationTime 3, PreheatTimeUsed 0.5, extra 0 gives 3.5, which the
                // loop below takes down in 35 steps of at least 0.1 s. SkillTime is read from
                // Boss.Instance on each step, so a change made elsewhere shortens or lengthens the
                // wait.
                Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
                while (Boss.Instance.SkillTime > 0)
                {
                    Boss.Instance.SkillTime = Boss.Instance.SkillTime - 0.1f;
                    yield return new WaitForSeconds(0.1f);
                }
                // After the timer, the stage still holds until Boss.CanContinue is true, checked
                // every 0.05 s.
                while (!Boss.Instance.CanContinue)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                // Exit(true, false) is the normal end of a skill, unlike Exit(true, true) in the
                // stage teardown.
                yield return StartCoroutine(StartSkill.Exit(true, false));
                if (!Boss.Instance.SkipSkillAfterDelay)
                {
                    yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                }
            }
        }
        else if (StartSkills != null && StartSkills.Count > 0)
        {
            if (OnlyRandomOne)
            {
                // BeforeSkill runs once before the draw, not again for each reroll.
                yield return StartCoroutine(BeforeSkill());
                m_CurrentSkill = StartSkills[UnityEngine.Random.Range(0, StartSkills.Count)];
                // Rerolls until a usable skill is found, waiting one frame between tries.
                while (!m_CurrentSkill.IsUsable())
                {
                    yield return null;
                    m_CurrentSkill = StartSkills[UnityEngine.Random.Range(0, StartSkills.Count)];
                }
                var extraTime = m_CurrentSkill.GetExtraTime();
                m_CurrentSkill.Enter();
                Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
                while (Boss.Instance.SkillTime > 0)
                {
                    Boss.Instance.SkillTime = Boss.Instance.SkillTime - 0.1f;
                    yield return new WaitForSeconds(0.1f);
                }
                while (!Boss.Instance.CanContinue)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                if (!Boss.Instance.SkipSkillAfterDelay)
                {
                    yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                }
            }
            else
            {
                // Skills are tried in list order. BeforeSkill runs even for an item that then
                // proves unusable and is skipped.
                foreach (var item in StartSkills)
                {
                    yield return StartCoroutine(BeforeSkill());
                    if (item.IsUsable())
                    {
                        m_CurrentSkill = item;
                        var extraTime = m_CurrentSkill.GetExtraTime();
                        m_CurrentSkill.Enter();
                        Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
                        while (Boss.Instance.SkillTime > 0)
                        {
                            Boss.Instance.SkillTime = Boss.Instance.SkillTime - 0.1f;
                            yield return new WaitForSeconds(0.1f);
                        }
                        while (!Boss.Instance.CanContinue)
                        {
                            yield return new WaitForSeconds(0.05f);
                        }
                        yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                        if (!Boss.Instance.SkipSkillAfterDelay)
                        {
                            yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                        }
                    }

                }
            }
        }
        // Duration is started but not awaited. It keeps running after OnEnter finishes and is
        // stopped only by StopAllCoroutines on this component.
        StartCoroutine(Duration());
        yield return null;
    }

    public void ReFreshUI()
    {
        // Name, background and portrait come from the Boss instance, not from this stage.
        BattlePanel.Instance.BossName.UpdateTrans(Boss.Instance.NameSprite, AssetLoadType.Permanent);
        BattlePanel.Instance.BossNameBG.UpdateTrans(Boss.Instance.NameBgSprite, AssetLoadType.Permanent);
        BattlePanel.Instance.BossPortrait.UpdateTrans(Boss.Instance.Portrait, AssetLoadType.Permanent);
        BattlePanel.Instance.BossHPImage.fillAmount = 1f;
        BattlePanel.Instance.BossHPImage1.fillAmount = 1f;
        BattlePanel.Instance.CountDownText.gameObject.SetActive(false);
        // MaxHP is set from this stage's HP on every entry. Both HP bars are refilled above.
        Boss.Instance.MaxHP = HP;
        BattlePanel.Instance.StageName.UpdateTrans(StageNameID);
        // The sprite key is the prefix plus the 1-based stage number.
        BattlePanel.Instance.CurrentStageNum.UpdateTrans("阶段数字" + (Boss.Instance.CurrentStageIndex + 1), AssetLoadType.Permanent);
        // Levels 66 and 107 show fixed totals instead of Boss.Stages.Count.
        if (BattleManager.Instance._currentLevelId == 66)
        {
            BattlePanel.Instance.TotalStageNum.UpdateTrans("阶段数字" + 6, AssetLoadType.Permanent);
        }
        else if (BattleManager.Instance._currentLevelId == 107)
        {
            BattlePanel.Instance.TotalStageNum.UpdateTrans("阶段数字" + 7, AssetLoadType.Permanent);
        }
        else
        {
            BattlePanel.Instance.TotalStageNum.UpdateTrans("阶段数字" + Boss.Instance.Stages.Count, AssetLoadType.Permanent);
        }
        BattlePanel.Instance.BossHPImage.SetSpriteAsync(IsInvincible ? BattlePanel.Instance.InvincibleHP : BattlePanel.Instance.NormalHP, false, AssetLoadType.Permanent);
        // Deactivating first means an already active chain is enabled again, so its OnEnable runs
        // anew.
        BattlePanel.Instance.Chain.gameObject.SetActive(false);
        BattlePanel.Instance.Chain.gameObject.SetActive(IsInvincible);
        BattlePanel.Instance.Chain.enabled = IsInvincible;
        // With the panel hidden, the fade object's active state is set directly. With the panel
        // shown, it only fades in when it is hidden and allowed. It is never hidden here.
        if (!BattlePanel.Instance.gameObject.activeInHierarchy)
        {
            BattlePanel.Instance.BossFade.gameObject.SetActive(!DontShowBossUI);
        }
        else if (!BattlePanel.Instance.BossFade.gameObject.activeInHierarchy && !DontShowBossUI)
        {
            BattlePanel.Instance.BossFade.FadeIn();
        }
    }

    public virtual IEnumerator Duration()
    {
        if (!AI)
        {
            // LoopSkills takes precedence; LoopSkillGroups is used only when LoopSkills is null or
            // empty.
            if (LoopSkills != null && LoopSkills.Count > 0)
            {
                int index = 0;
                var randomList = new List<int>();
                // This loop never ends by itself; it only stops when Exit calls StopAllCoroutines.
                // If no skill is usable and BeforeSkill yields nothing, it spins without yielding
                // and freezes the frame.
                while (LoopSkills != null && LoopSkills.Count > 0)
                {
                    // A new order is drawn whenever index wraps back to 0, which starts each pass.
                    if (Random && index == 0)
                    {
                        randomList = ToolFun.GetRandomIndexList(LoopSkills.Count);
                    }
                    yield return StartCoroutine(BeforeSkill());
                    // With Random off, skills play in list order and an unusable one is skipped.
                    if (LoopSkills[Random ? randomList[index] : index].IsUsable())
                    {
                        // m_OldIndex keeps the same skill from playing twice in a row across a
                        // reshuffle, unless it is the only skill; a skipped slot still advances
                        // index so the loop cannot stall on it.
                        if (!Random || LoopSkills.Count == 1 || m_OldIndex != randomList[index])
                        {
                            if (Random)
                            {
                                // Example: 3 skills, pass order [2,0,1], so m_OldIndex ends at 1.
                                // If the next order is [1,2,0], slot 0 is skipped and that pass
                                // plays only 2 and 0.
                                m_OldIndex = randomList[index];
                            }
                            m_CurrentSkill = LoopSkills[Random ? randomList[index] : index];
                            // The index advances before the skill runs, so the next iteration
                            // already points at the following slot.
                            index = (index + 1) % LoopSkills.Count;
                            var extraTime = m_CurrentSkill.GetExtraTime();
                            m_CurrentSkill.Enter();
                            Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
                            while (Boss.Instance.SkillTime > 0)
                            {
                                Boss.Instance.SkillTime = Boss.Instance.SkillTime - 0.1f;
                                yield return new WaitForSeconds(0.1f);
                            }
                            while (!Boss.Instance.CanContinue)
                            {
                                yield return new WaitForSeconds(0.05f);
                            }
                            yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                            if (!Boss.Instance.SkipSkillAfterDelay)
                            {
                                yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                            }
                        }
                        else
                        {
                            index = (index + 1) % LoopSkills.Count;
                        }
                    }
                    else
                    {
                        index = (index + 1) % LoopSkills.Count;
                    }
                }
            }
            else if (LoopSkillGroups != null && LoopSkillGroups.Count > 0)
            {
                int index = 0;
                var randomList = new List<int>();
                var used = new List<Data>();
                // Groups follow the same pass-and-wrap scheme as LoopSkills. One group runs per
                // pass slot, with its optional StartSkill first and then its BossSkills in order.
                while (LoopSkillGroups != null && LoopSkillGroups.Count > 0)
                {

                    // index is always kept below Count, so this is true only at index 0 and resets
                    // the per-pass record.
                    if (index % LoopSkillGroups.Count == 0)
                    {
                        used = new List<Data>();
                    }
                    if (Random && index == 0)
                    {
                        randomList = ToolFun.GetRandomIndexList(LoopSkillGroups.Count);
                    }
                    // m_OldGroupIndex blocks the last group from opening the next shuffled pass,
                    // unless it is the only group.
                    if (!Random || LoopSkillGroups.Count == 1 || m_OldGroupIndex != randomList[index])
                    {
                        // used stops a group from running twice in one pass. Data is a struct, so
                        // Contains compares field by field, and two groups with identical fields
                        // count as the same one.
                        if(!used.Contains(LoopSkillGroups[Random ? randomList[index] : index]))
                        {
                            // An empty Condition always passes. Otherwise
                            // ToolFun.ExecuteJudgeEvents decides, and a failing group is skipped
                            // for this pass.
                            if (string.IsNullOrEmpty(LoopSkillGroups[Random ? randomList[index] : index].Condition) || ToolFun.ExecuteJudgeEvents(LoopSkillGroups[Random ? randomList[index] : index].Condition))
                            {
                                if (Random)
                                {
                                    m_OldGroupIndex = randomList[index];
                                }
                                used.Add(LoopSkillGroups[Random ? randomList[index] : index]);
                                var m_CurSkills = LoopSkillGroups[Random ? randomList[index] : index].BossSkills;

                                yield return StartCoroutine(BeforeSkill());
                                // With Random, a group's StartSkill is skipped when the last
                                // StartSkill played came from the same group index. With a single
                                // group, for example, it plays only on the first pass.
                                if (!Random || m_OldIndex != randomList[index])
                                {
                                    if (LoopSkillGroups[Random ? randomList[index] : index].StartSkill != null)
                                    {
                                        if (LoopSkillGroups[Random ? randomList[index] : index].StartSkill.IsUsable())
                                        {
                                            if (Random)
                                            {
                                                // m_OldIndex is set only when a group StartSkill
                                                // actually plays. An unusable one leaves the
                                                // previous value in place.
                                                m_OldIndex = randomList[index];
                                            }
                                            m_CurrentSkill = LoopSkillGroups[Random ? randomList[index] : index].StartSkill;
                                            var extraTime = m_CurrentSkill.GetExtraTime();
                                            m_CurrentSkill.Enter();
                                            Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
                                            while (Boss.Instance.SkillTime > 0)
                                            {
                                                Boss.Instance.SkillTime = Boss.Instance.SkillTime - 0.1f;
                                                yield return new WaitForSeconds(0.1f);
                                            }
                                            while (!Boss.Instance.CanContinue)
                                            {
                                                yield return new WaitForSeconds(0.05f);
                                            }
                                            yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                                            if (!Boss.Instance.SkipSkillAfterDelay)
                                            {
                                                yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                                            }
                                        }
                                    }
                                }
                                // Every usable skill in the group plays, whether or not the
                                // group's StartSkill was played or skipped.
                                foreach (var item in m_CurSkills)
                                {
                                    yield return StartCoroutine(BeforeSkill());
                                    if (item.IsUsable())
                                    {
                                        m_CurrentSkill = item;
                                        var extraTime = m_CurrentSkill.GetExtraTime();
                                        m_CurrentSkill.Enter();
                                        Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
                                        while (Boss.Instance.SkillTime > 0)
                                        {
                                            Boss.Instance.SkillTime = Boss.Instance.SkillTime - 0.1f;
                                            yield return new WaitForSeconds(0.1f);
                                        }
                                        while (!Boss.Instance.CanContinue)
                                        {
                                            yield return new WaitForSeconds(0.05f);
                                        }
                                        yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                                        if (!Boss.Instance.SkipSkillAfterDelay)
                                        {
                                            yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                                        }
                                    }

                                }
                                // The index advances only after the whole group has played, so the
                                // next group waits for all of its skills.
                                index = (index + 1) % LoopSkillGroups.Count;
                            }
                            else
                            {
                                index = (index + 1) % LoopSkillGroups.Count;
                            }
                        }
                        else
                        {
                            index = (index + 1) % LoopSkillGroups.Count;
                        }

                    }
                    else
                    {
                        index = (index + 1) % LoopSkillGroups.Count;
                    }

                }
            }
        }
    }

    public virtual IEnumerator Exit()
    {
        ToolFun.ExecuteEvents(ExitEvent, null);
        // Every boss effect object is deactivated, whichever stage started it.
        Boss.Instance.Effects.ForEach(a => a.SetActive(false));
        Debug.Log(string.Format("退出{0}阶段{1}", Boss.Instance.name, Boss.Instance.CurrentStageIndex));
        Boss.Instance.CameraAdjust = false;
        Boss.Instance.StageDuration = false;
        // The chain animation plays only if the chain is visible, which is the case for invincible
        // stages.
        if (BattlePanel.Instance.Chain.gameObject.activeInHierarchy)
        {
            BattlePanel.Instance.Chain.Play("锁链消失", 0);
        }
        GamepadShakeMgr.SetVibration(EnumBind.BossStageEndShake);
        // Enemy attack sounds are paused, not stopped; nothing here resumes them.
        AudioMgr.m_EnemyAttackAudios.ForEach(e => e.Pause());
        AudioMgr.PlaySound(EnumBind.BossStageFinish);


        BattlePanel.Instance.CountDownText.text = "";
        BattlePanel.Instance.CountDownText.gameObject.SetActive(false);
        // The skill's own coroutines are stopped first, so its running pattern ends before its
        // teardown coroutine starts.
        if (m_CurrentSkill != null)
        {
            m_CurrentSkill.StopAllCoroutines();

        }
        if (m_CurrentSkill != null)
        {
            yield return StartCoroutine(m_CurrentSkill.Exit(true, true));
        }
        // An empty StageEndSpineAnim falls back to the boss's breathing animation from
        // Spine.GetBreath.
        if (string.IsNullOrEmpty(StageEndSpineAnim))
        {
            Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
        }
        else
        {
            Boss.Instance.Spine.SetAnimForce(StageEndSpineAnim);
        }
        m_MoveTween1.Kill();
        m_MoveTween2.Kill();
        // If Exit itself is running as a coroutine on this component, this also ends it, but only
        // at its next yield, so the two lines below still run.
        StopAllCoroutines();
        Boss.Instance.Performance.Close(true);
        // m_Duration ends with the stage; a new Enter sets it again.
        m_Duration = false;
    }

    public virtual IEnumerator MoveToFirstPoint()
    {
        // Move is true only during an actual move, and the move animation is set only then.
        Boss.Instance.Move = false;
        if (StartPosView != Vector2.zero || StartPosWorld != Vector2.zero)
        {
            // World coordinates win over screen coordinates. Example: StartPosWorld (9999, 2) with
            // the boss at (5, 0) gives the target (5, 2).
            Vector2 pos = StartPosWorld != Vector2.zero ? new Vector2(StartPosWorld.x == 9999 ? Boss.Instance.Trans.position.x : StartPosWorld.x, StartPosWorld.y == 9999 ? Boss.Instance.Trans.position.y : StartPosWorld.y) : (Vector2)ToolFun.屏幕坐标转世界坐标(StartPosView);
            if (OnlyX)
            {
                pos = new Vector2(pos.x, Boss.Instance.transform.position.y);
            }
            else if (OnlyY)
            {
                pos = new Vector2(Boss.Instance.transform.position.x, pos.y);
            }
            
            // If the target is within 0.6 units, the method returns at once and EnterDelay is not
            // waited.
            if (Vector2.Distance(pos, Boss.Instance.transform.position) > 0.6f)
            {
                Boss.Instance.Move = true;
                Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetMove());
                // Example: a distance of 6 at MoveSpeed 3 gives 2 s. A nonzero MoveTime replaces
                // this.
                float time = MoveTime != 0f ? MoveTime : Vector2.Distance(pos, Boss.Instance.transform.position) / MoveSpeed;
                // Faces Y 180 when the target is to the right of this stage object's own position,
                // otherwise 0. The Spine child's local rotation is reset so only the root turns.
                Boss.Instance.Trans.eulerAngles = new Vector3(0, pos.x - transform.position.x > 0 ? 180 : 0, 0);

                Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
                // The tween runs on fixed update with linear easing. It is stored so Exit can kill
                // it.
                m_MoveTween1 = Boss.Instance.transform.DOMove(pos, time).SetUpdate(UpdateType.Fixed);
                m_MoveTween1.SetEase(Ease.Linear);
                // Waits for whichever is longer. Example: EnterDelay 1 and a 2 s move wait 2 s.
                yield return new WaitForSeconds(Mathf.Max(EnterDelay, time));
                Boss.Instance.Move = false;
            }
        }
        else
        {
            yield return new WaitForSeconds(EnterDelay);
        }
    }

    public async void FuKaXuanYan()
    {
        // While the game is restarting, neither the old declaration is removed nor a new one
        // shown.
        if (PausePanel.Instance.Restarting)
        {
            return;
        }
        // Any previous declaration object is handed to DestroySafe on every call, even when no new
        // one plays.
        this.DestroySafe(PausePanel.Instance.XuanYan);
        if (!string.IsNullOrEmpty(XuanYanPath)&&!AlreadyXuanYan)
        {
            AlreadyXuanYan = true;
            // The sound starts before the asset finishes loading.
            AudioMgr.PlaySound(XuanYanClip);
            // The asset path is looked up by XuanYanPath in DataMgr.AssetPathDic. The load is
            // awaited, so the method returns to OnEnter here.
            GameObject h = await AssetManager.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[XuanYanPath], AssetLoadType.Temp);
            GameObject g = Instantiate(h, DynamicPanel.Instance.transform);
            // Stored on PausePanel so the next call can remove it; it also removes itself after
            // XuanYanTime seconds.
            PausePanel.Instance.XuanYan = g;
            ((RectTransform)g.transform).anchoredPosition = XuanYanPos;
            Destroy(g, XuanYanTime);
        }

    }

    /// <summary>
    /// Hook run before each loop or group skill and before the random start skill. By default it
    /// yields nothing, so no time passes.
    /// </summary>
    public virtual IEnumerator BeforeSkill()
    {
        yield break;
    }

    /// <summary>
    /// One loop skill group. An empty Condition means it always applies. StartSkill is optional and
    /// plays before BossSkills, which play in list order.
    /// </summary>
    [Serializable]
    public struct Data
    {
        [FieldName("生效条件")]
        public string Condition;
        [FieldName("起手技能")]
        public BossSkillBase StartSkill;
        [Header("技能组")]
        public List<BossSkillBase> BossSkills;
    }
}

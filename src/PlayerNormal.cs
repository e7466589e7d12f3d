/*
 * Runs the player's normal movement state and its two spell-card slots, Q (index 0) and E (index
 * 1). Each frame the state regenerates energy, may switch to flying while sprint is held, and
 * otherwise forwards Update, LateUpdate and FixedUpdate to the move, jump, shoot and flow
 * components. Sprint and skill input arrive as handlers subscribed in OnInit and removed in
 * OnDestroy. A release checks SkillReady, picks the highest affordable level, rolls for failure,
 * applies buffs and timed events, spends level or a free use, and drives the cooldown properties
 * that Update counts down and shows on the battle panel. Both slots share m_SkillDuration, m_Cur
 * links them through the cross-slot cooldown event, and the buffs and timers a release creates are
 * recorded so Clear can undo them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

public class PlayerNormal : PlayerStateBase
{

    /// <summary>
    /// Working copy of a randomly drawn spell-card row; ReleaseSkill uses it in place of the table
    /// row when the equipped card id is 13 and First is false.
    /// </summary>
    [HideInInspector]
    public RowCfgSpellCard Row = new RowCfgSpellCard();
    /// <summary>
    /// Stays true until SetData first fills Row; while true, card 13 is released with its own table
    /// row and cost.
    /// </summary>
    [HideInInspector]
    public bool First = true;
    /// <summary>
    /// Buff handles returned by TryAddBuff on each release; Clear sends a BuffRemove event for
    /// every entry.
    /// </summary>
    private List<int> historyBuffs = new List<int>();
    /// <summary>
    /// Timer task ids that ToolFun.ExecuteEvents writes into the lists it is given; Clear deletes
    /// each of these timers.
    /// </summary>
    private List<int> historyEvents = new List<int>();
    public List<int> IDs = new List<int>() { 1, 2, 3, 4, 5, 6, 8, 9, 10, 12 };
    /// <summary>
    /// Remaining draw pool for SetData. Each draw removes its id and an empty pool is refilled from
    /// IDs, so every id comes up once per cycle: with the ten ids above, draws one to ten give each
    /// id once and the eleventh starts a new cycle.
    /// </summary>
    private List<int> m_IDs = new List<int>();
    /// <summary>
    /// Q-slot readiness from the previous OnUpdate; comparing it with the current result plays the
    /// ready sound only on the frame Q turns ready.
    /// </summary>
    bool m_IsReady;
    PlayerMove m_Move;
    PlayerJump m_Jump;
    PlayerShoot m_Shoot;
    PlayerFlow m_Flow;
    PlayerFly m_Fly;
    PlayerSprint m_Sprint;
    /// <summary>
    /// Set to -1 after a Q release and 1 after an E release (0 before either). MinusEvent uses it
    /// to add time to the slot that was not released last.
    /// </summary>
    int m_Cur = 0;
    /// <summary>
    /// True from the moment a release begins until its duration ends. SkillReady checks it for both
    /// slots, so while either card is active neither can be released.
    /// </summary>
    bool m_SkillDuration;
    [HideInInspector]
    public float FullCDQ;
    float m_FukaCdQ;//额外增加CD
    /// <summary>
    /// Remaining Q cooldown in seconds; SkillReady treats Q as off cooldown only once it is below
    /// zero. The setter also writes the value rounded up to the shared countdown text (2.3 shows
    /// "3") and clears the text at zero or below.
    /// </summary>
    public float FukaCdQ
    {
        get => m_FukaCdQ;
        set
        {
            m_FukaCdQ = value;
            if (m_FukaCdQ > 0)
            {
                string str = Mathf.CeilToInt(m_FukaCdQ).ToString();
                if (str == "0")
                {
                    BattlePanel.Instance.UniqueSkillCountDown.text = "";
                }
                else
                {
                    BattlePanel.Instance.UniqueSkillCountDown.text = str;
                }
            }

            else
                BattlePanel.Instance.UniqueSkillCountDown.text = "";
        }
    }
    [HideInInspector]
    public float FullCDE;
    float m_FukaCdE;//额外增加CD
    /// <summary>
    /// Remaining E cooldown in seconds, with the same readiness rule and countdown text as the Q
    /// slot.
    /// </summary>
    public float FukaCdE
    {
        get => m_FukaCdE;
        set
        {
            m_FukaCdE = value;
            // Both slots write the same countdown text and Update sets E after Q, so E's countdown
            // shows while it runs and an idle E leaves Q's in place.
            if (m_FukaCdE > 0)
            {
                string str = Mathf.CeilToInt(m_FukaCdE).ToString();
                if (str == "0")
                {
                    BattlePanel.Instance.UniqueSkillCountDown.text = "";
                }
                else
                {
                    BattlePanel.Instance.UniqueSkillCountDown.text = str;
                }
            }
            else if (m_FukaCdQ <= 0)
                BattlePanel.Instance.UniqueSkillCountDown.text = "";
        }
    }
    /// <summary>
    /// Caches the movement components from the same GameObject. The Q slot listens on ChangeSkillD
    /// and the E slot on ReleaseSkillD.
    /// </summary>
    public override void OnInit()
    {
        m_Move = GetComponent<PlayerMove>();
        m_Jump = GetComponent<PlayerJump>();
        m_Shoot = GetComponent<PlayerShoot>();
        m_Flow = GetComponent<PlayerFlow>();
        m_Fly = GetComponent<PlayerFly>();
        m_Sprint = GetComponent<PlayerSprint>();
        InputMgr.SprintD += SprintD;
        InputMgr.ReleaseSkillD += ReleaseSkillE;
        InputMgr.ChangeSkillD += ReleaseSkillQ;
        EventMgr.RegisterEvent(EventName.SpellCardDesBullet, SpellCardDesBullet);
        EventMgr.RegisterEvent("另一符卡CD", MinusEvent);
    }
    /// <summary>
    /// Adds the float in arg[1] to the cooldown of the slot not released last: after a Q release
    /// (m_Cur -1) it lengthens E, after an E release it lengthens Q, and before any release it does
    /// nothing. It writes the backing fields and skips the setters, so the countdown text catches
    /// up when Update next assigns the properties.
    /// </summary>
    private object MinusEvent(object[] arg)
    {
        if (m_Cur == -1)
        {
            m_FukaCdE += ToolFun.TortabexToFloat(arg[1]);
        }
        else if (m_Cur == 1)
        {
            m_FukaCdQ += ToolFun.TortabexToFloat(arg[1]);
        }
        return null;
    }
    /// <summary>
    /// Converts arg[1] to a float radius, adds the player's ExtraQPRadius and raises the event that
    /// clears enemy bullets within that radius; a value of 3 with an extra radius of 0.5 clears
    /// within 3.5.
    /// </summary>
    object SpellCardDesBullet(object[] arg)
    {
        EventMgr.ExecuteEvent(EventName.DesPlayerRadiusEnemyBullets, new object[] { ToolFun.TortabexToFloat(arg[1].ToString()) + Player.Instance.ExtraQPRadius });
        return null;
    }
    /// <summary>
    /// True when there is no current state, the state is not Normal, or the game is paused with
    /// timeScale 0; sprint and skill input is ignored in all three cases.
    /// </summary>
    bool NeedReturn()
    {
        return
          Player.CurrentState == null ||
          Player.CurrentState.State != global::State.Normal ||
          Time.timeScale == 0;
    }
    /// <summary>
    /// The float argument from the input manager is not read.
    /// </summary>
    void SprintD(float a)
    {
        if (NeedReturn())
            return;
        if (Player.PlayerCantOprate > 0)
            return;
        CheckFlyAndSprint();
    }
    /// <summary>
    /// Besides the Normal-state and control-lock checks, a release also needs the battle panel to
    /// be active in the hierarchy.
    /// </summary>
    private void ReleaseSkillQ(float a)
    {
        if (NeedReturn())
            return;
        if (Player.PlayerCantOprate > 0)
            return;
        if (!BattlePanel.Instance.gameObject.activeInHierarchy)
            return;
        ReleaseSkill();
    }
    private void ReleaseSkillE(float a)
    {
        if (NeedReturn())
            return;
        if (Player.PlayerCantOprate > 0)
            return;
        if (!BattlePanel.Instance.gameObject.activeInHierarchy)
            return;
        ReleaseSkill(1);
    }
    private void ChangeSkillD(float a)
    {
        if (Player.CurrentState == null || Time.timeScale == 0)
            return;
        if (!BattlePanel.Instance.gameObject.activeInHierarchy)
            return;
        ChangeFuka();
    }
    /// <summary>
    /// Unsubscribes everything OnInit registered so the input and event managers stop calling into
    /// this component once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        InputMgr.SprintD -= SprintD;
        InputMgr.ReleaseSkillD -= ReleaseSkillE;
        InputMgr.ChangeSkillD -= ReleaseSkillQ;
        EventMgr.UnRegisterEvent("另一符卡CD", MinusEvent);
        EventMgr.UnRegisterEvent(EventName.SpellCardDesBullet, SpellCardDesBullet);
    }
    /// <summary>
    /// Undoes spell-card effects by raising BuffRemove for every recorded buff and deleting every
    /// recorded timer task.
    /// </summary>
    public void Clear()
    {
        historyBuffs.ForEach(a =>
        {
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, a);
        });
        historyEvents.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
    }
    /// <summary>
    /// Both cooldowns drop by scaled frame time, so they pause while timeScale is 0 and keep
    /// falling below zero once finished; the setters keep the countdown text in step. Ready
    /// indicators are shown only outside intermissions and only when the game is not paused.
    /// </summary>
    void Update()
    {
        FukaCdQ -= Time.deltaTime;
        FukaCdE -= Time.deltaTime;
        if (!BattleManager.Instance.IsIntermission)
        {
            BattlePanel.Instance.UniqueSkillReady.gameObject.SetActive(Time.timeScale != 0 && SkillReady());
            BattlePanel.Instance.UniqueSkillReady1.gameObject.SetActive(Time.timeScale != 0 && SkillReady(index: 1));
        }
    }
    /// <summary>
    /// Draws a random id from the pool (the int form of Random.Range excludes its upper bound, so
    /// every index is valid), removes it, and copies the table row's fields into the existing Row
    /// object, which keeps its identity. The drawn row then stands in for card 13 until the next
    /// draw, and the icon of the slot that released it is refreshed.
    /// </summary>
    private void SetData(bool isQ = false)
    {
        if (m_IDs == null || m_IDs.Count == 0)
        {
            m_IDs = new List<int>(IDs);
        }
        var temp = UnityEngine.Random.Range(0, m_IDs.Count);
        var row = DataMgr.SpellCardDic[m_IDs[temp]];
        m_IDs.RemoveAt(temp);
        Row.id = row.id;
        Row.nameIcon = row.nameIcon;
        Row.iconNormal = row.iconNormal;
        Row.costText = row.costText;
        Row.cost = row.cost;
        Row.cD = row.cD;
        Row.durations = row.durations;
        Row.lv1Event = row.lv1Event;
        Row.lv2Event = row.lv2Event;
        Row.lv3Event = row.lv3Event;
        Row.lv1Buff = row.lv1Buff;
        Row.lv2Buff = row.lv2Buff;
        Row.lv3Buff = row.lv3Buff;
        First = false;
        SpellChange.Instance.UpdateIcon(isQ, !isQ);
    }

    /// <summary>
    /// Resolves one press of a slot. The equipped card for that slot gives the table row, and card
    /// 13 switches to the drawn Row once First is false. The loop walks level indices from highest
    /// to lowest and uses the first one the player can pay for: with costs [1, 2, 3] and CurLevel
    /// 2, index 2 fails and index 1 is released. Any free use picks the top level at once. After
    /// handling one level the loop breaks, so at most one level fires per press.
    /// </summary>
    private async void ReleaseSkill(int index = 0)
    {
        if (SkillReady(index))
        {
            // Set before the level is chosen, so it is applied on every ready press.
            Player.Instance.SpellCardChangeCd = 0.1f;
            var id = index == 0 ? Player.Data.Q : Player.Data.E;
            var row = DataMgr.SpellCardDic[id];
            // For card 13 after the first draw, the cost comes from Row, so the affordable level
            // follows the drawn card rather than card 13's own row.
            var cost = row.id != 13 || First ? row.cost : Row.cost;
            for (int i = cost.Count - 1; i >= 0; i--)
            {
                if (row.id == 13 && !First)
                {
                    row = Row;
                }
                if (Player.Instance.CurLevel >= cost[i] || Player.Instance.FreeSpellCardTimes > 0)
                {
                    // Set before the asset load is awaited below, so SkillReady returns false for
                    // both slots while the load is pending and a second press cannot start another
                    // release.
                    m_SkillDuration = true;
                    // Failure roll: with SpellCardFail_P of 0.1, about one press in ten swaps the
                    // card for table row 99 at the same level. That row's buffs and events apply
                    // instead, and the slot's use count is not reduced.
                    if (UnityEngine.Random.Range(0f, 1f) < Player.Instance.SpellCardFail_P)
                    {
                        AudioMgr.PlaySound(EnumAudioClip.A150001);
                        row = DataMgr.SpellCardDic[99];
                        switch (i)
                        {
                            case 0:
                                row.lv1Buff.ForEach(a =>
                                {
                                    historyBuffs.Add(Player.Instance.BuffContainer.TryAddBuff(a, Player.Instance));
                                });
                                if (!string.IsNullOrEmpty(row.lv1Event))
                                {
                                    List<int> temps = new List<int>();

                                    ToolFun.ExecuteEvents(row.lv1Event, temps);
                                    historyEvents.AddRange(temps);
                                }
                                break;
                            case 1:
                                row.lv2Buff.ForEach(a =>
                                {
                                    historyBuffs.Add(Player.Instance.BuffContainer.TryAddBuff(a, Player.Instance));
                                });
                                if (!string.IsNullOrEmpty(row.lv2Event))
                                {
                                    List<int> temps = new List<int>();
                                    ToolFun.ExecuteEvents(row.lv2Event, temps);
                                    historyEvents.AddRange(temps);
                                }
                                break;
                            case 2:
                                row.lv3Buff.ForEach(a =>
                                {
                                    historyBuffs.Add(Player.Instance.BuffContainer.TryAddBuff(a, Player.Instance));
                                });
                                if (!string.IsNullOrEmpty(row.lv3Event))
                                {
                                    List<int> temps = new List<int>();
                                    ToolFun.ExecuteEvents(row.lv3Event, temps);
                                    historyEvents.AddRange(temps);
                                }
                                break;
                        }
                        // Invincibility time is scaled only while it is below 4; a time of 2 with
                        // a rate of 1.5 becomes 3, and a time already at 4 or above is left alone.
                        if (Player.Instance.SpecialInvincibleTime < 4)
                        {
                            Player.Instance.SpecialInvincibleTime *= Player.Instance.SpellCardInvincibleTimeRate;
                        }
                        // Because this load is awaited, the cost and cooldown steps below run only
                        // after it completes. The effect is attached to the player's Heart at its
                        // origin and destroyed after 2 seconds.
                        var go = UnityEngine.Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic["红光冲击波"], AssetLoadType.Permanent));
                        go.transform.SetParent(Player.Heart);
                        go.transform.localPosition = Vector3.zero;
                        UnityEngine.Object.Destroy(go, 2);
                        // The failure row's own first cost is charged, and a free use is consumed
                        // instead only when that cost is positive.
                        if (Player.Instance.FreeSpellCardTimes > 0 && row.cost[0] > 0)
                        {
                            Player.Instance.m_FreeSpellCardTimes--;
                        }
                        else
                        {
                            Player.Instance.CurLevel -= row.cost[0];
                        }
                        // A cooldown of 99 keeps the slot unready while the card's duration runs;
                        // the real cooldown replaces it when the duration ends.
                        switch (index)
                        {
                            case 0:
                                m_Cur = -1;
                                FukaCdQ = 99;
                                FullCDQ = 0.1f;
                                break;
                            case 1:
                                m_Cur = 1;
                                FukaCdE = 99;
                                FullCDE = 0.1f;
                                break;
                        }

                        // The failure row's first duration decides the outcome: 999 locks the slot
                        // with a 99999-second cooldown and ends the active phase at once; any
                        // other non-zero value schedules a single timer after that many seconds;
                        // zero applies the cooldown immediately.
                        if (row.durations[0] * 1000 != 0)
                        {
                            if (row.durations[0] == 999)
                            {
                                m_SkillDuration = false;
                                switch (index)
                                {
                                    case 0:
                                        FukaCdQ = 99999;
                                        FullCDQ = 99;
                                        break;
                                    case 1:
                                        FukaCdE = 99999;
                                        FullCDE = 99;
                                        break;
                                }
                            }
                            else
                            {
                                TimeManager.Timer.AddTimeTask((a) =>
                                {
                                    m_SkillDuration = false;
                                    switch (index)
                                    {
                                        case 0:
                                            // Cooldown equals the row's first cD scaled by
                                            // SkillCDRate: a cD of 10 with a rate of -0.2 gives 8
                                            // seconds. A result under 1 is raised to 1 whenever
                                            // the equipped card's cooldown at the chosen level is
                                            // non-zero, so 0.5 becomes 1.
                                            FukaCdQ = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                            FullCDQ = FukaCdQ;
                                            if (m_FukaCdQ < 1)
                                            {
                                                if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                                {
                                                    FukaCdQ = 1;
                                                    FullCDQ = FukaCdQ;
                                                }
                                            }
                                            break;
                                        case 1:
                                            FukaCdE = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                            FullCDE = FukaCdE;
                                            if (m_FukaCdE < 1)
                                            {
                                                if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                                {
                                                    FukaCdE = 1;
                                                    FullCDE = FukaCdE;
                                                }
                                            }
                                            break;
                                    }

                                }, row.durations[0] * 1000, TimeUnit.Millisecond, 1);
                            }
                        }
                        else
                        {
                            m_SkillDuration = false;
                            switch (index)
                            {
                                case 0:
                                    FukaCdQ = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                    FullCDQ = FukaCdQ;
                                    if (m_FukaCdQ < 1)
                                    {
                                        if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                        {
                                            FukaCdQ = 1;
                                            FullCDQ = FukaCdQ;
                                        }
                                    }
                                    break;
                                case 1:
                                    FukaCdE = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                    FullCDE = FukaCdE;
                                    if (m_FukaCdE < 1)
                                    {
                                        if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                        {
                                            FukaCdE = 1;
                                            FullCDE = FukaCdE;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Successful release: one use is taken from the slot, and the chosen
                        // level's buffs and events are applied and recorded for Clear.
                        AudioMgr.PlaySound(EnumAudioClip.A150000);
                        if (index == 0)
                            SpellChange.Instance.QTimes--;
                        else
                            SpellChange.Instance.ETimes--;
                        switch (i)
                        {
                            case 0:
                                row.lv1Buff.ForEach(a =>
                                {
                                    historyBuffs.Add(Player.Instance.BuffContainer.TryAddBuff(a, Player.Instance));
                                });
                                List<int> temp = new List<int>();
                                ToolFun.ExecuteEvents(row.lv1Event, temp);
                                historyEvents.AddRange(temp);
                                break;
                            case 1:
                                row.lv2Buff.ForEach(a =>
                                {
                                    historyBuffs.Add(Player.Instance.BuffContainer.TryAddBuff(a, Player.Instance));
                                });
                                List<int> temp2 = new List<int>();
                                ToolFun.ExecuteEvents(row.lv2Event, temp2);
                                historyEvents.AddRange(temp2);
                                break;
                            case 2:
                                row.lv3Buff.ForEach(a =>
                                {
                                    historyBuffs.Add(Player.Instance.BuffContainer.TryAddBuff(a, Player.Instance));
                                });
                                List<int> temp3 = new List<int>();
                                ToolFun.ExecuteEvents(row.lv3Event, temp3);
                                historyEvents.AddRange(temp3);
                                break;
                        }
                        // Card 5 also resets the battle manager's Strom value to 0.
                        if (row.id == 5)
                        {
                            BattleManager.Instance.Strom = 0;
                        }
                        if (Player.Instance.SpecialInvincibleTime < 4)
                        {
                            Player.Instance.SpecialInvincibleTime *= Player.Instance.SpellCardInvincibleTimeRate;
                        }
                        var add = UnityEngine.Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic["白光冲击波"], AssetLoadType.Permanent));
                        add.transform.SetParent(Player.Heart);
                        add.transform.localPosition = Vector3.zero;
                        UnityEngine.Object.Destroy(add, 2);
                        // The cost comes from the equipped card's per-level list for this slot,
                        // not from the row. A positive cost is paid with a free use when one is
                        // left. Otherwise a roll below FKSFBKDJGL skips the charge: at 0.25, about
                        // one success in four costs no level.
                        if (Player.Instance.FreeSpellCardTimes > 0)
                        {
                            if ((index == 0 ? Player.Data.QCost[i] : Player.Data.ECost[i]) > 0)
                                Player.Instance.m_FreeSpellCardTimes--;
                            else
                            {
                                Player.Instance.CurLevel -=
                            UnityEngine.Random.Range(0f, 1f) < Player.Instance.FKSFBKDJGL ? 0 : (index == 0 ? Player.Data.QCost[i] : Player.Data.ECost[i]);
                            }
                        }
                        else
                        {
                            Player.Instance.CurLevel -=
                            UnityEngine.Random.Range(0f, 1f) < Player.Instance.FKSFBKDJGL ? 0 : (index == 0 ? Player.Data.QCost[i] : Player.Data.ECost[i]);
                        }
                        switch (index)
                        {
                            case 0:
                                m_Cur = -1;
                                FukaCdQ = 99;
                                FullCDQ = 0.1f;
                                break;
                            case 1:
                                m_Cur = 1;
                                FukaCdE = 99;
                                FullCDE = 0.1f;
                                break;
                        }

                        // The timer delay comes from the equipped card's per-level duration list,
                        // while the locked-slot check reads the row's first duration.
                        if ((index == 0 ? Player.Data.QDurations[i] : Player.Data.EDurations[i]) * 1000 != 0)
                        {
                            if (row.durations[0] == 999)
                            {
                                m_SkillDuration = false;
                                switch (index)
                                {
                                    case 0:
                                        FukaCdQ = 99999;
                                        FullCDQ = 99;
                                        break;
                                    case 1:
                                        FukaCdE = 99999;
                                        FullCDE = 99;
                                        break;
                                }
                            }
                            else
                            {
                                TimeManager.Timer.AddTimeTask((a) =>
                                {
                                    m_SkillDuration = false;
                                    switch (index)
                                    {
                                        case 0:

                                            FukaCdQ = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                            FullCDQ = FukaCdQ;
                                            if (m_FukaCdQ < 1)
                                            {
                                                if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                                {
                                                    FukaCdQ = 1;
                                                    FullCDQ = FukaCdQ;
                                                }
                                            }
                                            break;
                                        case 1:
                                            FukaCdE = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                            FullCDE = FukaCdE;
                                            if (m_FukaCdE < 1)
                                            {
                                                if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                                {
                                                    FukaCdE = 1;
                                                    FullCDE = FukaCdE;
                                                }
                                            }
                                            break;
                                    }
                                }, (index == 0 ? Player.Data.QDurations[i] : Player.Data.EDurations[i]) * 1000, TimeUnit.Millisecond, 1);
                            }
                        }
                        else
                        {
                            m_SkillDuration = false;
                            switch (index)
                            {
                                case 0:

                                    FukaCdQ = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                    FullCDQ = FukaCdQ;
                                    if (m_FukaCdQ < 1)
                                    {
                                        if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                        {
                                            FukaCdQ = 1;
                                            FullCDQ = FukaCdQ;
                                        }
                                    }
                                    break;
                                case 1:
                                    FukaCdE = row.cD[0] * (1 + Player.Instance.SkillCDRate);
                                    FullCDE = FukaCdE;
                                    if (m_FukaCdE < 1)
                                    {
                                        if ((index == 0 ? Player.Data.QCd[i] : Player.Data.ECd[i]) != 0)
                                        {
                                            FukaCdE = 1;
                                            FullCDE = FukaCdE;
                                        }
                                    }
                                    break;
                            }
                        }
                        // Card 4 records which slot cast it by setting BEIceShield's flag for Q or
                        // E.
                        if (row.id == 4)
                        {
                            if (index == 0)
                                BEIceShield.IsQ = true;
                            if (index == 1)
                                BEIceShield.IsE = true;
                        }
                        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.ReleaseSpellCard, Player.Instance);
                        GameManager.StatisticsMgr.SpellCardUsedTimes++;
                        if (id == 13)
                        {
                            SetData(index == 0);
                        }
                    }
                    // Runs after both success and failure, followed by the break that ends the
                    // level search.
                    GamepadShakeMgr.SetVibration(EnumBind.PlayerReleaseSkillShake);
                    break;
                }
            }
        }
        else
        {
            // Pressing a slot that is not ready only plays the countdown sound.
            AudioMgr.PlaySound(EnumBind.CountDown);
        }
    }

    /// <summary>
    /// A slot is ready only when the player has equipped cards, the slot still has uses left, its
    /// cost list is non-empty, the player can pay its first-level cost or has a free use, its
    /// cooldown is strictly below zero, and no card from either slot is active.
    /// </summary>
    public bool SkillReady(int index = 0)
    {
        if (Player.Data == null || Player.Data.CurEquipSpellCards == null || Player.Data.CurRealEquipSpellCards.Count <= 0)
            return false;
        if (Player.Data != null)
        {
            if (index == 0)
            {
                if (SpellChange.Instance.QTimes > 0)
                {
                    if (Player.Data.QCost != null && Player.Data.QCost.Count > 0)
                    {
                        if (Player.Instance.CurLevel >= Player.Data.QCost[0] || Player.Instance.FreeSpellCardTimes > 0)
                        {
                            if (FukaCdQ < 0 && !m_SkillDuration)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                if (SpellChange.Instance.ETimes > 0)
                {
                    if (Player.Data.ECost != null && Player.Data.ECost.Count > 0)
                    {
                        if (Player.Instance.CurLevel >= Player.Data.ECost[0] || Player.Instance.FreeSpellCardTimes > 0)
                        {
                            if (FukaCdE < 0 && !m_SkillDuration)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        return false;
    }

    private void ChangeFuka()
    {
        if (Player.Instance.SpellCardChangeCd > 0)
            return;
    }

    /// <summary>
    /// Entering Normal while already in Normal returns at once, so the current state is not exited
    /// and re-entered. Otherwise the previous state is exited first, Shoot's remembered angle is
    /// reset to the default, and movement goes back to free mode.
    /// </summary>
    public override void OnEnter(params object[] args)
    {
        if (Player.CurrentState != null)
        {
            if(Player.CurrentState.State == global::State.Normal)
            {
                return;
            }
            Player.StateDic[Player.CurrentState.State].OnExit();
        }
        (Player.StateDic[global::State.Shoot] as PlayerShoot).m_OldAngle = DefaultDef.Float;
        Player.CurrentState = this;
        m_Move.EnterFree();
    }
    /// <summary>
    /// The ready sound plays on the frame the Q slot turns ready outside an intermission. During an
    /// intermission m_IsReady is left unchanged, so a slot that was already ready does not replay
    /// the sound afterwards.
    /// </summary>
    public override void OnUpdate()
    {
        if (!m_IsReady && !BattleManager.Instance.IsIntermission && SkillReady())
        {
            AudioMgr.PlaySound(BattlePanel.Instance.ReadyClip);
        }
        if (!BattleManager.Instance.IsIntermission)
        {
            m_IsReady = SkillReady();
        }
        // Energy regenerates by EnergyRecover per second on the ground and by that amount times
        // EnergyRecoverRateAir in the air: a rate of 10 with an air factor of 0.5 gives 5 per
        // second while airborne.
        if (Player.IsGround)
        {
            Player.Instance.Energy += Time.deltaTime * Player.Instance.EnergyRecover;
        }
        else
        {
            Player.Instance.Energy += Time.deltaTime * Player.Instance.EnergyRecover * Player.Instance.EnergyRecoverRateAir;
        }
        // Holding sprint in Normal state switches to Fly when a fly charge remains, flying is
        // allowed, energy is strictly above FlyCost, the fly cooldown has run out, and the player
        // is airborne or the PlayerIsUp3 input is set.
        if (Player.CurrentState.State == global::State.Normal && InputMgr.PlayerIsSprint)
        {
            if (Player.CurrentState.State != global::State.Sprint && m_Fly.FlyChance > 0)
            {
                if (Player.Instance.CanFly > 0)
                {
                    if (Player.Instance.Energy > Player.Instance.FlyCost && m_Fly.FlyCD <= 0)
                    {
                        if (!Player.IsGround || InputMgr.PlayerIsUp3)
                        {
                            Player.StateDic[global::State.Fly].OnEnter();
                            // Returning after entering Fly skips this frame's move, jump, shoot
                            // and flow updates.
                            return;
                        }
                    }
                }
            }
        }
        m_Move.OnUpdate();
        m_Jump.OnUpdate();
        // Shooting is updated only outside intermissions; move, jump and flow update at all times.
        if (!BattleManager.Instance.IsIntermission)
        {
            m_Shoot.OnUpdate();
        }
        m_Flow.OnUpdate();
    }
    public override void OnLateUpdate()
    {
        m_Move.OnLateUpdate();
        m_Jump.OnLateUpdate();
        if (!BattleManager.Instance.IsIntermission)
        {
            m_Shoot.OnLateUpdate();
        }
        m_Flow.OnLateUpdate();
    }
    public override void OnFixedUpdate()
    {
        m_Move.OnFixedUpdate();
        m_Jump.OnFixedUpdate();
        if (!BattleManager.Instance.IsIntermission)
        {
            m_Shoot.OnFixedUpdate();
        }
        m_Flow.OnFixedUpdate();
    }
    /// <summary>
    /// Resets the jump counter and exits all four components; shoot is exited even during an
    /// intermission.
    /// </summary>
    public override void OnExit()
    {
        Player.Instance.PlayerJump.JumpTimes = 0;
        m_Move.OnExit();
        m_Jump.OnExit();
        m_Shoot.OnExit();
        m_Flow.OnExit();
    }
    /// <summary>
    /// Fly takes priority over sprint. On a sprint press, a pressed jump also counts toward flying,
    /// which holding sprint in OnUpdate does not check. Sprinting needs energy strictly above the
    /// sprint cost unless SprintNoCost is set, so 20 energy against a cost of 20 does not sprint.
    /// It also needs the player on the ground, the sprint cooldown at or below zero, PlayerIsUp3
    /// unset, and a state other than Fly.
    /// </summary>
    private void CheckFlyAndSprint()
    {
        if (Player.CurrentState.State != global::State.Sprint && m_Fly.FlyChance > 0)
        {
            if (Player.Instance.CanFly > 0)
            {
                if (Player.Instance.Energy > Player.Instance.FlyCost && m_Fly.FlyCD <= 0)
                {
                    if (!Player.IsGround || InputMgr.PlayerIsUp3 || InputMgr.JumpDown)
                    {
                        Player.StateDic[global::State.Fly].OnEnter();
                        return;
                    }
                }

            }
        }
        if (Player.Instance.CanSprint > 0)
        {
            if (Player.Instance.Energy > m_Sprint.SprintDataSetting.SprintCost || Player.Instance.SprintNoCost > 0)
            {
                if (Player.IsGround)
                {
                    if (m_Sprint.SprintCD <= 0)
                    {
                        if (!InputMgr.PlayerIsUp3)
                        {
                            if (Player.CurrentState.State != global::State.Fly)
                            {
                                Sprint();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// CantJump is set to 0.04 seconds to match the 40 ms delay, so jumping is blocked until the
    /// sprint begins. Task.Delay runs on real time and ignores timeScale, which is why the lock and
    /// the state are checked again after it: the player may have become locked or entered Fly or
    /// Sprint in the meantime. Energy is spent only at that point, and not at all while
    /// SprintNoCost is above zero.
    /// </summary>
    private async void Sprint()
    {
        if (Player.Instance.PlayerJump.StartJumping > 0)
            return;
        if (Player.PlayerCantOprate > 0)
            return;
        Player.Instance.CantJump = 0.04f;
        await Task.Delay(40);
        if (Player.PlayerCantOprate > 0)
            return;
        if (Player.CurrentState.State != global::State.Fly && Player.CurrentState.State != global::State.Sprint)
        {
            AudioMgr.PlaySound(EnumBind.Sprint);
            Player.Instance.Energy -= Player.Instance.SprintNoCost > 0 ? 0 : m_Sprint.SprintDataSetting.SprintCost;
            Player.StateDic[global::State.Sprint].OnEnter();
        }
    }
}

/*
 * Keeps every buff applied to one owner, grouped by config id, and recomputes the owner's derived
 * stats whenever that set changes. Buffs arrive through TryAddBuff or through BuffAdd events
 * filtered by owner type. They are created by BuffFactory and routed by kind: permanent buffs are
 * always stored but may be put to sleep by higher-priority rivals, common buffs displace or yield
 * to rivals, and other buffs are stored after a condition check. Each add or remove ends in
 * OnBuffListChanged, which empties BuffData and lets every stored buff write its values again; the
 * many stat properties then fold those values. Attach must run before any event arrives, since the
 * handlers rely on the owner it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class BuffContainer
{
    /// <summary>
    /// Per-property values written by the buffs' OnCalc; rebuilt from scratch by OnBuffListChanged
    /// and read by every stat property below.
    /// </summary>
    private BuffData _buffData = new BuffData();

    /// <summary>
    /// Buffs keyed by config BuffId, with several instances allowed per id; removal can leave an
    /// empty list behind, which BuffDictContainsKey treats as absent. Conflict checks look only at
    /// the first instance of an id.
    /// </summary>
    private Dictionary<int, List<BaseBuff>> _buffDict = new Dictionary<int, List<BaseBuff>>();

    /// <summary>
    /// Scratch list shared across AwakePermanentBuff calls: it is cleared at the start of each call
    /// and applied only once the new buff has beaten every awake rival, so a losing buff puts
    /// nothing to sleep.
    /// </summary>
    private List<PermanentBuff> _readySleepBuffList = new List<PermanentBuff>();

    /// <summary>
    /// Set by Attach and cleared by Dettach; OnBuffAdd dereferences it and OnBuffListChanged hands
    /// it to each buff, so events must not arrive before Attach.
    /// </summary>
    private IBuffOwner _owner;

    #region 属性

    /// <summary>
    /// Each stat property reads the strings buffs contributed for one EnumProperty and folds them
    /// with GetFloatStackValue or GetIntStackValue, so its value changes only after
    /// OnBuffListChanged; for an id no buff has ever written, GetValueListStr yields null, which is
    /// handed to the fold as is.
    /// </summary>
    public float MaxHP
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.MaxHP).GetFloatStackValue(); }
    }

    public int MaxLevel
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.MaxLevel).GetIntStackValue(); }
    }

    public float InitHP
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.InitHP).GetFloatStackValue(); }
    }

    public float InitHPFragment
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.InitHPFragment).GetFloatStackValue(); }
    }

    public float MaxEnergy
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.MaxEnergy).GetFloatStackValue(); }
    }

    public int FreeSpellCardTimes
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FreeSpellCardTimes).GetIntStackValue(); }
    }

    public int InitLevel
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.InitLevel).GetIntStackValue(); }
    }

    public int WoundHPDecrease
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.WoundHPDecrease).GetIntStackValue(); }
    }

    public int WoundLevelDecrease
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.WoundLevelDecrease).GetIntStackValue(); }
    }

    public float SSBSSDJGL
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SSBSSDJGL).GetFloatStackValue(); }
    }

    public float HitInvincible
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.HitInvincible).GetFloatStackValue(); }
    }

    public float DamageRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.DamageRate).GetFloatStackValue(); }
    }

    public float ShootInterval
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ShootInterval).GetFloatStackValue(); }
    }

    public float ShootIntervalFK
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ShootIntervalFK).GetFloatStackValue(); }
    }

    public float ShootIntervalRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ShootIntervalRate).GetFloatStackValue(); }
    }

    public float NormalDamageRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.NormalDamageRate).GetFloatStackValue(); }
    }

    public float PropDamageRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.PropDamageRate).GetFloatStackValue(); }
    }

    public float SpellCardDamageRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SpellCardDamageRate).GetFloatStackValue(); }
    }

    public int CanSprint
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.CanSprint).GetIntStackValue(); }
    }

    public float SprintDistanceRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SprintDistanceRate).GetFloatStackValue(); }
    }

    public float ShortSprintCost
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ShortSprintCost).GetFloatStackValue(); }
    }

    public float LongSprintCost
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.LongSprintCost).GetFloatStackValue(); }
    }

    public int SprintEliminateBullet
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SprintEliminateBullet).GetIntStackValue(); }
    }

    public float ExitSprintInvincible
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ExitSprintInvincible).GetFloatStackValue(); }
    }

    public int GhostDash
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.GhostDash).GetIntStackValue(); }
    }

    public int TransferDash
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.TransferDash).GetIntStackValue(); }
    }

    public int SprintNoCost
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SprintNoCost).GetIntStackValue(); }
    }

    public float SprintCostRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SprintCostRate).GetFloatStackValue(); }
    }

    public int CanFly
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.CanFly).GetIntStackValue(); }
    }

    public float FlyCost
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyCost).GetFloatStackValue(); }
    }

    public float FlyDurationCost
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyDurationCost).GetFloatStackValue(); }
    }

    public float FlyDurationCostRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyDurationCostRate).GetFloatStackValue(); }
    }

    public int FlyTimes
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyTimes).GetIntStackValue(); }
    }

    public int IceEliminateBullet
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.IceEliminateBullet).GetIntStackValue(); }
    }

    public float ExitFlyInvincible
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ExitFlyInvincible).GetFloatStackValue(); }
    }

    public float FlySpeedRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlySpeedRate).GetFloatStackValue(); }
    }

    public float FlyDamage
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyDamage).GetFloatStackValue(); }
    }

    public float FlyDamageCD
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyDamageCD).GetFloatStackValue(); }
    }

    public int FlyNoCost
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FlyNoCost).GetIntStackValue(); }
    }

    public float EnergyRecover
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnergyRecover).GetFloatStackValue(); }
    }

    public float EnergyRecoverRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnergyRecoverRate).GetFloatStackValue(); }
    }

    public float EnergyRecoverRateAir
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnergyRecoverRateAir).GetFloatStackValue(); }
    }

    public int CanRecoverEnergy
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.CanRecoverEnergy).GetIntStackValue(); }
    }

    public float PlayerBulletSpeedRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.PlayerBulletSpeedRate).GetFloatStackValue(); }
    }

    public float PlayerBulletScaleRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.PlayerBulletScaleRate).GetFloatStackValue(); }
    }

    public float EnemyBulletSpeedRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnemyBulletSpeedRate).GetFloatStackValue(); }
    }

    public float EnemyBulletScaleRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnemyBulletScaleRate).GetFloatStackValue(); }
    }

    public float EnemyBulletSpeedDownRange
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnemyBulletSpeedDownRange).GetFloatStackValue(); }
    }

    public float EnemyBulletSppedDownRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.EnemyBulletSppedDownRate).GetFloatStackValue(); }
    }

    public float RoleScaleRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.RoleScaleRate).GetFloatStackValue(); }
    }

    public float CoinGetRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.CoinGetRate).GetFloatStackValue(); }
    }

    public float SkillCDRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SkillCDRate).GetFloatStackValue(); }
    }

    public float ExpRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.ExpRate).GetFloatStackValue(); }
    }

    public float MoveSpeedRate
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.MoveSpeedRate).GetFloatStackValue(); }
    }

    public float MoveSpeed
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.MoveSpeed).GetFloatStackValue(); }
    }

    public float SpellCardFail_P
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.SpellCardFail_P).GetFloatStackValue(); }
    }

    public float FKSFBKDJGL
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.FKSFBKDJGL).GetFloatStackValue(); }
    }

    public float XiaoDanExpAward
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.XiaoDanExpAward).GetFloatStackValue(); }
    }

    public float AimStrength
    {
        // Reads the ShootFollowStrength entry, not one named after this property.
        get { return _buffData.GetValueListStr((int)EnumProperty.ShootFollowStrength).GetFloatStackValue(); }
          }

    public int CanTurnDir
    {
        get { return _buffData.GetValueListStr((int)EnumProperty.CanTurnDir).GetIntStackValue(); }
    }

    /// <summary>
    /// The expression-bodied members below follow the same read-and-fold pattern as the properties
    /// above.
    /// </summary>
    public float ExtraQPRadius => _buffData.GetValueListStr((int)EnumProperty.ExtraQPRadius).GetFloatStackValue();
    public float SpellCardInvincibleTimeRate => _buffData.GetValueListStr((int)EnumProperty.SpellCardInvincibleTimeRate).GetFloatStackValue();
    public int LevelProtect => _buffData.GetValueListStr((int)EnumProperty.LevelProtect).GetIntStackValue();
    public int Kasa => _buffData.GetValueListStr((int)EnumProperty.Kasa).GetIntStackValue();
    public int GDFJ => _buffData.GetValueListStr((int)EnumProperty.GDFJ).GetIntStackValue();
    public int FKSLYJYHQSL => _buffData.GetValueListStr((int)EnumProperty.FKSLYJYHQSL).GetIntStackValue();
    public float JumpPowerRate => _buffData.GetValueListStr((int)EnumProperty.JumpPowerRate).GetFloatStackValue();
    public int JumpTimes => _buffData.GetValueListStr((int)EnumProperty.JumpTimes).GetIntStackValue();
    public float DBSLYSH => _buffData.GetValueListStr((int)EnumProperty.DBSLYSH).GetFloatStackValue();
    public int Dir => _buffData.GetValueListStr((int)EnumProperty.Dir).GetIntStackValue();
    public int OneHP => _buffData.GetValueListStr((int)EnumProperty.OneHP).GetIntStackValue();
    public int Fumo => _buffData.GetValueListStr((int)EnumProperty.Fumo).GetIntStackValue();
    public int NewFumo => _buffData.GetValueListStr((int)EnumProperty.NewFumo).GetIntStackValue();
    public float TurnDirSpeedDownTime => _buffData.GetValueListStr((int)EnumProperty.TurnDirSpeedDownTime).GetFloatStackValue();
    public float SpeedDownTime => _buffData.GetValueListStr((int)EnumProperty.SpeedDownTime).GetFloatStackValue();
    public float SpeedDownTimeAir => _buffData.GetValueListStr((int)EnumProperty.SpeedDownTimeAir).GetFloatStackValue();
    public float FlyMinusSpeed => _buffData.GetValueListStr((int)EnumProperty.FlyMinusSpeed).GetFloatStackValue();
    public float SpeedUpTime => _buffData.GetValueListStr((int)EnumProperty.SpeedUpTime).GetFloatStackValue();
    public float JiaoXie => _buffData.GetValueListStr((int)EnumProperty.JiaoXie).GetFloatStackValue();

    #endregion

    #region 事件

    /// <summary>
    /// 钩子函数只需要触发一次
    /// </summary>
    public void Attach(IBuffOwner owner)
    {
        // The owner must be set first because both handlers depend on it, directly or through
        // OnBuffListChanged.
        _owner = owner;
        BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.BuffAdd, OnBuffAdd);
        BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.BuffRemove, OnBuffRemoved);
    }

    public void Dettach()
    {
        // Buffs are removed and stats recomputed while the owner is still set, since OnCalc
        // receives it; only then are the handlers dropped and the owner cleared.
        ClearEffectList();
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent(EventId.BuffAdd, OnBuffAdd);
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent(EventId.BuffRemove, OnBuffRemoved);
        _owner = null;
    }

    private void OnBuffAdd(object[] obj)
    {
        // The first argument may be the enum name or its number as text; Enum.Parse throws on
        // anything else. Events for other owner types are ignored, so several containers can
        // listen to the same event.
        var owner = (OwnerType)Enum.Parse(typeof(OwnerType), obj[0].ToString());
        if (owner == _owner.Owner)
        {
            // Anything in the third slot that is not a Prop becomes null, but the slot must exist
            // or indexing throws.
            Prop prop = obj[2] is Prop ? (Prop)obj[2] : null;
            // A fourth argument, when given, must be a boxed int naming the parent buff's unique
            // id; -1 means no parent, and OnBuffRemoved uses this link to find children.
            int parentBuffUniqueId = obj.Length >= 4 ? (int)obj[3] : -1;
            TryAddBuff(int.Parse(obj[1].ToString()), _owner, prop, parentBuffUniqueId);
        }
    }

    /// <summary>
    /// 试图添加buff
    /// </summary>
    public int  TryAddBuff(int buffId, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1)
    {
        // The unique id is returned even when the add step rejects the buff on conditions or
        // priority, so callers cannot tell from it whether the buff is stored.
        var buff = BuffFactory.Create(buffId, owner, prop, parentBuffUniqueId);
        TryAddBuff(buff);
        return buff.UniqueId;
    }

    public void TryAddBuff(BaseBuff buff)
    {
        // PermanentBuff is tested before CommonBuff, so a buff matching both takes the permanent
        // path; anything matching neither takes the consumable path.
        if (buff is PermanentBuff permanentBuff)
        {
            AddPermanentBuff(permanentBuff);
        }
        else if (buff is CommonBuff commonBuff)
        {
            AddCommonBuff(commonBuff);
        }
        else
        {
            AddConsumableBuff(buff);
        }
        // Stats are recomputed even when the add was rejected. Because Unity runs a started
        // coroutine up to its first yield at once, the start of OnAdd sees the stats from before
        // this buff was counted.
        OnBuffListChanged();
    }

    private void OnBuffRemoved(object[] obj)
    {
        // The argument is the removed buff's unique id; an id no longer stored is ignored, which
        // also makes a repeated removal do nothing.
        var buffUniqueId = int.Parse(obj[0].ToString());
        var buff = TryGetBuff(buffUniqueId);
        if (buff == null) return;
        TryRemoveBuff(buff);
        // Children, buffs whose FromBuffUniqueId names the removed buff, are gathered into a
        // separate list first so the dictionary is not changed while it is walked; each is then
        // removed by raising BuffRemove for it, which sends it through this same handler while the
        // container is attached.
        List<BaseBuff> childBuffs = new List<BaseBuff>();
        _buffDict.ForEach(a => { a.Value.ForEach(b => { if (b.FromBuffUniqueId == buffUniqueId) childBuffs.Add(b); }); });
        childBuffs.ForEach(a => { BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, a.UniqueId); });
    }

    private BaseBuff TryGetBuff(int uniqueId)
    {
        BaseBuff buff = null;
        // If two buffs shared a unique id, the last one walked would win; null means no match.
        _buffDict.ForEach(a => { a.Value.ForEach(b => { if (b.UniqueId == uniqueId) buff = b; }); });
        return buff;
    }


    public void TryRemoveBuff(BaseBuff buff)
    {
        // Removing first matters: the resumed rivals then re-check their conflicts without this
        // buff in the dictionary, so it cannot put them back to sleep.
        RemoveBuff(buff);
        if (buff is PermanentBuff permanentBuff)
        {
            ResumeConflictBuffs(permanentBuff);
        }
        OnBuffListChanged();
    }
    #endregion
    private void RemoveBuff(BaseBuff buff)
    {
        // Throws if no list was ever created for this BuffId; an instance missing from the list is
        // not removed yet still gets OnRemove. The emptied list stays under its key.
        _buffDict[buff.BuffId].Remove(buff);
        buff.OnRemove();
    }

    private void AddPermanentBuff(PermanentBuff permanentBuff)
    {
        if (_buffDict.ContainsKey(permanentBuff.BuffId))
        {
            _buffDict[permanentBuff.BuffId].Add(permanentBuff);
        }
        else
        {
            _buffDict[permanentBuff.BuffId] = new List<BaseBuff> { permanentBuff };
        }
        // The buff is stored and its OnAdd coroutine started before the conflict check, so a
        // permanent buff that loses still sits in the dictionary, asleep, and can be woken if a
        // removed rival lists it as a conflict.
        BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(permanentBuff.OnAdd());
        AwakePermanentBuff(permanentBuff);
    }

    private void AwakePermanentBuff(PermanentBuff permanentBuff)
    {
        // Awake by default; the loop below may put it back to sleep.
        permanentBuff.IsSleep = false;
        var conflictList = permanentBuff.ConflictBuffIdList;
        if (conflictList == null || conflictList.Count <= 0)
        {
            return;
        }


        _readySleepBuffList.Clear();
        // Each present conflict id is checked on its first instance only. Example: a new buff of
        // priority 5 with awake rivals of priority 3 and 7 may queue the 3 but then meets the 7,
        // so it sleeps itself and the 3 stays awake whatever the order. Ties go to the newcomer,
        // and rivals already asleep are ignored.
        foreach (int conflictId in conflictList)
        {
            if (BuffDictContainsKey(conflictId))
            {
                var conflictBuff = BuffDictGetItem(conflictId) as PermanentBuff;

                // Conflicts are only honoured between permanent buffs; a rival of another kind is
                // logged and skipped.
                if (conflictBuff == null)
                {
                    LogUtil.Error($"不同类别的buff无法设置冲突:{permanentBuff.BuffId} {conflictId}");
                    continue;
                }

                if (conflictBuff.IsSleep)
                {
                    continue;
                }
                if (permanentBuff.Priority >= conflictBuff.Priority)
                {
                    _readySleepBuffList.Add(conflictBuff);
                }
                else
                {
                    permanentBuff.IsSleep = true;
                    return;
                }
            }
        }

        if (permanentBuff.IsSleep)
        {
            return;
        }

        // Reached only when no awake rival outranked the new buff.
        MakeConflictBuffsSleep();
    }

    private void MakeConflictBuffsSleep()
    {
        foreach (var buff in _readySleepBuffList)
        {
            buff.IsSleep = true;
        }
    }

    /// <summary>
    /// Runs after a permanent buff leaves: each rival it named is woken and re-runs its own
    /// conflict check, so it sleeps again only if one of its own listed conflicts is still awake
    /// and outranks it.
    /// </summary>
    private void ResumeConflictBuffs(BaseBuff permanentBuff)
    {
        if (permanentBuff.ConflictBuffIdList == null || permanentBuff.ConflictBuffIdList.Count == 0)
        {
            return;
        }
        foreach (int conflictId in permanentBuff.ConflictBuffIdList.Where(BuffDictContainsKey))
        {
            var conflictBuff = BuffDictGetItem(conflictId) as PermanentBuff;
            if (conflictBuff == null)
            {
                LogUtil.Error($"不同类别的buff无法设置冲突:{permanentBuff.BuffId} {conflictId}");
                // Unlike AwakePermanentBuff, a rival of another kind ends the whole loop, so later
                // ids in the list are not resumed.
                return;
            }
            AwakePermanentBuff(conflictBuff);
        } 
    }


    private void AddCommonBuff(BaseBuff commonBuff)
    {
        // Triggered buffs skip the condition check; others with a non-empty condition string are
        // dropped silently when ToolFun.ExecuteJudgeEvents returns false.
        if (!commonBuff.IsTrigger &&!string.IsNullOrEmpty(commonBuff.Conditions) && !ToolFun.ExecuteJudgeEvents(commonBuff.Conditions))
        {
            return;
        }
        var conflictList = commonBuff.ConflictBuffIdList;
        if (conflictList == null || conflictList.Count <= 0)
        {
            AddBuff(commonBuff);
            return;
        }

        var safePass = true;
        // First pass only decides: a newcomer with lower priority than the first instance of any
        // present CommonBuff rival is rejected, with ties going to the newcomer; priority 4
        // against 4 wins, 3 against 4 loses.
        foreach (int conflictId in conflictList)
        {
            if (BuffDictContainsKey(conflictId))
            {
                if (!(BuffDictGetItem(conflictId) is CommonBuff))
                {
                    LogUtil.Error($"不同类别的buff无法设置冲突:{commonBuff.BuffId} {conflictId}");
                    continue;
                }
                else if (commonBuff.Priority < BuffDictGetItem(conflictId).Priority)
                {
                    safePass = false;
                    break;
                }
            }
        }

        if (safePass)
        {
            // Second pass removes the first instance under each present conflict id, including ids
            // skipped above for being of another kind; each removal recomputes stats and, for a
            // permanent buff, wakes its own rivals.
            foreach (int conflictId in conflictList)
            {
                if (BuffDictContainsKey(conflictId))
                {
                    TryRemoveBuff(BuffDictGetItem(conflictId));
                }
            }
        }

        // The buff is not added when safePass is false, so it never coexists with a
        // higher-priority rival.
        if (!safePass)
        {
            return;
        }
        AddBuff(commonBuff);
    }

    private void AddConsumableBuff(BaseBuff consumableBuff)
    {
        // Same condition gate as common buffs but no conflict handling: consumable buffs that pass
        // are always added.
        if (!consumableBuff.IsTrigger &&!string.IsNullOrEmpty(consumableBuff.Conditions) && !ToolFun.ExecuteJudgeEvents(consumableBuff.Conditions))
        {
            return;
        }
        AddBuff(consumableBuff);
    }



    private void OnBuffListChanged()
    {
        // Clear empties each property list but keeps the keys, so stats fall to whatever the fold
        // gives for an empty list until a buff writes again. Sleeping buffs are asked too; whether
        // sleep changes the result is left to OnCalc.
        _buffData.Clear();
        foreach (var buffList in _buffDict.Values)
        {
            foreach (var buff in buffList)
            {
                // Passed by ref, so a buff may replace the data object as well as add to it.
                buff.OnCalc(_owner, ref _buffData);
            }
        }
    }

    private bool BuffDictContainsKey(int buffId)
    {
        // An empty list counts as absent, since RemoveBuff leaves emptied lists in place.
        return _buffDict.ContainsKey(buffId) && _buffDict[buffId].Count > 0;
    }

    private BaseBuff BuffDictGetItem(int buffId)
    {
        if (BuffDictContainsKey(buffId))
        {
            // Only the first instance stands for its id in every conflict check.
            return _buffDict[buffId][0];
        }

        return null;
    }

    public void ClearEffectList()
    {
        // Each buff's OnRemove runs but no conflict resumption happens, since every buff goes; the
        // final recompute leaves all property lists empty.
        foreach (var buffList in _buffDict.Values)
        {
            foreach (var buff in buffList)
            {
                buff.OnRemove();
            }
        }

        _buffDict.Clear();
        OnBuffListChanged();
    }

    private void AddBuff(BaseBuff buff)
    {
        if (_buffDict.ContainsKey(buff.BuffId))
        {
            _buffDict[buff.BuffId].Add(buff);
        }
        else
        {
            _buffDict[buff.BuffId] = new List<BaseBuff> { buff };
        }
        // Like AddPermanentBuff, it starts OnAdd on the GameManager singleton, so the coroutine
        // runs there rather than on the owner.
        BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(buff.OnAdd());
    }
}

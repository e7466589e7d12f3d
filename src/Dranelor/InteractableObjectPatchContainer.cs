/*
 * Merges layered patches onto one interactable object and hands out the value that currently wins
 * for each kind of data: logic parameters, effect name, patrol list, animation lists and active
 * state. Layer 1 holds one value per kind, which a new patch replaces. Layers 2 and 3 keep lists
 * of (patch id, value) pairs. Reads check layer 3, then layer 2, then layer 1. A TryPop read that
 * takes a layer 2 or 3 value removes that patch through the matching Remove method, so each such
 * patch is returned once. Every add and remove ends with InteractPatchManager.OnSerialize, and
 * every remove first calls its RemovePatch.
 */
namespace Dranelor
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 脏数据补丁整合容器
    /// </summary>
    public class InteractableObjectPatchContainer
    {
        /// <summary>
        /// Used as the key into both the interactable-object config and IntermissionManager's
        /// object dictionary.
        /// </summary>
        public int NPCID;
        /// <summary>
        /// This field and the tip below belong to the layer 1 logic value. They are loaded from
        /// config together with it, or taken from the patch row when a layer 1 logic patch is
        /// added.
        /// </summary>
        private string m_LogicIcon;
        private int m_LogicTip;
        /// <summary>
        /// Writing null or empty here makes the next _logicParam1 read reload all three values from
        /// config.
        /// </summary>
        public string m_LogicParam1;
        /// <summary>
        /// 载入该交互物的原始配置的逻辑参数，参见其配置表或者逻辑策划
        /// </summary>
        private string _logicParam1
        {
            // Loads lazily: whenever the stored value is null or empty, the config row's logic
            // params, icon and tip are read again. Clearing it, as a layer 1 removal does,
            // therefore brings back the original values. If the config value is itself empty, the
            // reload repeats on every read.
            get
            {
                if(string.IsNullOrEmpty(this.m_LogicParam1))
                {
                    // All three fields are refreshed together, so an icon or tip taken from a
                    // layer 1 patch row is overwritten at the same moment.
                    this.m_LogicIcon = ConfigManager.Instance.cfgInteractableObject[this.NPCID].interactToken;
                    this.m_LogicTip = ConfigManager.Instance.cfgInteractableObject[this.NPCID].interactTip;
                    this.m_LogicParam1 = ConfigManager.Instance.cfgInteractableObject[this.NPCID].logicParams;
                }
                return this.m_LogicParam1;
            }
            set
            {
                this.m_LogicParam1 = value;
                if(this.NPCID == 7) //临时的
                    LogUtil.Log(value);
            }
        }
        /// <summary>
        /// 层1只能由原始数据0注入，或者层0删除后注入，不用列表维护
        /// </summary>
        private int m_CurID;
        
        /// <summary>
        /// Null until set and again after a layer 1 removal; GetEffectId then falls back to config.
        /// </summary>
        private string _effectName1;
        /// <summary>
        /// Layer 2 and 3 lists keep (patch id, value) pairs in the order they were added. The same
        /// id may appear more than once.
        /// </summary>
        private readonly List<(int,string)> _logicParams2=new();
        private readonly List<(int,string)> _logicParams3=new();
        private readonly List<(int,string)> _effectNames2=new();
        private readonly List<(int,string)> _effectNames3=new();
        
        /// <summary>
        /// 改变巡逻ai列表的补丁
        /// </summary>
        private List<int> _aiList1;
        /// <summary>
        /// Layer 2 and 3 pair a patch id with its list of group ids.
        /// </summary>
        private readonly List<(int ,List<int>)> _aiLists2=new();
        private readonly List<(int ,List<int>)> _aiLists3=new();
        
        /// <summary>
        /// 动作列表的补丁
        /// </summary>
        private List<string> _idles1=new();
        /// <summary>
        /// The layer 1 animation lists start as empty lists, not null. Each of the four kinds has
        /// its own layer 1 value and its own layer 2 and 3 lists.
        /// </summary>
        private readonly List<(int ,List<string>)> _idles2=new();
        private readonly List<(int ,List<string>)> _idles3=new();
        private List<string> _moves1=new();
        private readonly List<(int ,List<string>)> _moves2=new();
        private readonly List<(int ,List<string>)> _moves3=new();
        private List<string> _prepInteracts1=new();
        private readonly List<(int ,List<string>)> _prepInteracts2=new();
        private readonly List<(int ,List<string>)> _prepInteracts3=new();
        private List<string> _interacts1=new();
        private readonly List<(int ,List<string>)> _interacts2=new();
        private readonly List<(int ,List<string>)> _interacts3=new();
        
        /// <summary>
        /// 激活控制的补丁
        /// </summary>
        private int _active1 = -1;
        /// <summary>
        /// Layer 2 and 3 active patches store plain int values beside their patch ids.
        /// </summary>
        private readonly List<(int,int)> _actives2=new();
        private readonly List<(int,int)> _actives3=new();

        /// <summary>
        /// Only the id is set; logic values load lazily on the first read of _logicParam1.
        /// </summary>
        public InteractableObjectPatchContainer(int npcId)=>this.NPCID=npcId;

        /// <summary>
        /// Reading _logicParam1 can trigger the config load, so a container with no patches still
        /// reports true when its config row has logic params.
        /// </summary>
        public bool HaveLogicParams()
        {
            if(!string.IsNullOrEmpty(this._logicParam1)||this._logicParams2.Count>0||this._logicParams3.Count>0)
                return true;
            return false;
        }

        //层0无法添加，逻辑参数需要在原始数据中自己注入
        public void AddLogicParamsPatch(int patchId, string value)
        {
            // The layer comes from the patch config row, not the caller. A layer outside 1 to 3
            // stores nothing, but it still refreshes icon and tip and still serializes.
            switch (BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer)
            {
                case 1:
                    // The setter runs before icon and tip are taken from the patch row. If value
                    // is null or empty, the _logicParam1 read in UpdateIconAndTip reloads config,
                    // and the config icon and tip replace the patch ones.
                    this._logicParam1 = value;
                    // Remembered so that only the removal of this same patch clears layer 1.
                    this.m_CurID = patchId;
                    this.m_LogicIcon = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].icon;
                    this.m_LogicTip = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].interactTip;
                    break;
                case 2:
                    this._logicParams2.Add(new ValueTuple<int, string>(patchId, value));
                    break;
                case 3:
                    this._logicParams3.Add(new ValueTuple<int, string>(patchId, value));
                    break;
            }
            // Runs on every add so the object's shown icon and tip follow whichever layer wins
            // after the change.
            UpdateIconAndTip();
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        public void RemoveLogicParamsPatch(int patchId)
        {
            // The manager is told first. The layer is then read from config again, so the id must
            // still have a config row.
            BaseSingleTon<InteractPatchManager>.Instance.RemovePatch(patchId);
            var layer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer;
            switch (layer)
            {
                case 1:
                    // A different layer 1 id is ignored, because a later layer 1 patch may already
                    // have replaced it. Setting null makes the next read reload the config values.
                    if (patchId == this.m_CurID)
                        this._logicParam1 = null;
                    break;
                case 2:
                {
                    // Scans from the end and removes only the last entry with this id; earlier
                    // duplicates stay.
                    for(var i = this._logicParams2.Count-1; i >= 0; i--)
                        if(this._logicParams2[i].Item1 == patchId)
                        {
                            this._logicParams2.RemoveAt(i);
                            break;
                        }

                }
                    break;
                case 3:
                {
                    for(var i = this._logicParams3.Count-1; i >= 0; i--)
                        if(this._logicParams3[i].Item1 == patchId)
                        {
                            this._logicParams3.RemoveAt(i);
                            break;
                        }
                }
                    break;
            }
            // Refreshing after removal lets a lower layer's icon and tip show again, or the config
            // ones once layers 2 and 3 are empty.
            UpdateIconAndTip();
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// Writes icon and tip onto this object's entry in IntermissionManager. It uses the patch
        /// row of the highest patch id in layer 3, else in layer 2, else the layer 1 values.
        /// Example: layer 3 holds ids 7 and 12 and layer 2 holds 30. Id 12 wins, because layer 2 is
        /// never looked at while layer 3 has entries.
        /// </summary>
        private void UpdateIconAndTip()
        {
            if(this._logicParams3.Count>0)
            {
                // Only a strictly greater id moves targetIndex, so among equal ids the earliest
                // entry wins.
                var max = -999999;
                var index = 0;
                var targetIndex = 0;
                this._logicParams3.ForEach(a =>
                {
                    if (a.Item1 > max)
                    {
                        targetIndex = index;
                        max = a.Item1;
                    }
                    index++;
                });
                BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[NPCID].StateIcon
                    =BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[this._logicParams3[targetIndex].Item1].icon;
                BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[NPCID].TipId 
                    = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[this._logicParams3[targetIndex].Item1].interactTip;
                return;
            }
            // The same highest-id search, reached only when layer 3 is empty.
            if(this._logicParams2.Count>0)
            {
                var max = -999999;
                var index = 0;
                var targetIndex = 0;
                this._logicParams2.ForEach(a =>
                {
                    if (a.Item1 > max)
                    {
                        targetIndex = index;
                        max = a.Item1;
                    }
                    index++;
                });
                BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[NPCID].StateIcon
                    =BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[this._logicParams2[targetIndex].Item1].icon;
                BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[NPCID].TipId 
                    = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[this._logicParams2[targetIndex].Item1].interactTip;
                return;
            }
            // This read may reload config first. The reset happens only when even the config row
            // has no logic params.
            if (string.IsNullOrEmpty(this._logicParam1))
            {
                this.m_LogicIcon = "";
                this.m_LogicTip = 9999;//9999表示界面选择这个值不做刷新
            }

            BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[NPCID].StateIcon
                =this.m_LogicIcon;
            BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[NPCID].TipId 
                =this.m_LogicTip;
        }
        /// <summary>
        /// Unlike the other pops, which take the last-added entry, this one picks the highest patch
        /// id in the layer. Example: layer 2 holds (4,"a"), (9,"b"), (6,"c"). The call returns "b"
        /// and removes patch 9, the next returns "c", then "a". After that the layer 1 value comes
        /// back on every call, since it is never removed.
        /// </summary>
        public string TryPopLogicParams()
        {
            if(this._logicParams3.Count>0)
            {
                var max = -999999;
                var index = 0;
                var targetIndex = 0;
                this._logicParams3.ForEach(a =>
                {
                    if (a.Item1 > max)
                    {
                        targetIndex = index;
                        max = a.Item1;
                    }
                    index++;
                });
                // The value is read before the removal shrinks the list and makes targetIndex
                // stale.
                var value = this._logicParams3[targetIndex].Item2;
                // The removal also refreshes icon and tip and serializes.
                this.RemoveLogicParamsPatch(this._logicParams3[targetIndex].Item1);
                return value;
            }

            if(this._logicParams2.Count>0)
            {
                var max = -999999;
                var index = 0;
                var targetIndex = 0;
                this._logicParams2.ForEach(a =>
                {
                    if (a.Item1 > max)
                    {
                        targetIndex = index;
                        max = a.Item1;
                    }
                    index++;
                });
                var value = this._logicParams2[targetIndex].Item2;
                this.RemoveLogicParamsPatch(this._logicParams2[targetIndex].Item1);
                return value;
            }
            
            // Can be the config value loaded by the getter, or null or empty when the config has
            // none.
            return this._logicParam1;
        }


        /// <summary>
        /// Layer 1 is replaced; layers 2 and 3 append to their lists.
        /// </summary>
        public void AddEffectNamePatch(int patchId, string value)
        {
            switch (BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer)
            {
                case 1:
                    this._effectName1=value;
                    break;
                case 2:
                    this._effectNames2.Add(new ValueTuple<int, string>(patchId, value));
                    break;
                case 3:
                    this._effectNames3.Add(new ValueTuple<int, string>(patchId, value));
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        public void RemoveEffectNamePatch(int patchId)
        {
            BaseSingleTon<InteractPatchManager>.Instance.RemovePatch(patchId);
            var layer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer;
            switch (layer)
            {
                case 1:
                    // Cleared whatever layer 1 id is given. Unlike the logic removal, there is no
                    // current-id check.
                    this._effectName1=null;
                    break;
                case 2:
                {
                    for(var i = this._effectNames2.Count-1; i >= 0; i--)
                        if(this._effectNames2[i].Item1 == patchId)
                        {
                            this._effectNames2.RemoveAt(i);
                            break;
                        }

                }
                    break;
                case 3:
                {
                    for(var i = this._effectNames3.Count-1; i >= 0; i--)
                        if(this._effectNames3[i].Item1 == patchId)
                        {
                            this._effectNames3.RemoveAt(i);
                            break;
                        }

                }
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// Pops the last-added entry of layer 3, else of layer 2; the layer 1 name stays. Example:
        /// layer 3 holds (10,"a"), (12,"b"). Calls return "b", then "a", then the layer 1 name,
        /// which may be null.
        /// </summary>
        public string TryPopEffectName()
        {
            if(this._effectNames3.Count>0)
            {
                var index = this._effectNames3.Count - 1;
                // Read before the removal call drops this entry.
                var value = this._effectNames3[index].Item2;
                this.RemoveEffectNamePatch(this._effectNames3[index].Item1);
                BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                return value;
            }

            if(this._effectNames2.Count>0)
            {
                var index = this._effectNames2.Count - 1;
                var value = this._effectNames2[index].Item2;
                this.RemoveEffectNamePatch(this._effectNames2[index].Item1);
                BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                return value;
            }

            return this._effectName1;
        }
        /// <summary>
        /// The list is stored as the reference passed in, with no copy made here.
        /// </summary>
        public void AddPatrolAIListPatch(int patchId, List<int> value)
        {
            switch (BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer)
            {
                case 1:
                    this._aiList1 = value;
                    break;
                case 2:
                    this._aiLists2.Add(new ValueTuple<int, List<int>>(patchId, value));
                    break;
                case 3:
                    this._aiLists3.Add(new ValueTuple<int, List<int>>(patchId, value));
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        public void RemovePatrolAIListPatch(int patchId)
        {
            BaseSingleTon<InteractPatchManager>.Instance.RemovePatch(patchId);
            var layer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer;
            switch (layer)
            {
                case 1:
                    // Reset to an empty list rather than null, though _aiList1 starts null.
                    // GetPatrolGroupIds treats null and empty alike and falls back to config.
                    this._aiList1 = new List<int>();
                    break;
                case 2:
                {
                    for(var i = this._aiLists2.Count-1; i >= 0; i--)
                        if(this._aiLists2[i].Item1 == patchId)
                        {
                            this._aiLists2.RemoveAt(i);
                            break;
                        }

                }
                    break;
                case 3:
                {
                    for(var i = this._aiLists3.Count-1; i >= 0; i--)
                        if(this._aiLists3[i].Item1 == patchId)
                        {
                            this._aiLists3.RemoveAt(i);
                            break;
                        }
                }
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// Same last-added-first order as the effect pop. The layer 1 result can be null, empty or
        /// a set list.
        /// </summary>
        public List<int> TryPopPatrolGroupIds()
        {
            if(this._aiLists3.Count>0)
            {
                var index = this._aiLists3.Count - 1;
                var value = this._aiLists3[index].Item2;
                this.RemovePatrolAIListPatch(this._aiLists3[index].Item1);
                BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                return value;
            }

            if(this._aiLists2.Count>0)
            {
                var index = this._aiLists2.Count - 1;
                var value = this._aiLists2[index].Item2;
                this.RemovePatrolAIListPatch(this._aiLists2[index].Item1);
                BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                return value;
            }
            
            return this._aiList1;
        }
        /// <summary>
        /// Reads the type and names from the patch row's patchValue. The brackets 【 and 】 are
        /// stripped. The text is split on the full-width comma if it has one, else on ','. The
        /// first token picks one of the four animation kinds and the rest become the name list.
        /// Example: "【待机动画，a，b】" gives type 待机动画 with names [a, b].
        /// </summary>
        public void AddSetAnimListPatch(int patchId, string value)
        {
            var layer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer;
            var originalValue= BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].patchValue.Replace("【", "")
                .Replace("】", "");
            // Only one separator is used, so in a value that mixes both commas the ASCII ones stay
            // inside the tokens.
            var split= new[] { originalValue.Contains("，")?'，':',' };
            var strings = originalValue.Split(split);
            var animType = strings[0];
            var animParams = new List<string>();
            // Index 0 is the type, so names start at 1. A value with no separator gives an empty
            // name list, which GetAnimNames treats as unset.
            for (int i = 1; i < strings.Length; i++)
            {
                animParams.Add(strings[i]);
            }
            // A type matching no case stores nothing, though serialization still runs.
            switch (animType)
            {
                case "待机动画":
                    switch (layer)
                    {
                        case 1:
                            // Each call parses into a new list, so replacing layer 1 shares
                            // nothing with earlier patches.
                            this._idles1 = animParams;
                            break;
                        case 2:
                            this._idles2.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                        case 3:
                            this._idles3.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                    }
                    break;
                case "移动动画":
                    switch (layer)
                    {
                        case 1:
                            this._moves1 = animParams;
                            break;
                        case 2:
                            this._moves2.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                        case 3:
                            this._moves3.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                    }
                    break;
                case "准备交互动画":
                    switch (layer)
                    {
                        case 1:
                            this._prepInteracts1 = animParams;
                            break;
                        case 2:
                            this._prepInteracts2.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                        case 3:
                            this._prepInteracts3.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                    }
                    break;
                case "交互动画":
                    switch (layer)
                    {
                        case 1:
                            this._interacts1 = animParams;
                            break;
                        case 2:
                            this._interacts2.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                        case 3:
                            this._interacts3.Add(new ValueTuple<int, List<string>>(patchId, animParams));
                            break;
                    }
                    break;

            }
            
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// Finds the entry by re-reading the type from the patch row, then clears that type's layer
        /// 1 or drops the last layer 2 or 3 entry with this id. The row must still hold the same
        /// patchValue, or the wrong lists, or none, are searched.
        /// </summary>
        public void RemoveSetAnimListPatch(int patchId)
        {
            BaseSingleTon<InteractPatchManager>.Instance.RemovePatch(patchId);
            var layer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer;
            var originalValue= BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].patchValue.Replace("【", "")
                .Replace("】", "");
            var strings = originalValue.Split(new[] { originalValue.Contains("，")?'，':',' });
            var animType = strings[0];
            switch (animType)
            {
                case "待机动画":
                    switch (layer)
                    {
                        case 1:
                            // Null here and the empty list set at construction both make
                            // GetAnimNames fall back to config.
                            this._idles1 = null;
                            break;
                        case 2:
                        {
                            // Only the last entry with this id is removed, as in the other layer 2
                            // and 3 removals.
                            for(var i = this._idles2.Count-1; i >= 0; i--)
                                if(this._idles2[i].Item1 == patchId)
                                {
                                    this._idles2.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                        case 3:
                        {
                            for(var i = this._idles3.Count-1; i >= 0; i--)
                                if(this._idles3[i].Item1 == patchId)
                                {
                                    this._idles3.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                    }
                    break;
                case "移动动画":
                    switch (layer)
                    {
                        case 1:
                            this._moves1 = null;
                            break;
                        case 2:
                        {
                            for(var i = this._moves2.Count-1; i >= 0; i--)
                                if(this._moves2[i].Item1 == patchId)
                                {
                                    this._moves2.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                        case 3:
                        {
                            for(var i = this._moves3.Count-1; i >= 0; i--)
                                if(this._moves3[i].Item1 == patchId)
                                {
                                    this._moves3.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                    }
                    break;
                case "准备交互动画":
                    switch (layer)
                    {
                        case 1:
                            this._prepInteracts1 = null;
                            break;
                        case 2:
                        {
                            for(var i = this._prepInteracts2.Count-1; i >= 0; i--)
                                if(this._prepInteracts2[i].Item1 == patchId)
                                {
                                    this._prepInteracts2.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                        case 3:
                        {
                            for(var i = this._prepInteracts3.Count-1; i >= 0; i--)
                                if(this._prepInteracts3[i].Item1 == patchId)
                                {
                                    this._prepInteracts3.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                    }
                    break;
                case "交互动画":
                    switch (layer)
                    {
                        case 1:
                            this._interacts1 = null;
                            break;
                        case 2:
                        {
                            for(var i = this._interacts2.Count-1; i >= 0; i--)
                                if(this._interacts2[i].Item1 == patchId)
                                {
                                    this._interacts2.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                        case 3:
                        {
                            for(var i = this._interacts3.Count-1; i >= 0; i--)
                                if(this._interacts3[i].Item1 == patchId)
                                {
                                    this._interacts3.RemoveAt(i);
                                    break;
                                }
                        }
                            break;
                    }
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// The type selects one of four layered sets. Layer 3, then layer 2, is popped
        /// last-added-first; otherwise the layer 1 list is returned and kept. Any other type
        /// returns null.
        /// </summary>
        public List<string> TryPopSetAnimList(string type)
        {
            switch (type)
            {
                case "待机动画":
                {
                    if (this._idles3.Count > 0)
                    {
                        var index = this._idles3.Count - 1;
                        // Read before the removal, which re-parses the patch row to find this same
                        // list.
                        var value = this._idles3[index].Item2;
                        this.RemoveSetAnimListPatch(this._idles3[index].Item1);
                        BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                        return value;
                    }

                    if (this._idles2.Count > 0)
                    {
                        var index = this._idles2.Count - 1;
                        var value = this._idles2[index].Item2;
                        this.RemoveSetAnimListPatch(this._idles2[index].Item1);
                        return value;
                    }

                    // Returned without removal, so repeated calls give the same list; it is null
                    // after a layer 1 removal.
                    return this._idles1;
                }
                case "移动动画":
                {
                    if (this._moves3.Count > 0)
                    {
                        var index = this._moves3.Count - 1;
                        var value = this._moves3[index].Item2;
                        this.RemoveSetAnimListPatch(this._moves3[index].Item1);
                        BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                        return value;
                    }

                    if (this._moves2.Count > 0)
                    {
                        var index = this._moves2.Count - 1;
                        var value = this._moves2[index].Item2;
                        this.RemoveSetAnimListPatch(this._moves2[index].Item1);
                        return value;
                    }

                    return this._moves1;
                }
                case "准备交互动画":
                {
                    if (this._prepInteracts3.Count > 0)
                    {
                        var index = this._prepInteracts3.Count - 1;
                        var value = this._prepInteracts3[index].Item2;
                        this.RemoveSetAnimListPatch(this._prepInteracts3[index].Item1);
                        BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                        return value;
                    }

                    if (this._prepInteracts2.Count > 0)
                    {
                        var index = this._prepInteracts2.Count - 1;
                        var value = this._prepInteracts2[index].Item2;
                        this.RemoveSetAnimListPatch(this._prepInteracts2[index].Item1);
                        return value;
                    }

                    return this._prepInteracts1;
                }
                case "交互动画":
                {
                    if (this._interacts3.Count > 0)
                    {
                        var index = this._interacts3.Count - 1;
                        var value = this._interacts3[index].Item2;
                        this.RemoveSetAnimListPatch(this._interacts3[index].Item1);
                        BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                        return value;
                    }

                    if (this._interacts2.Count > 0)
                    {
                        var index = this._interacts2.Count - 1;
                        var value = this._interacts2[index].Item2;
                        this.RemoveSetAnimListPatch(this._interacts2[index].Item1);
                        return value;
                    }

                    return this._interacts1;
                }
                default:
                   return null;
            }
        }
        public void AddSetActivePatch(int patchId, int value)
        {
            switch (BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer)
            {
                case 1:
                    // Until a layer 1 patch is set this holds -1. After a layer 1 removal it holds
                    // -1 again, so callers see these two states as the same value.
                    this._active1=value;
                    break;
                case 2:
                    this._actives2.Add(new ValueTuple<int, int>(patchId, value));
                    break;
                case 3:
                    this._actives3.Add(new ValueTuple<int, int>(patchId, value));
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// Unlike the other removals, the layer 2 and 3 loops here do not stop at the first match,
        /// so every entry with this id is removed.
        /// </summary>
        public void RemoveSetActivePatch(int patchId)
        {
            BaseSingleTon<InteractPatchManager>.Instance.RemovePatch(patchId);
            var layer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].layer;
            switch (layer)
            {
                case 1:
                    this._active1 = -1;
                    break;
                case 2:
                {
                    for(var i = this._actives2.Count-1; i >= 0; i--)
                        if(this._actives2[i].Item1 == patchId)
                            this._actives2.RemoveAt(i);
                }
                    break;
                case 3:
                {
                    for(var i = this._actives3.Count-1; i >= 0; i--)
                        if(this._actives3[i].Item1 == patchId)
                            this._actives3.RemoveAt(i);
                }
                    break;
            }
            BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
        }
        /// <summary>
        /// Pops the last-added entry of layer 3, then of layer 2. Otherwise it returns the layer 1
        /// value without removing it, which is -1 when unset.
        /// </summary>
        public int TryPopSetActive()
        {
            if(this._actives3.Count > 0)
            {
                var index = this._actives3.Count - 1;
                // Read before the removal drops this entry from the list.
                var value = this._actives3[index].Item2;
                this.RemoveSetActivePatch(this._actives3[index].Item1);
                BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                return value;
            }

            if(this._actives2.Count > 0)
            {
                var index = this._actives2.Count - 1;
                var value = this._actives2[index].Item2;
                this.RemoveSetActivePatch(this._actives2[index].Item1);
                BaseSingleTon<InteractPatchManager>.Instance.OnSerialize();
                return value;
            }

            return this._active1;
        }
    }    
}

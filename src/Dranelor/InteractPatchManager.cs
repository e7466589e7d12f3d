/*
 * Decides which interact patches are active for the current intermission, keeps them in _patchDict
 * keyed by patch id, and signals the affected interactable objects. On entering the Ready scene,
 * saved non-repeatable patches are restored through AddPatch with cache set. UpdatePatch then
 * walks config layers 1 to 3, adding each patch whose checks pass and removing obsolete ones.
 * AddPatch gates on history, condition, intermission progress and repeat rules, and asks for the
 * target object to be created if it is absent. CreatePatch registers the data patch and waits for
 * that object before dispatching an event by patch type. OnSerialize saves the non-repeatable ids,
 * and OnExitReadyScene clears the dict and the container map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranelor;
using UnityEngine;

namespace Dranelor
{
public class InteractPatchManager : BaseSingleTon<InteractPatchManager>
{
    // Key: PatchId
    private Dictionary<int, BaseInteractableObjectPatch> _patchDict = new Dictionary<int, BaseInteractableObjectPatch>();

    /// <summary>
    /// While true, the next OnEnterReadyScene skips restoring layer 2 patches; that call then
    /// resets it to false.
    /// </summary>
    public bool NewIntermission;

    /// <summary>
    /// 进入Ready场景时调用
    /// </summary>
    public void OnEnterReadyScene()
    {
        // Records the intermission current at entry as OldIntermission before any patch is
        // re-added.
        BaseSingleTon<SaveManager>.Instance.CurSave2Data.OldIntermission = BaseSingleTon<SaveManager>.Instance.CurSave1Data.CurrentIntermission;
        // Restores with cache true so AddPatch's no-repeat check does not reject ids already in
        // OldPatchIds; a failing id is logged and the remaining ids still run.
        BaseSingleTon<SaveManager>.Instance.CurSave3Data.CurCantRepeatPatchIDs.ForEach(a =>
        {
            // 加入幕间的补丁一定是非独立场景的补丁
            if (!NewIntermission || BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[a].layer != 2)
                try
                {
                    AddPatch(a, true);
                }
                catch (Exception)
                {
                    Debug.LogError("还原不能重复触发的补丁时出错，请检查补丁:" + a);
                }
        });
        NewIntermission = false;
        // Runs after the restore loop, so restored patches are already in _patchDict and AddPatch
        // returns early for them.
        UpdatePatch();
    }

    public void OnExitReadyScene()
    {
        LogUtil.Log("清理幕间数据");
        // The patch objects and the per-object containers are emptied at the same point.
        _patchDict.Clear();
        BaseSingleTon<InteractPatchContainerManager>.Instance._dictInteractObjectContainer.Clear();
    }

    public void UpdatePatch()
    {
        // Layers are handled in order 1, 2, 3; each layer's adds and its obsolete check finish
        // before the next layer starts.
        for (var layer = 1; layer < 4; layer++)
        {
            try
            {
                var patchByLayer = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch.GetListByLayer(layer);
                if (patchByLayer is null)
                {
                    // Config里没有这一层的补丁数据，跳过
                    continue;
                }
                // The inner try keeps one bad id from stopping the rest of the layer; the outer
                // try covers fetching the layer list.
                foreach (var i in patchByLayer)
                    try
                    {
                        AddPatch(i.id);
                    }
                    catch (Exception)
                    {
                        Debug.LogError("添加补丁出错，请检查补丁:" + i.id);
                    }
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("获取{0}层补丁时出错!", layer) + e);
            }
            // Ids are collected first and acted on afterwards, which keeps the OnRemove calls
            // outside the iteration over _patchDict.
            var del = new List<int>();
            // 移除补丁
            _patchDict.ForEach(a =>
            {
                var i = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[a.Key];
                // A patch is obsolete when it has a non-empty condition that now evaluates false.
                // It is removed only if needRemoveWhenObsolete is 1; with any other value it
                // stays, even though AddPatch would no longer accept it.
                if (!string.IsNullOrEmpty(i.condition) && !ToolFun.ExecuteJudgeEvents(i.condition))
                    if (i.needRemoveWhenObsolete == 1)
                        del.Add(a.Key);
            });
            // 真正移除
            del.ForEach(a =>
            {
                LogUtil.Log("移除过时补丁:" + a);
                _patchDict[a].OnRemove();
            });
        }

        // 计算幕间状态
        BaseSingleTon<IntermissionManager>.Instance.UpdateState();
    }

    /// <summary>
    /// Returns silently at the first failed check, in this order: already active, in HistroyPatchs,
    /// condition false, CurrentIntermission below intermissionProgress, then non-repeatable and
    /// seen before. For example, a patch with canRepeat 0 whose id is in OldPatchIds is refused
    /// when called from UpdatePatch but accepted when cache is true.
    /// </summary>
    public void AddPatch(int patchId, bool cache = false)
    {
        var flag = false;
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤1", patchId));
        if (_patchDict.ContainsKey(patchId))
        {
            return;
        }
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤2", patchId));
        // 检查补丁状态
        if (BaseSingleTon<IntermissionManager>.Instance.HistroyPatchs.Contains(patchId))
        {
            return;
        }
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤3", patchId));
        // 检查是否满足条件
        var rowCfgInteractPatch = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId];
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤3", patchId) + ":" + rowCfgInteractPatch.condition);
        if (!string.IsNullOrEmpty(rowCfgInteractPatch.condition) &&
            !ToolFun.ExecuteJudgeEvents(rowCfgInteractPatch.condition))
        {
            return;
        }
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤4", patchId));
        // 检查幕间数量
        if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.CurrentIntermission <
            rowCfgInteractPatch.intermissionProgress) return;
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤5", patchId));
        // 检查是否可重复触发
        if (!cache && rowCfgInteractPatch.canRepeat != 1 &&
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.OldPatchIds.Contains(patchId)) return;
        if (flag) Debug.Log(string.Format("添加补丁{0}步骤6", patchId));
        // Each patch that gets past the checks is recorded in OldPatchIds, repeatable or not; this
        // is the list the repeat check above consults on later calls.
        if (!BaseSingleTon<SaveManager>.Instance.CurSave3Data.OldPatchIds.Contains(patchId))
        {
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.OldPatchIds.Add(patchId);
        }
        // 检查交互物体是否已生成
        if (!BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict
                .ContainsKey(rowCfgInteractPatch.targetInteractableObjId))
        {
            // Creation is started without awaiting; CreatePatch below waits for the object to
            // appear.
            BaseSingleTon<IntermissionManager>.Instance.CreateNpcAsync(rowCfgInteractPatch.targetInteractableObjId);
        }
        CreatePatch(rowCfgInteractPatch.targetInteractableObjId, patchId);
    }

    /// <summary>
    /// 等待相关的InteractableObject初始化完成后，创建补丁数据类型并添加进数据容器
    /// </summary>
    /// <param name="npcId"></param>
    /// <param name="patchId"></param>
    public async void CreatePatch(int npcId, int patchId)
    {
        var dataPatch = BaseSingleTon<DataPatchFactory>.Instance.Create(patchId);
        // Dictionary.Add throws on a duplicate key; the ContainsKey check at the start of AddPatch
        // keeps that from happening for AddPatch's calls.
        _patchDict.Add(patchId, dataPatch);
        dataPatch.OnAdd();

        // Polls every 50 ms until the object exists, is non-null and reports InitFinish. The data
        // patch is already added, so only the event is delayed.
        while (!BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict.ContainsKey(npcId) ||
               BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[npcId] == null ||
               !BaseSingleTon<IntermissionManager>.Instance._interactableObjectDict[npcId].InitFinish)
            // 等待npc生成
            await Task.Delay(50);

        DispatchPatchEvent(patchId, dataPatch);
    }

    public void RemovePatch(int patchId)
    {
        // Ids that are not active are ignored.
        if (!_patchDict.ContainsKey(patchId))
        {
            return;
        }

        _patchDict.Remove(patchId);
        // Unless oneTimesPerIntermission is 1, the id goes into HistroyPatchs, which makes later
        // AddPatch calls for it return at the history check.
        if (BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId].oneTimesPerIntermission != 1)
        {
            BaseSingleTon<IntermissionManager>.Instance.HistroyPatchs.Add(patchId);
        }
    }

    public void OnSerialize()
    {
        //保存不能重复触发的补丁Id
        var curCantRepeatPatchIDs = new List<int>();
        // Keeps ids whose canRepeat is exactly 0; they are written to CurCantRepeatPatchIDs and
        // restored by OnEnterReadyScene.
        for (var i = 0; i < _patchDict.Count; i++)
        {
            var atPatch = _patchDict.ElementAt(i);
            if (BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[atPatch.Key].canRepeat == 0)
            {
                curCantRepeatPatchIDs.Add(atPatch.Key);
            }
        }

        BaseSingleTon<SaveManager>.Instance.CurSave3Data.CurCantRepeatPatchIDs = curCantRepeatPatchIDs;
        BaseSingleTon<SaveManager>.Instance.SavePlayerData(false, false, false);
    }

    public void DispatchPatchEvent(int patchId, BaseInteractableObjectPatch dataPatch)
    {
        // 根据patch类型修改Npc
        var rowCfgInteractPatch = BaseSingleTon<ConfigManager>.Instance.cfgInteractPatch[patchId];
        // The config's patchType number is cast to EnumPatchType; a value with no case here throws
        // ArgumentOutOfRangeException.
        switch ((EnumPatchType)rowCfgInteractPatch.patchType)
        {
            case EnumPatchType.SetAnimList:
                // Only the anim list event carries the patch value; the other events pass just the
                // target object id.
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractableObjectAnimNameUpdate,
                    dataPatch.targetInteractableObjId, rowCfgInteractPatch.patchValue);
                break;
            case EnumPatchType.EffectName:
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractableObjectEffectUpdate, 
                    dataPatch.targetInteractableObjId);
                break;
            case EnumPatchType.InteractTip:
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractableObjectTipUpdate,
                    dataPatch.targetInteractableObjId);
                break;
            case EnumPatchType.LogicParams:
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractableObjectLogicParamUpdate,
                    dataPatch.targetInteractableObjId);
                break;
            case EnumPatchType.PatchAIList:
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractableObjectPatrolAIUpdate,
                    dataPatch.targetInteractableObjId);
                break;
            case EnumPatchType.SetActive:
                BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractableObjectActiveUpdate,
                    dataPatch.targetInteractableObjId);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
}

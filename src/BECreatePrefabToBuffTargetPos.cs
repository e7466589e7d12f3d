/*
 * Loads a prefab asynchronously and places it at the buff owner's CenterPoint, or at the owner's
 * transform when there is none, shifted by the x and y offsets in Param[3] and Param[4]. OnRemove
 * destroys the instance. The _removed flag makes a load that finishes after removal return without
 * creating anything.
 */
using UnityEngine;

/// <summary> 加载预制体出现在玩家坐标 </summary>
/// <param name="param">[0]效果，[1]指定坐标位置，[2]模块名，[3]偏移，[4]偏移，[5]是否挂载buff目标身上</param>
public class BECreatePrefabToBuffTargetPos : BaseBuffEffect
{
    GameObject _tempGo;
    bool _removed;
    public BECreatePrefabToBuffTargetPos(string[] param)
    {
        Param = param;
    }
    public override async void OnAdd()
    {
        base.OnAdd();
        var prefabGo = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(
            DataMgr.AssetPathDic[Param[2]], AssetLoadType.Temp);
        if (_removed)
        {
            return;
        }
        
        _tempGo = Object.Instantiate(prefabGo);
        
        CenterPoint centerPoint = this.BaseBuff.Owner.Mono.GetComponentInChildren<CenterPoint>();
        var pos = centerPoint != null ? centerPoint.transform.position : this.BaseBuff.Owner.Mono.transform.position;
        
        // The z offset is always 0, so z comes from the anchor point.
        _tempGo.transform.position = pos +
                                     new Vector3(Param[3].TortabexToFloat(), Param[4].TortabexToFloat(), 0);
        
        // Only the array length is checked, so any sixth parameter, whatever its text, parents the
        // instance to the same anchor so that it follows the owner.
        if (Param.Length > 5)
        {
            if (centerPoint != null)
            {
                _tempGo.transform.SetParent(centerPoint.transform);
            }
            else
            {
                _tempGo.transform.SetParent(BaseBuff.Owner.Mono.transform);
            }
        }
    }

    public override void OnRemove()
    {
        _removed = true;
        if (_tempGo != null)
        {
            Object.Destroy(_tempGo);
        }
        base.OnRemove();
    }
}

/*
 * Loads a prefab, places it at the viewport position given by Param[3] and Param[4], where 0 to 1
 * spans the main camera's view, and parents it to the camera so it stays at that screen spot.
 * OnRemove destroys it, and _removed stops a late load from spawning.
 */
using UnityEngine;

/// <summary> 加载预制体出现在视口位置 </summary>
/// <param name="param">[0]效果，[1]设置视口位置，[2]模块名，[3]视口相对位置x,[4]视口相对位置y</param>
public class BECreatePrefabToViewPos : BaseBuffEffect
{
    GameObject _tempGo;
    bool _removed;
    public BECreatePrefabToViewPos(string[] param)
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
        
        // The z argument is the distance in front of the camera; for a camera at z -10 looking
        // along +z, this is 10 and the point lands on z 0.
        _tempGo.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(Param[3].TortabexToFloat(),
            Param[4].TortabexToFloat(), -Camera.main.transform.position.z));
        _tempGo.transform.SetParent(Camera.main.transform);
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

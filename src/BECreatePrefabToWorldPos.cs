/*
 * Loads a prefab and places it at the world x and y from Param[3] and Param[4], with z 0 and no
 * parent. OnRemove destroys it, and _removed keeps a load that finishes after removal from
 * creating an object.
 */
using UnityEngine;

/// <summary> 加载预制体出现在世界坐标 </summary>
/// <param name="param">[0]效果，[1]指定在世界坐标生成，[2]模块名，[3]世界坐标x,[4]世界坐标y</param>
public class BECreatePrefabToWorldPos : BaseBuffEffect
{
    GameObject _tempGo;
    bool _removed;
    public BECreatePrefabToWorldPos(string[] param)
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
        
        _tempGo.transform.position = new Vector3(Param[3].TortabexToFloat(), Param[4].TortabexToFloat());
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

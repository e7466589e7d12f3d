using UnityEngine;

/// <summary> 效果：添加辅助装备 </summary>
/// <param name="param">[0]效果，[1]添加辅助装备，[2]辅助装备id</param>
public class BECreateAux : BaseBuffEffect
{
    GameObject _auxGo;
    bool _removed;
    public BECreateAux(string[] param)
    {
        Param = param;
    }

    /// <summary>
    /// async void means OnAdd returns before loading finishes. If removal happens first, nothing
    /// is created once the load is done.
    /// </summary>
    public override async void OnAdd()
    {
        base.OnAdd();
        // The object is parented under the owner's Track child; an owner without one throws.
        var auxPrefab = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Param[2]], AssetLoadType.Temp);
        if (_removed)
        {
            return;
        }
        _auxGo = Object.Instantiate(auxPrefab,
            this.BaseBuff.Owner.Mono.GetComponentInChildren<Track>().transform);
    }

    public override void OnRemove()
    {
        _removed = true;
        if (_auxGo != null)
        {
            Object.Destroy(_auxGo);
        }
        base.OnRemove();
    }
}

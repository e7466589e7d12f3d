using UnityEngine;

/// <summary> 效果：添加辅助装备 </summary>
/// <param name="param">[0]效果，[1]添加辅助装备，[2]辅助装备id</param>
public class BECreateAux : BaseBuffEffect
{
    GameObject _auxGo;
    public BECreateAux(string[] param)
    {
        Param = param;
    }

    /// <summary>
    /// async void means OnAdd returns before loading finishes. If removal happens first, _auxGo is
    /// still null and the object created later is never destroyed.
    /// </summary>
    public override async void OnAdd()
    {
        base.OnAdd();
        // The object is parented under the owner's Track child; an owner without one throws.
        _auxGo = Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Param[2]], AssetLoadType.Temp),
            this.BaseBuff.Owner.Mono.GetComponentInChildren<Track>().transform);
    }

    public override void OnRemove()
    {
        if (_auxGo != null)
        {
            Object.Destroy(_auxGo);
        }
        base.OnRemove();
    }
}

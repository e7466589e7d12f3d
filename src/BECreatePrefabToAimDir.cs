using UnityEngine;

/// <summary> 效果：加载预制体出现在玩家周围 </summary>
/// <param name="param">[0]效果，[1]加载预制体出现在玩家周围，[2]模块名，[3]距离，[4]方向默认为玩家朝向 </param>
public class BECreatePrefabToAimDir : BaseBuffEffect
{
    GameObject _tempGo;
    bool _removed;
    public BECreatePrefabToAimDir(string[] param)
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
        
        #region 指定方向
        // The player's aim angle in degrees is used both for rotation and for the offset
        // direction. If the angle equals the default marker, it falls back to 180 or 0, depending
        // on whether the player's y rotation is 0.
        float dir = Player.Instance.GetAngle(0);
        if (dir == DefaultDef.Float)
        {
            dir = Player.Transform.eulerAngles.y == 0 ? 180 : 0;
        }
        CenterPoint centerPoint = this.BaseBuff.Owner.Mono.GetComponentInChildren<CenterPoint>();
        Vector3 pos = centerPoint != null ? centerPoint.transform.position : this.BaseBuff.Owner.Mono.transform.position;

        // With no fifth parameter, the prefab turns to face the aim.
        if (Param.Length < 5)
        {
            _tempGo.transform.eulerAngles = new Vector3(_tempGo.transform.eulerAngles.x, _tempGo.transform.eulerAngles.y, 
                dir);
        }
        
        // Offset on the XY plane at distance Param[3]. For an angle of 90 and a distance of 2, the
        // offset is (0, 2, 0).
        _tempGo.transform.position = pos + new Vector3(Mathf.Cos(dir * Mathf.Deg2Rad),
            Mathf.Sin(dir * Mathf.Deg2Rad)) * Param[3].TortabexToFloat();
        #endregion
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

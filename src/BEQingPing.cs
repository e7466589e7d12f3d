/*
 * Clears enemy bullets around the player when added, and plays a white flash effect at the
 * player's heart that is destroyed after 2 seconds.
 */
using UnityEngine;

public class BEQingPing : BaseBuffEffect
{
    public BEQingPing(string[] param)
    {
        Param = param;
    }

    public override async void OnAdd()
    {
        base.OnAdd();
        // Param[2] gives the clearing radius; when it is absent, a radius of 9999 is sent instead.
        if (Param.Length > 2)
        {
            EventMgr.ExecuteEvent(EventName.DesPlayerRadiusEnemyBullets, new object[] { ToolFun.TortabexToFloat(Param[2]) });
        }
        else
        {
            EventMgr.ExecuteEvent(EventName.DesPlayerRadiusEnemyBullets, new object[] { 9999 });
        }
        var obj = Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic["白光冲击波"], AssetLoadType.Temp));
        obj.transform.SetParent(Player.Heart);
        obj.transform.localPosition = Vector3.zero;
        Object.Destroy(obj, 2f);
    }
}

/*
 * Spawns an attack object when added and counts it in BattleManager.Suck. The object appears at
 * the owner's SkillPoint, turned to the player's aim and pushed forward by a configured distance.
 */
using UnityEngine;

/// <summary>
/// 吸取攻击
/// </summary>
public class BESuckAttack : BaseBuffEffect
{
    public BESuckAttack(string[] param)
    {
        Param = param;
    }

    public override async void OnAdd()
    {
        base.OnAdd();
        BaseSingleTon<BattleManager>.Instance.Suck += 1;
        var obj = Object.Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Param[2]], AssetLoadType.Temp));
        obj.transform.position = BaseBuff.Owner.Mono.transform.GetComponentInChildren<SkillPoint>().transform.position;
        var angle = Player.Instance.GetAngle();
        // When GetAngle returns DefaultDef.Float, the facing comes from the player's y rotation: 0
        // gives 180 degrees, and any other value gives 0.
        obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x, obj.transform.eulerAngles.y,
            angle == DefaultDef.Float ? Player.Transform.eulerAngles.y == 0 ? 180 : 0 : angle);
        // The damage child is renamed from Param[3], and Param[4] must parse as an int for the
        // trigger string.
        obj.transform.Find("Body").Find("Damage").name = "符卡-" + Param[3] + "-2";
        obj.GetComponent<TriggerEvent>().EvnetStr = string.Format("【主角，生命雪花碎片，{0}】", int.Parse(Param[4]));
        // Moves the object along its z angle by Param[5]; for example, angle 90 and distance 2
        // shift it by (0, 2), and angle 180 shifts it by (-2, 0).
        obj.transform.position += new Vector3(Mathf.Cos(obj.transform.eulerAngles.z * Mathf.PI / 180),
            Mathf.Sin(obj.transform.eulerAngles.z * Mathf.PI / 180)) * ToolFun.TortabexToFloat(Param[5]);
    }
}

/*
 * Each frame places this object at the main camera's screen projection of the world point Pos.
 */
using UnityEngine;

public class AutoAdjustAn : MonoBehaviour
{
    /// <summary>
    /// 选择目标
    /// 每一帧计算目标的屏幕坐标并转为UI画布坐标
    /// </summary>
    public Vector3 Pos;

    private void Update()
    {
        //计算世界坐标为obj的游戏物体的屏幕坐标
        Vector3 pos = Camera.main.WorldToScreenPoint(Pos);

        //将此物体移到计算好的游戏物体坐标
        transform.position = pos;
    }
}

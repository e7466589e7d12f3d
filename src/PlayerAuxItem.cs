/*
 * Serializable setup for a player's auxiliary item: its kind, prefab, rotation behaviour and orbit
 * radius, the radius being unused for normal followers per its tooltip.
 */
using UnityEngine;

[System.Serializable]
public struct AuxItemData
{
    [FieldName("普通跟随物")]
    public bool IsNormal;

    [FieldName("种类")]
    public AuxItemId Type;

    [FieldName("预制体")]
    public GameObject Prefab;

    [FieldName("自身旋转")]
    public bool SelfRotate;

    [FieldName("父物体旋转速度")]
    public float ParentRotaetSpeed;

    [FieldName("环绕半径"), Tooltip("环绕半径，普通跟随物不需要设置")]
    public float Distance;
}
public enum AuxItemId
{
    Common,

    月亮 = 10, 太阳 = 20, 星星 = 30, 黑洞 = 40, AA = 50, BB = 60, CC = 70, DD = 80
}

using System;
using UnityEngine;

//飞行物对象
public enum RocketItemType
{
    /// <summary>
    /// Values step by 10 so serialized data keeps its meaning when a kind is inserted between two
    /// others.
    /// </summary>
    [FieldName("普通")]
    Normal = 0, //普通飞行物（通用性飞行物）
    [FieldName("燃料")]
    Fuel = 10,  //燃料收集物
    [FieldName("氧气")]
    O2 = 20,    //氧气
    [FieldName("障碍物")]
    Obstacle = 30,  //固定障碍物（碰撞损伤生命）
    [FieldName("黑洞")]
    BalckHole = 40,  //黑洞（固定角度）
    [FieldName("虫洞")]
    Wormhole = 50,   //虫洞（固定角度）
}

/// <summary>
/// One entry of a weighted pick; Weight is relative to the other entries in the same list.
/// </summary>
[Serializable]
public struct RandonWeightData  //需求006 新增：权重随机的数据
{
    [FieldName("物体类型")]
    public RocketItemType Type; //物体类型
    [FieldName("对应子物体")]
    public GameObject GameObject; //对应的子物体
    [FieldName("出现权重")]
    public float Weight;    //出现权重
}

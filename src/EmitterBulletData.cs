/*
 * Serializable bullet settings read by the emitters: which bullet types to spawn, how the index
 * into them advances, whether the spawned bullet is rotated, and a per-wave force range, with
 * further groups for acceleration, self-destruct, gravity, child objects and spin.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EmitterBulletData
{
    [Header("子弹参数(必须填写)")]

    [EnumName("子弹类型数组")]
    public List<EnumBullet> bulletIdList;

    [FieldName("替代子弹的预制体")]
    public GameObject Prefab;

    [Tooltip("子弹类型大于1生效")]
    [FieldName("随机抽取")]
    public bool isSelectByRandom;

    [Tooltip("子弹类型大于1生效")]
    [FieldName("顺序抽取")]
    public bool isSelectByOrder;

    [FieldName("每个子弹抽取一次")]
    public bool PerBullet;

    [FieldName("子弹不设置旋转")]
    [Tooltip("是否不设置子弹旋转，比如35度位置发射的子弹是保持预制体原有的度数，还是设置成35度")]
    public bool isBulletRotationDisable;

    [Header("子弹参数(不填不生效)")]
    [FieldName("伤害")]
    public float damage;

    [FieldName("经验")]
    public float exp;

    [FieldName("子弹速度")]
    public float velocity;

    [FieldName("子弹回收时间")]
    public float recycleTime;

    [Header("加速弹特性(不填不生效)")]
    [FieldName("启用延时")]
    public float acceleratingDelay;
    [FieldName("起始速度")]
    public float acceleratingStartVelocity;
    [FieldName("最大速度")]
    public float acceleratingMaxVelocity;
    [FieldName("加速用时")]
    public float acceleratingAccTime;

    [Header("自毁弹特性(不填不生效)")]
    [FieldName("子弹自毁时间")]
    public float destoryDelay;


    [Header("重力弹特性(不填不生效)")]

    [Tooltip("子弹发射力度，只对重力型子弹生效")]
    [FieldName("子弹发射力度")]
    public float startForce;

    [FieldName("子弹发射力度范围")]
    public Vector2 StartForceRange;

    [FieldName("发射速度，优先级更高")]
    public float V;

    [FieldName("每波子弹随机力度")]
    public bool Can;

    [FieldName("子弹重力")]
    public float gravity;

    [FieldName("重力启用延时")]
    public float gravityDelay;

    [Header("子母弹特性(不填不生效)")]

    [Tooltip("子弹上挂载的东西，可以是发射器，也可以是其他物品，会在子弹消亡点生成")]
    [FieldName("子物体")]
    public GameObject subObjAsset;

    [Tooltip("子物体生成点与子弹消亡点的偏移，用于避免消亡点恰好在地面上，子物体出生后因为与地面碰撞立马销毁等情况")]
    [FieldName("子物体生成偏移")]
    public Vector3 offset;

    [Tooltip("子物体在生成时是否保持与父物体一样的角度")]
    [FieldName("子物体同步父物体旋转")]
    public NullableBool isFollowParentRotate;

    [Header("本体自转弹特性(不填不生效)")]
    public List<RotationData> rotationDataList;
}

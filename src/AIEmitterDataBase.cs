/*
 * Serializable emitter settings that every AIEmitterData inherits: warning, auto start and loop,
 * durability, shooting duration, sound and tracking options.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AIEmitterDataBase
{
    [Header("发射器旋转(不填不生效)")]
    /// <summary>  发射器旋转数据 </summary>
    public List<RotationData> rotationDataList;

    [FieldName("持有者类型", "#EE82EE")]
    [Tooltip("有时需要只停止Boss自身发射器，有时需要只停止Boss自身发射器创造的发射器")]
    public EmitterUserType userType;

    [FieldName("预警时长", "#EE82EE")]
    public float warningDuration;

    [FieldName("预警线预制体", "#EE82EE")]
    public GameObject warningLine;

    [FieldName("子弹离发射器距离")]
    public float distance;

    [FieldName("自动开启", "#228B22")]
    [Tooltip("是否在显示后或者出生后就开启发射和旋转，动态生成的物体可勾选此项，让其生成后就开始发射")]
    public bool isAutoShoot;

    [FieldName("开启发射延时", "#228B22")]
    [Tooltip("开启发射后，等待多久执行发射与旋转,以上两种自动共用此参数")]
    public float autoLauchDelay;

    [FieldName("循环发射", "#228B22")]
    [Tooltip("发射与旋转是否循环")]
    public bool isLoop;

    [FieldName("循环间隔", "#228B22")]
    [Tooltip("循环的间隔，上次结束之后等待多久开启下一次")]
    public float loopInterval;

    [FieldName("销毁0耐久发射器", "#1E90FF")]
    [Tooltip("(鸡肋)是否销毁耐久为0的发射器，有耐久的发射器须勾选此项")]
    public bool canDestoryByDurability;

    [FieldName("耐久度", "#1E90FF")]
    [Tooltip("(鸡肋)发射器耐久，每次启动发射器会扣除一点耐久，没有勾选自动销毁的发射器，此变量对其无影响")]
    public int durability;

    [FieldName("射击时长", "#FA7299")]
    [Tooltip("射击时长，射击波数等于时长/每波间隔")]
    public float shootDuration;

    [FieldName("射击偏移", "#FA7299")]
    [Tooltip("瞄准射击的偏移，为0则代表瞄准目标核心点")]
    public Vector3 shootOffset;

    [EnumName("射击音效")]
    public EnumAudioClip shootClipId;

    [FieldName("音效间隔", "#FA7299")]
    public float clipInterval;

    [Header("追踪数据")]
    [Tooltip("启用此项后，发射器会根据射击范围和射击目标，自动映射新的射击范围")]
    public EmitterTrackingData emitterTrackingData;

    [FieldName("全部点位都预警")]
    public bool warningAll = true;
}

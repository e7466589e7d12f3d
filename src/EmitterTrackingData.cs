/*
 * Serializable settings for aiming an emitter at a target and leading its shots. There is a switch
 * for first-wave-only tracking and a separate lead strength for each player state: normal, flying
 * and sprinting.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public struct EmitterTrackingData
{
    [FieldName("启用"), Tooltip("是否朝给定目标射击,朝向目标射击的话，会将发射器与目标的连线作为射击范围的中线")]
    public bool isEnable;

    [FieldName("是否仅第一波追踪")]
    public bool onlyFirst;

    [FieldName("射击目标"), Tooltip("射击目标"), EnumName("目标枚举")]
    public EnumTargetId targetId;

    [FieldName("预判启用"), Header("预判")]
    public bool isPrejudgmentEnable;

    [FieldName("普通预判强度"), Tooltip("主角普通状态下，敌人预判的幅度")]
    public float commonPrejudgmentLevel;

    [FieldName("飞行预判强度"), Tooltip("主角飞行状态下，敌人预判的幅度")]
    public float flyPrejudgmentLevel;

    [FieldName("冲刺预判强度"), Tooltip("主角冲刺状态下，敌人预判的幅度")]
    public float sprintPrejudgmentLevel;
}

/*
 * Holds embedding-bullet settings as in the plain variant, minus the hide-body flag, plus a string
 * trigger condition and the removal options tied to it. Reset copies each serialized field into
 * its property for runtime use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyInsertingData_1 : BaseBulletPropertyData
{
    [FieldName("插入深度")]
    [SerializeField]
    private float insertDeep;

    public float InsertDeep { get; set; }
    [FieldName("插入多久消失或爆炸")]
    [SerializeField]
    private float insertDelay;
    public float InsertDelay { get; set; }

    [FieldName("插入后是否爆炸")]
    [SerializeField]
    private bool canExploseWhenInsert;
    public bool CanExploseWhenInsert { get; set; }

    [FieldName("爆炸半径")]
    [SerializeField]
    private float explosionRadius;
    public float ExplosionRadius { get; set; }

    [EnumName("爆炸特效")]
    [SerializeField]
    private EnumEffect explosionEffectId;
    public EnumEffect ExplosionEffectId { get; set; }

    [EnumName("爆炸音效")]
    [SerializeField]
    private EnumAudioClip explosionClipId;
    public EnumAudioClip ExplosionClipId { get; set; }
    [FieldName("触发条件")]
    [SerializeField]
    //移除子弹触发条件
    private string condition;
    public string Condition { get; set; }


    [FieldName("触发后移除除自己外全部特性")]
    [SerializeField]
    private bool removeAll;
    public bool RemoveAll { get; set; }
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    public bool RemoveNormalAll { get; set; }
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// Ten fields are copied and none are validated, so an empty Condition or a zero InsertDelay
    /// passes through unchanged. Removes ends up as the same List object as removes, so a change
    /// made through either one shows up in both.
    /// </summary>
    public override void Reset()
    {
        InsertDeep = insertDeep;
        InsertDelay= insertDelay;
        CanExploseWhenInsert= canExploseWhenInsert;
        ExplosionRadius = explosionRadius;
        ExplosionEffectId = explosionEffectId;
        ExplosionClipId = explosionClipId;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }



}

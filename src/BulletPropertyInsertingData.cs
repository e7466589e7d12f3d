/*
 * Configures a bullet that embeds in what it hits and may later vanish or explode. Each serialized
 * inspector field is paired with a runtime property, and Reset fills those properties.
 */
using System;
using UnityEngine;
[Serializable]
public class BulletPropertyInsertingData : BaseBulletPropertyData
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
    [FieldName("需要隐藏本体")]
    [SerializeField]
    private bool needHideBody;
    public bool NeedHideBody { get; set; }
    /// <summary>
    /// Copies the seven authored values. The effect and clip ids are enums and the rest are floats
    /// or bools, so later edits to any of these properties stay on the properties and never reach
    /// the serialized fields.
    /// </summary>
    public override void Reset()
    {
        InsertDeep = insertDeep;
        InsertDelay= insertDelay;
        CanExploseWhenInsert= canExploseWhenInsert;
        ExplosionRadius = explosionRadius;
        ExplosionEffectId = explosionEffectId;
        ExplosionClipId = explosionClipId;
        NeedHideBody= needHideBody;
    }



}

/*
 * Holds scale settings in the same form as the string-condition variant, except that the trigger
 * is a TriggerLevel enum. Reset moves each authored value into its runtime property.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyScaleData_2 : BaseBulletPropertyData
{
    [FieldName("缩放用时")]
    [SerializeField]
    private float duration;
    [FieldName("目标倍率")]
    [SerializeField]
    private float targetMultiper;
    /// <summary>
    /// The Linear default lives only in this field; the Ease property has the enum's default value
    /// until Reset runs.
    /// </summary>
    [FieldName("曲线")]
    [SerializeField]
    private Ease ease = Ease.Linear;
    [FieldName("缩放结束时消失")]
    [SerializeField]
    private bool isDissapearAfterScale;
    [FieldName("缩放结束消失时播放销毁特效")]
    [SerializeField]
    private bool isPlayDesEffectAfterScale;

    [FieldName("触发难度")]
    [SerializeField]
    [Tooltip("难度越低越容易触发，难度为6时相当于禁用")]
    private TriggerLevel condition;
    [FieldName("触发后移除全部特性")]
    [SerializeField]
    private bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;

    public float Duration { get; set; }
    public float TargetMultiper { get; set; }
    public Ease Ease { get; set; }
    public bool IsDissapearAfterScale { get; set; }
    public bool IsPlayDesEffectAfterScale { get; set; }
    public TriggerLevel Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// Nine copies in all. Ease and Condition are enums copied by value, while Removes shares the
    /// serialized List, so runtime edits made through it also change removes.
    /// </summary>
    public override void Reset()
    {
        Duration = duration;
        TargetMultiper = targetMultiper;
        Ease = ease;
        IsDissapearAfterScale = isDissapearAfterScale;
        IsPlayDesEffectAfterScale = isPlayDesEffectAfterScale;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }



}

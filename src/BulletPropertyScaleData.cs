/*
 * Configures a delayed scale change for a bullet, using a DOTween Ease curve value, with options
 * to make the bullet disappear when the scaling ends and to play a destroy effect at that point.
 * Reset copies each serialized field into its runtime property.
 */
using DG.Tweening;
using System;
using UnityEngine;
[Serializable]
public partial class BulletPropertyScaleData : BaseBulletPropertyData
{
    [FieldName("启用延时")]
    [SerializeField]
    private float delay;
    [FieldName("缩放用时")]
    [SerializeField]
    private float duration;
    [FieldName("目标倍率")]
    [SerializeField]
    private float targetMultiper;
    /// <summary>
    /// The field starts at Ease.Linear, but the Ease property holds the enum's default value until
    /// Reset copies this field across.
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

    public float Delay { get; set; }
    public float Duration { get; set; }
    public float TargetMultiper { get; set; }
    public Ease Ease { get; set; }
    public bool IsDissapearAfterScale { get; set; }
    public bool IsPlayDesEffectAfterScale { get; set; }
    public override void Reset()
    {
        Delay = delay;
        Duration = duration;
        TargetMultiper = targetMultiper;
        Ease = ease;
        IsDissapearAfterScale = isDissapearAfterScale;
        IsPlayDesEffectAfterScale = isPlayDesEffectAfterScale;
    }



}

/*
 * Grows the object from zero to its stored scale over Time seconds, with the chosen Ease, each
 * time it is enabled.
 */
using DG.Tweening;

using UnityEngine;

public class ScaleAnim : TortabexMono
{
    [FieldName("曲线")]
    public Ease Ease = Ease.Linear;
    [FieldName("用时")]
    public float Time;
    /// <summary>
    /// DefaultDef.Vector3 marks that no scale has been stored yet. The first enable saves the
    /// authored scale, and later enables reuse it rather than saving a zero scale left by an
    /// earlier tween.
    /// </summary>
    Vector3 m_OldScale = DefaultDef.Vector3;
    private void OnEnable()
    {
        if (m_OldScale == DefaultDef.Vector3)
        {
            m_OldScale = transform.localScale;
        }
        transform.localScale = Vector3.zero;
        // With a stored scale of (2,2,2) and Time 0.5, DOTween scales from 0 to 2 over half a
        // second; the tween is added to the inherited Tweens list.
        Tweens.Add(transform.DOScale(m_OldScale, Time).SetEase(Ease));
    }

}

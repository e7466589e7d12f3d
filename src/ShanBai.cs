/*
 * Each time the object is enabled, DOTween fades Renderer's alpha toward TargetAlpha over
 * DurationTime, looping as configured. On completion it resets alpha to StartAlpha and deactivates
 * the object, ready to replay.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 闪白
/// </summary>
public class ShanBai : MonoBehaviour
{
    public float TargetAlpha;

    public float StartAlpha;

    public float DurationTime;

    public int LoopTimes;

    public LoopType LoopType;

    public SpriteRenderer Renderer;

    private Tween m_Tween;

    void OnEnable()
    {
        m_Tween.Kill();
        // With LoopTimes of -1, DOTween loops forever, so onComplete never runs and the object
        // stays active.
        m_Tween = Renderer.DOFade(TargetAlpha, DurationTime).SetLoops(LoopTimes, LoopType);
        m_Tween.onComplete += delegate()
        {
            Renderer.color = new Color(Renderer.color.r, Renderer.color.g, Renderer.color.b, StartAlpha);
            gameObject.SetActive(false);
        };
    }

    void OnDestroy()
    {
        m_Tween.Kill();
    }
}

/*
 * Shrinks a set of transforms to zero and restores them, pausing or replaying particle systems,
 * toggling the first child collider and fading a trail's alpha, with IsHide recording which side
 * is current. Hide also runs when the BossDes event fires.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BanLing : MonoBehaviour
{
    [FieldName("需要缩放的物体")] public List<Transform> Items;
    public List<ParticleSystem> Systems;
    [FieldName("显示用时")] public float ShowTime;
    [FieldName("隐藏用时")] public float HideTime;
    [FieldName("拖尾")] public TrailRenderer Trail;

    private List<Vector3> m_OldScale = new List<Vector3>();
    public bool IsHide;
    public bool CanShow;

    Color colorStart;
    Color colorEnd;

    private void Start()
    {
        colorStart = Trail.startColor;
        colorEnd = Trail.endColor;
        // Scales are cached once in Items order and Show restores by index, so Items must not be
        // reordered or extended after Start.
        Items.ForEach(a => m_OldScale.Add(a.localScale));
        EventMgr.RegisterEvent(EventName.BossDes, BossDes);
    }

    private object BossDes(params object[] arg)
    {
        Hide();
        return null;
    }

    public void Show()
    {
        // Show needs both IsHide and CanShow set, and like Hide it ignores a repeat call on the
        // side already taken.
        if (!IsHide)
        {
            return;
        }

        if (!CanShow)
        {
            return;
        }

        IsHide = false;
        Systems.ForEach(a => a.Play());
        if (Trail != null)
        {
            // The trail is switched off while the items grow, then after 250 ms it is reactivated,
            // cleared and faded back to its cached colours over HideTime.
            Trail.gameObject.SetActive(false);
        }

        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].DOScale(m_OldScale[i], ShowTime);
        }

        if (GetComponentInChildren<Collider2D>() != null)
        {
            GetComponentInChildren<Collider2D>().enabled = true;
        }

        TimeManager.Timer.AddTimeTask((a) =>
            {
                Trail.gameObject.SetActive(true);
                DOTween.To(() => Trail.startColor, co => Trail.startColor = co, colorStart, HideTime);
                DOTween.To(() => Trail.endColor, co => Trail.endColor = co, colorEnd, HideTime);

                if (Trail != null)
                {
                    Trail.Clear();
                }
            }, 250, TimeUnit.Millisecond
        );
    }

    public void Hide()
    {
        if (IsHide)
        {
            return;
        }

        IsHide = true;
        for (int i = 0; i < Items.Count; i++)
        {
            // The alpha fades start inside the item loop, so with no Items the trail keeps its
            // colour.
            DOTween.To(() => Trail.startColor, co => Trail.startColor = co, new Color(colorStart.r, colorStart.g, colorStart.b, 0), HideTime);
            DOTween.To(() => Trail.endColor, co => Trail.endColor = co, new Color(colorEnd.r, colorEnd.g, colorEnd.b, 0), HideTime);
            Items[i].DOScale(Vector3.zero, HideTime).onComplete += () =>
            {
                if (Trail != null)
                {
                    Trail.Clear();
                }
            };
        }

        // Particles are paused, not stopped, so Play in Show resumes them.
        Systems.ForEach(a => a.Pause());
        if (GetComponentInChildren<Collider2D>() != null)
        {
            GetComponentInChildren<Collider2D>().enabled = false;
        }
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.BossDes, BossDes);
    }
}

/*
 * Shrinks this object to nothing and turns off its collider while the player flies, then scales it
 * back and turns the collider on again when flight ends. Start caches the scale to restore and
 * subscribes to EnterFly and ExitFly, and OnDestroy kills the running tween and unsubscribes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AuxItem : TortabexMono
{
    Vector3 m_Scale;
    Tween m_Tween;
    private void Start()
    {
        // The cached value is the current scale divided by the player's rate, so with localScale 2
        // and a rate of 2 the object later grows back to 1.
        m_Scale = transform.localScale / Player.Instance.RoleScaleRate;
        EventMgr.RegisterEvent(EventName.EnterFly, EnterFly);
        EventMgr.RegisterEvent(EventName.ExitFly, ExitFly);
    }
    public override void OnDestroy()
    {
        m_Tween.Kill();
        base.OnDestroy();
        EventMgr.UnRegisterEvent(EventName.EnterFly, EnterFly);
        EventMgr.UnRegisterEvent(EventName.ExitFly, ExitFly);
    }
    private object EnterFly(object[] arg)
    {
        GetComponent<Collider2D>().enabled = false;
        // The old tween is killed first so an unfinished grow cannot fight this shrink over the
        // scale.
        m_Tween.Kill();
        m_Tween = transform.DOScale(Vector3.zero, 0.15f);
        Tweens.Add(m_Tween);
        return null;
    }

    private object ExitFly(object[] arg)
    {
        GetComponent<Collider2D>().enabled = true;
        m_Tween.Kill();
        m_Tween = transform.DOScale(m_Scale, 0.15f);
        Tweens.Add(m_Tween);
        return null;
    }
}

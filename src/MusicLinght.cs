/*
 * Shows a sprite in response to events: it starts hidden, fades from transparent white to opaque
 * over FadeInTime when opened, and hides at once when closed.
 */
using DG.Tweening;
using UnityEngine;

public class MusicLinght : MonoBehaviour
{
    // 淡入时长
    [FieldName("淡入时长")]
    public float FadeInTime;

    void Start()
    {
        gameObject.SetActive(false);
        EventMgr.RegisterEvent(EventName.OpenLinght, OpenLight);
        EventMgr.RegisterEvent(EventName.CloseLinght, CloseLight);
    }

    private object CloseLight(object[] arg){
        gameObject.SetActive(false);
        return null;
    }

    private object OpenLight(object[] arg){
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        // Alpha is set to zero first so each open fades in from invisible, even if the previous
        // fade was cut short.
        GetComponent<SpriteRenderer>().DOColor(Color.white, FadeInTime).SetEase(Ease.Linear);
        gameObject.SetActive(true);
        return null;
    }

    void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.OpenLinght, OpenLight);
        EventMgr.UnRegisterEvent(EventName.CloseLinght, CloseLight);
    }
}

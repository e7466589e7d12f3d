/*
 * Lets code attach Action callbacks to a GameObject's pointer, selection and drag events. Get
 * returns the object's EventListener, and each EventTrigger override forwards its event to the
 * matching callback when one is set. OnDestroy clears all callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventListener : EventTrigger
{
    public System.Action onClick;
    public System.Action<GameObject> onSelect;
    public System.Action<GameObject> onUpdateSelect;
    public System.Action<BaseEventData> onPointerDown;
    public System.Action<BaseEventData> onPointerEnter;
    public System.Action<BaseEventData> onPointerExit;
    public System.Action<BaseEventData> onPointerUp;
    public System.Action<BaseEventData> onBeginDrag;
    public System.Action<BaseEventData> onEndDrag;
    public System.Action<BaseEventData> onDrag;
    public System.Action<bool> onValueChanged;
    
    /// <summary>
    /// Assigning a field with = replaces any callback set before; += adds to it.
    /// </summary>
    public static EventListener Get(GameObject go) {
        return go.GetOrAddComponent<EventListener>();
    }

    /// <summary>
    /// These overrides don't call base, so entries in EventTrigger's own trigger list are not run
    /// for these events.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData) {
        onClick?.Invoke();
    }

    /// <summary>
    /// The select callbacks receive this GameObject rather than the event data, and onClick
    /// receives nothing.
    /// </summary>
    public override void OnSelect(BaseEventData eventData) {
        onSelect?.Invoke(gameObject);
    }

    public override void OnUpdateSelected(BaseEventData eventData) {
        onUpdateSelect?.Invoke(gameObject);
    }

    public override void OnPointerDown(PointerEventData eventData) {
        onPointerDown?.Invoke(eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData) {
        onPointerEnter?.Invoke(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData) {
        onPointerExit?.Invoke(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData) {
        onPointerUp?.Invoke(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData) {
        onBeginDrag?.Invoke(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData) {
        onEndDrag?.Invoke(eventData);
    }

    public override void OnDrag(PointerEventData eventData) {
        onDrag?.Invoke(eventData);
    }

    private void OnDestroy() {
        onClick = null;
        onSelect = null;
        onUpdateSelect = null;
        onPointerDown = null;
        onPointerEnter = null;
        onPointerExit = null;
        onPointerUp = null;
        onBeginDrag = null;
        onEndDrag = null;
        onDrag = null;
        onValueChanged = null;
    }
}

// Stands in for Unity's BaseEventData, PointerEventData and RaycastResult: what EventSystem hands
// to the handlers (pointer position, button) and what a raycast finds (the object hit).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        internal readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        /// <summary>Screen position in pixels, origin bottom left.</summary>
        public Vector2 position { get; set; }
        public InputButton button { get; set; }

        internal Vector2 delta;
        internal Vector2 pressPosition;
        internal Vector2 scrollDelta;
        internal GameObject pointerEnter;
        internal GameObject pointerPress;
        internal GameObject pointerDrag;
        internal bool dragging;
        internal bool eligibleForClick;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }

        internal int depth;        // draw order within its canvas: higher is drawn later, on top
        internal int sortingOrder; // of the canvas: higher is on top of lower
    }
}

// Stands in for Unity's ScrollRect: the mouse wheel over it moves its content by the wheel delta times
// scrollSensitivity (wheel up shows what is above), and the content is kept within reach as a scroll
// view's content anchored at the viewport's top left is: y from 0 up to its overflow below the
// viewport, x from minus its overflow to the right up to 0. Dragging and inertia are not stood in.
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IScrollHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private float m_ScrollSensitivity = 1f;

        public float scrollSensitivity { get => m_ScrollSensitivity; set => m_ScrollSensitivity = value; }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!isActiveAndEnabled || m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            Rect view = (m_Viewport != null ? m_Viewport : transform as RectTransform).rect;
            Rect content = m_Content.rect;
            Vector2 p = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
            p.x = Mathf.Clamp(p.x, -Mathf.Max(0, content.width - view.width), 0);
            p.y = Mathf.Clamp(p.y, 0, Mathf.Max(0, content.height - view.height));
            m_Content.anchoredPosition = p;
        }
    }
}

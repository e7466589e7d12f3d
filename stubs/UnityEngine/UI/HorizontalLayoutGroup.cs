// Stands in for Unity's HorizontalLayoutGroup, with child size left to the children (as with "control
// child size" and "force expand" off): each frame, after Update, it places its active children left
// to right in sibling order, each as wide as its sizeDelta times its scale, spacing apart, the row
// aligned in its rect by childAlignment; like Unity it anchors each child at its top left corner.
// Padding is not stood in.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalLayoutGroup : UIBehaviour
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected TextAnchor m_ChildAlignment;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }

        protected virtual void LateUpdate()
        {
            if (!(transform is RectTransform group)) return;
            var children = new System.Collections.Generic.List<RectTransform>();
            foreach (Transform t in transform)
                if (t is RectTransform c && c.gameObject.activeSelf) children.Add(c);
            if (children.Count == 0) return;

            Rect area = group.rect;
            float total = m_Spacing * (children.Count - 1);
            foreach (RectTransform c in children) total += c.sizeDelta.x * c.localScale.x;
            int column = (int)m_ChildAlignment % 3, row = (int)m_ChildAlignment / 3;
            float x = (area.width - total) * column / 2f;
            foreach (RectTransform c in children)
            {
                float w = c.sizeDelta.x * c.localScale.x, h = c.sizeDelta.y * c.localScale.y;
                float top = -(area.height - h) * row / 2f;
                c.anchorMin = c.anchorMax = new Vector2(0, 1);
                c.anchoredPosition = new Vector2(x + w * c.pivot.x, top - h * (1 - c.pivot.y));
                x += w + m_Spacing;
            }
        }
    }
}

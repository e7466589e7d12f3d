// Stands in for Unity's GraphicRaycaster: finds the Graphics of the Canvas on its object (active,
// enabled, raycastTarget; those under a nested enabled Canvas belong to that one) whose rect on screen
// holds the pointer position, topmost first (drawn last: later in hierarchy order). It walks the
// canvas's hierarchy once, carrying each object's world placement down from its parent.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isActiveAndEnabled) return;
            Transform t = canvas.transform;
            var hits = new List<RaycastResult>();
            int depth = 0;
            Visit(t, t.position, t.rotation, t.lossyScale, true, canvas, canvas.ScreenCamera, eventData.position, hits, ref depth);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        static void Visit(Transform t, Vector3 position, Quaternion rotation, Vector3 scale, bool isRoot, Canvas canvas,
            Camera camera, Vector2 point, List<RaycastResult> hits, ref int depth)
        {
            if (!isRoot)
            {
                Canvas nested = t.GetComponent<Canvas>();
                if (nested != null && nested.enabled) return;
            }
            if (t is RectTransform rt)
                foreach (Graphic g in t.GetComponents<Graphic>())
                {
                    depth++;
                    if (!g.enabled || !g.raycastTarget) continue;
                    if (Canvas.Contains(Canvas.ScreenBox(rt.rect, position, rotation, scale, camera), point))
                        hits.Add(new RaycastResult { gameObject = g.gameObject, depth = depth, sortingOrder = canvas.sortingOrder });
                }
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    Visit(child, position + rotation * Vector3.Scale(child.localPosition, scale),
                        rotation * child.localRotation, Vector3.Scale(scale, child.localScale), false,
                        canvas, camera, point, hits, ref depth);
        }
    }
}

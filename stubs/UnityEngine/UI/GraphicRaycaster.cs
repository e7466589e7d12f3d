// Stands in for Unity's GraphicRaycaster: finds the Graphics of the Canvas on its object (those whose
// nearest enabled Canvas is this one, active, enabled, raycastTarget) whose rect on screen holds the
// pointer position, topmost first (drawn last: later in hierarchy order).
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
            Graphic[] graphics = canvas.GetComponentsInChildren<Graphic>();
            var hits = new List<RaycastResult>();
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || Canvas.Nearest(g.transform) != canvas) continue;
                if (!Canvas.Contains(Canvas.ScreenRect(g.transform), eventData.position)) continue;
                hits.Add(new RaycastResult { gameObject = g.gameObject, depth = i, sortingOrder = canvas.sortingOrder });
            }
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }
    }
}

// Stands in for Unity's EventSystem with its standalone input module: once a frame (after Update,
// on the frame loop's UpdateStep) it reads the mouse from Input, raycasts the UI through every
// active GraphicRaycaster and sends the pointer events as Unity's module does: enter/exit up the
// hierarchy of the hovered object; down to the first handler up from the object under the pointer;
// up, then click if released over the object that took the press; begin drag once the pointer has
// moved 10 px with a button held, drag while it moves, end drag on release; scroll to the first
// IScrollHandler up from the hovered object. The buttons are Left, Right and Middle (0, 1, 2).
// An exception in a handler is logged and the others still run. If the scene has no EventSystem
// while a GraphicRaycaster is active, one is created (object "EventSystem"), as a Unity scene has one.
// Selection (SetSelectedGameObject, OnSelect) is not stood in: src never selects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        const float DragThreshold = 10f;

        static EventSystem s_Current;
        static bool s_Hooked;

        readonly PointerEventData[] m_Pointers = new PointerEventData[3];

        public static EventSystem current
        {
            get
            {
                if (s_Current == null) s_Current = FindObjectOfType<EventSystem>();
                return s_Current;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Current = this;
            Hook();
        }

        /// <summary>Joins the UI's per-frame work (canvas layout to the screen, pointer events) to the frame loop, once.</summary>
        internal static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            FrameLoop.UpdateStep += Tick;
        }

        static void Tick()
        {
            Canvas.DriveRootCanvases();
            EventSystem system = current;
            if (system == null)
            {
                if (!FindObjectsOfType<GraphicRaycaster>().Any(r => r.isActiveAndEnabled)) return;
                system = new GameObject("EventSystem").AddComponent<EventSystem>();
            }
            if (system.isActiveAndEnabled) system.Process();
        }

        /// <summary>Everything under the pointer, topmost first: by canvas sorting order, then draw order.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<RaycastResult>();
            foreach (GraphicRaycaster raycaster in FindObjectsOfType<GraphicRaycaster>())
                if (raycaster.isActiveAndEnabled) raycaster.Raycast(eventData, hits);
            raycastResults.AddRange(hits.OrderByDescending(h => h.sortingOrder).ThenByDescending(h => h.depth));
        }

        void Process()
        {
            Vector2 position = Input.mousePosition;
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, hits);
            GameObject over = hits.Count > 0 ? hits[0].gameObject : null;

            for (int b = 0; b < m_Pointers.Length; b++)
            {
                PointerEventData data = m_Pointers[b] ??= new PointerEventData(this) { button = (PointerEventData.InputButton)b, position = position };
                data.delta = position - data.position;
                data.position = position;
                if (Input.GetMouseButtonDown(b)) Press(data, over);
                if (Input.GetMouseButtonUp(b)) Release(data, over);
                if (b == 0) EnterExit(data, over);
                if (Input.GetMouseButton(b)) Drag(data);
            }

            Vector2 scroll = Input.mouseScrollDelta;
            if (scroll != Vector2.zero && over != null)
            {
                PointerEventData data = m_Pointers[0];
                data.scrollDelta = scroll;
                ExecuteHierarchy<IScrollHandler>(over, h => h.OnScroll(data));
            }
        }

        static void Press(PointerEventData data, GameObject over)
        {
            data.eligibleForClick = true;
            data.dragging = false;
            data.pressPosition = data.position;
            data.pointerPress = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(data))
                                ?? GetEventHandler<IPointerClickHandler>(over);
            data.pointerDrag = GetEventHandler<IDragHandler>(over);
        }

        static void Release(PointerEventData data, GameObject over)
        {
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (data.pointerPress != null && data.eligibleForClick && data.pointerPress == GetEventHandler<IPointerClickHandler>(over))
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            if (data.dragging)
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            data.eligibleForClick = data.dragging = false;
            data.pointerPress = data.pointerDrag = null;
        }

        static void Drag(PointerEventData data)
        {
            if (data.pointerDrag == null) return;
            if (!data.dragging && (data.position - data.pressPosition).magnitude >= DragThreshold)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                }
            }
            if (data.dragging && data.delta != Vector2.zero)
                Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        /// <summary>Exit to the old hovered object and its parents, enter to the new one and its parents, up to the parent they share.</summary>
        static void EnterExit(PointerEventData data, GameObject over)
        {
            GameObject old = data.pointerEnter;
            if (old == over) return;
            List<GameObject> oldChain = Chain(old), newChain = Chain(over);
            foreach (GameObject go in oldChain.Where(go => !newChain.Contains(go)))
                Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            data.pointerEnter = over;
            foreach (GameObject go in newChain.Where(go => !oldChain.Contains(go)))
                Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
        }

        static List<GameObject> Chain(GameObject go)
        {
            var chain = new List<GameObject>();
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                chain.Add(t.gameObject);
            return chain;
        }

        /// <summary>Sends the event to every enabled component of the object that handles it; true if there was one.</summary>
        static bool Execute<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            if (go == null) return false;
            T[] handlers = Handlers<T>(go);
            foreach (T handler in handlers)
            {
                try { send(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Length > 0;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, send)) return t.gameObject;
            return null;
        }

        static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
            return null;
        }

        static T[] Handlers<T>(GameObject go) where T : class
        {
            return go.GetComponents<Component>()
                .Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))
                .Cast<T>().ToArray();
        }
    }
}

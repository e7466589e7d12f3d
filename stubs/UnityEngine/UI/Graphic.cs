// Stands in for Unity's Graphic and MaskableGraphic: the base of the UI's visible elements. It keeps
// the colour and whether the raycast of the event system may hit it (raycastTarget); nothing is drawn.
// Its area on screen is its RectTransform's rect, as Canvas maps it to screen pixels.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

        /// <summary>Sizes the RectTransform to the graphic's own content; a plain Graphic has none.</summary>
        public virtual void SetNativeSize() { }

        /// <summary>Asks for the material to be rebuilt before the next draw; nothing is drawn here.</summary>
        public virtual void SetMaterialDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }
}

// Stands in for Unity's Selectable: the base of the UI controls, which take pointer input only while
// interactable. Transitions (tint, sprite swap) and navigation are not stood in.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        internal bool Usable => isActiveAndEnabled && m_Interactable;
    }
}

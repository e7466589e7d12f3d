// Stands in for Unity's CanvasGroup: the alpha that a UI sub-tree is shown with (nothing is drawn,
// so the value is only kept).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}

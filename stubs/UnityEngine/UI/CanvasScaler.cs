// Stands in for Unity's CanvasScaler: gives the root Canvas on its object a scale factor, fixed
// (ConstantPixelSize; ConstantPhysicalSize counts as 1) or from the screen against the reference
// resolution (ScaleWithScreenSize, matching width or height or between them in log space, as Unity).
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] private float m_MatchWidthOrHeight;

        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }

        internal float ScaleFactor()
        {
            switch (m_UiScaleMode)
            {
                case ScaleMode.ConstantPixelSize: return m_ScaleFactor;
                case ScaleMode.ScaleWithScreenSize:
                    double w = System.Math.Log(Screen.width / m_ReferenceResolution.x, 2);
                    double h = System.Math.Log(Screen.height / m_ReferenceResolution.y, 2);
                    return (float)System.Math.Pow(2, w + (h - w) * m_MatchWidthOrHeight);
                default: return 1f;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null) canvas.Drive();
        }
    }
}

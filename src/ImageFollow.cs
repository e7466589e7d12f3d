/*
 * Mirrors Target's sprite onto this Image every frame at native size, and hides this Image
 * whenever Target has no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFollow : MonoBehaviour
{
    public Image Target;
    private Image m_Self;

    void Start()
    {
        m_Self = GetComponent<Image>();
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the Image is fetched here if
        // Start has not done so yet.
        if (m_Self == null)
            m_Self = GetComponent<Image>();
        m_Self.enabled = false;
    }
    void Update()
    {
        if (Target.sprite != null)
        {
            m_Self.enabled = true;
            m_Self.sprite = Target.sprite;
            // SetNativeSize runs on every frame, so any manual resize of this Image is
            // overwritten.
            m_Self.SetNativeSize();
        }
        else
        {
            m_Self.enabled = false;
        }
    }
}

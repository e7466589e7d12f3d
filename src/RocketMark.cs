using Excel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns a UI marker for this object and keeps it at the object's screen position; the marker is
/// destroyed with the object.
/// </summary>
public class RocketMark : MonoBehaviour
{
    [FieldName("标识图片")]
    public Sprite Mark;

    RectTransform m_Rect;

    void Start()
    {
        var go = Instantiate(RocketPanel.Instance.MarkPrefab, RocketPanel.Instance.MarkParent);
        var img = go.GetComponent<Image>();
        img.sprite = Mark;
        img.SetNativeSize();
        m_Rect = go.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (m_Rect == null)
        {
            return;
        }

        var dir = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport coordinates 0 to 1 scale to a 1920 by 1080 layout offset from the anchor, e.g.
        // viewport (0.5, 0.5) gives (480, 270).
        m_Rect.anchoredPosition = new Vector2(960 * dir.x, 540 * dir.y);
    }

    private void OnDestroy()
    {
        if (m_Rect != null)
        {
            Destroy(m_Rect.gameObject);
        }
    }
}

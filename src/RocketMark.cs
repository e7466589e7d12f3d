/*
 * Keeps a UI marker showing the Mark sprite over this object's screen position, creating it in
 * Start and destroying it along with this object.
 */
using Excel;
using UnityEngine;
using UnityEngine.UI;

public class RocketMark : MonoBehaviour
{
    [FieldName("标识图片")]
    public Sprite Mark;

    RectTransform m_Rect;

    void Start()
    {
        // Each instance makes its own marker under the panel's MarkParent, sized to the sprite.
        var go = Instantiate(RocketPanel.Instance.MarkPrefab, RocketPanel.Instance.MarkParent);
        var img = go.GetComponent<Image>();
        img.sprite = Mark;
        img.SetNativeSize();
        m_Rect = go.GetComponent<RectTransform>();
    }

    void Update()
    {
        // Does nothing until Start has created the marker.
        if (m_Rect == null)
        {
            return;
        }

        var dir = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport coordinates 0 to 1 span the 1920 by 1080 layout around the centred anchor, e.g.
        // viewport (0.5, 0.5), the screen centre, gives (0, 0).
        m_Rect.anchoredPosition = new Vector2(1920 * (dir.x - 0.5f), 1080 * (dir.y - 0.5f));
    }

    private void OnDestroy()
    {
        if (m_Rect != null)
        {
            Destroy(m_Rect.gameObject);
        }
    }
}

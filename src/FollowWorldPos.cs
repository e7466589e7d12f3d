/*
 * Places a UI rect over the world-space Target each frame by turning its viewport position into a
 * 1920-wide reference space.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowWorldPos : MonoBehaviour
{
    public Transform Target;
    public RectTransform Rect;
    // Update is called once per frame
    void Update()
    {
        if (Target != null)
        {
            var vec = Camera.main.WorldToViewportPoint(Target.position);
            // The height scales by the screen's aspect ratio, so on a 1920x1080 screen the top
            // edge maps to 1080.
            var fixVec = new Vector2(1920 * vec.x, 1920 * vec.y * Screen.height / Screen.width);
            Rect.anchoredPosition = fixVec;
        }
    }
}

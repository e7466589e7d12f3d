/*
 * Each frame, moves this UI element to Target's screen position as seen by the main camera. With
 * no Target, it stays where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFollowTool : MonoBehaviour
{
    [FieldName("文本组件")]
    public Text Text;

    [FieldName("图片组件")]
    public Image Image;

    [HideInInspector]
    public Transform Target;

    private RectTransform m_Rect;
    void Start()
    {
        m_Rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (Target != null)
        {
            m_Rect.position = Camera.main.WorldToScreenPoint(Target.transform.position);
        }
    }
}

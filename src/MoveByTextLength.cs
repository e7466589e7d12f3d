/*
 * Shifts this RectTransform along one axis in proportion to how far Target's text runs past
 * StartCount characters, and rechecks this every frame. The other axis is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveByTextLength : MonoBehaviour {

    // 水平移动
    [FieldName("水平移动")]
    public bool X = true;

    // 目标文本组件
    [FieldName("目标文本组件")]
    public Text Target;

    // 数量大于多少个字符开始移动
    [FieldName("数量大于多少个字符开始移动")]
    public int StartCount;

    // 每超出一个字符串移动多少
    [FieldName("每超出一个字符串移动多少")]
    public int MovePer;

    float m_StartPos;

    RectTransform m_Rect;

    void Start() {
        m_Rect = GetComponent<RectTransform>();
        // The base position is read once, so every later move is an offset from where the element
        // started.
        m_StartPos = X ? m_Rect.anchoredPosition.x:m_Rect.anchoredPosition.y;
    }

    void Update() {
        
        // 目标组件为空
        if (Target == null) return;

        // With StartCount 4, MovePer 10 and a 7-character text, the offset is (7-4)*10 = 30. At 4
        // or fewer characters the element snaps back to its base.
        if (Target.text.Length > StartCount) {
            if (X)
                m_Rect.anchoredPosition = new Vector2(m_StartPos + (Target.text.Length - StartCount) * MovePer,m_Rect.anchoredPosition.y);
            else
                m_Rect.anchoredPosition = new Vector2(m_Rect.anchoredPosition.x, m_StartPos + (Target.text.Length - StartCount) * MovePer);
        } else { 
            if(X)
                m_Rect.anchoredPosition = new Vector2(m_StartPos, m_Rect.anchoredPosition.y);
            else
                m_Rect.anchoredPosition = new Vector2(m_Rect.anchoredPosition.x, m_StartPos);
        } 

    }
}

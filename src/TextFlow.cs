/*
 * Scrolls a label that is too wide, like a marquee, while a linked circle image shows anything
 * other than its blank sprite. Update captures the label's text whenever the translation id
 * changes. After the circle has been non-blank for longer than the delay, it rotates the text one
 * character at a time at a rate set by the language. When the circle goes blank, ResetContent
 * restores the captured text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFlow : MonoBehaviour
{
    [FieldName("停留多久触发流动")]
    public float FlowStayTime = 2f;
    private float m_CurStayTime = 0f;
    private float m_StartFlowLength = 450f;

    private string InitialStr;
    private int InitialId;
    
    string m_CurStr;

    private bool m_Flow = false;
    
    private TransText m_Text;

    private float SpeedCn = 2f;
    private float SpeedEn = 6f;
    private float SpeedJp = 5f;

    /// <summary>
    /// Characters shifted per second for the current language; unlisted languages use the Chinese
    /// rate.
    /// </summary>
    private float Speed
    {
        get
        {
            switch ( BaseMonoSingleTon<GameManager>.Instance.LanguageId )
            {
                case LanguageId.Chinese:
                    return SpeedCn;
                case LanguageId.English:
                    return SpeedEn;
                case LanguageId.Japanese:
                    return SpeedJp;
                default:
                    return SpeedCn;
            }
        }
    }

    void Start()
    {
        m_Text = GetComponent<TransText>();
    }

    void Update()
    {
        // Refreshes the stored text when the translation id changes, also mid-scroll, so the
        // new translation replaces the rotated text as the original.
        if (InitialId != m_Text.transId)
        {
            InitialId = m_Text.transId;
            InitialStr = new string(m_Text.text.ToCharArray());
            
            
            // Text wider than 450 units will scroll. It gets a trailing full-width space as a gap
            // where the end meets the restarted beginning, and left alignment so the rotation is
            // visible.
            if (ToolFun.CalculateLengthOfText(m_Text.text,m_Text) > m_StartFlowLength)
            {
                InitialStr = m_Text.text + "　";
                m_Text.alignment = TextAnchor.MiddleLeft;
            }
            else
            {
                m_Text.alignment = TextAnchor.MiddleCenter;
            }
            
            m_CurStr = new string(InitialStr.ToCharArray());
        }

        // Checks the width of the text currently shown; at Speed 6 one character moves from front
        // to back about every 0.17 seconds.
        if (m_Flow && ToolFun.CalculateLengthOfText(m_Text.text,m_Text) > m_StartFlowLength)
        {
            m_CD += Time.deltaTime;
            if (m_CD > 1 / Speed)
            {
                m_CD = 0;
                var t = m_CurStr[0];
                m_CurStr = m_CurStr.Substring(1, m_CurStr.Length - 1) + t;
                m_Text.text = m_CurStr;
            }
        }

        // While the circle shows any sprite other than this name, the delay timer runs and m_Flow
        // turns on after delay (1 second).
        if (Circle.sprite.name != "空白128")
        {
            curDelay += Time.deltaTime;
            if (curDelay > delay)
            {
                m_Flow = true;
            }
        }
        else
        {
            curDelay = 0f;
            if (m_Flow)
            {
                ResetContent();
            }
        }
    }

    public void ResetContent()
    {
        // Before any id has been captured there is no stored text to restore, so only the flag is
        // cleared.
        if (InitialId != 0)
        {
            if (string.IsNullOrEmpty(InitialStr))
            {
                m_Text.text = "";
                m_CurStr = "";
            }
            else
            {
                m_Text.text = new string(InitialStr.ToCharArray());
                m_CurStr = new string(m_Text.text.ToCharArray());
            }
        }
        
        m_Flow = false;
    }

    public TransImage Circle;

    private float m_CD;

    private float curDelay = 0f;
    private float delay = 1;
}

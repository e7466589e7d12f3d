/*
 * Makes this object's colors copy one or more target components' colors every frame, either the
 * whole color or only the alpha. Start caches the components to recolor once: with ContainChild
 * set it gathers arrays from this object and its children, otherwise it takes single components
 * from this object only. Update then pairs each component kind with its own target field: Image
 * with TargetImage, SpriteRenderer with TargetSpriteRender, and likewise for Text and
 * TextMeshProUGUI. SetColor decides whether the RGB channels are kept or replaced.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 颜色跟随
/// </summary>
public class ColorFollow : MonoBehaviour
{
    [FieldName("仅同步透明度")]
    public bool OnlyAlpha;
    [FieldName("子物体也同步")]
    public bool ContainChild;
    [FieldName("目标Image")]
    public Image TargetImage;
    [FieldName("目标SpriteRender")]
    public SpriteRenderer TargetSpriteRender;
    [FieldName("目标Text")]
    public Text TargetText;
    [FieldName("目标TextMeshProUGUI")]
    public TextMeshProUGUI TargetTextMeshProUGUI;

    Image m_Image;
    SpriteRenderer m_SpriteRenderer;
    Text m_Text;
    TextMeshProUGUI m_TextMeshProUGUI;

    /// <summary>
    /// Filled only when ContainChild is true; the single-component fields above are filled only
    /// when it is false, so Update must branch on the same flag.
    /// </summary>
    Image[] m_Images;
    SpriteRenderer[] m_SpriteRenderers;
    Text[] m_Texts;
    TextMeshProUGUI[] m_TextMeshProUGUIs;
    /// <summary>
    /// The lookup runs once, so components added later, or children that are inactive at Start, are
    /// not picked up. Changing ContainChild after Start leaves Update reading fields that were
    /// never filled.
    /// </summary>
    void Start()
    {
        if (ContainChild)
        {
            // GetComponentsInChildren also returns components on this object itself. A target that
            // sits under this object is included too and simply copies its own color.
            m_Images = GetComponentsInChildren<Image>();
            m_SpriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            m_Texts = GetComponentsInChildren<Text>();
            m_TextMeshProUGUIs = GetComponentsInChildren<TextMeshProUGUI>();
        }
        else
        {
            // Any of these can be null when this object lacks that component; Update checks each
            // one before using it.
            m_Image = GetComponent<Image>();
            m_SpriteRenderer = GetComponent<SpriteRenderer>();
            m_Text = GetComponent<Text>();
            m_TextMeshProUGUI = GetComponent<TextMeshProUGUI>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each array copies from its own target field, so a component kind is only updated when
        // its matching target is assigned.
        if (ContainChild)
        {
            if(m_Images != null && m_Images.Length > 0 && TargetImage != null)
            {
                m_Images.ForEach((a) => { a.color = SetColor(a.color, TargetImage.color); });
            }
            if (m_SpriteRenderers != null && m_SpriteRenderers.Length > 0 && TargetSpriteRender != null)
            {
                m_SpriteRenderers.ForEach((a) => { a.color = SetColor(a.color, TargetSpriteRender.color); });
            }
            if (m_Texts != null && m_Texts.Length > 0 && TargetText != null)
            {
                m_Texts.ForEach((a) => { a.color = SetColor(a.color, TargetText.color); });
            }
            if (m_TextMeshProUGUIs != null && m_TextMeshProUGUIs.Length > 0 && TargetTextMeshProUGUI != null)
            {
                m_TextMeshProUGUIs.ForEach((a) => { a.color = SetColor(a.color, TargetTextMeshProUGUI.color); });
            }
        }
        else
        {
            // Only TargetImage is logged, and it is checked every frame; each copy below runs only
            // when its target is assigned.
            if (TargetImage == null)
            {
                Debug.LogError("颜色跟随为空:"+this.name);
            }

            if (m_Image != null && TargetImage != null)
            {
                m_Image.color = SetColor(m_Image.color, TargetImage.color);
            }
            if (m_SpriteRenderer != null && TargetSpriteRender != null)
            {
                m_SpriteRenderer.color = SetColor(m_SpriteRenderer.color, TargetSpriteRender.color);
            }
            if (m_Text != null && TargetText != null)
            {
                m_Text.color = SetColor(m_Text.color, TargetText.color);
            }
            if (m_TextMeshProUGUI != null && TargetTextMeshProUGUI != null)
            {
                m_TextMeshProUGUI.color = SetColor(m_TextMeshProUGUI.color, TargetTextMeshProUGUI.color);
            }
        }
       
    }

    /// <summary>
    /// With OnlyAlpha, old (1,0,0,1) and target (0,1,0,0.5) give (1,0,0,0.5); without it the result
    /// is (0,1,0,0.5).
    /// </summary>
    private Color SetColor(Color oldColor, Color targetColor)
    {
        if (OnlyAlpha)
        {
            return new Color(oldColor.r, oldColor.g, oldColor.b, targetColor.a);
        }
        else
        {
            return targetColor;
        }
    }
}

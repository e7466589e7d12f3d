/*
 * Each frame, copies a target UI element's color onto each assigned Text, TextMeshProUGUI and
 * Image of its own, passing it through ToolFun.SetAlpha when OnlyAlpha is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ColorFollowTarget : MonoBehaviour
{
    public bool OnlyAlpha;

    public Text SelfText;
    public TextMeshProUGUI SelfMeshPro;
    public Image SelfImage;

    public Text TargetText;
    public TextMeshProUGUI TargetMeshPro;
    public Image TargetImage;
    /// <summary>
    /// GetColor is called again for each assigned element, so every element reads the same source
    /// within a frame.
    /// </summary>
    private void Update()
    {
        if (SelfText != null)
        {
            if (OnlyAlpha)
            {
                SelfText.color = ToolFun.SetAlpha(SelfText.color, GetColor());
            }
            else
            {
                SelfText.color = GetColor();
            }
        }
        if (SelfMeshPro != null)
        {
            if (OnlyAlpha)
            {
                SelfMeshPro.color = ToolFun.SetAlpha(SelfMeshPro.color, GetColor());
            }
            else
            {
                SelfMeshPro.color = GetColor();
            }
        }
        if (SelfImage != null)
        {
            if (OnlyAlpha)
            {
                SelfImage.color = ToolFun.SetAlpha(SelfImage.color, GetColor());
            }
            else
            {
                SelfImage.color = GetColor();
            }
        }
    }

    public Color GetColor()
    {
        // The source is chosen in the order TargetText, TargetMeshPro, TargetImage, and the first
        // non-null one wins; TargetImage is read without a null check when both of the others are
        // null.
        if (TargetText != null)
        {
            return TargetText.color;
        }
        else if (TargetMeshPro != null)
        {
            return TargetMeshPro.color;
        }

        return TargetImage.color;
    }
}

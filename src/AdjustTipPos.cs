/*
 * Keeps a key-tip rectangle centred on its label: when the label's text changes or its colour is
 * not white, it shifts the rectangle left by half the measured text width and whitens the label,
 * line and icon.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 由于中文需要重新布局所以动态修改
/// </summary>
public class AdjustTipPos : MonoBehaviour
{
	public Image keyTip;
	public Image Line;
	public Text TargetText;
	public RectTransform SelfRect;
	public int Offset;
	private string m_OldContent;

	private void LateUpdate()
	{
		if (!string.IsNullOrEmpty(TargetText.text))
		{//如果内容为空，说明按键解绑了，就不需要更新显示
			if (m_OldContent != TargetText.text || TargetText.color != Color.white)
			{
				m_OldContent = TargetText.text;
				// Half the width, scaled by this object's x scale. For example, width 60, scale 1
				// and Offset 100 give an x of 70.
				int num = (int)(ToolFun.CalculateLengthOfText(TargetText.text, TargetText) / 2f * transform.localScale.x);
				SelfRect.anchoredPosition = new Vector2(Offset - num, SelfRect.anchoredPosition.y);
				TargetText.color = Color.white;
				Line.color = Color.white;
				keyTip.color = Color.white;
			}
		}
	}
}

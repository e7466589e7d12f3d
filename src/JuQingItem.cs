/*
 * Shows one recall-group config row: setting ItemId looks up the row, hides the selection, mask
 * and play overlays, and fills in the thumbnail and title.
 */
using UnityEngine;
using UnityEngine.UI;

public class JuQingItem : MonoBehaviour
{
    [FieldName("背景框")]
    public Image BgFrame;
    [FieldName("选中框")]
    public Image SelectedFrame;
    [FieldName("缩略图")]
    public Image Thumb;
    [FieldName("播放按钮")]
    public Image Play;
    [FieldName("遮罩")]
    public Image Mask;
    [FieldName("标题")]
    public TransText Title;
    private int m_ItemId;
    public int ItemId
    {
        get => m_ItemId;
        set
        {
            m_ItemId = value;
            var config = BaseSingleTon<ConfigManager>.Instance.cfgRecallGroup[value];
            SelectedFrame.gameObject.SetActive(false);
            Mask.gameObject.SetActive(false);
            Play.gameObject.SetActive(false);
            // The thumbnail is loaded asynchronously with a permanent load type, so it can appear
            // after the title text.
            Thumb.SetSpriteAsync(config.thumb, false, AssetLoadType.Permanent);
            Title.UpdateTrans(config.title);
        }
    }
}

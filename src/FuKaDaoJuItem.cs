/*
 * Shows one prop or spell-card slot whose look depends only on the value assigned to ItemId. -1
 * empties the slot, an owned item shows its large icon, and an unowned one shows a locked
 * placeholder. Ownership is read from the first save's data on every assignment, so assigning the
 * same id again refreshes the slot.
 */
using UnityEngine;

public class FuKaDaoJuItem : MonoBehaviour
{
    private int m_ItemId;
    public int ItemId
    {
        get => m_ItemId;
        set
        {
            m_ItemId = value;
            // -1 marks an empty slot: both state children and the TransImage are turned off, and
            // returning here skips the raycastTarget line below.
            if (m_ItemId == -1)
            {
                ImageEx.SetSpriteAsync(Icon, "雪花空");
                transform.Find("已解锁").gameObject.SetActive(false);
                transform.Find("未解锁").gameObject.SetActive(false);
                GetComponent<TransImage>().enabled = false;
                return;
            }
            
            GetComponent<TransImage>().enabled = true;
            if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.Data.ContainPropOrSpellCard(m_ItemId))
            {
                transform.Find("已解锁").gameObject.SetActive(true);
                transform.Find("未解锁").gameObject.SetActive(false);
                Icon.gameObject.SetActive(true);
                // Ids of 100 or more are looked up as props and lower ids as spell cards; e.g. 150
                // reads PropsDic[150], 7 reads SpellCardDic[7].
                var icon = m_ItemId >= 100 ? DataMgr.PropsDic[m_ItemId].iconNormal : DataMgr.SpellCardDic[m_ItemId].iconNormal;
                ImageEx.SetSpriteAsync(Icon, ToolFun.PathAdd(DataMgr.AssetPathDic[icon],"大0"), true);
            }
            else
            {
                transform.Find("已解锁").gameObject.SetActive(false);
                transform.Find("未解锁").gameObject.SetActive(true);
                Icon.gameObject.SetActive(false);
                ImageEx.SetSpriteAsync(Icon, "神秘人");
            }
            GetComponent<TransImage>().raycastTarget = true;
        }
    }

    [FieldNameAttribute("底框")]
    public TransImage Bg;
    [FieldNameAttribute("元素图片")]
    public TransImage Icon;
}

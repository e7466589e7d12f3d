/*
 * Shows one role's portrait and name sprites for the config row selected through ItemId; an index
 * of -1 hides the whole item instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoleItem : MonoBehaviour
{
    private int m_ItemId;

    [FieldName("头像")]
    public TransImage Portrait;
    [FieldName("名字")]
    public TransImage Name;

    public int ItemId
    {
        get { return m_ItemId; }
        // Assigning the index drives all display, so the item refreshes only when ItemId is set,
        // and any other index must exist in cfgRole.
        set
        {
            m_ItemId = value;
            if (m_ItemId == -1)
            {
                gameObject.SetActive(false);
                return;
            }
            
            gameObject.SetActive(true);
            
            // An empty condition counts as unlocked; otherwise the condition string is evaluated,
            // and a failing check shows the fixed placeholder sprites below.
            if (string.IsNullOrEmpty(BaseSingleTon<ConfigManager>.Instance.cfgRole[m_ItemId].condition) 
                || ToolFun.ExecuteJudgeEvents(BaseSingleTon<ConfigManager>.Instance.cfgRole[m_ItemId].condition))
            {
                Portrait.SetSpriteAsync(BaseSingleTon<ConfigManager>.Instance.cfgRole[m_ItemId].portrait);
                Name.SetSpriteAsync(BaseSingleTon<ConfigManager>.Instance.cfgRole[m_ItemId].name);
            }
            else
            {
                Portrait.SetSpriteAsync("小黑小头像");
                Name.SetSpriteAsync("神秘人");
            }
        }
    }
}

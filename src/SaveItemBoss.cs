/*
 * On every enable, picks a badge sprite for one boss from the save record whose Index matches
 * SaveIndex. The challenge level's state overrides the normal level's, and with no progress on
 * either a fixed empty sprite is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveItemBoss : MonoBehaviour
{
    [FieldName("存档索引")]
    public int SaveIndex;
    [FieldName("普通关ID")]
    public int Normal;
    [FieldName("挑战关ID")]
    public int Challenge;

    [FieldName("通过普通关")]
    public string Sprite1;
    [FieldName("通过挑战关")]
    public string Sprite2;
    [FieldName("无伤挑战关")]
    public string Sprite3;
    private TransImage m_Image;
    private string m_OldPicture;
    void OnEnable()
    {
        m_Image = GetComponent<TransImage>();
        
        // 0 means neither level has a positive state; 1 means only the normal level has one.
        int state = 0;
        BaseSingleTon<SaveManager>.Instance.Save1.Save1Datas.ForEach((a) =>
        {
            if (a != null && a.Index == SaveIndex)
            {
                if (a.TaskStateDic[Normal].State > 0)
                    state = 1;
            }
        });
        
        // Runs after the normal-level pass so a positive challenge state overwrites its result;
        // for example, challenge State 1 gives 2 (Sprite2) and State 2 gives 3 (Sprite3).
        BaseSingleTon<SaveManager>.Instance.Save1.Save1Datas.ForEach((a) =>
        {
            if (a != null && a.Index == SaveIndex)
            {
                if (a.TaskStateDic[Challenge].State > 0)
                    state = a.TaskStateDic[Challenge].State+1;
            }
        });

        switch (state)
        {
            case 1:
                m_Image.SetSpriteAsync(Sprite1);
                break;
            case 2:
                m_Image.SetSpriteAsync(Sprite2);
                break;
            // States 3, 4 and 5 all show Sprite3.
            case 3:
                m_Image.SetSpriteAsync(Sprite3);
                break;
            case 4:
                m_Image.SetSpriteAsync(Sprite3);
                break;
            case 5:
                m_Image.SetSpriteAsync(Sprite3);
                break;
            default:
                m_Image.SetSpriteAsync("雪花空");
                break;
        }
    }
}

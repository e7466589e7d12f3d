/*
 * Holds the scene's single Aya setup: a state flag, the flash animation names and the flash effect
 * templates. It is reached through Instance, which is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using Spine.Unity;

public class AyaConfig : MonoBehaviour
{
    public static AyaConfig Instance;

    [FieldName("阿文状态，0穿衣 1脱衣")]
    public int State;

    [FieldName("闪现消失动画")]
    public string FlashAnimName;

    [FieldName("闪现出现动画")]
    public string FlashAnimName1;

    [FieldName("闪现消失起点特效，以身上的为模板创建")]
    public GameObject FlashEffect1;

    [FieldName("闪现消失终点特效，以身上的为模板创建")]
    public GameObject FlashEffect2;

    private void Awake()
    {
        Instance = this;
    }
    private void OnDestroy()
    {
        Instance = null;
    }
}

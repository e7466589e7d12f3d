/*
 * Holds a grayscale key and asks the Graphic on the same object to rebuild its material.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面元素的材质效果（灰度），改变MaterialKey后调用MarkDirty通知重新生成材质
/// </summary>
public class UIMaterialEffect : MonoBehaviour
{
    public struct EffectKey
    {
        /// <summary>
        /// 灰度，0为正常显示
        /// </summary>
        public byte grayScale;
    }

    public EffectKey MaterialKey { get; set; }

    public void MarkDirty()
    {
        Graphic graphic = GetComponent<Graphic>();
        // Setting MaterialKey alone triggers nothing. Without a Graphic, this call does nothing.
        if (graphic != null) graphic.SetMaterialDirty();
    }
}

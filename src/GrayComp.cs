/*
 * Grays out a UI element by writing a clamped 0–255 gray level into the material key of a
 * companion UIMaterialEffect and marking it dirty. The UIMaterialEffect is fetched or added
 * without saving on first refresh. The level is re-applied on Awake, after animation property
 * changes and whenever the key drifts from the field. It is reset to 0 on destroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

/// <summary>
/// 将目标元素灰度化的MonoBehaviour.
/// 灰度级别在运行中修改时会重新刷新.
/// </summary>
public class GrayComp : MonoBehaviour
{
    [SerializeField, Range(0, 255)] private int grayScale;

    private UIMaterialEffect _materialEffect;
    /// <summary>把 Graphic 变为灰度。0表示正常显示</summary>
    public int GrayScale
    {
        get => grayScale;

        set
        {
            // Clamping comes before the equality check, so setting 300 while the level is already
            // 255 does nothing.
            value = Mathf.Clamp(value, 0, 255);
            if (grayScale == value) { return; }
            grayScale = value;
   
            Refresh();
        }
    }



    private void Awake()
    {
        Refresh();
    }

    private void Update()
    {
        // Picks up changes to the serialized field that did not go through the GrayScale setter.
        if (_materialEffect.MaterialKey.grayScale != grayScale)
        {
            Refresh();
        }
    }

    private void OnDestroy()
    {
        if (_materialEffect == null) { return; }

        // 关闭灰度
        var uie = _materialEffect.MaterialKey;
        uie.grayScale = 0;
        _materialEffect.MaterialKey = uie;
        _materialEffect.MarkDirty(); // 需要更新材料名称。向 graphics 发送材料更新过程通知
    }


    /// <summary>
    /// 刷新灰度
    /// </summary>
    private void Refresh()
    {
        if (!_materialEffect)
        {
            _materialEffect = this.GetOrAddComponentDontSave<UIMaterialEffect>();
        }
        // 改变材料/图案（使用材料名称标识器进行比较，当灰度改变时更新实例请参阅 MaterialKey）
        var uie = _materialEffect.MaterialKey;
        uie.grayScale = (byte)grayScale;
        _materialEffect.MaterialKey = uie;
        _materialEffect.MarkDirty(); // 需要更新材料名称。向 graphics 发送材料更新过程通知
    }

    private void OnDidApplyAnimationProperties()
    {
        Refresh();
    }
}

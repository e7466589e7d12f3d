/*
 * Unset markers: float.MinValue in every component lies outside any normal coordinate or color, so
 * zero stays a valid value to store.
 */
using UnityEngine;

/// <summary>
/// 表示"未设置"的默认值（正常情况下不会出现的值），以及存档加密的密钥
/// </summary>
public static class DefaultDef
{
    public static readonly float Float = float.MinValue;
    public static readonly Vector2 Vector2 = new Vector2(float.MinValue, float.MinValue);
    public static readonly Vector3 Vector3 = new Vector3(float.MinValue, float.MinValue, float.MinValue);
    public static readonly Color Color = new Color(float.MinValue, float.MinValue, float.MinValue, float.MinValue);

    /// <summary>
    /// 存档AES密钥（32个字符）
    /// </summary>
    public static readonly string Key = "tortabex-save-aes-key-0000000000";
}

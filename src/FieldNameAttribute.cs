/*
 * Carries a display name and an optional color string for a field; the attribute only stores them.
 */
using System;

/// <summary>
/// 字段在检视面板上显示的名称，可带一个 "#RRGGBB" 颜色
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class FieldNameAttribute : Attribute
{
    public readonly string Name;
    public readonly string Color;

    public FieldNameAttribute(string name, string color = null)
    {
        Name = name;
        Color = color;
    }
}

/*
 * Stores a display name on an enum member; GetMask reads it to find a mask prefab.
 */
using System;

/// <summary>
/// 枚举值（或枚举类型字段）在检视面板上显示的名称
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumNameAttribute : Attribute
{
    public readonly string Name;

    public EnumNameAttribute(string name)
    {
        Name = name;
    }
}

/*
 * Pairs a material with a use count that starts at 1 for its first holder.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 资料管理/图案数据
/// </summary>
public sealed class MaterialRef
{
    public Material Material { get; }

    public int RefCount { get; set; }

    public MaterialRef(Material material)
    {
        Material = material;
        RefCount = 1;
    }
}

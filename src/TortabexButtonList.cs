using System;
using System.Collections.Generic;

/// <summary>
/// Unity does not serialize a list nested inside an array, so this struct wraps the list for a
/// TortabexButtonList array.
/// </summary>
[Serializable]
public struct TortabexButtonList    // 用 结构体版List 的方式去处理 List，使其能在数组中保存显示。
{
    public List<TortabexButton> Buttons;    // 刚好是一个按钮数组
}

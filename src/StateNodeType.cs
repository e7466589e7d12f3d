/// 状态节点的类型
public enum StateNodeType
{
    /// <summary>
    /// Values are implicit from 0 in order, so inserting shifts later ones.
    /// </summary>
    [EnumName("等待选择")]
    WaitSelect,
    [EnumName("激活")]
    Active,
    [EnumName("颜色")]
    Color,
    [EnumName("灰度")]
    Gray,
}

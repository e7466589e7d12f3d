/// <summary>
/// 资源类型
/// </summary>
public enum ResType
{
    /// <summary>
    /// Explicit values leave gaps of 10 so new kinds can sit between them without renumbering.
    /// </summary>
    Temp = 10,                      //临时资源，随切换销毁（可以不用，因为目前用MB控制）
    Long = 20,                      //长期资源（可以不用，因为目前用MB控制）
}

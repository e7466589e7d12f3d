/// <summary>
/// Spine动画队列的循环模式
/// </summary>
public enum SpineAnimQueueMode
{
    /// <summary>
    /// LoopLast at 0 makes it the default for an unset serialized field.
    /// </summary>
    [EnumName("循环最后一个")]
    LoopLast = 0,   //循环最后一个
    [EnumName("都不循环")]
    LoopNone = 10,  //都不循环
    [EnumName("循环整个队列")]
    LoopAll = 20,   //循环整个队列
}

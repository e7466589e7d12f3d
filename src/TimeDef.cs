using UnityEngine;

public static class  TimeDef
{
    /// <summary>
    /// Multiply seconds by this for milliseconds, so 2.5 seconds gives 2500.
    /// </summary>
    public const int Second2MillionSecond = 1000;   //1秒转换为 1000毫秒
}

/// <summary>
/// Trigger sources; Mouse defaults to 0 and later values leave numeric gaps.
/// </summary>
public enum CallMode
{
    Mouse,
    Key = 1,
    Input = 2,
    Click = 3,
    Other = 10,
    Special = 20,
}

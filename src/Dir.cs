/// <summary>
/// Four directions plus None, spaced by tens so stored values stay fixed.
/// </summary>
public enum Dir
{
    None = 0,
    Up=10,
    Down=20,
    Left=30,
    Right=40
}

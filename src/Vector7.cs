/// <summary>
/// 7个浮点数（镜头拉近：A、B位置，C移动用时，D移回用时，E大小，F缩放用时，G缩回用时）
/// </summary>
public struct Vector7
{
    public float A;
    public float B;
    public float C;
    public float D;
    public float E;
    public float F;
    public float G;

    /// <summary>
    /// The arguments are assigned in order, a to g, so callers must pass the seven values in the
    /// order the summary lists.
    /// </summary>
    public Vector7(float a, float b, float c, float d, float e, float f, float g)
    {
        A = a;
        B = b;
        C = c;
        D = d;
        E = e;
        F = f;
        G = g;
    }
}

/// <summary>
/// Two-member axis enum; V takes value 0 and H value 1.
/// </summary>
public enum Axis
{
    V,
    H
}

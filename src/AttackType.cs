/// <summary>
/// Attack kinds; None is 0 and IceDash is fixed at 10.
/// </summary>
public enum AttackType
{
    None,
    IceDash = 10
}

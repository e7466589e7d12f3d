/// <summary>
/// Two color modes for effects: Blend at 0, Additive at 1.
/// </summary>
public enum EffectColorMode
{
    Blend,
    Additive
}

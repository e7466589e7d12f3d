/// <summary>
/// Dialogue kinds: Normal 0, Action 1, and the end-of-battle member 战末 at 2.
/// </summary>
public enum DialogueType
{
    Normal,
    Action,
    战末
}

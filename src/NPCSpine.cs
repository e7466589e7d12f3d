/// <summary>
/// Declares a SpineBase subtype that adds no members of its own.
/// </summary>
public class NPCSpine : SpineBase
{
}

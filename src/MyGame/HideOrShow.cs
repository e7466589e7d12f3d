/*
 * A two-state visibility choice, with Hide as 0, the default value.
 */
namespace MyGame
{
    public enum HideOrShow
    {
        Hide = 0,
        Show = 1,
    }
}

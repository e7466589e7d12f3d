/*
 * The supported languages, with Chinese at 0 as the default value.
 */
namespace MyGame
{
    public enum LanguageId
    {
        Chinese = 0,
        English = 1,
        Japanese = 2,
    }
}

/*
 * Holds hex color strings in #RRGGBB form, as used by HTML-style color tags.
 */
namespace MyGame
{
    public static class HtmlColorDef
    {
        public const string ForestGreen = "#228B22";
        public const string AliceBlue = "#1E90FF";
        public const string BilibiliPink = "#FA7299";
        public const string Violet = "#EE82EE";
    }
}

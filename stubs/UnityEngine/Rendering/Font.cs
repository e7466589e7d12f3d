// Stands in for Unity's Font and CharacterInfo (FontStyle is with the UI's text enums): a font
// with no glyph data whose glyph advance is a fixed share of the size (CJK glyphs a full em,
// others half), enough for the code that measures text widths.
namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        // Pixels from this glyph's origin to the next one's.
        public int advance;
    }

    public class Font : Object
    {
        // Glyphs need no rasterising headless.
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (size <= 0) size = 14;
            info = new CharacterInfo { index = ch, size = size, style = style, advance = ch >= 0x2E80 ? size : (size + 1) / 2 };
            return true;
        }
    }
}

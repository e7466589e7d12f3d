// Not Unity API: the plain rule by which the text stand-ins (Text, TMP_Text) estimate their laid-out
// size, as no font is rasterised. Rich-text tags (<...>) take no room. A character is fontSize wide if
// it is full-width (CJK, kana, hangul, full-width forms: code point U+2E80 and above), half that
// otherwise; a line is fontSize * 1.2 high. Lines break at '\n' and, when a wrap width above zero is
// given, wherever the next character would pass that width.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    internal static class TextMeasure
    {
        static readonly Regex Tags = new Regex("<[^<>]*>");

        static float CharWidth(char c, float fontSize) => c >= '\u2E80' ? fontSize : fontSize * 0.5f;

        /// <summary>Width of the widest line, no wrapping.</summary>
        internal static float Width(string text, float fontSize)
        {
            float widest = 0;
            foreach (string line in Lines(text))
            {
                float w = 0;
                foreach (char c in line) w += CharWidth(c, fontSize);
                widest = Math.Max(widest, w);
            }
            return widest;
        }

        /// <summary>Height of all lines, wrapped at wrapWidth when that is above zero.</summary>
        internal static float Height(string text, float fontSize, float wrapWidth)
        {
            int count = 0;
            foreach (string line in Lines(text))
            {
                count++;
                float w = 0;
                foreach (char c in line)
                {
                    float cw = CharWidth(c, fontSize);
                    if (wrapWidth > 0 && w > 0 && w + cw > wrapWidth) { count++; w = 0; }
                    w += cw;
                }
            }
            return count * fontSize * 1.2f;
        }

        static string[] Lines(string text) => Tags.Replace(text ?? "", "").Split('\n');
    }
}

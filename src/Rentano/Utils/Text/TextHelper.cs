using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Rentano.Utils.Text
{
    /// <summary>
    /// Helper class for textual data.
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// Czyści tekst z taniego wyglądu.
        /// </summary>
        /// <param name="toClear">Tekst do wyczyszczenia.</param>
        /// <returns></returns>
        public static string Clear(string toClear)
        {
            // Null and empty input come back unchanged, so callers may pass either without a
            // check.
            if (string.IsNullOrEmpty(toClear))
                return toClear;

            // Trimming runs before line endings are normalised, so every later step sees only CRLF
            // breaks.
            toClear = UnixToDos(toClear.Trim());
            toClear = toClear.Replace('\t', ' ');
            // Bullet glyphs, including private-use code points and their HTML entity form, all
            // collapse to a plain hyphen.
            toClear = Regex.Replace(toClear, @"(•|\uF0A7|\uF076|\uF0D8|\uF02D|&#61485;)", "-");
            // Typographic opening and closing quotes become a straight double quote.
            toClear = Regex.Replace(toClear, @"(„|”|“|”)", "\"");
            return toClear;
        }

        /// Usuń niedozwolone przez system Windows znaki
        public static string ToSafeFile(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            var chars = str.ToCharArray();
            // Each character here maps to the one at the same index in charsRepTxt, so both
            // strings must stay equal in length.
            var charsRep = "ąćęłńóśźżĄĆĘŁŃÓŚŹŻ-&";
            // Hyphen and ampersand map to spaces, which the final Replace then removes.
            var charsRepTxt = "acelnoszzACELNOSZZ  ";
            for (int i = 0; i < chars.Length; i++)
            {
                var indexOf = charsRep.IndexOf(chars[i]);
                if (indexOf != -1)
                {
                    chars[i] = charsRepTxt[indexOf];
                }
                else
                {
                    // Invalid file name characters become spaces, which are stripped along with
                    // any spaces already in the input.
                    indexOf = Array.IndexOf(Path.GetInvalidFileNameChars(), chars[i]);
                    if (indexOf != -1)
                        chars[i] = ' ';
                }
            }
            // All spaces are dropped, so "Zażółć gęślą" becomes "Zazolcgesla".
            return new string(chars).Replace(" ", "");
        }

        /// <summary>
        /// Konwertuj tekst z formatu unixowego na dos.
        /// </summary>
        /// <param name="text">Tekst do konwersji.</param>
        /// <returns></returns>
        public static string UnixToDos(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            StringBuilder sb = new StringBuilder(text);
            // CRLF is folded to LF first, so an existing CRLF does not become CRLFCRLF; lone CR
            // then counts as a break too.
            return sb.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\r\n").ToString();
        }

        /// <summary>
        /// Zamienia tekst łamiący linię na zastępczy znak lub sekwencję.
        /// </summary>
        /// <param name="text">Tekst do konwersji.</param>
        /// <param name="replacement">Tekst zastępczy.</param>
        /// <returns></returns>
        public static string ReplaceLineBreaks(string text, string replacement)
        {
            // The replacement is checked before the empty-text shortcut, so a null replacement
            // always throws.
            if (replacement == null)
                throw new ArgumentNullException("replacement");
            if (string.IsNullOrEmpty(text))
                return text;

            text = UnixToDos(text);
            // A run of consecutive breaks becomes one replacement, so "a\n\nb" with "|" gives
            // "a|b".
            return Regex.Replace(text, @"(\r\n)+", replacement);
        }

        /// <summary>
        /// Usuwa wszystkie znaki łamiące wiersz.
        /// </summary>
        /// <param name="text">Tekst do konwersji.</param>
        /// <returns></returns>
        public static string RemoveLineBreaks(string text)
        {
            return ReplaceLineBreaks(text, "");
        }

        /// <summary>
        /// Usuwa kolejne wystąpienia tego sameog tekstu.
        /// </summary>
        /// <param name="text">Tekst na wejściu.</param>
        /// <param name="search">Poszukiwany fragment.</param>
        /// <returns></returns>
        public static string RemoveMoreThanOne(string text, string search)
        {
            if (search == null)
                throw new ArgumentNullException("search");
            if (string.IsNullOrEmpty(text))
                return text;

            // The search text is escaped so regex metacharacters match literally; "a,,,b" with ","
            // gives "a,b".
            return Regex.Replace(text, "(" + Regex.Escape(search) + ")+", search);
        }
    }
}

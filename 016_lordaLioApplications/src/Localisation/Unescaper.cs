/*
 * Turns backslash escape sequences in a string into the characters they stand for, using a lookup
 * table that the static constructor builds once. Only the seven escapes in the table are decoded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace lordaLio.Applications.Localisation
{
    class Unescaper
    {
        static SortedDictionary<char, char> EscapeMap;
        static Unescaper()
        {
            EscapeMap = new SortedDictionary<char, char>()
            { 
                { '\'', '\''}, { '\"', '"' }, { '\\', '\\' }, 
                { 'n', '\n'}, { 'r', '\r' }, { 't', '\t' }, { '0', '\0'}
            };
        }
        /// <summary>
        /// unescapes only simple escape sequences such as \\, \n and \"
        /// </summary>
        internal static string UnescapeSimple(string escaped)
        {
            if (escaped == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            bool backslash = false;
            int start = 0;
            for (int i = 0; i < escaped.Length; i++)
            {
                if (!backslash)
                {
                    if (escaped[i] == '\\')
                    {
                        backslash = true;
                    }
                    continue;
                }
                if (backslash)
                {
                    char e;
                    // An escape not in the table, such as \x, keeps both the backslash and the
                    // character. The flag is cleared either way, so the next character is read as
                    // plain text.
                    if (EscapeMap.TryGetValue(escaped[i], out e))
                    {
                        // For "a\nb", the backslash sets the flag at i=1 and 'n' matches at i=2.
                        // Substring(0, 1) copies "a" without the backslash, then a newline is
                        // appended and start moves to 3.
                        sb.Append(escaped.Substring(start, i - start - 1));
                        sb.Append(e);
                        start = i + 1;
                    }
                    backslash = false;
                }
            }
            // Copies the unescaped tail, including a lone trailing backslash, or the whole input
            // if nothing matched.
            sb.Append(escaped.Substring(start));
            return sb.ToString();
        }
    }
}

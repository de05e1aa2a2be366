using System.Collections.Generic;
using System.Text;

namespace garviNix.Localisation
{
	/// <summary>
	/// Contains method to unescape a string by interpreting backslashes (\) 
	/// </summary>
	/// <example>"Hello\nWorld" => "Hello"CR/LF"World"</example>
	/// <remarks>
	/// Escape sequences according to https://msdn.microsoft.com/en-us/library/h21280bw.aspx:
	/// \t 	Tab
	/// \' 	Single quote
	/// \" 	Double quote
	/// \\ 	Backslash
	/// \0 	Null
	/// \n 	New line
	/// \r 	Carriage return
	/// 
	/// \xhhhh 	Hexadecimal representation of the character with the encoding specified by h. This escape sequence must have four hex digits. For example, "\x0041" is "A" and "\x03a3" (upper-case sigma) is "Σ".
	/// \xhhh 	Hexadecimal representation of the character with the encoding specified by h. This escape sequence can have from one to four hex digits.
	/// \e 	Escape. Equivalent to \u001B.
	/// \xhh 	Hexadecimal representation of the character with the encoding specified by h. This escape sequence must have two hex digits. For example, "\x41" or "\x4A" is "A", and "\x3a3" (upper-case sigma) is "Σ".
	/// \f 	Form feed.
	/// \udddd 	Unicode escape sequence: \udddd where dddd represents four hexadecimal digits. For example, "\u0041" is "A" and "\u2661" (white heart) is "♡".
	/// \xd 	Hexadecimal representation of the character with the encoding specified by h. This escape sequence can have from one to four hex digits.
	/// \ooo 	Prohibited. The vertical tab character (ASCII 0x0B) must be expressed using the hexadecimal escape sequence \x0011
	/// \v 	Vertical tab. (ASCII 0x0B). The Unicode character u+000B does not have an alias. Because of this, use the \x escape sequence in place of \v.
	/// </remarks>
	internal class Unescaper
	{
		private static readonly SortedDictionary<char, char> escapeMap = new SortedDictionary<char, char>
		{
			{ '\'', '\'' },
			{ '"', '"' },
			{ '\\', '\\' },
			{ 'n', '\n' },
			{ 'r', '\r' },
			{ 't', '\t' },
			{ '0', '\0' },
		}; 

		/// <summary>
		/// Takes an escaped string like "My little\nEscaped\nString." and gives back a string with actual CR/LF like 
		/// "My little
		/// Escaped
		/// String."
		/// </summary>
		/// <param name="escaped"></param>
		/// <returns></returns>
		public static string UnescapeSimple(string escaped)
		{
			if (escaped == null)
				return null;

			var sbUnescaped = new StringBuilder();

			bool isBackSlash = false;
			int lastRepair=0;
			// lastRepair marks the start of text not yet copied; copying is done only when an
			// escape is replaced.
			for (int i = 0; i < escaped.Length; i++)
			{
				// A backslash after a backslash is handled by the else branch, so "\\\\" yields
				// one backslash and resets the state.
				if (!isBackSlash && escaped[i] == '\\')
				{
					isBackSlash = true;
				}
				else if (isBackSlash)
				{
					char mapped;
					if (escapeMap.TryGetValue(escaped[i], out mapped))
					{
						// Copies the text before the backslash; i-lastRepair-1 excludes it. For
						// "a\\nb" at i=2 this appends "a" then a newline.
						sbUnescaped.Append(escaped.Substring(lastRepair, i-lastRepair-1));
						sbUnescaped.Append(mapped);
						lastRepair = i+1;
					}
					// Unknown escapes like "\\q" stay as written, backslash included, because
					// nothing is copied for them here.
					isBackSlash = false;
				}
			}
			// Flushes the rest, including a trailing lone backslash.
			sbUnescaped.Append(escaped.Substring(lastRepair));
			return sbUnescaped.ToString();
		}
	}

}

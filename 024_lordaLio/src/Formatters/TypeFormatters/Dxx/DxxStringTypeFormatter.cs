/*
 * Writes a string map entry as a key line and a value line, and restores it on read. Keys that
 * could be mistaken for other entry codes get a backtick marker, which SetValueAndKey strips
 * again. Pipes and line breaks in the value are escaped so the value stays on one line.
 */
using System;
using System.Text;
using lordaLio.Collections;
using lordaLio.Tools;

namespace lordaLio.Formatters.TypeFormatters.Dxx
{
	class DxxStringTypeFormatter : DxxTypeFormatter
	{
		// attention: key is not be formatted and no FormatValue() is called

		public DxxStringTypeFormatter(HsbMap map, FormatterEngine.IFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{
		}

		public override void EntryOut()
		{
			string key = GetMap().KeyAt(PositionInMap);
			string code = StringFunctions.Left(key, 1);
            bool switchKeyValue = false;
            if (AreKeywordsEqual(key, "START") ||
                AreKeywordsEqual(key, "END"))
            {
                switchKeyValue = true;
            }
            // Keys already starting with a backtick are marked too, because reading strips exactly
            // one leading backtick.
            switch (code){
				case "0":
				case "1":
				case "2":
				case "3":
				case "4":
				case "5":
				case "6":
				case "7":
				case "8":
				case "9":
				case "`":
					switchKeyValue = true;
					break;
				default:
					break; // Nothing to do
			}

			// mark keys that could be mistaken for other codes
			if (switchKeyValue == true)
			{
                key = "`" + key;
            }
            Engine.ListEntry.WriteLine(key);
            
            StringBuilder sb = new StringBuilder(GetMap().GetString(PositionInMap));
            // Pipes are doubled first so the "|n" and "|r" escapes added next are not doubled,
            // e.g. "a|b\r\nc" becomes "a||b|nc". CRLF and LF both become "|n", so a CRLF is read
            // back as LF.
            sb.Replace("|", "||");
            sb.Replace("\r\n", "|n");
            sb.Replace("\n", "|n");
            sb.Replace("\r", "|r");
            Engine.ListEntry.WriteLine(sb.ToString());
		}

		internal protected override bool IsMyCode(string key)
		{
			string prefix = StringFunctions.Left(key, 1);
			switch (prefix)
			{
                case "`":
					return true;
			}
			return false;
		}

		internal protected override bool SetValueAndKey(string key, string value)
		{
			// value is set directly in function because we need key before
			if (key == null)
				key = "";
			if (value == null)
				value = "";
			StringBuilder sb = new StringBuilder(value);
			// Real CRLFs are reduced to LF so that CRLF can serve as a placeholder for an escaped
			// pipe, which becomes "|" only after "|n" and "|r" are decoded; "a||b|nc" becomes
			// "a|b\nc".
			sb.Replace("\r\n", "\n");
			sb.Replace("||", "\r\n");
			sb.Replace("|n", "\n");
			sb.Replace("|r", "\r");
			sb.Replace("\r\n", "|");
			// remove the key marker (if necessary)
			if (IsMyCode(key) == true)
			{
                key = StringFunctions.Mid(key, 1);
            }
			GetMap().Add(key, sb.ToString(), false);
			return true;
		}
	}
}

/*
 * Maps one value to replacement text when the value's string form matches Expression, either
 * exactly apart from case or as a case-insensitive pattern where * stands for any run of
 * characters. Expression and Text are read from and written to an HsbMap under keys of the same
 * names.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using lordaLio.Collections;
using lordaLio.Formatters;
namespace CymeNex
{
	public class Alias
	{
		private static readonly NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
		public string Expression
		{
			get;
			set;
		}
		public string Text
		{
			get;
			set;
		}
		public Alias()
		{
			this.Text = string.Empty;
			this.Expression = string.Empty;
		}

		public string Match(object value)
		{
			if (value == null || this.Expression == null)
			{
				// A null value or a null Expression gives no match instead of throwing.
				return null;
			}
			string valueText;
			// Only a boxed double takes this branch and is formatted with the invariant culture,
			// so 1.5 becomes "1.5" in every locale; other types use their own ToString.
			if (typeof(double).IsAssignableFrom(value.GetType()))
			{
				valueText = Convert.ToDouble(value).ToString(Alias.numberFormat);
			}
			else
			{
				valueText = value.ToString();
			}
			if (this.WildCardEquals(valueText, this.Expression))
			{
				return this.Text;
			}
			return null;
		}
		private bool WildCardEquals(string searchIn, string searchFor)
		{
			const RegexOptions options = RegexOptions.IgnoreCase;
			if (searchFor.Contains("*"))
			{
				// Only * is translated. Other regex characters in the pattern match literally, so
				// "A.1*" does not match "AX1".
				string pattern = string.Format("^{0}$", Regex.Escape(searchFor).Replace("\\*", ".*"));
				return Regex.IsMatch(searchIn, pattern, options);
			}
			// Without a star only case is ignored, so "abc" matches "ABC" but not "abcd".
			return searchIn.Equals(searchFor, StringComparison.OrdinalIgnoreCase);
		}
		internal void LoadFromMap(HsbMap map)
		{
			this.Expression = map.Get<string>("Expression", string.Empty);
			this.Text = map.Get<string>("Text", string.Empty);
		}

		internal HsbMap SaveToMap()
		{
			HsbMap hsbMap = new HsbMap("Alias");
			hsbMap.Add("Expression", this.Expression);
			hsbMap.Add("Text", this.Text);
			return hsbMap;
		}
	}
}

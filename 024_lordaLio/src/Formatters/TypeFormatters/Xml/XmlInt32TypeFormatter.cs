/*
 * Reads "int" elements into an HsbMap, parsing the text with the map culture. int.Parse throws on
 * text that is not a whole number within Int32 range, and a negative index from Add means failure.
 */
using System.Xml;
using lordaLio.Collections;

using lordaLio.Formatters.FormatterEngine;
namespace lordaLio.Formatters.TypeFormatters.Xml
{
	/// <summary>
	/// Zusammenfassung für XmlInt32TypeFormatter.
	/// </summary>
	internal class XmlInt32TypeFormatter : XmlTypeFormatter
	{
		public XmlInt32TypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{ }
		public override string GetXmlTypeFormatterXmlTag
		{
			get { return "int"; }
		}

		protected internal override bool  SetValueAndKey(string key, string value)
		{
			return GetMap().Add(key, int.Parse(value, TypeFormatter.MapCultureInfo))>=0;
		}
	}
}

/*
 * Reads "hdl" elements into an HsbMap. SetValueAndKey adds the element's text under its key with
 * the flag true, and reports success when Add returns a non-negative index.
 */
using System.Xml;

using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
	/// <summary>
	/// Zusammenfassung für XmlHandleTypeFormatter.
	/// </summary>
	internal class XmlHandleTypeFormatter : XmlTypeFormatter
	{
		public XmlHandleTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{ }

		protected internal override bool  SetValueAndKey(string key, string value)
		{
			return GetMap().Add(key, value, true) >= 0;
		}


		public override string GetXmlTypeFormatterXmlTag
		{
			get { return "hdl"; }
		}
	}
}

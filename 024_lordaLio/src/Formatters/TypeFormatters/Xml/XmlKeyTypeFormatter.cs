/*
 * Handles key-only HsbMap entries as "key" elements. EntryOut writes only the entry's key
 * attribute and no value.
 */
using System.Xml;
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
namespace lordaLio.Formatters.TypeFormatters.Xml
{
	/// <summary>
	/// Zusammenfassung für XmlKeyTypeFormatter.
	/// </summary>
	internal class XmlKeyTypeFormatter : XmlTypeFormatter
	{
		public XmlKeyTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{ }

		public override void EntryOut()
		{
			Parent.XmlTextWriter.WriteStartElement(this.GetXmlTypeFormatterXmlTag);
			HsbMapEntry mapEntry = GetMap().GetMapEntry(PositionInMap);
			Parent.XmlTextWriter.WriteAttributeString(this.GetKeyXmlTag, mapEntry.Key);
			Parent.XmlTextWriter.WriteEndElement();
		}

		protected internal override bool  SetValueAndKey(string key, string value)
		{
			// The value argument is ignored. The entry is added by key alone and counts as a
			// success when Add returns a non-negative index.
			return GetMap().Add(key)>=0;
		}


		public override string GetXmlTypeFormatterXmlTag
		{
			get { return "key"; }
		}
	}
}

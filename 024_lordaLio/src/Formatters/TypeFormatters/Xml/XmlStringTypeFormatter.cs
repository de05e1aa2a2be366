/*
 * Reads string entries from XML elements tagged str, adding each key and value to the map with the
 * flag false.
 */
using lordaLio.Collections;
namespace lordaLio.Formatters.TypeFormatters.Xml
{
    class XmlStringTypeFormatter : XmlTypeFormatter
    {
        public XmlStringTypeFormatter(HsbMap map, lordaLio.Formatters.FormatterEngine.XmlFormatterEngine formatterEngine) 
            : base(map, formatterEngine)
        {
        }

        public override string GetXmlTypeFormatterXmlTag
        {
            get { return "str"; }
        }

        /// <summary>
        /// Returns true when Add's result is zero or more. ToString with a format provider on a
        /// string returns that same string.
        /// </summary>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            return GetMap().Add(key, value.ToString(MapCultureInfo), false) >= 0;
        }
    }
}

using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.Xml {

    /// <summary>
    /// This class provides the XML serialization/deserialization functionality for a single class.
    /// </summary>
    public abstract class XmlTypeFormatter : TypeFormatter
    {
        #region Constructors...

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlTypeFormatter" /> class.
        /// </summary>
        /// <param name="map">The database being written out.</param>
        /// <param name="formatterEngine">The formatter engine.</param>
        protected XmlTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
            // Keeps the engine typed as XmlFormatterEngine so that subclasses can reach its XML
            // reader and writer.
            this.Parent = formatterEngine;
        }
        #endregion

        #region Methods...

        #region Public methods...

        /// <summary>
        /// Moves the data from the source to the target.
        /// </summary>
        public override void EntryOut()
        {
            Parent.XmlTextWriter.WriteStartElement(GetXmlTypeFormatterXmlTag);
            HsbMapEntry galvatecMapEntry = GetMap().GetMapEntry(PositionInMap);
            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, galvatecMapEntry.Key);
            // A null value is written as an empty string, so after a round trip it is not told
            // apart from an empty value.
            Parent.XmlTextWriter.WriteAttributeString(GetValueXmlTag, (galvatecMapEntry.Value == null ? string.Empty : galvatecMapEntry.Value.ToString()).ToString(MapCultureInfo));
            Parent.XmlTextWriter.WriteEndElement();
        }

        public override bool EntryIn()
        {
            // Elements without a key attribute are rejected by returning false; a missing value
            // attribute is passed on as null.
            if (Parent.XmlTextReader.HasAttributes)
            {
                string key = Parent.XmlTextReader.GetAttribute(GetKeyXmlTag);
                string xmlVal = Parent.XmlTextReader.GetAttribute(GetValueXmlTag);
                if (key != null)
                {
                    return SetValueAndKey(key, xmlVal);
                }
            }
            return false;
        }
        #endregion

        #region Protected methods...

        /// <summary>
        /// Sets the value and key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the code and value were accepted.</returns>
        protected internal abstract bool SetValueAndKey(string key, string value);

        protected internal virtual bool IsMyCode(string key)
        {
            // The default match compares the lower-cased key with the tag, so tags must be lower
            // case. Subclasses whose tag property throws must override this method.
            return key.ToLower() == GetXmlTypeFormatterXmlTag;
        }

        #endregion
        #endregion

        #region  Properties...

        /// <summary>
        /// Gets the XML type formatter XML tag.
        /// </summary>
        /// <value>The XML type formatter XML tag.</value>
        public abstract string GetXmlTypeFormatterXmlTag
        {
            get;
        }

        public XmlFormatterEngine Parent
        {
            get; private set;
        }

        public virtual string GetKeyXmlTag
        {
            get
            {
                // "nm" and "vl" are the default key and value attribute names shared by all XML
                // type formatters.
                return "nm";
            }
        }

        public virtual string GetValueXmlTag
        {
            get
            {
                return "vl";
            }
        }
        #endregion
    }
}

/*
 * Converts Vector3d entries of the map to and from an XML element tagged vc. EntryOut reads the
 * key, vector and ScaleType at PositionInMap. It writes the key, a trm attribute holding A for
 * Scalable or R otherwise, and the three comma-joined components. SetValueAndKey reverses this
 * while the reader is on the element: it reads trm from Parent.XmlTextReader, parses the
 * components with GetVector3d and adds the vector to the map. The trm attribute name is shared
 * with the point formatter, but here it encodes ScaleType, and A means Scalable rather than Fixed.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
    class XmlVector3dTypeFormatter : XmlTypeFormatter
    {
        public XmlVector3dTypeFormatter(HsbMap map, lordaLio.Formatters.FormatterEngine.XmlFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
        }

        /// <summary>
        /// Convert the Vector3d to Xml format and write it to the output.
        /// </summary>
        public override void EntryOut()
        {
            ScaleType scaleType = ScaleType.FixedSize;
            string key = GetMap().KeyAt(PositionInMap);
            Vector3d value = GetMap().GetVector3d(PositionInMap, out scaleType);
            
            Parent.XmlTextWriter.WriteStartElement(GetXmlTypeFormatterXmlTag);
            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, key);
            Parent.XmlTextWriter.WriteAttributeString("trm", GetScaleTypeAttributeTag(scaleType));
            WriteVectorAttributeTag(value);
            Parent.XmlTextWriter.WriteEndElement();

        }

        /// <summary>
        /// Writes under any attribute name; the one-argument overload uses the value attribute. For
        /// example, vector (0, 0, 1) is written as its three formatted components joined by commas.
        /// </summary>
        public void WriteVectorAttributeTag(Vector3d vector, string key)
        {
            Parent.XmlTextWriter.WriteAttributeString(key,
                string.Format("{0},{1},{2}", 
                FormatValue(vector.X), 
                FormatValue(vector.Y), 
                FormatValue(vector.Z)));
        }

        public void WriteVectorAttributeTag(Vector3d vector)
        {
            WriteVectorAttributeTag(vector, GetValueXmlTag);
        }

        /// <summary>
        /// Only Scalable gives A. Every other ScaleType gives R, which is read back as FixedSize.
        /// </summary>
        private string GetScaleTypeAttributeTag(ScaleType scaleType)
        {
            if (scaleType == ScaleType.Scalable) return "A";
            else return "R";
        }

        public override string GetXmlTypeFormatterXmlTag
        {
            get { return "vc"; }
        }

        /// <summary>
        /// Returns true when Add's result is zero or more.
        /// </summary>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            string coordTypeCode = Parent.XmlTextReader.GetAttribute("trm");

            ScaleType cType = GetScaleType(coordTypeCode);
            Vector3d vector = GetVector3d(value);

            return GetMap().Add(key, vector, cType) >= 0;
        }

        private ScaleType GetScaleType(string scaleCode)
        {
            ScaleType coordType = ScaleType.FixedSize;
            // The match is case-insensitive: A gives Scalable and everything else gives FixedSize.
            // The attribute must be present, because ToUpper is called on it directly.
            switch (scaleCode.ToUpper())
            {
                case "A":
                    coordType = ScaleType.Scalable;
                    break;
                default:
                    coordType = ScaleType.FixedSize;
                    break;
            }

            return coordType;
        }

        /// <summary>
        /// Requires exactly three comma-separated numbers, so "0,0,1" gives (0, 0, 1). Unlike
        /// GetPoint3d there is no two-value form, and any other count throws FormatException.
        /// </summary>
        internal Vector3d GetVector3d(string vector3dCode)
        {
            string[] _vector3dCode = vector3dCode.Split(',');

            if (_vector3dCode.Length == 3)
                return new Vector3d(double.Parse(_vector3dCode[0], MapCultureInfo), double.Parse(_vector3dCode[1], MapCultureInfo), double.Parse(_vector3dCode[2], MapCultureInfo));

            throw new System.FormatException("Invalid Xml Vector3dCode format");
        }
    }
}

/*
 * Converts 3D point entries of the map to and from an XML element tagged pt. EntryOut reads the
 * key, point and TransformationType at PositionInMap. It writes them as the key attribute, a trm
 * attribute (A for Fixed, R otherwise) and a comma-separated coordinate attribute. SetValueAndKey
 * does the reverse while the reader sits on such an element: it reads trm from
 * Parent.XmlTextReader, parses the value with GetPoint3d and adds the point to the map. Because
 * coordinates are joined by commas, the numbers written by FormatValue and parsed with
 * MapCultureInfo must not contain a comma themselves.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
    class XmlPoint3dTypeFormatter : XmlTypeFormatter
    {
        public XmlPoint3dTypeFormatter(HsbMap map, lordaLio.Formatters.FormatterEngine.XmlFormatterEngine formatterEngine) : base(map, formatterEngine)
        {
        }

        public override void EntryOut()
        {
            TransformationType transformationType = TransformationType.Transformable;
            string key = GetMap().KeyAt(PositionInMap);
            Point3d value = GetMap().GetPoint3d(PositionInMap, out transformationType);

            Parent.XmlTextWriter.WriteStartElement(GetXmlTypeFormatterXmlTag);
            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, key);
            WriteTransformationTypeAttribute(transformationType);
            // The three-coordinate form is always used here, so a point (1, 2, 3) is written as
            // its three formatted coordinates joined by commas.
            WritePointedAttributeTag(value, false);
            Parent.XmlTextWriter.WriteEndElement();
        }

        public void WritePointedAttributeTag(Point3d point, bool point2dFormat)
        {
            // The 2D form drops Z, and GetPoint3d reads it back with Z = 0.
            if (point2dFormat)
            {
                Parent.XmlTextWriter.WriteAttributeString(GetValueXmlTag,
                                                string.Format("{0},{1}", FormatValue(point.X), FormatValue(point.Y)));
            }
            else
            {
                Parent.XmlTextWriter.WriteAttributeString(GetValueXmlTag,
                                                string.Format("{0},{1},{2}", FormatValue(point.X), FormatValue(point.Y), FormatValue(point.Z)));
            }
        }

        public void WriteTransformationTypeAttribute(TransformationType transformationType)
        {
            Parent.XmlTextWriter.WriteAttributeString("trm", GetTranformationTypeAttributeTag(transformationType));
        }

        /// <summary>
        /// Only Fixed maps to A. Every other TransformationType is written as R, which
        /// GetTransformationType reads back as Transformable.
        /// </summary>
        public string GetTranformationTypeAttributeTag(TransformationType transformationType)
        {
            if (transformationType == TransformationType.Fixed) return "A";
            else return "R";
        }

        public override string GetXmlTypeFormatterXmlTag
        {
            get { return "pt"; }
        }

        /// <summary>
        /// The trm attribute is read straight from the reader, so this must run while the reader is
        /// still on the pt element. Returns true when Add's result is zero or more.
        /// </summary>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            string coordTypeCode = Parent.XmlTextReader.GetAttribute("trm");
            TransformationType cType = GetTransformationType(coordTypeCode);

            bool is2DPoint;
            Point3d point = GetPoint3d(value, out is2DPoint);

            return GetMap().Add(key, point, cType) >= 0;
        }

        internal TransformationType GetTransformationType(string typeCode)
        {
            TransformationType coordType = TransformationType.Transformable;

            // The match is case-insensitive: a or A gives Fixed, and anything else, including R,
            // gives Transformable. The attribute must be present, because ToUpper is called on the
            // returned value directly.
            switch (typeCode.ToUpper())
            {
                case "A":
                    coordType = TransformationType.Fixed;
                    break;
                default:
                    coordType = TransformationType.Transformable;
                    break;
            }

            return coordType;
        }

        /// <summary>
        /// Accepts two or three comma-separated numbers. "1,2" gives (1, 2, 0) with is2dPoint true,
        /// and "1,2,3" gives (1, 2, 3). Any other count throws FormatException, and double.Parse
        /// throws on a non-numeric part.
        /// </summary>
        internal Point3d GetPoint3d(string point3dCode, out bool is2dPoint)
        {
            is2dPoint = false;
            string [] vect = point3dCode.Split(',');
            if (vect.Length == 2)
            {
                is2dPoint = true;
                return new Point3d(double.Parse(vect[0], MapCultureInfo), 
                                   double.Parse(vect[1], MapCultureInfo),
                                   0);
            }
            else if (vect.Length == 3)
            {
                    return new Point3d(double.Parse(vect[0], MapCultureInfo), 
                                       double.Parse(vect[1], MapCultureInfo), 
                                       double.Parse(vect[2], MapCultureInfo));
            }
            else
                throw new FormatException("Invalid xml Point3d format");
        }
    }
}

/*
 * Writes a map entry holding a point collection as a "coord2" or "coord3" XML element with one
 * point child per entry, and reads such elements back into the map. EntryOut fetches the
 * collection, its space type and its optional bulges from the map at PositionInMap, opens the
 * element named after the space type and hands the children to WritePointList. WritePointList is
 * public so other formatters can emit the same point children inside their own elements.
 * SetValueAndKey reads the point children until the closing tag and stores them. IsMyCode accepts
 * both tag names, because the single-tag property throws.
 */
using System;
using System.Xml;
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;

namespace lordaLio.Formatters.TypeFormatters.Xml {

    /// <summary>
    /// The class to serialize a Point3dCollection type.
    /// </summary>
    internal class XmlPoint3dCollectionTypeFormatter : XmlTypeFormatter
    {
        #region Properties...

        /// <summary>
        /// Gets or sets the XmlPoint3dTypeFormatter.
        /// </summary>
        /// <value>The type of the XML point3d.</value>
        private XmlPoint3dTypeFormatter XmlPoint3dTypeFormatter
        {
            get; set;
        }
        #endregion

        #region Constructors...

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlPoint3dCollectionTypeFormatter" /> class.
        /// </summary>
        /// <param name="map">The database being written out.</param>
        /// <param name="formatterEngine">The formatter engine.</param>        
        public XmlPoint3dCollectionTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
            XmlPoint3dTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Xml, ValidTypes.Point3d) as XmlPoint3dTypeFormatter;
        }
        #endregion

        #region Methods...

        /// <summary>
        /// Entries the out operation, moves the formatted data to the output target or the Dynamic database.
        /// </summary>
        public override void EntryOut()
        {
            SpaceType spaceType = SpaceType.Point2d;
            DoubleCollection bulges;
            string entryKey = GetMap().KeyAt(PositionInMap);
            // The key is compared case-sensitively, so only the upper-case spellings are written
            // as an empty key attribute.
            if (entryKey == "COORD2" || entryKey == "COORD3")
            {
                entryKey = "";
            }
            Point3dCollection logList = GetMap().GetPoint3dCollection(PositionInMap, out spaceType, out bulges);
            bool point2dFormat = false;

            // Create root node
            if (spaceType == SpaceType.Point2d)
            {
                Parent.XmlTextWriter.WriteStartElement("coord2");
                point2dFormat = true;
            }
            else if (spaceType == SpaceType.Point3d)
            {
                Parent.XmlTextWriter.WriteStartElement("coord3");
                point2dFormat = false;
            }

            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, entryKey);

            // point2dFormat is true only for Point2d and tells the point formatter to write two
            // coordinates.
            WritePointList(logList, bulges, point2dFormat);

            Parent.XmlTextWriter.WriteEndElement();
        }

        public void WritePointList(Point3dCollection points, DoubleCollection bulges, bool point2dFormat)
        {
            // A count of -1 means no bulge list was given, so no point gets a "bg" attribute.
            int bulgesCount = -1;
            if (bulges != null)
            {
                bulgesCount = bulges.Count;
            }

            // The child tag comes from the engine's registered Point3d formatter, while the
            // attributes are written by this class's own Point3d formatter instance.
            XmlPoint3dTypeFormatter point3dTypeFormatter = Engine.MapTypeFormatters[ValidTypes.Point3d] as XmlPoint3dTypeFormatter;
            for (int i = 0; i < points.Count; i++)
            {
                Parent.XmlTextWriter.WriteStartElement(point3dTypeFormatter.GetXmlTypeFormatterXmlTag);
                XmlPoint3dTypeFormatter.WritePointedAttributeTag(points[i], point2dFormat);
                // Bulges are paired with points by index. With 3 points and 2 bulges, points 0 and
                // 1 get "bg" and point 2 gets none.
                if ((bulgesCount != -1) && (i < bulgesCount))
                {
                    Parent.XmlTextWriter.WriteAttributeString("bg", FormatValue(bulges[i]));
                }
                Parent.XmlTextWriter.WriteEndElement();
            }
        }

        protected internal override bool IsMyCode(string key)
        {
            // Lower-casing lets "COORD2" and "Coord3" match as well.
            string tempKey = key.ToLower();
            return tempKey == "coord2" ||
                   tempKey == "coord3";
        }

        /// <summary>
        /// Sets the value and key into an appropriate HsbMap record.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setvalue and key.</returns>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            Point3dCollection pointlist = new Point3dCollection();
            DoubleCollection bulgeList = new DoubleCollection();
            bool hasBulges = false;
            SpaceType spaceType = SpaceType.Point2d;
            // Stays false until the first point is read. An empty element therefore leaves the
            // default Point2d and stores an empty collection.
            bool calculateSpaceType = false;
            if (!Parent.XmlTextReader.IsEmptyElement)
            {
                while (Parent.XmlTextReader.Read())
                {
                    if ((Parent.XmlTextReader.NodeType == XmlNodeType.Element) &&
                        (Parent.XmlTextReader.HasValue == false) &&
                        (Parent.XmlTextReader.Name == "pt"))
                    {
                        #region Variables...
                        // Set reader node attribute
                        string xmlVal = Parent.XmlTextReader.GetAttribute(GetValueXmlTag);
                        bool is2d;
                        Point3d point3d = XmlPoint3dTypeFormatter.GetPoint3d(xmlVal, out is2d);
                        
                        // Only the first point decides the space type. If the first point is 2d
                        // and a later one is 3d, the whole list is stored as Point2d.
                        if (!calculateSpaceType)
                        {
                            if (is2d) { spaceType = SpaceType.Point2d; } else { spaceType = SpaceType.Point3d; }
                            calculateSpaceType = true;
                        }
                        
                        Point3d pt = point3d;
#endregion
                        pointlist.Add(pt);
                        // bulges are optional
                        string bulge = Parent.XmlTextReader.GetAttribute("bg");
                        // Bulges are appended only where the attribute exists, so indexes can
                        // shift. If only points 1 and 2 carry "bg", bulgeList[0] holds point 1's
                        // value.
                        if (bulge != null)
                        {
                            bulgeList.Add(Convert.ToDouble(bulge, MapCultureInfo));
                            if (!hasBulges)
                            {
                                hasBulges = true;
                            }
                        }
                    }
                    else if (Parent.XmlTextReader.NodeType == XmlNodeType.EndElement)
                    {
                        // Self-closing point elements produce no end-element node, so the first
                        // end element reached is the collection's closing tag.
                        break;
                    }
                }
            }
            // The bulge list is stored only if at least one point carried "bg". Otherwise the
            // overload without bulges is used.
            if (hasBulges)
            {
                GetMap().Add(key, pointlist, bulgeList, spaceType);
            }
            else
            {
                GetMap().Add(key, pointlist, spaceType);
            }
            return true;
        }

        /// <summary>
        /// Gets the XML type formatter XML tag.
        /// </summary>
        /// <value>The XML type formatter XML tag.</value>
        public override string GetXmlTypeFormatterXmlTag
        {
            get
            {
                // The tag depends on the entry's space type, so there is no single tag to return.
                // Callers rely on IsMyCode and WritePointList instead.
                throw new NotSupportedException("This type has too possible codes coord2 or coord3.");
            }
        }
        #endregion
    }
}

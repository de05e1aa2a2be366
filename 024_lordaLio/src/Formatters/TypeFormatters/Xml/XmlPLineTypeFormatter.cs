using System;
using System.Xml;
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;

namespace lordaLio.Formatters.TypeFormatters.Xml {

    /// <summary>
    /// The class to serialize a PLine type.
    /// </summary>
    internal class XmlPLineTypeFormatter : XmlTypeFormatter
    {
        #region Properties...

        /// <summary>
        /// Gets or sets (Private) the value of XmlPoint3dCollectionTypeFormatter, this type handles the serialization of a typecollection stream 
        /// which can be spatial (2d or 3d).
        /// </summary>
        /// <value>The type of the XML point3d collection.</value>
        private XmlPoint3dCollectionTypeFormatter XmlPoint3dCollectionTypeFormatter
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets (Private) the XmlVector3dTypeFormatter a special type formatter for a vector3d type.
        /// </summary>
        /// <value>The type of the XML vector3d.</value>
        private XmlVector3dTypeFormatter XmlVector3dTypeFormatter
        {
            get; set;
        }

        private XmlPoint3dTypeFormatter XmlPoint3dTypeFormatter
        {
            get; set;
        }
        #endregion

        #region Constructors...

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlPLineTypeFormatter" /> class.
        /// </summary>
        /// <param name="map">The database being written out.</param>
        /// <param name="formatterEngine">The formatter engine.</param>        
        public XmlPLineTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
            // The point collection formatter is created without the map; it is only used here for
            // WritePointList, which takes its data as arguments.
            XmlPoint3dCollectionTypeFormatter = FormatterFactory.CreateTypeFormatter(null, formatterEngine, FormatterEngineType.Xml, ValidTypes.Point3dCollection) as XmlPoint3dCollectionTypeFormatter;
            XmlVector3dTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Xml, ValidTypes.Vector3d) as XmlVector3dTypeFormatter;
            XmlPoint3dTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Xml, ValidTypes.Point3d) as XmlPoint3dTypeFormatter;
        }
        #endregion

        #region Methods...

        /// <summary>
        /// Entries the out operation, moves the formatted data to the output target or the Dynamic database.
        /// </summary>
        public override void EntryOut()
        {

            TransformationType transformationType = TransformationType.Transformable;
            // A key of "CURVE" (compared by HsbMapEntry.AreKeysEqual) is written as an empty
            // key; on reading, CorrectKey turns an empty or missing key back into "Curve".
            string entryKey = GetMap().KeyAt(PositionInMap);
            if (HsbMapEntry.AreKeysEqual(entryKey, "CURVE"))
            {
                entryKey = "";
            }
            PLine entryValue = GetMap().GetPLine(PositionInMap, out transformationType);
            EntryOut(entryKey, entryValue, transformationType);
        }

        /// <summary>
        /// Writes one "crv" element: key, optional transformation attribute, "nrm" normal, then one
        /// "pt" child per vertex with a "bg" bulge where the bulge list has one at that index.
        /// </summary>
        internal void EntryOut(string entryKey, PLine entryValue, TransformationType transformationType)
        {
            Parent.XmlTextWriter.WriteStartElement(GetXmlTypeFormatterXmlTag);

            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, entryKey);
            XmlPoint3dTypeFormatter.WriteTransformationTypeAttribute(transformationType);

            XmlVector3dTypeFormatter.WriteVectorAttributeTag(entryValue.Normal(), "nrm");
            // The false passed last writes every vertex in 3D form, so the normal and the points
            // keep full coordinates.
            XmlPoint3dCollectionTypeFormatter.WritePointList(entryValue.VertexPoints(false), entryValue.BulgeList(), false);

            Parent.XmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Gets the XML type formatter XML tag.
        /// </summary>
        /// <value>The XML type formatter XML tag.</value>
        public override string GetXmlTypeFormatterXmlTag
        {
            get
            {
                return "crv";
            }
        }

        /// <summary>
        /// Sets the value and key into an appropriate HsbMap record.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setvalue and key.</returns>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            TransformationType transformationType;
            // The value argument is ignored; the polyline is read from the current reader element
            // and its children instead.
            PLine entryValue = GetPline(out transformationType);
            // Turns an empty key into "Curve", the inverse of the "CURVE" to empty mapping in
            // EntryOut.
            key = CorrectKey(key);
            GetMap().Add(key, entryValue, transformationType);
            return true;
        }

        private string CorrectKey(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                return key;
            }
            return "Curve";
        }
        #endregion

        /// <summary>
        /// Reads the current "crv" element and advances the reader through its "pt" children up to
        /// the first end element. With no "trm" the type stays Transformable; with no "nrm" the
        /// normal stays Vector3d.Invalid.
        /// </summary>
        internal PLine GetPline(out TransformationType transformationType)
        {
            #region Variables...

            // Set reader node attribute
            string headernormal = Parent.XmlTextReader.GetAttribute("nrm");
            string transformationTypeXml = Parent.XmlTextReader.GetAttribute("trm");

            transformationType = TransformationType.Transformable;
            if (transformationTypeXml != null)
            {
                transformationType = XmlPoint3dTypeFormatter.GetTransformationType(transformationTypeXml);
            }

            Vector3d normal = Vector3d.Invalid;
            if (headernormal != null)
            {
                normal = XmlVector3dTypeFormatter.GetVector3d(headernormal);
            }
            Point3dCollection points = new Point3dCollection();
            DoubleCollection bulges = new DoubleCollection();
            bool hasBulges = false;
            #endregion

            // A self-closing element has no children and no end element, so reading on would
            // consume nodes that belong to the following entry.
            if (!Parent.XmlTextReader.IsEmptyElement)
            {
                // Stops at the first end element; the "pt" elements are self-closing, so that
                // first end element closes this curve.
                while (Parent.XmlTextReader.Read())
                {
                    if ((Parent.XmlTextReader.NodeType == XmlNodeType.Element) && (Parent.XmlTextReader.HasValue == false) && (Parent.XmlTextReader.Name == "pt"))
                    {
                        #region Variables...

                        // Set reader node attribute
                        string xmlVal = Parent.XmlTextReader.GetAttribute(GetValueXmlTag);
                        bool is2d;
                        // The 2D flag is not used here; a 2D value still gives a Point3d.
                        Point3d pt = XmlPoint3dTypeFormatter.GetPoint3d(xmlVal, out is2d);
                        points.Add(pt);
                        #endregion

                        // bulges are optional
                        string bulge = Parent.XmlTextReader.GetAttribute("bg");
                        // Bulges are appended only for points that carry "bg", so if only some
                        // points have one, later bulges pair with the wrong vertex index.
                        if (bulge != null)
                        {
                            bulges.Add(Convert.ToDouble(bulge, MapCultureInfo));
                            if (!hasBulges)
                            { 
                                hasBulges = true;
                            }
                        }
                    }
                    else if (Parent.XmlTextReader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
            }

            #region Create the object...
            // The bulge list is passed even when empty; hasBulges does not affect the result.
            return new PLine(points, bulges, normal);
            #endregion
        }
    }
}

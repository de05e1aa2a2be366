/*
 * Writes a plane profile stored in the HsbMap as a "planeprof" XML element and reads such an
 * element back into the map. The three helper formatters, made in the constructor over the same
 * map and engine, write and parse the transformation attribute, the vector and point attributes of
 * the coordinate system, and the polyline of each ring. EntryOut writes the profile, its optional
 * coordinate system and one "ring" child per polyline. SetValueAndKey reads the attributes of the
 * element the reader is on, then walks the child nodes up to the profile's end tag, and adds the
 * result under a corrected key.
 */
using System.Xml;

using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
    /// <summary>
    /// A planeprofile type formatter.
    /// </summary>
    internal class XmlPlaneProfileTypeFormatter : XmlTypeFormatter
    {

        /// <summary>
        /// Get or set a property of this type formatter.
        /// </summary>
        private XmlPLineTypeFormatter XmlPLineTypeFormatter { get; set; }

        /// <summary>
        /// Get or set a property of this type formatter.
        /// </summary>
        private XmlVector3dTypeFormatter XmlVector3dTypeFormatter { get; set; }

        /// <summary>
        /// Get or set a property of this type formatter.
        /// </summary>
        private XmlPoint3dTypeFormatter XmlPoint3dTypeFormatter { get; set; }
        /// <summary>
        /// PlaneProfile type formatter constructor.
        /// </summary>
        /// <param name="map">A map object from somewhere.</param>
        /// <param name="formatterEngine">An XmlFormatterEngine.</param>
        public XmlPlaneProfileTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
            // Each helper shares this formatter's map and engine, so they write through the same
            // XML writer that Parent exposes.
            XmlPLineTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Xml, ValidTypes.PLine) as XmlPLineTypeFormatter;
            XmlVector3dTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Xml, ValidTypes.Vector3d) as XmlVector3dTypeFormatter;
            XmlPoint3dTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, FormatterEngineType.Xml, ValidTypes.Point3d) as XmlPoint3dTypeFormatter;
        }

        /// <summary>
        ///Outputs an XmlPlaneProfile data entry.
        /// </summary>
        public override void EntryOut()
        {
            TransformationType trType = TransformationType.Transformable;
            // A key equal to "PLANEPROFILE" is written as an empty key; on reading, CorrectKey
            // turns an empty key into "PlaneProfile".
            string lockedVar = GetMap().KeyAt(PositionInMap);
            if (HsbMapEntry.AreKeysEqual(lockedVar, "PLANEPROFILE"))
            {
                lockedVar = "";
            }
            PlaneProfile currentValue = GetMap().GetPlaneProfile(PositionInMap, out trType);

            Parent.XmlTextWriter.WriteStartElement(GetXmlTypeFormatterXmlTag);
            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, lockedVar);
            // write the transformation type
            XmlPoint3dTypeFormatter.WriteTransformationTypeAttribute(trType);
            // Without a coordinate system no ptOrg or vecN attribute is written, and
            // SetValueAndKey then reads the rings without one.
            if (currentValue.CoordSys != null)
            {
                // The origin is cast to Vector3d so the vector writer can write it; the normal is
                // taken from VecZ and read back into VecZ.
                XmlVector3dTypeFormatter.WriteVectorAttributeTag((Vector3d)currentValue.CoordSys.PtOrg, "ptOrg");
                XmlVector3dTypeFormatter.WriteVectorAttributeTag(currentValue.CoordSys.VecZ, "vecN");
                XmlVector3dTypeFormatter.WriteVectorAttributeTag(currentValue.CoordSys.VecX, "vecX");
                XmlVector3dTypeFormatter.WriteVectorAttributeTag(currentValue.CoordSys.VecY, "vecY");
            }

            // Null rings and rings without a polyline are skipped, so a profile read back may hold
            // fewer rings than the one written.
            foreach (Ring ring in currentValue.AllRings())
            {
                if (ring == null) continue;
                PLine currPLine = ring.PLine;
                if (currPLine == null) continue;
                Parent.XmlTextWriter.WriteStartElement("ring");
                // Openings are flagged "1" and all other rings "0", and the reader uses this flag
                // to set IsVoid.
                Parent.XmlTextWriter.WriteAttributeString("bIsVoid", ring.IsOpening ? "1" : "0");
                // The ring's polyline is written with an empty key and the profile's own
                // transformation type.
                XmlPLineTypeFormatter.EntryOut("", currPLine, trType);
                Parent.XmlTextWriter.WriteEndElement();
            }
            Parent.XmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Get the Xml type formatter tag.
        /// </summary>
        public override string GetXmlTypeFormatterXmlTag
        {
            // Element name that EntryOut opens for each profile.
            get { return "planeprof"; }
        }

        /// <summary>
        ///  Inputs a key-pair value data entry.
        /// </summary>
        /// <param name="key">PlaneProfile type key.</param>
        /// <param name="value">Value of PlaneProfile type.</param>
        protected internal override bool SetValueAndKey(string key, string value)
        {
            string name = Parent.XmlTextReader.GetAttribute("nm");
            string vecNStr = Parent.XmlTextReader.GetAttribute("vecN");
            string ptOrgStr = Parent.XmlTextReader.GetAttribute("ptOrg");
            // nm must be present or nothing is read or added, yet the method still returns true.
            // Without vecN and ptOrg the profile is read without a coordinate system.
            if (name != null)
            {
                PlaneProfile resultData = new PlaneProfile();
                // Without a trm attribute the profile is added as Transformable.
                string trStr = Parent.XmlTextReader.GetAttribute("trm");
                TransformationType trType = TransformationType.Transformable;
                if (trStr != null)
                {
                    trType = XmlPoint3dTypeFormatter.GetTransformationType(trStr);
                }
                if (vecNStr != null && ptOrgStr != null)
                {
                Vector3d vecN = XmlVector3dTypeFormatter.GetVector3d(vecNStr);
                string ptOrgString = Parent.XmlTextReader.GetAttribute("ptOrg");
                bool ptOrgValid;
                Point3d ptOrg = XmlPoint3dTypeFormatter.GetPoint3d(ptOrgString, out ptOrgValid);
                resultData.CoordSys = new CoordSys();
                resultData.CoordSys.PtOrg = ptOrg;
                resultData.CoordSys.VecZ = vecN;
                string vecXStr = Parent.XmlTextReader.GetAttribute("vecX");
                // When vecX is absent, a vector perpendicular to the normal is used instead.
                if (vecXStr != null)
                {
                    resultData.CoordSys.VecX = XmlVector3dTypeFormatter.GetVector3d(vecXStr);
                }
                else
                {
                    resultData.CoordSys.VecX = vecN.APerpendicularOne();
                }
                string vecYStr = Parent.XmlTextReader.GetAttribute("vecY");
                if (vecYStr != null)
                {
                    // VecX is already set at this point, so a missing vecY can be derived as vecN
                    // × vecX, which completes the frame.
                    resultData.CoordSys.VecY = XmlVector3dTypeFormatter.GetVector3d(vecYStr);
                }
                else
                {
                    resultData.CoordSys.VecY = vecN.CrossProduct(resultData.CoordSys.VecX);
                }
                }
                // A self-closing profile element has no children; reading on would move the reader
                // past it into the nodes that follow.
                bool isEmptyProfile = Parent.XmlTextReader.IsEmptyElement;
                while (!isEmptyProfile && Parent.XmlTextReader.Read())
                {
                    // load all need values from the PlaneProfile xml
                    if (Parent.XmlTextReader.NodeType == XmlNodeType.Element
                    && !Parent.XmlTextReader.HasValue)
                    {
                        // Elements other than "ring" are passed over, and the loop goes on to the
                        // next node.
                        if (Parent.XmlTextReader.Name == "ring")
                        {
                            // Whatever bIsVoid holds, the flag is read before Read moves the
                            // reader away from the ring element.
                            string bIsVoidStr = Parent.XmlTextReader.GetAttribute("bIsVoid");
                            PLine plineObj = null;
                            while (Parent.XmlTextReader.Read())
                            {
                                if (Parent.XmlTextReader.NodeType == XmlNodeType.Element
                                && !Parent.XmlTextReader.HasValue)
                                {
                                    if (Parent.XmlTextReader.Name == "crv")
                                    {
                                        TransformationType trans;
                                        // The transformation type returned for the polyline is
                                        // discarded; the profile's trType applies to the whole
                                        // entry.
                                        plineObj = XmlPLineTypeFormatter.GetPline(out trans);
                                    }
                                }
                                else if (Parent.XmlTextReader.NodeType == XmlNodeType.Whitespace)
                                {
                                    continue;
                                }
                                else if (Parent.XmlTextReader.NodeType == XmlNodeType.EndElement)
                                {
                                    // The first end tag met inside the ring ends the ring's loop,
                                    // and control returns to the outer loop.
                                    break;
                                }
                                if (plineObj != null)
                                {
                                    // "0" gives a solid ring, while "1" or a missing attribute
                                    // gives a void, because any value other than "0" counts as
                                    // void.
                                    plineObj.IsVoid = bIsVoidStr == "0" ? false : true;
                                    resultData.Add(plineObj);
                                }
                            }
                        }
                    }
                    else if (Parent.XmlTextReader.NodeType == XmlNodeType.EndElement)
                    {
                        // Ring end tags are used up by the inner loop, so the end tag seen here
                        // belongs to the profile itself.
                        break;
                    }
                }
                key = CorrectKey(key);
                // The profile is added even when it holds no rings, as with a self-closing
                // element.
                GetMap().Add(key, resultData, trType);
            }
            // The result does not show whether anything was added; a missing nm attribute also
            // returns true.
            return true;
        }

        private string CorrectKey(string key)
        {
            // A null or empty key becomes "PlaneProfile"; for example, a profile written under
            // "PLANEPROFILE" is read back under "PlaneProfile".
            if (!string.IsNullOrEmpty(key))
                return key;
            return "PlaneProfile";
        }
    }
}

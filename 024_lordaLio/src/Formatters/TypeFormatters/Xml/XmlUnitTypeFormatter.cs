/*
 * Reads and writes the map's length and angle units as an XML element tagged unit, with a
 * type-code attribute ut and a value attribute uv. On reading, SetValueAndKey maps the ut code to
 * a UnitType and then matches the uv text against fixed unit names. A match sets that unit on
 * GetMap().UnitSystem and also adds the equivalent UnitsOfMeasurement entry to the map. On
 * writing, EntryOut takes the UnitsOfMeasurement at PositionInMap and turns it back into a code
 * and a name through GetUnitTypeCode and GetUnitValueCode. The names written there are exactly the
 * ones IsLengthUnit and IsAngleUnit accept, so every listed unit round-trips.
 */
using lordaLio.Collections;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
    /// <summary>
    /// Handles the UnitSystem to/from Xml format
    /// </summary>
    public class XmlUnitTypeFormatter : XmlTypeFormatter
    {
        public XmlUnitTypeFormatter(HsbMap map,
            lordaLio.Formatters.FormatterEngine.XmlFormatterEngine formatterEngine)
            : base(map, formatterEngine)
        {
        }

        public override string GetXmlTypeFormatterXmlTag
        {
            get { return "unit"; }
        }

        /// <summary>
        /// The unit element carries ut as its key attribute in place of the base class's key
        /// attribute name.
        /// </summary>
        public override string GetKeyXmlTag
        {
            get { return "ut"; }
        }

        public override string GetValueXmlTag
        {
            get { return "uv"; }
        }

        /// <summary>
        /// The unit type comes from the reader's ut attribute, so this must run while the reader is
        /// on the unit element. Area and Volume are handled like Length, so S or V with a length
        /// name also sets the length unit. Returns false for NoUnit or an unrecognised name, and
        /// then nothing is changed.
        /// </summary>
        protected internal override bool SetValueAndKey(string key, string val)
        {
            string systemTypeCode = Parent.XmlTextReader.GetAttribute("ut");
            UnitType unitType = GetUnitType(systemTypeCode); 

            switch (unitType)
            {
                case UnitType.Length:
                case UnitType.Area:
                case UnitType.Volume:
                    {
                        LengthUnit lengthUnit;
                        // For example, ut = L with uv = meter sets LengthUnit.Meter and adds its
                        // UnitsOfMeasurement equivalent.
                        if (IsLengthUnit(val, out lengthUnit))
                        {
                            GetMap().UnitSystem.LengthUnit = lengthUnit;
                            UnitsOfMeasurement unitsOfMeasurement = UnitSystem.GetEquivalent(lengthUnit);
                            GetMap().Add(unitsOfMeasurement);
                            return true;
                        }
                    }
                    break;
                case UnitType.Angle:
                    {
                        AngleUnit angleUnit;
                        if (IsAngleUnit(val, out angleUnit))
                        {
                            GetMap().UnitSystem.AngleUnit = angleUnit;

                            UnitsOfMeasurement unitsOfMeasurement = UnitSystem.GetEquivalent(angleUnit);
                            GetMap().Add(unitsOfMeasurement);
                            return true;
                        }
                   }
                    break;
            }
            return false;
        }

        private UnitType GetUnitType(string unitType)
        {
            UnitType destinationUnit = UnitType.Length;
            // Codes are single letters matched case-insensitively, and N or any unknown code gives
            // NoUnit, which SetValueAndKey rejects. The ut attribute must be present, because
            // ToUpper is called on it directly.
            switch (unitType.ToUpper())
            {
                case "L":
                    destinationUnit = UnitType.Length;
                    break;
                case "A":
                    destinationUnit = UnitType.Angle;
                    break;
                case "S":
                    destinationUnit = UnitType.Area;
                    break;
                case "V":
                    destinationUnit = UnitType.Volume;
                    break;
                case "N":
                    destinationUnit = UnitType.NoUnit;
                    break;
                default:
                    destinationUnit = UnitType.NoUnit;
                    break;
            }

            return destinationUnit;
        }

        /// <summary>
        /// Names are compared exactly and case-sensitively; inches is plural and foot singular,
        /// matching GetUnitValueCode. On false, lengthUnit is left at Millimeter and SetValueAndKey
        /// ignores it.
        /// </summary>
        protected bool IsLengthUnit(string code, out LengthUnit lengthUnit)
        {
            lengthUnit = LengthUnit.Millimeter;
            if (code == "millimeter")
            {
                lengthUnit = LengthUnit.Millimeter;
                return true;
            }
            else if (code == "centimeter")
            {
                lengthUnit = LengthUnit.Centimeter;
                return true;
            }
            else if (code == "meter")
            {
                lengthUnit = LengthUnit.Meter;
                return true;
            }
            else if (code == "inches")
            {
                lengthUnit = LengthUnit.Inch;
                return true;
            }
            else if (code == "foot")
            {
                lengthUnit = LengthUnit.Foot;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches angle_degree and radian exactly and case-sensitively; on false, angleUnit is
        /// left at Degrees.
        /// </summary>
        protected bool IsAngleUnit(string code, out AngleUnit angleUnit)
        {
            angleUnit = AngleUnit.Degrees;
            if (code == "angle_degree")
            {
                angleUnit = AngleUnit.Degrees;
                return true;
            }
            else if (code == "radian")
            {
                angleUnit = AngleUnit.Radians;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only L, A or N are produced. The reader also understands S and V, but no
        /// UnitsOfMeasurement value maps to them here.
        /// </summary>
        internal string GetUnitTypeCode(UnitsOfMeasurement unit)
        {
            switch (unit)
            {
                case UnitsOfMeasurement.Unknown:
                    return "N";
                case UnitsOfMeasurement.Centimeter:
                case UnitsOfMeasurement.Meter:
                case UnitsOfMeasurement.Millimeter:
                case UnitsOfMeasurement.Inch:
                case UnitsOfMeasurement.Foot:
                    return "L";
                case UnitsOfMeasurement.Degrees:
                case UnitsOfMeasurement.Radians:
                    return "A";
                default:
                    return "N";

            }
        }

        /// <summary>
        /// converts the unit to Xml format and writes it to the output
        /// </summary>
        public override void EntryOut()
        {
            Parent.XmlTextWriter.WriteStartElement(GetXmlTypeFormatterXmlTag);
            // The entry at PositionInMap must hold a UnitsOfMeasurement value. For example,
            // Radians is written as ut = A and uv = radian.
            UnitsOfMeasurement type = GetMap().GetMapEntry(PositionInMap).GetUnitsOfMeasurement();
            Parent.XmlTextWriter.WriteAttributeString(GetKeyXmlTag, GetUnitTypeCode(type));
            Parent.XmlTextWriter.WriteAttributeString(GetValueXmlTag, GetUnitValueCode(type));
            Parent.XmlTextWriter.WriteEndElement();
       }

        /// <summary>
        /// Unknown and unlisted values give an empty name, which IsLengthUnit and IsAngleUnit both
        /// reject when it is read back.
        /// </summary>
        internal string GetUnitValueCode(UnitsOfMeasurement unitType)
        {
            switch (unitType)
            {
                case UnitsOfMeasurement.Unknown:
                    return "";
                case UnitsOfMeasurement.Centimeter:
                    return "centimeter";
                case UnitsOfMeasurement.Meter:
                    return "meter";
                case UnitsOfMeasurement.Millimeter:
                    return "millimeter";
                case UnitsOfMeasurement.Inch:
                    return "inches";
                case UnitsOfMeasurement.Foot:
                    return "foot";
                case UnitsOfMeasurement.Degrees:
                    return "angle_degree";
                case UnitsOfMeasurement.Radians:
                    return "radian";
                default:
                    return "";
            }
        }
    }
}

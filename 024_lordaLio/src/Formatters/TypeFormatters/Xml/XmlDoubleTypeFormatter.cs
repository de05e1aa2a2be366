/*
 * Converts one double entry of an HsbMap to a "dbl" XML element and back. EntryOut writes the key,
 * a one-letter unit code in the "ut" attribute and the value formatted by
 * TypeFormatter.FormatValue. SetValueAndKey reads "ut" from the reader's current element, parses
 * the value with the map culture and adds it to the map. GetUnitTypeAttributeTag and GetUnitType
 * translate between UnitType and these letters in opposite directions.
 */
using System;
using System.Xml;
using lordaLio.Formatters.FormatterEngine;

using lordaLio.Collections;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
	/// <summary>
	/// Zusammenfassung für XmlDoubleTypeFormatter.
	/// </summary>
	internal class XmlDoubleTypeFormatter : XmlTypeFormatter
	{


		public XmlDoubleTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{ }
		public override void EntryOut()
		{

			UnitType uType = UnitType.Length;
			string Key = GetMap().KeyAt(PositionInMap);
			// uType is overwritten by the unit stored with the entry at PositionInMap.
			double Val = GetMap().GetDouble(PositionInMap, out uType);

			Parent.XmlTextWriter.WriteStartElement(this.GetXmlTypeFormatterXmlTag);
			Parent.XmlTextWriter.WriteAttributeString(this.GetKeyXmlTag, Key);
			Parent.XmlTextWriter.WriteAttributeString("ut", GetUnitTypeAttributeTag(uType));
			Parent.XmlTextWriter.WriteAttributeString(this.GetValueXmlTag, TypeFormatter.FormatValue(Val));
			Parent.XmlTextWriter.WriteEndElement();
		}

		public string GetUnitTypeAttributeTag(UnitType unitType)
		{
			switch (unitType)
			{
				case UnitType.Length:
					return "L";
				case UnitType.Angle:
					return "A";
				case UnitType.Area:
					return "S";
				case UnitType.Volume:
					return "V";
				case UnitType.NoUnit:
					return "N";
				// Any unit not listed is written as "L", so it reads back as Length.
				default:
					return "L";
			}
		}

		public override string GetXmlTypeFormatterXmlTag
		{
			get { return "dbl"; }
		}

		protected internal override bool  SetValueAndKey(string key, string value)
		{
			string sUnitType = Parent.XmlTextReader.GetAttribute("ut");
			return GetMap().Add(key, double.Parse(value, TypeFormatter.MapCultureInfo), GetUnitType(sUnitType))>=0;
		}

		private UnitType GetUnitType(string unitType)
		{
			// A missing "ut" attribute gives null here, and mapping it to empty sends it to the
			// default, Length. Letters are compared upper-cased, so "a" also reads as Angle.
			if (unitType == null) unitType = string.Empty;
			UnitType returnValue = UnitType.Length;
			switch (unitType.ToUpper())
			{
				case "L":
					returnValue = UnitType.Length;
					break;
				case "A":
					returnValue = UnitType.Angle;
					break;
				case "S":
					returnValue = UnitType.Area;
					break;
				case "V":
					returnValue = UnitType.Volume;
					break;
				case "N":
					returnValue = UnitType.NoUnit;
					break;
				default:
					returnValue = UnitType.Length;
					break;
			}
			return returnValue;
		}

	}
}

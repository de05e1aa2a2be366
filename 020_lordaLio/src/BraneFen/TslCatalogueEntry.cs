/*
 * Holds one named catalogue entry as a list of integer, double and string properties, and converts
 * it between three forms. SetPropertiesFromMap builds properties from an HsbMap containing
 * PROPINT[], PROPSTRING[] and PROPDOUBLE[] lists, and GetPropertyMap writes the same lists back.
 * GetXML produces the HSB_ENTRY element that TslCatalogue.Save writes and FillEntriesFromXml
 * reads. Clone copies the name and each property, so special entries can be derived from other
 * entries.
 */
using lordaLio.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace lordaLio.BraneFen
{
	public class TslCatalogueEntry : ICloneable
	{

		string name;
		TslPropertyCollection properties = new TslPropertyCollection();

		public TslCatalogueEntry()
		{
		}

		public TslPropertyCollection Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Appends to the existing properties without clearing them, in the order integer, string,
		/// double; a list key that is missing is skipped.
		/// </summary>
		public void SetPropertiesFromMap(HsbMap tslMap)
		{
			if (tslMap.ContainsKey("PROPINT[]"))
			{
				TslPropertyCollection properties = GetTslProperty(tslMap.GetMap("PROPINT[]"));
				if (properties.Count > 0)
					Properties.AddRange(properties);
			}
			if (tslMap.ContainsKey("PROPSTRING[]"))
			{
				TslPropertyCollection properties = GetTslProperty(tslMap.GetMap("PROPSTRING[]"));
				if (properties.Count > 0)
					Properties.AddRange(properties);
			}
			if (tslMap.ContainsKey("PROPDOUBLE[]"))
			{
				TslPropertyCollection properties = GetTslProperty(tslMap.GetMap("PROPDOUBLE[]"));
				if (properties.Count > 0)
					Properties.AddRange(properties);
			}

		}

		TslPropertyCollection GetTslProperty(HsbMap tslPropertyMap)
		{
			TslPropertyCollection props = new TslPropertyCollection();
			// Each child is dispatched on its own upper-cased key, so its kind does not depend on
			// which list it came from; keys other than the three property kinds are ignored.
			foreach (HsbMap propertyMap in tslPropertyMap)
			{
				switch (propertyMap.Key.ToUpper())
				{
					case "PROPINT":
						props.Add(GetIntProperty(propertyMap));
						break;
					case "PROPDOUBLE":
						props.Add(GetDoubleProperty(propertyMap));
						break;
					case "PROPSTRING":
						props.Add(GetStringProperty(propertyMap));
						break;
				}
			}
			return props;
		}

		TslIntegerProperty GetIntProperty(HsbMap propertyMap)
		{
			string name = propertyMap.GetString("STRNAME");
			string description = propertyMap.GetString("STRDESC");
			int index = propertyMap.GetInt("NINDEX");
			int[] availableValues = null;
			// The optional Values[] sublist supplies the allowed values: each item's value is
			// turned into text and then converted, so a non-numeric item throws. The double and
			// string readers below do the same.
			if (propertyMap.ContainsKey("Values[]"))
				availableValues = propertyMap.Get<HsbMap>("Values[]", new HsbMap()).Select(e => Convert.ToInt32(e.Value.ToString())).ToArray();
			TslIntegerProperty property;
			if (availableValues == null)
				property = new TslIntegerProperty(name, index, description);
			else
				property = new TslIntegerProperty(name, index, availableValues, description);
			property.Value = propertyMap.GetInt("LVALUE");
			property.EnumIndex = propertyMap.GetInt("NENUMINDEX");
			property.LineNumber = propertyMap.GetInt("NLINENR");
			return property;
		}

		TslDoubleProperty GetDoubleProperty(HsbMap propertyMap)
		{
			string name = propertyMap.GetString("STRNAME");
			string description = propertyMap.GetString("STRDESC");
			int index = propertyMap.GetInt("NINDEX");
			double[] availableValues = null;
			if (propertyMap.ContainsKey("Values[]"))
				availableValues = propertyMap.Get<HsbMap>("Values[]", new HsbMap()).Select(e => Convert.ToDouble(e.Value.ToString())).ToArray();
			TslDoubleProperty property;
			if (availableValues == null)
				property = new TslDoubleProperty(name, index, description);
			else
				property = new TslDoubleProperty(name, index, availableValues, description);
			UnitType unitType;
			// GetDouble also reports the unit type stored with the value, and that unit type is
			// kept on the property.
			property.Value = propertyMap.GetDouble("DVALUE", out unitType);
			property.UnitType = unitType;
			property.EnumIndex = propertyMap.GetInt("NENUMINDEX");
			property.LineNumber = propertyMap.GetInt("NLINENR");
			return property;
		}

		TslStringProperty GetStringProperty(HsbMap propertyMap)
		{
			string name = propertyMap.GetString("STRNAME");
			string description = propertyMap.GetString("STRDESC");
			int index = propertyMap.GetInt("NINDEX");
			string[] availableValues = null;
			if (propertyMap.ContainsKey("Values[]"))
				availableValues = propertyMap.Get<HsbMap>("Values[]", new HsbMap()).Select(e => e.Value.ToString()).ToArray();
			TslStringProperty property;
			if (availableValues == null)
				property = new TslStringProperty(name, index, description);
			else
				property = new TslStringProperty(name, index, availableValues, description);
			property.Value = propertyMap.GetString("STRVALUE");
			property.EnumIndex = propertyMap.GetInt("NENUMINDEX");
			property.LineNumber = propertyMap.GetInt("NLINENR");
			return property;
		}

		/// <summary>
		/// HSB_NAME comes first, followed by each property's own element in list order, which is
		/// the layout FillEntriesFromXml reads back.
		/// </summary>
		internal XmlNode GetXML(XmlDocument doc)
		{
			XmlElement entry = doc.CreateElement("HSB_ENTRY");

			XmlElement name = doc.CreateElement("HSB_NAME");
			name.InnerText = this.name;
			entry.AppendChild(name);

			foreach (TslProperty prop in properties)
				entry.AppendChild(prop.GetXML(doc));

			return entry;
		}

		public HsbMap GetPropertyMap()
		{
			HsbMap map = new HsbMap();
			// The map is tagged as millimetres and radians; angle values loaded from a catalogue
			// file are already in radians.
			map.UnitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Radians);
			HsbMap intMap = new HsbMap(MapType.List);
			foreach(TslIntegerProperty prop in this.GetProperties<TslIntegerProperty>())
			{
				intMap.Add(prop.ToImportModelX());
			}
			// Each list is added only when it has items, so an entry without integer properties
			// has no PROPINT[] key.
			if (intMap.Count > 0)
				map.Add("PROPINT[]", intMap);
			HsbMap doubleMap = new HsbMap(MapType.List);
			foreach (TslDoubleProperty prop in this.GetProperties<TslDoubleProperty>())
			{
				doubleMap.Add(prop.ToImportModelX());
			}
			if (doubleMap.Count > 0)
				map.Add("PROPDOUBLE[]", doubleMap);
			HsbMap stringMap = new HsbMap(MapType.List);
			foreach (TslStringProperty prop in this.GetProperties<TslStringProperty>())
			{
				stringMap.Add(prop.ToImportModelX());
			}
			if (stringMap.Count > 0)
				map.Add("PROPSTRING[]", stringMap);
			return map;
		}

		public IEnumerable<T> GetProperties<T>() where T : TslProperty
		{
			// Collects into a new list, so the result is a snapshot, and subclasses of T are
			// included.
			List<T> properties = new List<T>();
			Properties.ForEach(p =>
			{
				if (p is T)
					properties.Add((T)p);
			});
			return properties;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public TslDoubleProperty GetDoubleProperty(int index)
		{
			return properties.GetProperty<TslDoubleProperty>(index);
		}

		public TslStringProperty GetStringProperty(int index)
		{
			return properties.GetProperty<TslStringProperty>(index);
		}
		public TslIntegerProperty GetIntegerProperty(int index)
		{
			return properties.GetProperty<TslIntegerProperty>(index);
		}

		public object Clone()
		{
			// The copy gets its own property collection filled with a Clone of each property, so
			// adding or removing properties on the copy leaves the original's list unchanged.
			TslCatalogueEntry entry = new TslCatalogueEntry();
			entry.name = this.name;
			foreach(TslProperty prop in properties)
				entry.properties.Add(prop.Clone() as TslProperty);
			return entry;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a TSL property of type double.
	/// </summary>
	public class TslDoubleProperty : TslProperty
	{
		private double[] propertyValues;

		/// <summary>
		/// Constructor for the TSL double property.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <param name="index">The displayed index in the TSL properties.</param>
		public TslDoubleProperty(string name, int index)
			: this(name, index, name)
		{ }

		/// <summary>
		/// Constructor for the TSL double property
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <param name="index">The index of the property.</param>
		/// <param name="description">The description of the property.</param>
		public TslDoubleProperty(string name, int index, string description)
			: base (name, index, description)
		{
			Type = typeof(double);
			UnitType = UnitType.NoUnit;
		}

		/// <summary>
		/// Constructor for the TSL double property.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <param name="index">The displayed index of the property.</param>
		/// <param name="propertyValues">A collection of permissible values for the property.</param>
		public TslDoubleProperty(string name, int index, double[] propertyValues)
			: this(name, index, propertyValues, name)
		{ }

		/// <summary>
		/// Constructor for the TslDoubleProperty
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <param name="index">The displayed index of the property.</param>
		/// <param name="propertyValues">A collection of permissible values for the property.</param>
		/// <param name="description">The description of the property.</param>
		public TslDoubleProperty(string name, int index, double[] propertyValues, string description)
			: base(name, index, description)
		{
			List<double> values = new List<double>();
			if (propertyValues != null)
			{
				values.AddRange(propertyValues);
				this.propertyValues = values.ToArray();
			}
			Value = 0;
			Type = typeof(double);
		}

		/// <summary>
		/// EnumIndex is recomputed from the current value each time the XML is written. It is -1
		/// when no listed value is equal within tolerance.
		/// </summary>
		internal override XmlNode GetXML(XmlDocument doc)
		{
			double value = (double)this.Value;

			if (this.PropertyValues?.Any() == true)
			{
				this.EnumIndex = Array.FindIndex(this.PropertyValues, x => Tolerance.AreValuesEqual(x, value));
			}

			double additionalValue = value;
			// Angles are written in degrees. For example, a value of π/2 becomes 90.
			if (this.UnitType == UnitType.Angle)
			{
				additionalValue = additionalValue * 180 / Math.PI;
			}

			XmlElement propertyNode = doc.CreateElement("PROPDOUBLE");
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "nVersion", this.Version.ToString()));
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "nIndex", this.Index.ToString()));
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "strName", this.Name));
			// The value is formatted with the current culture, so the decimal separator depends on
			// the machine.
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "dValue", additionalValue.ToString()));
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "nUnitType", this.TslUnitType().ToString()));
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "strDesc", this.Description));
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "nEnumIndex", this.EnumIndex.ToString()));
			propertyNode.Attributes.Append(CreateXmlAttribute(doc, "nLineNr", this.LineNumber.ToString()));

			return propertyNode;
		}

		/// <summary>
		/// Gets the collection of PropertyValues
		/// These values are not used by the DoubleProperty alone but
		/// are used when showing the user the dialog box. They are stored
		/// here for convenience.
		/// </summary>
		public double[] PropertyValues => propertyValues;

		/// <summary>
		/// Gets or sets the unit type of the property.
		/// </summary>
		public UnitType UnitType { get; set; }

		/// <summary>
		/// Sets the PropertyValues.
		/// </summary>
		/// <param name="values">A collection of permissible values for the property.</param>
		public void SetPropertyValues(IEnumerable<double> values)
		{
			this.propertyValues = values.ToArray();
		}

		/// <summary>
		/// Clones the instance.
		/// </summary>
		/// <returns>A clone of the instance.</returns>
		public override object Clone()
		{
			// The allowed values are carried over whenever a value list is present or the property
			// is enum-valued.
			TslDoubleProperty property;
			if (this.HasEnumValue || propertyValues != null)
			{
				property = new TslDoubleProperty(this.Name, this.Index, propertyValues, this.Description);
			}
			else
			{
				property = new TslDoubleProperty(this.Name, this.Index, this.Description);
			}
			property.EnumIndex = this.EnumIndex;
			property.LineNumber = this.LineNumber;
			property.Value = (double)this.Value;
			property.Version = this.Version;
			property.UnitType = this.UnitType;
			
			return property;
		}
		/// <summary>
		/// Returns a HSBMap containing the data for the instance.
		/// </summary>
		/// <returns>A HsbMap that represents the instance.</returns>
		public override HsbMap ToImportModelX()
		{
			HsbMap propertyMap = base.ToImportModelX();
			// The value and every allowed value below keep the property's own unit type.
			propertyMap.Add("DVALUE", (double)this.Value, this.UnitType);

			if (this.PropertyValues?.Any() == true)
			{
				HsbMap valueMap = new HsbMap();
				foreach (double value in this.PropertyValues)
				{
					valueMap.Add("Value", value, this.UnitType);
				}
				propertyMap.SetAddMap("Values[]", valueMap);
			}
			propertyMap.Key = "PROPDOUBLE";

			return propertyMap;
		}

		/// <summary>
		/// These numbers are written to nUnitType. Any unit not listed, like Unknown, is written as
		/// 0.
		/// </summary>
		private int TslUnitType()
		{
			switch (this.UnitType)
			{
				case UnitType.Angle:
					return 4;
				case UnitType.Area:
					return 2;
				case UnitType.NoUnit:
					return 0;
				case UnitType.Length:
					return 1;
				case UnitType.Volume:
					return 3;
				default:
					return 0;
			}
		}
	}
}

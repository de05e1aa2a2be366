/*
 * Describes a string-valued script property that may carry a list of allowed values, and exports
 * it both as an XML element and as an import map. When a list is present, the XML export stores
 * the position of the current value in that list as the enum index. Clone rebuilds the property
 * through the matching constructor and then copies the index, line number, value and version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using lordaLio.Collections;


namespace lordaLio.BraneFen {
	public class TslStringProperty: TslProperty{
		#region Members

		string[] propertyValues;
		public string[] PropertyValues { 
			get { 
				return this.propertyValues; 
			} 
		}

		#endregion

		#region Constructors
		public TslStringProperty(string name, int index)
			: this(name, index, name) {
		}

		public TslStringProperty(string name, int index, string description)
			: base(name, index, description) {
			this.Type = typeof(string);
		}

		public TslStringProperty(string name, int index, string[] propertyValues)
			: this(name, index, propertyValues, name) {
		}

		/// <summary>
		/// A null propertyValues leaves the field null, so PropertyValues reports no list rather
		/// than an empty one. A non-null array is copied, so later edits to the caller's array do
		/// not reach this property.
		/// </summary>
		public TslStringProperty(string name, int index, string[] propertyValues, string description)
			: base(name, index, description) {
			// convert the values array into a list and then into an array
			List<string> list = new List<string>();
			if (propertyValues != null) {
				list.AddRange(propertyValues);
				this.propertyValues = list.ToArray();
			}
			this.Value = string.Empty;
			this.Type = typeof(string);
		}


		#endregion

		#region Methods
		#region xml

		public void SetPropertyValues(IEnumerable<string> values){
			// Replaces the list with a new array. A null argument makes ToArray throw.
			propertyValues =  values.ToArray();
		}

		internal override XmlNode GetXML(XmlDocument doc) {
			// EnumIndex is recomputed from the current value on every export. With values
			// {"A","B"} and Value "B" it becomes 1, and a value not in the list gives -1. Without
			// a list, the stored EnumIndex is written unchanged.
			if(PropertyValues?.Any()==true){
				EnumIndex = Array.FindIndex(PropertyValues, x => x == Value.ToString());
			}
			XmlElement theElem=doc.CreateElement("PROPSTRING");
			theElem.Attributes.Append(CreateXmlAttribute(doc, "nVersion", Version.ToString()));
			theElem.Attributes.Append(CreateXmlAttribute(doc, "nIndex", Index.ToString()));
			theElem.Attributes.Append(CreateXmlAttribute(doc, "strName", Name));		
			theElem.Attributes.Append(CreateXmlAttribute(doc, "strValue", Value.ToString()));
			theElem.Attributes.Append(CreateXmlAttribute(doc, "strDesc", this.Description));

			theElem.Attributes.Append(CreateXmlAttribute(doc, "nEnumIndex", EnumIndex.ToString()));
			theElem.Attributes.Append(CreateXmlAttribute(doc, "nLineNr", LineNumber.ToString()));
			return theElem;
		}
		#endregion
		#endregion

		public override object Clone() {
		  TslStringProperty clon;
			// The allowed values are carried over whenever a value list is present or HasEnumValue is set.
			if (HasEnumValue || propertyValues != null) {
				clon = new TslStringProperty(Name, Index, propertyValues, Description);
}else{
				clon = new TslStringProperty(Name, Index,  Description);
			}
			clon.EnumIndex=EnumIndex;   
			clon.LineNumber = LineNumber;
			clon.Value = (string)this.Value;
   clon.Version=Version;
			return clon;
		}

		public override HsbMap ToImportModelX() {
			HsbMap container = base.ToImportModelX();
			container.Add("STRVALUE", Value.ToString(), false);
			// Each allowed value is added under the same "Value" key into one map, which is
			// attached as "Values[]". A null or empty list writes no "Values[]" entry.
			if (PropertyValues?.Any() == true) {
				HsbMap map = new HsbMap();
				foreach (String value in PropertyValues) {
					map.Add("Value", value);
				}
				container.SetAddMap("Values[]", map);
			}
			container.Key = "PROPSTRING";
			return container;
		}

	}

}

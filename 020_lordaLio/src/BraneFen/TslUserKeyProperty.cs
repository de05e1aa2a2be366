/*
 * Holds a string-valued user key property with an optional list of allowed values. It is built the
 * same way as the string property, but its XML and import-map exports both return null. Clone uses
 * the constructor that matches whether a list exists, then copies the enum index, line number and
 * value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using lordaLio.Collections;


namespace lordaLio.BraneFen {
	public class TslUserKeyProperty: TslProperty{
		#region Members

		string[] propertyValues;
		public string[] PropertyValues { 
			get { 
				return this.propertyValues; 
			} 
		}

		#endregion

		#region Constructors
		public TslUserKeyProperty(string name, int index)
			: this(name, index, name) {
		}

		public TslUserKeyProperty(string name, int index, string description)
			: base(name, index, description) {
			this.Type = typeof(string);
		}

		public TslUserKeyProperty(string name, int index, string[] propertyValues)
			: this(name, index, propertyValues, name) {
		}

		/// <summary>
		/// A null propertyValues leaves the field null. Otherwise the array is copied, so the
		/// caller's later changes do not affect it. Value starts as an empty string.
		/// </summary>
		public TslUserKeyProperty(string name, int index, string[] propertyValues, string description)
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
		#region GetXml
		internal override XmlNode GetXML(XmlDocument doc) {
			return null;
		}
		#endregion
		#endregion
		#endregion

		public override object Clone() {
		  TslUserKeyProperty clon;
			if (HasEnumValue || propertyValues != null) {
				clon = new TslUserKeyProperty(Name, Index, propertyValues, Description);
}else{
				clon = new TslUserKeyProperty(Name, Index,  Description);
			}
			clon.EnumIndex=EnumIndex;   
			clon.LineNumber = LineNumber;
			clon.Value = (string)this.Value;
			return clon;
		}

		public override HsbMap ToImportModelX() {
			return null;
		}

	}

}

/*
 * Marks a property with the unit type of its value, at most once per property.
 */
using System;
using lordaLio.Collections;
namespace lordaLio.BraneFen {
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class UnitTypeAttribute:Attribute {
		public UnitTypeAttribute(UnitType unitType) {
			UnitType = unitType;
		}
		public UnitType UnitType { get; private set; }
	}
}

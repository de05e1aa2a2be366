/*
 * Marks a class as a dictionary object collection; it carries no data.
 */
using System;
using UnitType=lordaLio.Collections.UnitType;


namespace lordaLio.BraneFen
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DictionaryObjectCollectionAttribute : Attribute
	{
		public DictionaryObjectCollectionAttribute()
		{
		}
	}
}

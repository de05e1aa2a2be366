/*
 * Adds a case-insensitive membership test for string sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace zenraVio.Collections
{
	public static class CollectionExtensionMethods
	{
		/// <summary>
		/// Returns false for a null or empty sequence or an empty value. Otherwise it compares
		/// culture-sensitive upper-case forms, so "abc" matches "ABC".
		/// </summary>
		public static bool ContainsIgnoreCase( this IEnumerable<string> arrayValues, string value )
		{
			if ( arrayValues == null || ( arrayValues.Count() == 0 ) || string.IsNullOrEmpty( value ) )
			{
				return false;
			}
			IEnumerable<string>		enValues		= 
				arrayValues.Where( v => v.ToUpper() == value.ToUpper() );
			if( enValues == null )
			{
				return false;
			}
			if( enValues.Count() == 0 )
			{
				return false;
			}
			return true;
		}
	}
}

/*
 * A WPF multi-binding converter that yields true only when the first bound value starts with a
 * positive integer license id and the second is a non-empty office name.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace zenraVio.Converters
{
	public class RequestBaseCodeToAttachLicenseToHardwareValidationToBool : IMultiValueConverter
	{
		/// <summary>
		/// Takes the text up to the first space and parses it: "42 Main" gives 42 and is valid,
		/// while "0", "-3" or "abc" give false. A parse failure is caught and also returns false.
		/// </summary>
		private bool IsLicenseIdvalid( object objValue )
		{
			if ( objValue == null )
			{
				return false;
			}
			int	iValue = 0;
			try
			{
				string[]	arStrValues = objValue.ToString().Split( ' ' );
				if ( arStrValues == null )
				{
					return false;
				}
				if ( arStrValues.Count() == 0 )
				{
					return false;
				}
				iValue	= System.Convert.ToInt32( arStrValues[ 0 ] );
			}
			catch ( Exception )
			{
				return false;
			}
			if( iValue > 0 )
			{
				return true;
			}
			return false;
		}

		private bool IsOfficeNameValid( string strOfficeName )
		{
			if( string.IsNullOrEmpty( strOfficeName ) )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The object is first turned into a string by the shared utility, and an empty or null
		/// result is invalid.
		/// </summary>
		private bool IsOfficeNameValid( object objOfficeName )
		{
			string	strValue = Utilities.GetStringFromObject( objOfficeName );
			return IsOfficeNameValid( strValue );
		}

		#region IMultiValueConverter Members

		/// <summary>
		/// Fewer than two values, or any exception during the checks, yields false.
		/// </summary>
		public object Convert( object[] arObjValues, Type typTarget, object objParameter, CultureInfo ci )
		{
			try
			{
				if ( arObjValues == null )
				{
					return false;
				}
				if ( arObjValues.Length < 2 )
				{
					return false;
				}
				if( IsLicenseIdvalid( arObjValues[ 0 ] ) == false )
				{
					return false;
				}
				if( IsOfficeNameValid( arObjValues[ 1 ] ) == false )
				{
					return false;
				}
				return true;
			}
			catch ( Exception )
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the incoming value alone in a one-element array.
		/// </summary>
		public object[] ConvertBack( object objValue, Type[] arTypesTarget, object objParameter, CultureInfo ci )
		{
			return new object[1] { objValue };
		}

		#endregion
	}
}

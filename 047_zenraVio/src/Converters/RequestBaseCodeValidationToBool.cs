/*
 * A WPF multi-binding converter that checks an office name and a base code, yielding true only
 * when both pass.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using zenraVio.Licensing;

namespace zenraVio.Converters
{
	public class RequestBaseCodeValidationToBool : IMultiValueConverter
	{
		private bool IsOfficeNameValid( string strOfficeName )
		{
			if ( string.IsNullOrEmpty( strOfficeName ) )
			{
				return false;
			}
			return true;
		}

		private bool IsOfficeNameValid( object objOfficeName )
		{
			string	strValue = Utilities.GetStringFromObject( objOfficeName );
			return IsOfficeNameValid( strValue );
		}

		#region IMultiValueConverter Members

		/// <summary>
		/// The first value must be a non-empty office name. The second goes to the license
		/// registration manager's base-code check, and true is returned only when that check
		/// returns false. The code written to strBaseCode is not used.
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
				if ( IsOfficeNameValid( arObjValues[ 0 ] ) == false )
				{
					return false;
				}
				string strBaseCode = "";
				if ( LicenseRegistrationManager.Instance.IsBaseCodeInValidBasicFormat( arObjValues[ 1 ], ref strBaseCode ) )
				{
					return false;
				}
				// Any exception thrown by either check is caught below and turned into false.
				return true;
			}
			catch ( Exception )
			{
				return false;
			}
		}

		/// <summary>
		/// Wraps the incoming value in a one-element array.
		/// </summary>
		public object[] ConvertBack( object objValue, Type[] arTypesTarget, object objParameter, CultureInfo ci )
		{
			return new object[] { objValue };
		}
		#endregion
	}

}

/*
 * Represents a license fingerprint that also carries the path of a bitmap file, extending
 * Fingerprint without changing how its other data is handled. Each of the four constructors passes
 * its arguments unchanged to a matching base constructor and then stores the path, so the
 * overloads differ only in which base fields they accept. The static converter turns an existing
 * Fingerprint into this type by reading its properties and feeding them through the fullest
 * overload. The attributes on the properties control how a property grid shows them, all under one
 * category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using zenraVio.Applications;
using zenraVio.Users;

namespace zenraVio.Security
{
	public class BitmapFingerprint : Fingerprint
	{
		#region Properties

		/// <summary>
		/// Starts as an empty string rather than null, and the converter also passes an empty
		/// string, so an unset path reads as "".
		/// </summary>
		private string m_strBitmapFilePath = "";


		/// <summary>
		/// The override returns the base value unchanged and only adds the ReadOnly and Category
		/// attributes, which make a property grid show the date as read-only under FingerPrint.
		/// </summary>
		[ReadOnly(true)]
		[Category("FingerPrint")]
		public override DateTime ExpirationDate
		{
			get { return base.ExpirationDate; }
		}

		/// <summary>
		/// ReadOnly(true) only affects editing in a designer or property grid; code can still
		/// assign the path through the public setter.
		/// </summary>
		[ReadOnly(true)]
		[Category("FingerPrint")]
		public string BitmapFilePath
		{
			get { return m_strBitmapFilePath; }
			set { m_strBitmapFilePath = value; }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Overload taking both an expiration date and a week count; every value goes straight to
		/// the base constructor with the same parameters.
		/// </summary>
		public BitmapFingerprint(
			string strBitmapFilePath,
			int iLicenseId,
			bool bIsLite, string strCustomerName, string strMailAddress,
			string strAutoCadSN, string strComputerName, string strComputerOS, string strUserName,
			DateTime dtExpirationDate,
			string strStatus,
			string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber,
			string strAutocadVersion,
			string strGalvatecVersion,
			int iWeeks,
			string strLastVersionAllowed,
			List<string> lstAllowedModules,
			bool bHasSiteLicense,
			Customer customerAssociatedToCusNameOrLicId
			) :
			base(iLicenseId, bIsLite,
				strCustomerName, strMailAddress,
				strAutoCadSN, strComputerName, strComputerOS, strUserName,
				dtExpirationDate,
				strStatus,
				strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber,
				strAutocadVersion,
				strGalvatecVersion,
				iWeeks,
				strLastVersionAllowed,
				lstAllowedModules,
				bHasSiteLicense,
				customerAssociatedToCusNameOrLicId)
		{
			this.m_strBitmapFilePath = strBitmapFilePath;
		}

		/// <summary>
		/// Same as the first overload but without the week count, so it relies on the base overload
		/// that takes no weeks.
		/// </summary>
		public BitmapFingerprint(
			string strBitmapFilePath,
			int iLicenseId,
			bool bIsLite, string strCustomerName, string strMailAddress,
			string strAutoCadSN, string strComputerName, string strComputerOS, string strUserName,
			DateTime dtExpirationDate,
			string strStatus,
			string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber,
			string strAutocadVersion,
			string strGalvatecVersion,
			string strLastVersionAllowed,
			List<string> lstAllowedModules,
			bool bHasSiteLicense,
			Customer customerAssociatedToCusNameOrLicId
			) :
			base(iLicenseId, bIsLite,
				strCustomerName, strMailAddress,
				strAutoCadSN, strComputerName, strComputerOS, strUserName,
				dtExpirationDate,
				strStatus,
				strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber,
				strAutocadVersion,
				strGalvatecVersion,
				strLastVersionAllowed,
				lstAllowedModules,
				bHasSiteLicense,
				customerAssociatedToCusNameOrLicId)
		{
			this.m_strBitmapFilePath = strBitmapFilePath;
		}

		/// <summary>
		/// Takes a week count but no expiration date, so the expiration date is left entirely to
		/// that base overload.
		/// </summary>
		public BitmapFingerprint(
			string strBitmapFilePath,
			int iLicenseId,
			bool bIsLite, string strCustomerName, string strMailAddress,
			string strAutoCadSN, string strComputerName, string strComputerOS, string strUserName,
			string strStatus,
			string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber,
			string strAutocadVersion,
			string strGalvatecVersion,
			int iWeeks,
			string strLastVersionAllowed,
			List<string> lstAllowedModules,
			bool bHasSiteLicense,
			Customer customerAssociatedToCusNameOrLicId
			) :
			base(iLicenseId, bIsLite,
				strCustomerName, strMailAddress,
				strAutoCadSN, strComputerName, strComputerOS, strUserName,
				strStatus,
				strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber,
				strAutocadVersion,
				strGalvatecVersion,
				iWeeks,
				strLastVersionAllowed,
				lstAllowedModules,
				bHasSiteLicense,
				customerAssociatedToCusNameOrLicId)
		{
			this.m_strBitmapFilePath = strBitmapFilePath;
		}

		/// <summary>
		/// Fullest overload, adding the FPS id, order, contact and phone data, hardware keys,
		/// request and authorization codes and the product, matching the base constructor argument
		/// for argument.
		/// </summary>
		public BitmapFingerprint(
			string strBitmapFilePath,
			int iFPSId,
			int iLicenseId,
			bool bIsLite, string strCustomerName, string strMailAddress,
			string strAutoCadSN, string strComputerName, string strComputerOS, string strUserName,
			string strOrderId,
			string strContact,
			string strPhoneNumbers,
			DateTime dtExpirationDate,
			string strStatus,
			string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber,
			List<string> lstHardwareKeys,
			string strAutocadVersion,
			string strGalvatecVersion,
			int iWeeks,
			string strLastVersionAllowed,
			List<string> lstAllowedModules,
			bool bHasSiteLicense,
			string strRequestCode,
			string strAuthorizationCode,
			Customer customerAssociatedToCusNameOrLicId,
			Product product
			) :
			base(iFPSId, iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName,
				strOrderId, strContact, strPhoneNumbers, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber,
				lstHardwareKeys, strAutocadVersion,
				strGalvatecVersion, iWeeks, strLastVersionAllowed, lstAllowedModules, bHasSiteLicense,
				strRequestCode, strAuthorizationCode,
				customerAssociatedToCusNameOrLicId,
				product
			)
		{
			this.m_strBitmapFilePath = strBitmapFilePath;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns null for null input; otherwise it returns a new instance whose BitmapFilePath is
		/// empty, so a caller who needs a path must set BitmapFilePath after converting.
		/// </summary>
		public static BitmapFingerprint ConvertFingerprintToBitmapFingerprint(Fingerprint fingerprint)
		{
			if (fingerprint == null) { return null; }

			// Reads each value from the source's properties in the parameter order of the fullest
			// overload, so a change to that overload's signature must be mirrored here.
			return new BitmapFingerprint("", fingerprint.FPSId, fingerprint.LicenseId, fingerprint.IsLite,
				fingerprint.CustomerName, fingerprint.MailAddress,
				fingerprint.AutoCadSN, fingerprint.ComputerName, fingerprint.ComputerOS, fingerprint.UserName,
				fingerprint.OrderId, fingerprint.Contact, fingerprint.PhoneNumbers,
				fingerprint.ExpirationDate, fingerprint.Status,
				fingerprint.GeneratorCVolSN, fingerprint.GeneratorTime, fingerprint.CVolumeSerialNumber,
				fingerprint.HardwareKeys,
				fingerprint.AutoCadVersion,
				fingerprint.GalvatecVersion, fingerprint.Weeks, fingerprint.LastVersionAllowed, fingerprint.AllowedModules, fingerprint.HasSiteLicense,
				fingerprint.RequestCode, fingerprint.AuthorizationCode,
				fingerprint.CustomerAssociatedToCusNameOrLicId,
				fingerprint.ProductAssociated);
		}

		#endregion Methods
	}
}

/*
 * Builds and sends notification mails for two kinds of license requests: a new activation code,
 * and attaching an existing license to the current hardware. Each kind has a title builder, an
 * HTML body builder using `<BR>` line breaks, and a send method that checks the request and the
 * internet connection before passing title and body to `TslShareService`. Both send methods share
 * the fixed sender and CC fields. Callers reach the class through the single `Instance` created by
 * the static constructor.
 */
using zenraVio;
using zenraVio.Registration;
using zenraVio.WebServices;
using System;

namespace syveZo.Notification
{
	/////////////////////////////////////////////////////////////////////////
	// Notification Manager
	//
	// - Sends Email to the Support Global to notify new License Request
	// 
	/////////////////////////////////////////////////////////////////////////
	public class NotificationManager
	{
		/// <summary>
		/// Sender and CC are the same for both kinds of request. Only the recipients vary, taken
		/// from the request's `Office`.
		/// </summary>
		private string m_strFromMailAddress = "info@vendor.example";
		private string m_strCCMailAddress = "support.contact@vendor.example";
		
		/// <summary>
		/// Assigned once by the static constructor, so `Instance` is already set before any caller
		/// can read it.
		/// </summary>
		static NotificationManager m_Instance;
		public static NotificationManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		static NotificationManager()
		{
			m_Instance = new NotificationManager();
		}


		//////////////////////////////////////////////////////////////////
		private string GetActivationRequestContentText()
        {
			return Translator.TM("|A new Activation Code has been Requested.|");
        }
		/// <summary>
		/// Returns an empty string instead of throwing when the request or its `ProductAssociated`
		/// is null.
		/// </summary>
		public string GetActivationRequestMailTitle(ActivationRequest activationRequest)
		{
			if (activationRequest is null)
				return "";
			
			if (activationRequest.ProductAssociated is null)
				return "";

			return String.Format(Translator.TM("|Activation Request for '{0}' from '{1}'|"), activationRequest.ProductAssociated.DisplayName, activationRequest.CustomerName);
		}

		/// <summary>
		/// Also needs `Office`, because the office name goes into the body; any missing part yields
		/// an empty string. The intro is followed by two `&lt;BR&gt;`, which leaves a blank line
		/// before the first `- field: value` line. For example, a request with no
		/// `CPSubVersionAssociated` gives intro, blank line, product, then customer name, with no
		/// version line.
		/// </summary>
		public string GetActivationRequestMailContent(ActivationRequest activationRequest)
		{ 
			if (activationRequest is null)
				return "";
			
			if (activationRequest.ProductAssociated is null)
				return "";

			if (activationRequest.Office is null)
				return "";

			string body = GetActivationRequestContentText() + "<BR>";
			body += String.Format(Translator.TM("<BR>- |garvinix Product|: {0}"), activationRequest.ProductAssociated.DisplayName);
			if(activationRequest.CPSubVersionAssociated is not null)
				body += String.Format(Translator.TM("<BR>- |Version|: {0}"), activationRequest.CPSubVersionAssociated.DownLocDsiplayName);
			body += String.Format(Translator.TM("<BR>- |Customer Name|: {0}"), activationRequest.CustomerName);
			body += String.Format(Translator.TM("<BR>- |Contact|: {0}"), activationRequest.Contact);
			body += String.Format(Translator.TM("<BR>- |Mail Address(es)|: {0}"), activationRequest.CustomerMailAddress);
			body += String.Format(Translator.TM("<BR>- |Phone Numbers|: {0}"), activationRequest.PhoneNumbers);
			body += String.Format(Translator.TM("<BR>- |garvinix Support Office|: {0}"), activationRequest.Office.officeName);
			body += String.Format(Translator.TM("<BR>- |License Id|: {0}"), activationRequest.LicenseId);
			
			return body;
		}

		/// <summary>
		/// Guards run in this order: missing request, missing office, no connection. The first one
		/// that fails sets `strReturnMsg` and returns false. `ProductAssociated` is not checked
		/// here, so such a request reaches `SendMail` with an empty title and body.
		/// </summary>
		public bool SendActivationRequestMail(ActivationRequest activationRequest, ref string strReturnMsg)
		{
			if (activationRequest is null)
			{
				strReturnMsg = Translator.TM("|There is not any Activation Request.|");
				return false;
			}
					
			if (activationRequest.Office is null)
			{
				strReturnMsg = Translator.TM("|There is not an garvinix Support office Associated to the Request.|");
				return false;
			}

			if (!InternetConnectedState.IsConnected(true))
			{
				strReturnMsg = Translator.TM("|There is not Internet Connection|");
				return false;
			}

			string strMailTitle = this.GetActivationRequestMailTitle(activationRequest);
			string strMailBody = this.GetActivationRequestMailContent(activationRequest);

			// Cleared so that `SendMail` starts from an empty message. On success the caller sees
			// whatever the service left in it.
			strReturnMsg = "";
			
			if(!TslShareService.Instance.SendMail(m_strFromMailAddress, activationRequest.Office.LicenseRegistrationMailAddresses, m_strCCMailAddress, strMailTitle, strMailBody, "", "", ref strReturnMsg))
			{
				strReturnMsg = Translator.TM("|The Activation Request could not be send to the garvinix Support Office.|");
				return false;
			}

			return true;
		}

		//////////////////////////////////////////////////////////////////
		private string GetActivationRequestToAttachLicenseToCurrentHardwareContentText()
		{
			return Translator.TM("|A new Activation Code to Attach License to Current Hardware has been Requested.|");
		}

		public string GetAttachLicenseToCurrentHardwareRequestMailTitle(ActivationRequest activationRequest)
		{
			if (activationRequest is null)
				return "";
			
			if (activationRequest.ProductAssociated is null)
				return "";

			return String.Format(Translator.TM("|Attach License to your hardware Request for '{0}' from '{1}'|"), activationRequest.ProductAssociated.DisplayName, activationRequest.CustomerName);
		}

		/// <summary>
		/// Produces the same field list as `GetActivationRequestMailContent`. Only the intro
		/// sentence differs, so any change to the field layout has to be made in both methods.
		/// </summary>
		public string GetAttachLicenseToCurrentHardwareRequestMailContent(ActivationRequest activationRequest)
		{
			if (activationRequest is null)
				return "";

			if (activationRequest.ProductAssociated is null)
				return "";

			if (activationRequest.Office is null)
				return "";

			string body = GetActivationRequestToAttachLicenseToCurrentHardwareContentText() + "<BR>";
			body += String.Format(Translator.TM("<BR>- |garvinix Product|: {0}"), activationRequest.ProductAssociated.DisplayName);
			if (activationRequest.CPSubVersionAssociated is not null)
				body += String.Format(Translator.TM("<BR>- |Version|: {0}"), activationRequest.CPSubVersionAssociated.DownLocDsiplayName);
			body += String.Format(Translator.TM("<BR>- |Customer Name|: {0}"), activationRequest.CustomerName);
			body += String.Format(Translator.TM("<BR>- |Contact|: {0}"), activationRequest.Contact);
			body += String.Format(Translator.TM("<BR>- |Mail Address(es)|: {0}"), activationRequest.CustomerMailAddress);
			body += String.Format(Translator.TM("<BR>- |Phone Numbers|: {0}"), activationRequest.PhoneNumbers);
			body += String.Format(Translator.TM("<BR>- |garvinix Support Office|: {0}"), activationRequest.Office.officeName);
			body += String.Format(Translator.TM("<BR>- |License Id|: {0}"), activationRequest.LicenseId);

			return body;

		}


		/// <summary>
		/// Follows the same guards and order as `SendActivationRequestMail`, and uses the same
		/// recipients. It differs only in its title, body and failure message.
		/// </summary>
		public bool SendAttachLicenseToCurrentHardwareRequestMail(ActivationRequest activationRequest, ref string strReturnMsg)
		{
			if (activationRequest is null)
			{
				strReturnMsg = Translator.TM("|There is not any Activation Request.|");
				return false;
			}

			if (activationRequest.Office is null)
			{
				strReturnMsg = Translator.TM("|There is not an garvinix Support office Associated to the Request.|");
				return false;
			}

			if (!InternetConnectedState.IsConnected(true))
			{
				strReturnMsg = Translator.TM("|There is not Internet Connection|");
				return false;
			}

			string strMailTitle = this.GetAttachLicenseToCurrentHardwareRequestMailTitle(activationRequest);
			string strMailBody = this.GetAttachLicenseToCurrentHardwareRequestMailContent(activationRequest);

			// Cleared before the call, as in `SendActivationRequestMail`, for the same reason.
			strReturnMsg = "";

			if (!TslShareService.Instance.SendMail(m_strFromMailAddress, activationRequest.Office.LicenseRegistrationMailAddresses, m_strCCMailAddress, strMailTitle, strMailBody, "", "", ref strReturnMsg))
			{
				strReturnMsg = Translator.TM("|The 'Attach license to your hardware' Request could not be send to the garvinix Support Office.|");
				return false;
			}

			return true;
		}
	}
}

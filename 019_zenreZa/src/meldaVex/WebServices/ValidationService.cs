/*
 * Holds the single SOAP client for the validation service, built and tested when the type is first
 * used. The constructor calls InitializeValidationService, shows a general warning if it fails,
 * then samples Internet connectivity once. WebService returns null whenever that sample found
 * none, regardless of the test result.
 */
namespace meldaVex.WebServices
{
    using System;
    using System.ServiceModel; 

	public class ValidationService
    {
		private static ValidationService m_Instance;

		private zenreZa.ValidationServiceSoapClient m_ws;

		/// <summary>
		/// Set once in the constructor and never refreshed.
		/// </summary>
		private bool m_bIsThereInternet = false;
		private string m_strGalvatecValidationService = "galvatec Validation Service";

        private ValidationService()
        {
			bool bResult = this.InitializeValidationService(ref this.m_ws);
			if (!bResult)
			{
				string strMessage = "There is an issue connecting to garvinix web services. The issue may be with your local connection, or the garvinix web services site may be temporarily unavailable. Please check your connection.\n\nValidation and authorizations of garvinix software is currently unavailable. Please try again later. You should contact tech support with any concerns.";
				
				try
				{
					System.Windows.Forms.MessageBox.Show(strMessage, m_strGalvatecValidationService, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
				catch(Exception)
				{
				}
			}
			// Sampled after the connection attempt; a false result makes WebService return null.
			this.m_bIsThereInternet = meldaVex.Utilities.InternetConnectionState.IsConnected(true);
		}

		/// <summary>
		/// The first access to Instance therefore performs the connection test and may show message
		/// boxes.
		/// </summary>
		static ValidationService()
        {
			m_Instance = new ValidationService();
		}
		public zenreZa.ValidationServiceSoapClient WebService
		{
			get
			{
				if (!this.m_bIsThereInternet)
				{
					return null;
				}
				else
				{
					return this.m_ws;
				}
			}
		}

		public static ValidationService Instance
        {
			get
			{
				return m_Instance;
			}
		}

		/// <summary>
		/// Replaces ws with a new client pointed at the validation link from settings. Only an
		/// exception from TestConnection counts as failure, since its return value is ignored. On
		/// failure, a detailed warning with the exception text is shown unless
		/// Proxy.ShowProxyConfigMessage is set, and the constructor then adds its own general
		/// warning, so a failed first connection can show two boxes.
		/// </summary>
		public bool InitializeValidationService(ref zenreZa.ValidationServiceSoapClient ws)
		{
			ws = new zenreZa.ValidationServiceSoapClient(zenreZa.ValidationServiceSoapClient.EndpointConfiguration.ValidationServiceSoap);
			ws.ClientCredentials.UserName.UserName = meldaVex.Utilities.Build.getName();
			ws.ClientCredentials.UserName.Password = meldaVex.Utilities.Build.getBuild();
			ws.Endpoint.Address = new EndpointAddress(zenraVio.Settings.ConnectionSettingsManager.Instance.HsbValidationServiceHttpLink);
			ws.InnerChannel.OperationTimeout = new TimeSpan(0, 10, 0); //10 minutes to wait for a reply on the Service for each operation

			try
			{
				ws.TestConnection();
				return true;
			}
			catch(Exception ex)
			{
				if (!meldaVex.Utilities.Proxy.ShowProxyConfigMessage)
				{
					string strMsg = "There is a problem connecting to garvinix web services. The connection to web services was closed: An error occurred when attempting to connect.\n\nThe issue may be with your local connection, or the garvinix web services site may be temporarily unavailable. Please check your connection. If this does not resolve the problem, please contact your garvinix support administrator.\n\nError Detail:\n\n" + ex.ToString();
				
					try
					{
						// A failure to show the box is swallowed so the method still returns false
						// normally.
						System.Windows.Forms.MessageBox.Show(strMsg, m_strGalvatecValidationService, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					}
					catch(Exception)
					{
					}
				}
				return false;
			}
		}
	}
}

// UpdatesManager.cs - Manager to Update Information related with the
// creation of the Installation Support Files by the Customer Product

using System;

using zenraVio;

namespace hsbUpdatesManager.Updates
{
	/// <summary>
	/// A single shared instance created by the static constructor. It checks the update source and
	/// then runs an InstallationSupportFilesUpdate.
	/// </summary>
	public class UpdatesManager
	{
		// Static Member
		private static UpdatesManager m_Instance = null;

		// Properties
		public static UpdatesManager Instance { get { return m_Instance; } }

		// Static Constructor
		static UpdatesManager()
		{
			m_Instance = new UpdatesManager();
		}

		// Updates
		public bool ExecuteUpdatesManager(Update update, ref string strReturnMsg)
		{
			if (update == null)
			{
				strReturnMsg = Translator.TM("|There is no an Update Source defined|");
				return false;
			}
			if (update is WebUpdate)
			{
				// Web updates need an internet connection before anything is downloaded. Local
				// updates skip this check.
				if (!InternetConnectedState.IsConnected(true, false))
				{
					strReturnMsg = Translator.TM("|There is no Internet Connection|");
					return false;
				}
			}

			strReturnMsg = "";
			InstallationSupportFilesUpdate installationSupportFilesUpdate = new InstallationSupportFilesUpdate(update);
			if (!installationSupportFilesUpdate.Execute(ref strReturnMsg)) return false;

			return true;
		}

		public bool ExecuteUpdates(Update update, ref string strReturnMsg)
		{
			try
			{
				strReturnMsg = "";
				// Any exception escaping the update pass is caught below and returned as false
				// with a translated message, so callers never receive an exception.
				return ExecuteUpdatesManager(update, ref strReturnMsg);
			}
			catch (Exception e)
			{
				strReturnMsg = Translator.TM("|The Execution of the Updates failed|");
				strReturnMsg += "\n\n" + Translator.TM("|Additional Information| =") + "\n\n" + Utilities.GetExceptionMsg(e);
				return false;
			}
		}
	}
}

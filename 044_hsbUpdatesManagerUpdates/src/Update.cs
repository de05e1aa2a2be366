// Update.cs - Source for the Update of all the Installation Support
// Files by the Customer Product for a Customer Product Sub Version

using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;

using zenraVio;

namespace hsbUpdatesManager.Updates
{
	/// <summary>
	/// Base type for update sources, stored as SOAP. WebUpdate and LocalUpdate derive from it, and
	/// the runtime type of a deserialized object selects the web or the local path in
	/// InstallationSupportFilesUpdate.
	/// </summary>
	[Serializable]
	public class Update
	{
		// Static
		public static Update DeserializeUpdate(string strXmlFilePath, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (!File.Exists(strXmlFilePath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Xml File associated to the Update Object is not found|"), strXmlFilePath);
				return null;
			}
			FileInfo fileInfo = new FileInfo(strXmlFilePath);

			FileStream fs = null;
			SoapFormatter sf = null;

			// The stream is opened outside the try block, so an exception while opening it reaches
			// the caller instead of becoming a message. Once the stream is open, the finally block
			// closes it.
			fs = new FileStream(fileInfo.FullName, FileMode.Open);
			sf = new SoapFormatter();
			try
			{
				object oUpdate = sf.Deserialize(fs);
				// An object that is not an Update or a subclass produces null and a message
				// instead of an exception.
				if (!(oUpdate is Update))
				{
					strReturnMsg = string.Format(Translator.TM("|The {0} Xml File associated to the Update Object could not be deserialized|"), fileInfo.FullName);
					return null;
				}
				return (Update)oUpdate;
			}
			catch (Exception e)
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Xml File associated to the Update Object could not be deserialized|"), fileInfo.FullName);
				strReturnMsg += "\n\n" + Translator.TM("|Additional Information| =") + "\n\n" + Utilities.GetExceptionMsg(e);
				return null;
			}
			finally
			{
				if (fs != null) fs.Close();
			}
		}

		public static bool SerializeUpdate(string strXmlFilePath, Update update, ref string strReturnMsg)
		{
			strReturnMsg = "";

			FileStream fs = null;

			try
			{
				if (update == null)
				{
					strReturnMsg = Translator.TM("|The Update Object Information is null|");
					return false;
				}

				// An invalid path returns false before any file is created.
				if (!Utilities.IsValidFilePath(strXmlFilePath))
				{
					strReturnMsg = string.Format(Translator.TM("|The {0} Xml File Path to the Serialize the Update Object is invalid|"), strXmlFilePath);
					return false;
				}

				// FileMode.Create replaces any existing file at the path.
				fs = new FileStream(strXmlFilePath, FileMode.Create);
				SoapFormatter sf = new SoapFormatter();
				sf.Serialize(fs, update);
				return true;
			}
			catch (Exception e)
			{
				strReturnMsg = string.Format(Translator.TM("|The Update Object could not be serialiezed to the {0} Xml File|"), strXmlFilePath);
				strReturnMsg += "\n\n" + Translator.TM("|Additional Information| =") + "\n\n" + Utilities.GetExceptionMsg(e);
				return false;
			}
			finally
			{
				if (fs != null) fs.Close();
			}
		}
	}
}

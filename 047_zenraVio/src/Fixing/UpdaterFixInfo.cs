/*
 * Carries the settings for an update fix step and writes them to or reads them from an XML file.
 * The settings are directories to remove and to copy between, a zip path, a temp directory with a
 * delete flag, and a start delay. XmlSerializer works on the public read/write properties, so each
 * of them round-trips through the file, while the private fields only back them. Both static
 * methods signal failure with a false or null result plus a message in the ref string, instead of
 * throwing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using zenraVio;

namespace zenraVio.Fixing
{
	[Serializable]
	public class UpdaterFixInfo
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to rebuild the object; the
		/// fields keep their empty or zero defaults until matching XML elements are read.
		/// </summary>
		public UpdaterFixInfo()
		{
		}

		/// <summary>
		/// Fills every setting in one call; the properties below expose the same values to the
		/// serializer.
		/// </summary>
		public UpdaterFixInfo(string strOldTalneNexDirPathToRemove,
														 string strOldTalneNexBasicDataZipFilePath,
														 string strSourceDirPathToCopyFingerprintsFrom,
														 string strDestinyDirPathToCopyFingerprintsTo,
														 string strTempDirectoryPath,
														 bool bDeleteTempDirectory,
														 uint uiDelayToStartFixProcessInMilliseconds)
		{
			m_strOldTalneNexDirPathToRemove = strOldTalneNexDirPathToRemove;

			m_strOldTalneNexBasicDataZipFilePath = strOldTalneNexBasicDataZipFilePath;

			m_strSourceDirPathToCopyFingerprintsFrom = strSourceDirPathToCopyFingerprintsFrom;

			m_strDestinyDirPathToCopyFingerprintsTo = strDestinyDirPathToCopyFingerprintsTo;

			m_strTempDirectoryPath = strTempDirectoryPath;

			m_bDeleteTempDirectory = bDeleteTempDirectory;

			m_uiDelayToStartFixProcessInMilliseconds = uiDelayToStartFixProcessInMilliseconds;
		}

		#region Properties
		public string OldTalneNexDirPathToRemove
		{
			get { return m_strOldTalneNexDirPathToRemove; }
			set { m_strOldTalneNexDirPathToRemove = value; }
		}

		public string OldTalneNexBasicDataZipFilePath
		{
			get { return m_strOldTalneNexBasicDataZipFilePath; }
			set { m_strOldTalneNexBasicDataZipFilePath = value; }
		}

		public string SourceDirPathToCopyFingerprintsFrom
		{
			get { return m_strSourceDirPathToCopyFingerprintsFrom; }
			set { m_strSourceDirPathToCopyFingerprintsFrom = value; }
		}

		public string DestinyDirPathToCopyFingerprintsTo
		{
			get { return m_strDestinyDirPathToCopyFingerprintsTo; }
			set { m_strDestinyDirPathToCopyFingerprintsTo = value; }
		}

		public string TempDirectoryPath
		{
			get { return m_strTempDirectoryPath; }
			set { m_strTempDirectoryPath = value; }
		}

		public bool DeleteTempDirectory
		{
			get { return m_bDeleteTempDirectory; }
			set { m_bDeleteTempDirectory = value; }
		}

		public uint DelayToStartFixProcessInMilliseconds
		{
			get { return m_uiDelayToStartFixProcessInMilliseconds; }
			set { m_uiDelayToStartFixProcessInMilliseconds = value; }
		}
		#endregion Properties

		#region Private Members
		private string m_strOldTalneNexDirPathToRemove = "";
		private string m_strOldTalneNexBasicDataZipFilePath = "";
		private string m_strSourceDirPathToCopyFingerprintsFrom = "";
		private string m_strDestinyDirPathToCopyFingerprintsTo = "";
		private string m_strTempDirectoryPath = "";
		private bool m_bDeleteTempDirectory = false;
		/// <summary>
		/// Zero means no delay, and the unsigned type keeps negative values out.
		/// </summary>
		private uint m_uiDelayToStartFixProcessInMilliseconds = 0;
		#endregion

        #region Public Methods
        public static bool SerializeUpdateFixInfoInXmlFile(UpdaterFixInfo updateFixInfo,
                                                           string strSerializedXmlFilePath,
                                                           ref string strReturnMsg)
		{
			// Cleared first so that a success leaves no stale text from an earlier call.
			strReturnMsg = "";
			if (updateFixInfo == null)
			{
				strReturnMsg = "The Update Fix Info Object is null.";
				return false;
			}
			if (!Utilities.IsValidFilePath(strSerializedXmlFilePath))
			{
				strReturnMsg = string.Format("The {0} File Path to Serialize the Update Fix Info Object is invalid.", strSerializedXmlFilePath);
				return false;
			}
			// The check ignores case through ToUpper, so "fix.Xml" passes, while "fix.txt" or a
			// path without an extension is refused.
			if (!strSerializedXmlFilePath.ToUpper().EndsWith(".XML"))
			{
				strReturnMsg = string.Format("The {0} File Path to Serialize he Update Fix Info Object is not a valid Xml File Path.", strSerializedXmlFilePath);
				return false;
			}
			XmlWriter myXmlWriter = null;
			try
			{
				XmlSerializer mySerializer = new XmlSerializer(updateFixInfo.GetType());
				XmlWriterSettings myWriteSettings = new XmlWriterSettings();
				myWriteSettings.Indent = true;
				// The output is indented for reading and starts directly with the root element,
				// without an XML declaration.
				myWriteSettings.OmitXmlDeclaration = true;
				myXmlWriter = XmlWriter.Create(strSerializedXmlFilePath, myWriteSettings);
				mySerializer.Serialize(myXmlWriter, updateFixInfo);

				return true;
			}
			catch (Exception Ex)
			{
				strReturnMsg = "The Update Fix Info could not be Serialized.\n\n" + Utilities.GetExceptionMsg(Ex);

				return false;
			}
			finally
			{
				// Closing in finally flushes and releases the file on success and on failure
				// alike.
				if (myXmlWriter != null)
				{
					myXmlWriter.Close();
					myXmlWriter = null;
				}
			}
		}

		public static UpdaterFixInfo DeserializeUpdateFixInfo(string strSerializedXmlFilePath, ref string strReturnMsg)
		{
			// This method does not clear strReturnMsg, so on success it keeps whatever the caller
			// passed in; callers should check the returned object instead.
			if (!File.Exists(strSerializedXmlFilePath))
			{
				strReturnMsg = string.Format("The {0} File Path to Deserialize the Update Fix Info Object does not exist.", strSerializedXmlFilePath);
				return null;
			}

			FileStream objMyFileStream = null;
			UpdaterFixInfo updateFixInfo = null;
			try
			{
				XmlSerializer mySerializer = new XmlSerializer(typeof(UpdaterFixInfo));
				// FileMode.Open needs the file to exist, and the using block closes the stream
				// before the object is returned.
				using (objMyFileStream = new FileStream(strSerializedXmlFilePath, FileMode.Open))
				{
					updateFixInfo = (UpdaterFixInfo)mySerializer.Deserialize(objMyFileStream);
				}

				return updateFixInfo;
			}
			catch (Exception Ex)
			{
				// Malformed XML, or a root element that does not match this type, ends up here and
				// yields null.
				strReturnMsg = "The Update Fix Info Xml could not be Deserialized.\n\n" + Utilities.GetExceptionMsg(Ex);
				return null;
			}
		}
        #endregion Public Methods
    }
}

/*
 * Runs the client side of license activation, extension and revocation against the remote security
 * service, and stores the fingerprint the service returns as a .bmp file. Each group of public
 * ActivateLicense and ExtendLicense overloads funnels into one full overload. That overload checks
 * connectivity, hex-encodes the request fingerprint, calls the service through the
 * CYBEVANSecurityServiceWrapper singleton, hex-decodes the reply and hands it to SaveFingerprint
 * or SaveFingerprintInDirectory. After validating the target path, SaveFingerprint writes to a
 * fixed folder under the user's temp path and then copies to the target, so a caller can spot a
 * temp-folder fallback by comparing the created path with the one it asked for. Results travel as
 * a bool return plus ref message strings rather than exceptions.
 */
namespace meldaVex
{
    using System;
    using System.Text;
    using System.ServiceModel;

    public class AppSecurityProcessor
	{
		/// <summary>
		/// Created once in the static constructor; the private constructor keeps other code from
		/// making more instances.
		/// </summary>
		private static AppSecurityProcessor m_Instance;

		public static AppSecurityProcessor Instance
		{
			get
			{
				return m_Instance;
			}
		}

		/// <summary>
		/// Folder name appended under the temp path by GetFingerprintsTempDirPath.
		/// </summary>
		private string m_strFingerprintsDirName = "Fingerprints";
		/// <summary>
		/// Base name for automatically named files: with license id 42, SaveFingerprintInDirectory
		/// builds fingerprint_42.bmp.
		/// </summary>
		private string m_strFingerprintName = "fingerprint";

		private AppSecurityProcessor()                
		{
		}

		/// <summary>
		/// Runs before the type is first used, so Instance is never null when read.
		/// </summary>
		static AppSecurityProcessor()
        {
			m_Instance = new AppSecurityProcessor();
		}

        /// <summary>
        /// Writes strMessage to the file, replacing any earlier content, since StreamWriter(path)
        /// opens without append. A blank path or message returns without touching the disk, and any
        /// I/O error is swallowed, so callers get no failure signal. A null argument throws from
        /// Trim before the try.
        /// </summary>
        private void GenerateLog(string strLogFilePath, string strMessage)
        {
            if (strLogFilePath.Trim().Length == 0)
            {
                return;
            }

            if (strMessage.Trim().Length == 0)
            {
                return;
            }

            System.IO.StreamWriter objStreamWriter = null;

            try
            {
                objStreamWriter = new System.IO.StreamWriter(strLogFilePath);
                objStreamWriter.Write(strMessage);
            }
            catch (Exception ex)
            {
                string strMessageError = ex.Message;
                return;
            }
            finally
            {
                // The writer is still null if its constructor threw; Close flushes the written
                // text.
                if (objStreamWriter != null)
                {
                    objStreamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Accepts only a non-blank path whose extension is .bmp in any letter case, so
        /// C:\App\FP.Bmp passes while C:\App\fp.png or an all-space string fails. Whether the file
        /// or folder exists is not checked.
        /// </summary>
        private bool IsFingerprintFilePathValid(string strFingerprintFilePath)
        {
            if (strFingerprintFilePath.Trim().Length == 0)
            {
                return false;
            }

            if (!strFingerprintFilePath.ToUpper().EndsWith(".BMP"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds &lt;temp&gt;\garvinix\Fingerprints, adding a trailing backslash to the temp path
        /// first so the folder name is never glued onto the previous segment.
        /// </summary>
        private string GetFingerprintsTempDirPath()
        {
            string strTempDir = System.IO.Path.GetTempPath();
            if (!strTempDir.EndsWith("\\"))
            {
                strTempDir += "\\";
            }

            strTempDir += "garvinix\\" + this.m_strFingerprintsDirName;

            return strTempDir;
        }

        /// <summary>
        /// Joins the temp fingerprint folder and a bare file name; the name is used as given, so
        /// callers pass FileInfo.Name rather than a full path.
        /// </summary>
        private string GetFingerprintTempFilePath(string strFingerprintName)
        {
            string strFilePath = GetFingerprintsTempDirPath() + "\\" + strFingerprintName;
            return strFilePath;
        }

        /// <summary>
        /// Decodes the fingerprint string into a BMP in the temp folder, then copies it to
        /// strNewFingerprintFilePath. Normal success returns true with the created path equal to
        /// the target. If both copy routes fail by throwing, it opens the temp folder in Explorer
        /// and returns true with the created path set to the temp copy. Every other failure returns
        /// false with a message. Both ref outputs are cleared first so a stale value never survives
        /// a failure.
        /// </summary>
        private bool SaveFingerprint(string strNewFingerprintFilePath, string strStringFP, ref string strNewFingerprintFilePathCreated, ref string strReturnMsg)
        {
            strNewFingerprintFilePathCreated = "";
            strReturnMsg = "";

            if (!IsFingerprintFilePathValid(strNewFingerprintFilePath))
            {
                strReturnMsg = string.Format("The File Path: {0} to the New Fingerprint is not valid", strNewFingerprintFilePath);
                return false;
            }

            try
            {
                System.IO.FileInfo fileInfoFPOriginal = new System.IO.FileInfo(strNewFingerprintFilePath);
                // The temp copy keeps the file name of the requested target. For example,
                // C:\App\fingerprint_7.bmp is written to
                // <temp>\garvinix\Fingerprints\fingerprint_7.bmp.
                string strTempFilePath = GetFingerprintTempFilePath(fileInfoFPOriginal.Name);
                // The folder must exist before the native call, because the decoder writes
                // straight to strTempFilePath.
                string strTempDir = GetFingerprintsTempDirPath();
                if (!System.IO.Directory.Exists(strTempDir))
                {
                    System.IO.Directory.CreateDirectory(strTempDir);
                }
                bool bSaveFileTempWhereAdmin = false;

                // The native decoder has separate 32-bit and 64-bit entry points, and the one
                // matching the current process is called. On any other platform value neither
                // runs, the flag stays false and the failure branch below is taken.
                zenraVio.Hardware.OSPlatform theOSPlatform = zenraVio.Hardware.ProcessPlatform.GetOSPlatformForCurrentProcess();
                if (theOSPlatform == zenraVio.Hardware.OSPlatform.x64)
                {
                    bSaveFileTempWhereAdmin = lordaLio.galvatecFPWrapper.FingerPrintAtl64.myDecodeStringAndSaveBmpFile(strStringFP, strTempFilePath);
                }
                else if (theOSPlatform == zenraVio.Hardware.OSPlatform.Win32)
                {
                    bSaveFileTempWhereAdmin = lordaLio.galvatecFPWrapper.FingerPrintAtl32.myDecodeStringAndSaveBmpFile(strStringFP, strTempFilePath);
                }

                if (!bSaveFileTempWhereAdmin)
                {
                    strReturnMsg = string.Format("The New fingeprint could not be saved to {0}", strNewFingerprintFilePath) + "\n\nPlease run the product with a Windows Administrator account or a Windows account that allows to copy files to the Program Files folder";
                    return false;                    
                }
                
                // A true result from the decoder is confirmed by looking for the file before
                // copying it.
                if (!System.IO.File.Exists(strTempFilePath))
                {
                    strReturnMsg = string.Format("The New '{0}' fingeprint was copied, but it could not be found.", strTempFilePath);
                    return false;
                }

                // Cleared so that only a message from the fallback copy below can reach the
                // output.
                strReturnMsg = "";
                try
                {
                    // Overwrite is allowed, so an existing fingerprint at the target is replaced.
                    System.IO.File.Copy(strTempFilePath, strNewFingerprintFilePath, true);                    
                }
                catch (Exception)
                {
                    try
                    {
                        // Alternate copy route, used when the plain copy throws. A false return
                        // fails with its message appended, while an exception from it leads to the
                        // temp-folder outcome below.
                        if (!Utilities.GeneralUtilities.Instance.CopyFileUsingTaltaRio(strTempFilePath, strNewFingerprintFilePath, ref strReturnMsg))
                        {
                            strReturnMsg = string.Format("The New '{0}' Temp Fingerprint file could not be copied to '{1}'.", strTempFilePath, strNewFingerprintFilePath) + "\n\n" + strReturnMsg;
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        strReturnMsg = "The fingerprint file for this license was created and stored in a temporary folder but could not be copied to its final location due to Windows Account Permissions.\n" +
                            string.Format("File creation: <{0}>", strTempFilePath) + "\n" +
                            string.Format("File destination: <{0}>", strNewFingerprintFilePath) + "\n\n" +
                            "You must copy this file into its final location using a Windows Administrator User Account in order to be able to use the product.\n\nThe directory where the Fingerprint was created has been opened.";
                        // Returns true although the file is only in the temp folder; callers
                        // detect this because strNewFingerprintFilePathCreated then differs from
                        // the requested path.
                        System.Diagnostics.Process.Start("explorer.exe", strTempDir);
                        strNewFingerprintFilePathCreated = strTempFilePath;
                        return true;
                    }                    
                }

                // Confirms the copy really produced the file before reporting the target as
                // created.
                if (!System.IO.File.Exists(strNewFingerprintFilePath))
                {
                    strReturnMsg = string.Format("The New '{0}' Fingerprint file was not found after it was copied.", strNewFingerprintFilePath);
                    return false;
                }

                strNewFingerprintFilePathCreated = strNewFingerprintFilePath;
                return true;
            }
            catch (Exception ex)
            {
                // Reached by errors from FileInfo on a malformed path, temp folder creation or the
                // native decoder call.
                strReturnMsg = string.Format("The New fingeprint could not be saved to {0} because of the next Error", strNewFingerprintFilePath) + "\n\n" + ex.Message + "\n\nPlease run the product with a Windows Administrator account or a Windows account that allows to copy files to the Program Files folder.";
                return false;
            }
        }

        /// <summary>
        /// Creates the directory if needed, builds &lt;dir&gt;\fingerprint_&lt;id&gt;.bmp and
        /// delegates to SaveFingerprint. With strDirectoryPath C:\Data and iLicenseId 42, the
        /// target is C:\Data\fingerprint_42.bmp. If the directory cannot be created, it returns
        /// false before any decoding happens.
        /// </summary>
        private bool SaveFingerprintInDirectory(string strDirectoryPath, string strStringFP, int iLicenseId, ref string strNewFingerprintFilePathCreated, ref string strReturnMsg)
        {
            strNewFingerprintFilePathCreated = "";
            strReturnMsg = "";

            try
            {
                if (!System.IO.Directory.Exists(strDirectoryPath))
                {
                    System.IO.Directory.CreateDirectory(strDirectoryPath);
                }
            }
            catch(Exception ex)
            {
                strReturnMsg = string.Format("The fingerprint could not be saved to the '{0}' directory because it cannot be created.", strDirectoryPath) + "\n\n" + ex.Message;
                return false;
            }

            string strNewFPName = this.m_strFingerprintName + "_" + iLicenseId.ToString() + ".bmp";
            string strFPPath = strDirectoryPath + "\\" + strNewFPName;
            if (!SaveFingerprint(strFPPath, strStringFP, ref strNewFingerprintFilePathCreated, ref strReturnMsg))
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// Requires a connection, a non-blank request fingerprint and a non-empty hex encoding of
		/// it, then sends the base code and encoded request to the service, which fills iLicenseId
		/// and the encoded new fingerprint. The decoded reply is saved according to
		/// fingerprintSaveMode; a mode other than the two handled here saves nothing and still
		/// returns true. When the flag is set and the file reached its requested location, a second
		/// copy goes into the TalneNex product folder.
		/// </summary>
		public bool ActivateLicense(string strBaseCode, string strStringRequestFP, FingerPrintSaveMode fingerprintSaveMode, string strPathToSaveTheNewFingerprint, bool bCopyCompleFPToTalneNexProductFolder, ref int iLicenseId, ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (!Utilities.InternetConnectionState.IsConnected(true))
			{
				strReturnMsg = "There is not Internet Connection to Activate the License Online";
				return false;
			}

			if (strStringRequestFP.Trim().Length == 0)
			{
				strReturnMsg = "The String request Fingerprint is empty";
				return false;
			}

			string strStringRequestFPHex = zenraVio.Encoding.EncodingManager.Instance.ConvertTextToHexadecimalText(strStringRequestFP);
			if (string.IsNullOrEmpty(strStringRequestFPHex))
			{
				strReturnMsg = "The Encoded Request String Fingerprint is empty or null";
				return false;
			}

            string strStringFPHex = "";
            bool bActivateLicenseResult = false;
            try
            {
                // Wrapped because a connection failure, or a null SecurityService when the wrapper
                // found no Internet, surfaces here as an exception. Any message the service
                // already set is appended to the combined text.
                bActivateLicenseResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.ActivateLicense(strBaseCode, strStringRequestFPHex, ref strStringFPHex, ref iLicenseId, ref strReturnMsg);
            }
            catch (Exception ex)
            {
                string strMsgAux = "The Activate License Online Method Failed.\n\nError = " + ex.ToString();
                if (ex.InnerException != null)
                {
                    strMsgAux = strMsgAux + "\n\nInner Exception = " + ex.InnerException.Message;
                }

                if (strReturnMsg.Trim().Length > 0)
                {
                    strMsgAux = strMsgAux + "\n\nReturn Message = " + strReturnMsg;
                }
                strReturnMsg = strMsgAux;
                return false;
            }

            // A false result keeps whatever message the service put in strReturnMsg.
            if (!bActivateLicenseResult)
			{
				return false;
			}

			// Cleared so a service message is not carried into a successful result.
			strReturnMsg = "";
			if(string.IsNullOrEmpty(strStringFPHex))
			{
				strReturnMsg = "The New Encoded String Fingerprint is empty or null";
				return false;
			}

			string strStringFP = zenraVio.Encoding.EncodingManager.Instance.ConvertHexadecimalTextToText(strStringFPHex);
			if (string.IsNullOrEmpty(strStringFP))
			{
				strReturnMsg = "The New String Fingerprint is empty or null";
				return false;
			}

			try
			{
                string strNewFingerprintFilePathCreated = "";

                if (fingerprintSaveMode == FingerPrintSaveMode.InSpecificFilePath)
                {
                    if (!this.SaveFingerprint(strPathToSaveTheNewFingerprint, strStringFP, ref strNewFingerprintFilePathCreated, ref strReturnMsg))
                    {
                        return false;
                    }

                    // A different created path means SaveFingerprint fell back to the temp folder
                    // and has already told the user where the file is. The product-folder copy is
                    // skipped and the call still succeeds.
                    if (string.Compare(strPathToSaveTheNewFingerprint, strNewFingerprintFilePathCreated, true) != 0)
                    {
                        return true;
                    }
                    
                    // Copies the saved file to a fixed fingerprint.bmp in the product folder,
                    // falling back to the alternate copy route if the plain copy throws. A false
                    // result from the fallback is ignored, but an exception from it reaches the
                    // outer handler and makes the call return false.
                    if (bCopyCompleFPToTalneNexProductFolder)
                    {
                        string strReturnMsgAux = "";
                        string strCompleTalneNexFPPath = Utilities.GeneralUtilities.Instance.TalneNexProductLocalPath + "\\fingerprint.bmp";
                        try
                        {
                            System.IO.File.Copy(strPathToSaveTheNewFingerprint, strCompleTalneNexFPPath, true);
                        }
                        catch (Exception)
                        {
                            Utilities.GeneralUtilities.Instance.CopyFileUsingTaltaRio(strPathToSaveTheNewFingerprint, strCompleTalneNexFPPath, ref strReturnMsgAux);
                        }
                    }
                }
                else if (fingerprintSaveMode == FingerPrintSaveMode.InDirectoryWithAutomaticName)
                {
                    if (!this.SaveFingerprintInDirectory(strPathToSaveTheNewFingerprint, strStringFP, iLicenseId, ref strNewFingerprintFilePathCreated, ref strReturnMsg))
                    {
                        return false;
                    }

                    // In directory mode, a temp-folder fallback shows up as a created path outside
                    // the requested directory, which this case-insensitive prefix check catches.
                    // For example, a request for C:\Data that produced C:\Data\fingerprint_42.bmp
                    // continues, while a temp path returns at once.
                    if (!strNewFingerprintFilePathCreated.ToUpper().StartsWith(strPathToSaveTheNewFingerprint.ToUpper()))
                    {
                        return true;
                    }

                    // Decodes and saves a second, automatically named copy (fingerprint_<id>.bmp)
                    // into the product folder. This overwrites strNewFingerprintFilePathCreated,
                    // and its failure message is discarded.
                    if (bCopyCompleFPToTalneNexProductFolder)
                    {
                        string strReturnMsgAux = "";
                        SaveFingerprintInDirectory(Utilities.GeneralUtilities.Instance.TalneNexProductLocalPath, strStringFP, iLicenseId, ref strNewFingerprintFilePathCreated, ref strReturnMsgAux);
                    }
                }
			}
			catch (Exception ex)
			{
                string strMsgAux = "The New Fingerprint could not be saved locally.\n\nError = " + ex.ToString();

                if (ex.InnerException != null)
                {
                    strMsgAux = strMsgAux + "\n\nInner Exception = " + ex.InnerException?.ToString();
                }

                if (strReturnMsg.Trim().Length > 0)
                {
                    strMsgAux = strMsgAux + "\n\nReturn Message = " + strReturnMsg;
                }
                strReturnMsg = strMsgAux;
                return false;
			}

			return true;
		}

        /// <summary>
        /// Full activation in the given mode without the product-folder copy.
        /// </summary>
        public bool ActivateLicense(string strBaseCode, string strStringRequestFP, FingerPrintSaveMode fingerprintSaveMode, string strPathToSaveTheNewFingerprint, ref int iLicenseId, ref string strReturnMsg)
        {
            return this.ActivateLicense(strBaseCode, strStringRequestFP, fingerprintSaveMode, strPathToSaveTheNewFingerprint, false, ref iLicenseId, ref strReturnMsg);
        }

        /// <summary>
        /// Activation in directory mode with an automatic file name.
        /// </summary>
        public bool ActivateLicense(string strBaseCode, string strStringRequestFP, string strDirPathToSaveTheNewFingerprint, bool bCopyCompleFPToTalneNexProductFolder, ref int iLicenseId, ref string strReturnMsg)
        {
            return this.ActivateLicense(strBaseCode, strStringRequestFP, FingerPrintSaveMode.InDirectoryWithAutomaticName, strDirPathToSaveTheNewFingerprint, bCopyCompleFPToTalneNexProductFolder, ref iLicenseId, ref strReturnMsg);
        }
        /// <summary>
        /// Directory mode with an automatic name and no product-folder copy.
        /// </summary>
        public bool ActivateLicense(string strBaseCode, string strStringRequestFP, string strDirPathToSaveTheNewFingerprint, ref int iLicenseId, ref string strReturnMsg)
        {
            return this.ActivateLicense(strBaseCode, strStringRequestFP, strDirPathToSaveTheNewFingerprint, false, ref iLicenseId, ref strReturnMsg);
        }

        /// <summary>
        /// Asks the service to lower the authorization count for a license. Negative ids are
        /// rejected locally, while zero is passed through. strReturnMsg is not cleared at the
        /// start, so only local checks and the service write to it.
        /// </summary>
        public bool DecreaseAvailableAuthorizationForLicense(int iLicenseId, ref string strReturnMsg)
		{
			if (!Utilities.InternetConnectionState.IsConnected(true))
			{
				strReturnMsg = "There is not Internet Connection to Decrease the Number of Available Authorizations Online";
				return false;
			}

			if (!WebServices.CYBEVANSecurityServiceWrapper.Instance.IsConnectionEstablished)
			{
				strReturnMsg = "The Connection to the Security service could not be established";
				return false;
			}

			if (iLicenseId < 0)
			{
				strReturnMsg = string.Format("There License Id {0} is not valid", iLicenseId);
				return false;
			}

			bool bResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.DecreaseAvailableAuthorizationForLicense(iLicenseId, ref strReturnMsg);
			if(!bResult)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same flow as ActivateLicense without a base code, plus a check that the wrapper
		/// connected. Progress markers 1 to 15 are appended to sbLog as steps pass, and the finally
		/// block writes them out on every exit, including early returns, so the last number shows
		/// where a call stopped. In file mode a temp-folder fallback returns true with an
		/// explanatory message. A failed product-folder copy is reported in strReturnMsg while the
		/// call still returns true.
		/// </summary>
		public bool ExtendLicense(string strStringRequestFP, FingerPrintSaveMode fingerprintSaveMode, string strPathToSaveTheNewFingerprint, bool bCopyCompleFPToTalneNexProductFolder, ref int iLicenseId, ref string strReturnMsg)
		{
            System.Text.StringBuilder sbLog = new System.Text.StringBuilder();

            try
            {
                strReturnMsg = "";
                sbLog.AppendLine("1");
                if (!Utilities.InternetConnectionState.IsConnected(true))
                {
                    strReturnMsg = "There is not Internet Connection to Extend the License Online";
                    return false;
                }

                sbLog.AppendLine("2");

                if (!WebServices.CYBEVANSecurityServiceWrapper.Instance.IsConnectionEstablished)
                {
                    strReturnMsg = "The Connection to the Security service could not be established";
                    return false;
                }

                sbLog.AppendLine("3");

                if (strStringRequestFP.Trim().Length == 0)
                {
                    strReturnMsg = "The String request Fingerprint is empty";
                    return false;
                }

                sbLog.AppendLine("4");

                string strStringRequestFPHex = zenraVio.Encoding.EncodingManager.Instance.ConvertTextToHexadecimalText(strStringRequestFP);
                sbLog.AppendLine("5");
                if (string.IsNullOrEmpty(strStringRequestFPHex))
                {
                    strReturnMsg = "The Encoded Request String Fingerprint is empty or null";
                    return false;
                }

                sbLog.AppendLine("6");

                string strStringRequestFPNewHex = "";
                bool bResult = false;
                try
                {
                    // The service fills iLicenseId and returns the encoded new fingerprint through
                    // strStringRequestFPNewHex.
                    bResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.ExtendLicense(strStringRequestFPHex, ref strStringRequestFPNewHex, ref iLicenseId, ref strReturnMsg);
                    sbLog.AppendLine("7");
                }
                catch (Exception ex)
                {
                    string strMsgAux = "The Extend License Online Method failed.\n\n" + ex.ToString();
                    if (strReturnMsg.Trim().Length > 0)
                    {
                        strMsgAux = strMsgAux + "\n\nReturn Message = " + strReturnMsg;
                    }

                    strReturnMsg = strMsgAux;
                    sbLog.AppendLine("8");
                    return false;
                }

                if (!bResult)
                {
                    // The service's own message is kept after a prefix.
                    strReturnMsg = "The Extend License Only method failed with the next error:\n\n" + strReturnMsg;
                    sbLog.AppendLine("9");
                    return false;
                }

                sbLog.AppendLine("10");

                if (string.IsNullOrEmpty(strStringRequestFPNewHex))
                {
                    strReturnMsg = "The New Encoded String Fingerprint is empty or null.";
                    sbLog.AppendLine("11");
                    return false;
                }

                sbLog.AppendLine("12");

                string strStringRequestFPNew = zenraVio.Encoding.EncodingManager.Instance.ConvertHexadecimalTextToText(strStringRequestFPNewHex);
                sbLog.AppendLine("13");
                if (string.IsNullOrEmpty(strStringRequestFPNew))
                {
                    strReturnMsg = "The New String Fingerprint is empty or null";
                    sbLog.AppendLine("14");
                    return false;
                }

                strReturnMsg = "";

                string strNewFingerprintFilePathCreated = "";

                try
                {
                    sbLog.AppendLine("15");
                    if (fingerprintSaveMode == FingerPrintSaveMode.InSpecificFilePath)
                    {
                        if (!this.SaveFingerprint(strPathToSaveTheNewFingerprint, strStringRequestFPNew, ref strNewFingerprintFilePathCreated, ref strReturnMsg))
                        {
                            // A non-empty message from SaveFingerprint is kept with two leading
                            // newlines; an empty one is replaced by a generic message naming the
                            // path.
                            if (!string.IsNullOrEmpty(strReturnMsg))
                            {
                                strReturnMsg = "\n\n" + strReturnMsg;
                            }
                            else
                            {
                                strReturnMsg = "The new '" + strPathToSaveTheNewFingerprint + "' fingerprint file could not be created." + strReturnMsg;
                            }

                            return false;
                        }

                        if (string.Compare(strPathToSaveTheNewFingerprint, strNewFingerprintFilePathCreated, true) != 0)
                        {
                            strReturnMsg = "The path to save the new fingerprint '" + strPathToSaveTheNewFingerprint + "' is different to the path of the new fingerprint file created '" + strNewFingerprintFilePathCreated + "'";                            
                            //This is an OK case and the message is used to inform how it was created because the original directory has no rights to save the file, so, it saved in a temp dir.
                            return true;
                        }

                        // The product-folder target has the fixed name fingerprint.bmp whatever
                        // the license id, unlike directory mode below, which uses
                        // fingerprint_<id>.bmp.
                        string strCompleTalneNexFPPath = Utilities.GeneralUtilities.Instance.TalneNexProductLocalPath + "\\fingerprint.bmp";
                        if (bCopyCompleFPToTalneNexProductFolder)
                        {
                            string strReturnMsgAux = "";
                            try
                            {
                                System.IO.File.Copy(strPathToSaveTheNewFingerprint, strCompleTalneNexFPPath, true);
                            }
                            catch (Exception)
                            {
                                if (!Utilities.GeneralUtilities.Instance.CopyFileUsingTaltaRio(strPathToSaveTheNewFingerprint, strCompleTalneNexFPPath, ref strReturnMsgAux))
                                {
                                    strReturnMsg = strReturnMsgAux;
                                }                                
                            }
                        }
                    }
                    else if (fingerprintSaveMode == FingerPrintSaveMode.InDirectoryWithAutomaticName)
                    {
                        if (!this.SaveFingerprintInDirectory(strPathToSaveTheNewFingerprint, strStringRequestFPNew, iLicenseId, ref strNewFingerprintFilePathCreated, ref strReturnMsg))
                        {
                            strReturnMsg = "The fingerprint file could not be saved in the related directory.\n\n" + strReturnMsg;
                            return false;
                        }

                        // As in ActivateLicense, a created path outside the requested directory
                        // means the temp fallback was used, so the extra copy is skipped.
                        if (!strNewFingerprintFilePathCreated.ToUpper().StartsWith(strPathToSaveTheNewFingerprint.ToUpper()))
                        {
                            return true;
                        }

                        if (bCopyCompleFPToTalneNexProductFolder)
                        {
                            string strReturnMsgAux = "";
                            // Decodes and saves again into the product folder; only a failure
                            // replaces strReturnMsg, and the method still returns true.
                            if (!this.SaveFingerprintInDirectory(Utilities.GeneralUtilities.Instance.TalneNexProductLocalPath, strStringRequestFPNew, iLicenseId, ref strNewFingerprintFilePathCreated, ref strReturnMsgAux))
                            {
                                strReturnMsg = strReturnMsgAux;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string strMsgAux = "The New Fingerprint could not be saved locally.\n\n" + ex.ToString();
                    if (strReturnMsg.Trim().Length > 0)
                    {
                        strMsgAux = strMsgAux + "\n\nReturn Message = " + strReturnMsg;
                    }

                    strReturnMsg = strMsgAux;
                    return false;
                }

                return true;
            }
            finally
            {
                // Runs on every exit; errors from the log write are swallowed so logging cannot
                // change the result.
                if (sbLog != null)
                {
                    try
                    {
                        System.IO.File.WriteAllText("F:\\Temp\\ExtendLicense.log", sbLog.ToString());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Extension in the given mode without the product-folder copy.
        /// </summary>
        public bool ExtendLicense(string strStringRequestFP, FingerPrintSaveMode fingerprintSaveMode, string strPathToSaveTheNewFingerprint, ref int iLicenseId, ref string strReturnMsg)
        {
            return this.ExtendLicense(strStringRequestFP, fingerprintSaveMode, strPathToSaveTheNewFingerprint, false, ref iLicenseId, ref strReturnMsg);
        }

        /// <summary>
        /// Extension in directory mode with an automatic file name.
        /// </summary>
        public bool ExtendLicense(string strStringRequestFP, string strDirPathToSaveTheNewFingerprint, bool bCopyCompleFPToTalneNexProductFolder, ref int iLicenseId, ref string strReturnMsg)
        {
            return this.ExtendLicense(strStringRequestFP, FingerPrintSaveMode.InDirectoryWithAutomaticName, strDirPathToSaveTheNewFingerprint, bCopyCompleFPToTalneNexProductFolder, ref iLicenseId, ref strReturnMsg);
        }

        /// <summary>
        /// Directory mode with an automatic name and no product-folder copy.
        /// </summary>
        public bool ExtendLicense(string strStringRequestFP, string strDirPathToSaveTheNewFingerprint, ref int iLicenseId, ref string strReturnMsg)
        {
            return this.ExtendLicense(strStringRequestFP, strDirPathToSaveTheNewFingerprint, false, ref iLicenseId, ref strReturnMsg);
        }

        /// <summary>
        /// Asks the service to revoke the license tied to a request fingerprint. iLicenseId is set
        /// to -1 first, so every early return leaves -1, and only the service can fill a real id.
        /// The hex encoding is sent without an emptiness check, and the service result is returned
        /// as is.
        /// </summary>
        public bool KillCode(string strStringRequestFP, ref int iLicenseId, ref string strReturnMsg)
        {
            iLicenseId = -1;
            strReturnMsg = "";

            if (!Utilities.InternetConnectionState.IsConnected(true))
            {
                strReturnMsg = "There is not Internet Connection to Kill the License Online";
                return false;
            }

            if (!WebServices.CYBEVANSecurityServiceWrapper.Instance.IsConnectionEstablished)
            {
                strReturnMsg = "The Connection to the Security service could not be established";
                return false;
            }

            if (strStringRequestFP.Trim().Length == 0)
            {
                strReturnMsg = "The String request Fingerprint is empty";
                return false;
            }

            string strStringRequestFPHex = zenraVio.Encoding.EncodingManager.Instance.ConvertTextToHexadecimalText(strStringRequestFP);

            bool bResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.KillCode(strStringRequestFPHex, ref iLicenseId, ref strReturnMsg);
            return bResult;
        }

        /// <summary>
        /// Returns false with a message when there is no connection or the wrapper never connected;
        /// otherwise the service decides, and strReturnMsg stays empty because the call returns
        /// only a bool.
        /// </summary>
        public bool IsPieceOfBaseCodeValid(string strBaseCodePiece, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Utilities.InternetConnectionState.IsConnected(true))
            {
                strReturnMsg = "There is not Internet Connection to Validate the piece of the Activation Code Online";
                return false;
            }

            if (!WebServices.CYBEVANSecurityServiceWrapper.Instance.IsConnectionEstablished)
            {
                strReturnMsg = "The Connection to the Security service could not be established";
                return false;
            }

            bool bResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.IsPieceOfBaseCodeValid(strBaseCodePiece);
            return bResult;
        }

        /// <summary>
        /// Same pattern as IsPieceOfBaseCodeValid: the local checks fill the message, and the
        /// service returns only a bool.
        /// </summary>
        public bool IsBaseCodeInValidFormat(string strBaseCodeToCheck, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Utilities.InternetConnectionState.IsConnected(true))
            {
                strReturnMsg = "There is not Internet Connection to validate the Activation Code Online";
                return false;
            }

            if (!WebServices.CYBEVANSecurityServiceWrapper.Instance.IsConnectionEstablished)
            {
                strReturnMsg = "The Connection to the Security service could not be established";
                return false;
            }

            bool bResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.IsBaseCodeInValidFormat(strBaseCodeToCheck);
            return bResult;
        }

        /// <summary>
        /// Passes false to IsConnected, where the other methods pass true, and lets the service
        /// fill strReturnMsg.
        /// </summary>
        public bool IsBaseCodeValidToUniqueLicenseActivation(string strBaseCodeToCheck, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Utilities.InternetConnectionState.IsConnected(false))
            {
                strReturnMsg = "There is not Internet Connection to validate the Activation Code Online";
                return false;
            }

            if (!WebServices.CYBEVANSecurityServiceWrapper.Instance.IsConnectionEstablished)
            {
                strReturnMsg = "The Connection to the Security service could not be established";
                return false;
            }

            bool bResult = WebServices.CYBEVANSecurityServiceWrapper.Instance.SecurityService.IsBaseCodeValidToUniqueLicenseActivation(strBaseCodeToCheck, ref strReturnMsg);
            return bResult;
        }

        /// <summary>
        /// Returns the fixed value of the field below, which nothing in this class changes.
        /// </summary>
        public string SecurityServiceOperationXmlFileNameWithoutExt
        {
            get
            {
                return this.m_strSecuServOperaXmlFileNameWithoutExt;
            }
        }
        private string m_strSecuServOperaXmlFileNameWithoutExt = "SecurityServiceOperation";
    }
}

/*
 * Builds fingerprint request bitmaps from customer and order details, reads a bitmap back as an
 * encoded string, lists hardware to attach a fingerprint to, and pulls the site key out of an
 * existing fingerprint file. Every request overload ends in the full ComposeRequestFingerPrint,
 * which packs its arguments into semicolon-separated strings and asks the shared
 * FPSingletonWrapper.TheOnly to write the bitmap. The crypt-key variants only change the
 * hardware-name argument by prefixing a code with CKR:, CKA: or CKK:. The class keeps no state of
 * its own, but the site-key readers and the full request method both reset and re-initialize the
 * one wrapper instance. A request call that passes an empty base path therefore works on whatever
 * file that wrapper was last initialized with.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using zenraVio.Hardware;
using lordaLio.galvatecFPWrapper;


namespace priroTix
{
    /// <summary>
    /// Holds no per-instance state apart from the three prefix strings, so the shared Instance and
    /// any instance made with the public constructor behave alike and all drive the same
    /// FPSingletonWrapper.TheOnly.
    /// </summary>
    public class FingerPrintOperations
    {
        public FingerPrintOperations() { }
        private static FingerPrintOperations m_Instance;
        
        /// <summary>
        /// The static constructor creates the shared instance before Instance is first read, so
        /// Instance is never null.
        /// </summary>
        static FingerPrintOperations() { m_Instance = new FingerPrintOperations(); }
        
        public static FingerPrintOperations Instance { get { return m_Instance; } }
        
        /// <summary>
        /// The three prefixes are put in front of crypt-key codes in the hardware-name field of a
        /// request, so one field can carry a plain hardware name or a tagged code. CKR: marks a
        /// request code, CKA: an authorization code and CKK: a kill code.
        /// </summary>
        private string m_strCryptKeyRequestPrefix = @"CKR:";
        public string CryptKeyRequestPrefix { get { return m_strCryptKeyRequestPrefix; } }
        private string m_strCryptKeyKillPrefix = @"CKK:";
        public string CryptKeyKillPrefix { get { return m_strCryptKeyKillPrefix; } }
        /// <summary>
        /// GetSiteKeyFromFingerprintWithoutCKAPrefix also uses this prefix, to strip it from a site
        /// key read back from a fingerprint file.
        /// </summary>
        private string m_strCryptKeyAuthorizationPrefix = @"CKA:";
        public string CryptKeyAuthorizationPrefix { get { return m_strCryptKeyAuthorizationPrefix; } }
        
        public bool ComposeRequestFingerPrint(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                              string strOrderId, string strHardwareName,
                                              string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                              string strBaseFingerPrintFilePath,
                                              int iLicenseId, string strAutodeskRequestCode, string strProductName,
                                              out string strStatusFile,
                                              out string strRequestFilePath, out string strRequestFileName)
        {
            // This text stays in the out value on every path that returns false, because it is
            // only replaced once the bitmap has been written.
            strStatusFile = "Request bitmap not created.";
            // When the base file is missing (the overloads pass an empty path), the wrapper is
            // neither reset nor re-initialized and keeps whatever state an earlier call left it
            // in.
            if(File.Exists(strBaseFingerPrintFilePath))
            {
                // Reset comes before Initialize so no data from a previously loaded fingerprint
                // file carries into this request.
                FPSingletonWrapper.TheOnly.Reset();
                FPSingletonWrapper.TheOnly.Initialize(strBaseFingerPrintFilePath, @"<FINGERPRINT_FILE_PASSWORD>", false, true);
                // The wrapper's own answer is fed back as a 1 or 0 flag, so the request uses the
                // synergy bitmap exactly when the loaded base file says it would.
                if (FPSingletonWrapper.TheOnly.WouldUseSynergyBmp())
                {
                    FPSingletonWrapper.TheOnly.SetCanUseSynergyBmp(1);
                }
                else
                {
                    FPSingletonWrapper.TheOnly.SetCanUseSynergyBmp(0);
                }
            }

            strRequestFilePath = "";
            strRequestFileName = "";
            
            // The customer field always has four parts, with the mail address kept out and passed
            // on its own; for example name "Ann", contact "Bob", phones "555" and license 7 give
            // "Ann;Bob;555;7".
            string sCustomerInformation = string.Format(@"{0};{1};{2};{3}", strCustomerName, strContact, strPhoneNumbers, iLicenseId.ToString());
            // A blank or whitespace-only serial number becomes "NA", so the first order field is
            // never empty.
            if (strAutoCadSerialNumber.Trim().Length == 0)
            {
                strAutoCadSerialNumber = "NA";
            }
            string sOrderInformation = "";
            // The order string always ends up with six fields: serial, version, product version,
            // order id, then the request code and the product name, each written as "NA" when null
            // or empty. For example "NA;2020;3.1;O-9" with no request code and product "X" becomes
            // "NA;2020;3.1;O-9;NA;X".
            sOrderInformation = string.Format(@"{0};{1};{2};{3}", strAutoCadSerialNumber, strAutoCadVersion, strProductVersion, strOrderId);
            if (!string.IsNullOrEmpty(strAutodeskRequestCode))
            {
                sOrderInformation += string.Format(@";{0}", strAutodeskRequestCode);
            }
            else
            {
                sOrderInformation += @";NA";
            }
            if (!string.IsNullOrEmpty(strProductName))
            {
                sOrderInformation += string.Format(@";{0}", strProductName);
            }
            else
            {
                sOrderInformation += @";NA";
            }            
            strRequestFileName = @"Request";
            // A positive license id goes into the name, so id 12 gives "Request_12.bmp". Zero or a
            // negative id gives plain "Request.bmp", which the next request without an id will
            // write to again.
            if (iLicenseId > 0)
            {
                strRequestFileName = strRequestFileName + @"_" + iLicenseId.ToString() + @".bmp";
            }
            else
            {
                strRequestFileName = strRequestFileName + @".bmp";
            }
            // Path.GetTempPath returns a path ending in a directory separator, so plain
            // concatenation yields a valid file path.
            strRequestFilePath = Path.GetTempPath() + strRequestFileName;
            bool bRequestCreated = false;
            // The loop keeps trying until the wrapper reports the bitmap was written. After each
            // failure the user picks a new folder, and only the folder changes; the file name
            // stays the same. It can run as many rounds as the user keeps choosing folders that
            // also fail.
            do
            {
                bRequestCreated =  FPSingletonWrapper.TheOnly.MakeRequestBitmap(strRequestFilePath, sCustomerInformation,
                                                               strCustomerMailAddress, sOrderInformation, strHardwareName);
                if (!bRequestCreated)
                {
                    string sMessage = string.Format(@"Cannot create {0}.", strRequestFilePath);
                    sMessage += "\nSelect directory where the temporary request bitmap can be saved";
                    MessageBox.Show(sMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    FolderBrowserDialog pFolderDialog = new FolderBrowserDialog();
                    pFolderDialog.Description = sMessage;
                    pFolderDialog.ShowNewFolderButton = true;
                    if (pFolderDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        // Cancelling returns false, and strRequestFilePath still holds the last
                        // path that failed.
                        return false;
                    }
                    // A blank selection also ends the attempt with false rather than building a
                    // path from an empty folder.
                    if (pFolderDialog.SelectedPath.Trim().Length > 0)
                    {
                        // The chosen folder is joined with a literal backslash, so the path is in
                        // Windows form whatever the selected path looks like.
                        strRequestFilePath = pFolderDialog.SelectedPath + "\\" + strRequestFileName;
                    }
                    else
                    {
                        return false;
                    }
                }
            } while (!bRequestCreated);
            strStatusFile = string.Format(@"File created: {0}.", strRequestFilePath);
            return true;
        }
        
        /// <summary>
        /// Passes an empty product name, which the full overload writes as "NA" in the last order
        /// field.
        /// </summary>
        public bool ComposeRequestFingerPrint(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                              string strOrderId, string strHardwareName, 
                                              string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                              string strBaseFingerPrintFilePath,
                                              int iLicenseId, string strAutodeskRequestCode, 
                                              out string strStatusFile,
                                              out string strRequestFilePath, out string strRequestFileName)
        {
            bool bRetValue = ComposeRequestFingerPrint(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, strOrderId, strHardwareName, 
                                                       strAutoCadSerialNumber, strAutoCadVersion, strProductVersion, strBaseFingerPrintFilePath, 
                                                       iLicenseId, strAutodeskRequestCode, "", out strStatusFile, out strRequestFilePath, out strRequestFileName);
            return bRetValue;
        }

        /// <summary>
        /// Passes an empty base fingerprint path, so the full overload skips resetting and
        /// initializing the wrapper and uses its current state.
        /// </summary>
        public bool ComposeRequestFingerPrint(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                              string strOrderId, string strHardwareName, 
                                              string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                              int iLicenseId, string strAutodeskRequestCode, string strProductName,
                                              out string strStatusFile,
                                              out string strRequestFilePath, out string strRequestFileName)
        {
            bool bRetValue = ComposeRequestFingerPrint(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, strOrderId, strHardwareName,
                                                       strAutoCadSerialNumber, strAutoCadVersion, strProductVersion, "",
                                                       iLicenseId, strAutodeskRequestCode, strProductName, out strStatusFile, out strRequestFilePath, out strRequestFileName);
            return bRetValue;
        }
        
        /// <summary>
        /// Builds the hardware-name field as a prefix plus the crypt-key code, then defers to the
        /// full request overload; for example code "12345" gives "CKR:12345", or "CKA:12345" when
        /// bUseRequestCodeAsAuthorizationCode is true.
        /// </summary>
        public bool ComposeRequestFPFromCryptKeyRequestCode(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                                            string strOrderId, string strCryptKeyRequestCode, 
                                                            string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                                            string strBaseFingerPrintFilePath,
                                                            int iLicenseId, string strAutodeskRequestCode, string strProductName,
                                                            bool bUseRequestCodeAsAuthorizationCode,
                                                            out string strStatusFile, 
                                                            out string strRequestFilePath, out string strRequestFileName)
        {
            string strHardwareName = "";
            if (bUseRequestCodeAsAuthorizationCode)
            {
                strHardwareName += m_strCryptKeyAuthorizationPrefix;
            }
            else
            {
                strHardwareName += m_strCryptKeyRequestPrefix;
            }
            // The code is appended as given, with no trimming or checks, so an empty code leaves
            // just the bare prefix in the field.
            strHardwareName += strCryptKeyRequestCode;
            bool bRetValue = ComposeRequestFingerPrint(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers,
                                                       strOrderId, strHardwareName, 
                                                       strAutoCadSerialNumber, strAutoCadVersion, strProductVersion,
                                                       strBaseFingerPrintFilePath,
                                                       iLicenseId, strAutodeskRequestCode, strProductName,
                                                       out strStatusFile,
                                                       out strRequestFilePath, out strRequestFileName);
            return bRetValue;
        }

        /// <summary>
        /// Fixes the product name as empty (written as "NA") and always uses the CKR: request
        /// prefix, never the authorization one.
        /// </summary>
        public bool ComposeRequestFPFromCryptKeyRequestCode(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                                            string strOrderId, string strCryptKeyRequestCode, 
                                                            string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                                            string strBaseFingerPrintFilePath,
                                                            int iLicenseId, string strAutodeskRequestCode, 
                                                            out string strStatusFile,
                                                            out string strRequestFilePath, out string strRequestFileName)
        {
            bool bRetValue = ComposeRequestFPFromCryptKeyRequestCode(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, strOrderId, strCryptKeyRequestCode, 
                                                                     strAutoCadSerialNumber, strAutoCadVersion, strProductVersion, 
                                                                     strBaseFingerPrintFilePath, 
                                                                     iLicenseId, strAutodeskRequestCode, "", false,
                                                                     out strStatusFile,
                                                                     out strRequestFilePath, out strRequestFileName);
            return bRetValue;
        }
        
         /// <summary>
         /// Chains through the overload above with an empty base path, so it ends with a CKR:
         /// prefix, "NA" as product name and no re-initialization of the wrapper.
         /// </summary>
         public bool ComposeRequestFPFromCryptKeyRequestCode(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                                            string strOrderId, string strCryptKeyRequestCode, 
                                                            string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                                            int iLicenseId, string strAutodeskRequestCode,
                                                            out string strStatusFile,
                                                            out string strRequestFilePath, out string strRequestFileName)
         {
             bool bRetValue = ComposeRequestFPFromCryptKeyRequestCode(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, strOrderId, strCryptKeyRequestCode, 
                                                                      strAutoCadSerialNumber, strAutoCadVersion, strProductVersion, 
                                                                      "", 
                                                                      iLicenseId, strAutodeskRequestCode, 
                                                                      out strStatusFile,
                                                                      out strRequestFilePath, out strRequestFileName);
             return bRetValue;
        }
        
        /// <summary>
        /// Always tags the code with CKK:, so code "777" gives hardware name "CKK:777"; unlike the
        /// request-code variant there is no choice of prefix.
        /// </summary>
        public bool ComposeRequestFPFromCryptKeyKillCode(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                                         string strOrderId, string strCryptKeyKillCode, 
                                                         string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                                         string strBaseFingerPrintFilePath,
                                                         int iLicenseId, string strAutodeskRequestCode, string strProductName,
                                                         out string strStatusFile,
                                                         out string strRequestFilePath, out string strRequestFileName)
        {
            string strHardwareName = "";
            strHardwareName = m_strCryptKeyKillPrefix + strCryptKeyKillCode;
            bool bRetValue = ComposeRequestFingerPrint(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers,
                                                       strOrderId, strHardwareName, 
                                                       strAutoCadSerialNumber, strAutoCadVersion, strProductVersion,
                                                       strBaseFingerPrintFilePath,
                                                       iLicenseId, strAutodeskRequestCode, strProductName,
                                                       out strStatusFile,
                                                       out strRequestFilePath, out strRequestFileName);
            return bRetValue;
        }
        
        /// <summary>
        /// Same as the kill-code overload above, but with an empty base path, so the wrapper is
        /// used in its current state.
        /// </summary>
        public bool ComposeRequestFPFromCryptKeyKillCode(string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers,
                                                         string strOrderId, string strCryptKeyKillCode, 
                                                         string strAutoCadSerialNumber, string strAutoCadVersion, string strProductVersion,
                                                         int iLicenseId, string strAutodeskRequestCode, string strProductName,
                                                         out string strStatusFile,
                                                         out string strRequestFilePath, out string strRequestFileName)
        {
            bool bRetValue = ComposeRequestFPFromCryptKeyKillCode(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, strOrderId, strCryptKeyKillCode, 
                                                                  strAutoCadSerialNumber, strAutoCadVersion, strProductVersion, "", 
                                                                  iLicenseId, strAutodeskRequestCode, strProductName, 
                                                                  out strStatusFile,
                                                                  out strRequestFilePath, out strRequestFileName);
            return bRetValue;
        }
        
        /// <summary>
        /// Returns an empty string when the file is missing, when the process platform is neither
        /// x64 nor Win32, or when the native encoder reports failure, so callers cannot tell these
        /// cases apart.
        /// </summary>
        public string GetStringRequestFP(string strRequestFPFilePath)
        {
            if (!File.Exists(strRequestFPFilePath))
            {
                return "";
            }
            const int  FPSTRINGSIZE200 = 358400;
            byte[] aStrFP = new byte[FPSTRINGSIZE200];
            // The one-element array works as an in/out length: it goes in holding the buffer
            // capacity, and the encoder sets it to the number of bytes it wrote. Only that many
            // bytes are turned into the string.
            int[] aiSizeStr = new int[1];
            aiSizeStr[0] = FPSTRINGSIZE200;
            OSPlatform ePlatform = ProcessPlatform.GetOSPlatformForCurrentProcess();
            // The encoder is picked from the current process platform, so a 32-bit process on a
            // 64-bit system still uses the 32-bit entry point.
            if (ePlatform == OSPlatform.x64)
            {
                if (!FingerPrintAtl64.myLoadBmpFileAndEncodeIntoString(strRequestFPFilePath, aStrFP, aiSizeStr))
                {
                    return "";
                }
            }
            else if (ePlatform == OSPlatform.Win32)
            {
                if (!FingerPrintAtl32.myLoadBmpFileAndEncodeIntoString(strRequestFPFilePath, aStrFP, aiSizeStr))
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
            // The bytes are read as ASCII, so any byte above 127 becomes a question mark in the
            // result.
            string sRetVal = ASCIIEncoding.ASCII.GetString(aStrFP, 0, aiSizeStr[0]);
            return sRetVal;
        }

        /// <summary>
        /// Uses ToString on the first entry, so it works whatever type the wrapper stores; a null
        /// or empty list both give an empty string.
        /// </summary>
        public string GetFirstHardwareToAttachToFingerPrint(bool bForServer)
        {
            System.Collections.ArrayList pAvailableHardware = FPSingletonWrapper.TheOnly.GetAvailableHardwareToAttachTo(bForServer);
            if (pAvailableHardware == null)
            {
                return "";
            }
            if(pAvailableHardware.Count == 0)
            {
                return "";
            }
            return pAvailableHardware[0].ToString();
        }
        
        /// <summary>
        /// Always returns a list, empty when the wrapper returns null or no entries, so callers
        /// need not check for null.
        /// </summary>
        public List<string> GetListOfAvailableHardwareToAttachToFingerPrint(bool bForServer)
        {
            System.Collections.ArrayList pAvailableHardware = FPSingletonWrapper.TheOnly.GetAvailableHardwareToAttachTo(bForServer);
            List<string> aAvailableHardware = new List<string>();
            if (pAvailableHardware == null)
            {
                return aAvailableHardware;
            }
            if(pAvailableHardware.Count == 0)
            {
                return aAvailableHardware;
            }
            // ToArray with typeof(string) needs every entry to be a string; any other element type
            // makes it throw an InvalidCastException instead of returning a list.
            aAvailableHardware = new List<string>((pAvailableHardware.ToArray(typeof(string))) as string[]);
            return aAvailableHardware;
        }

        /// <summary>
        /// Reports problems through strReturnMsg and returns an empty string on each failure: a
        /// missing file, unreadable data, or a blank site key. On success the message is empty.
        /// </summary>
        public string GetSiteKeyFromFingerprint(string strFingerPrintFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (!File.Exists(strFingerPrintFilePath))
            {
                strReturnMsg = string.Format(@"The '{0}' Fingerprint File does not exist.", strFingerPrintFilePath);
                return "";
            }
            // Reset and Initialize replace whatever fingerprint file the shared wrapper held
            // before. Any later request built with an empty base path will therefore use this
            // file.
            FPSingletonWrapper.TheOnly.Reset();
            FPSingletonWrapper.TheOnly.Initialize(strFingerPrintFilePath, @"<FINGERPRINT_FILE_PASSWORD>", false, true);
            FingerPrintData pFPData = null;
            string strSiteKeyReturned = "";
            try
            {
                pFPData = FPSingletonWrapper.TheOnly.GetData();
                if (pFPData == null)
                {
                    strReturnMsg = string.Format(@"The Information from the '{0}' Fingerprint File could not be read.", strFingerPrintFilePath);
                    return "";
                }
                // The site key is the Hardware value stored in the file, the same field that the
                // request methods fill with a hardware name or a prefixed crypt-key code.
                strSiteKeyReturned = pFPData.Hardware;
            }
            finally
            {
                if (pFPData != null)
                {
                    pFPData = null;
                }
            }
            // A key made only of whitespace counts as missing, but a key with text is returned
            // untrimmed.
            if (strSiteKeyReturned.Trim().Length == 0)
            {
                strReturnMsg = string.Format(@"The Site Key Information could not be gotten from the '{0}' Fingerprint File.", strFingerPrintFilePath);
                return "";
            }
            return strSiteKeyReturned;
        }

        /// <summary>
        /// Returns the site key without its CKA: prefix, or an empty string when no key could be
        /// read, the key is no longer than the prefix, or it does not start with the prefix.
        /// </summary>
        public string GetSiteKeyFromFingerprintWithoutCKAPrefix(string strFingerPrintFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            // The message is cleared first and then set by GetSiteKeyFromFingerprint. A key that
            // is read but has the wrong prefix therefore returns an empty string with an empty
            // message.
            string strSiteKeyReturned = GetSiteKeyFromFingerprint(strFingerPrintFilePath, ref strReturnMsg);
            // Requiring the key to be strictly longer than the prefix turns a bare "CKA:" into an
            // empty result rather than an empty substring.
            if (strSiteKeyReturned.Trim().Length <= m_strCryptKeyAuthorizationPrefix.Trim().Length)
            {
                return "";
            }
            // The prefix check ignores case, so "cka:ABC" gives "ABC". Leading whitespace is not
            // trimmed, though, so " CKA:ABC" fails the check.
            if (!strSiteKeyReturned.ToUpperInvariant().StartsWith(m_strCryptKeyAuthorizationPrefix.ToUpperInvariant()))
            {
                return "";
            }
            return strSiteKeyReturned.Substring(m_strCryptKeyAuthorizationPrefix.Length);
        }
    }
    }

/*
 * Drives license registration for installed products by reading and writing the license
 * fingerprint files in their installation folders. It is a single instance, reached through
 * Instance. Registering, extending and unregistering all follow the same path: check the
 * LicenseRegistration, build a request fingerprint string through ComposeRequestFP or
 * ComposeRequestFPFromCryptKeyKillCode, and pass that string to AppSecurityProcessor. Reading a
 * fingerprint's data goes through the shared FPSingletonWrapper.TheOnly, which is reset and
 * initialized with the fingerprint path and m_strGarvinixInitKey before each GetData call.
 * GetLicenseSatus turns the license id and remaining days read from the fingerprint into a
 * LicenseStatus.
 */
#nullable disable 

using zenraVio;
using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.FP;
using zenraVio.Licensing;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;

using meldaVex;

using priroTix;

using lordaLio.galvatecFPWrapper;

namespace syveZo
{
    // Main Singleton class for the application to communicate with the FP Wrapper
    public class galvatecAppRegistrationManager
    {
        #region Members

        /// <summary>
        /// Filled once by the static constructor and never reassigned afterwards, so every caller
        /// of Instance shares this one object.
        /// </summary>
        private static galvatecAppRegistrationManager m_Instance = null;
        
        /// <summary>
        /// Name of the folder beside the executing assembly that holds the SQLite file built by
        /// GalvatecUserFPSQLiteDBFilePath.
        /// </summary>
        private string m_strDataBaseDirName = "DataBase";
        /// <summary>
        /// Key passed to FPSingletonWrapper.TheOnly.Initialize whenever a fingerprint file is
        /// opened for decoding, in both GetLicenseRegistrationDataFromFingerprint and
        /// GetLicenseRemainingDaysFromFingerprint.
        /// </summary>
        private string m_strGarvinixInitKey = "FINGERPRINT_INIT_KEY_PLACEHOLDER";
        private static string m_strSQLiteDirName = "SQLite";

        private zenraVio.Licensing.License m_LastValidLicenseChecked = null;

        #endregion //Members

        #region Constructors

        /// <summary>
        /// Private, so the static constructor below is the only place an instance can be made.
        /// </summary>
        private galvatecAppRegistrationManager()
        {
        }

        /// <summary>
        /// The runtime runs a static constructor once, before the first use of the type, so
        /// Instance is already set by the time any caller reads it.
        /// </summary>
        static galvatecAppRegistrationManager()
        {
            m_Instance = new galvatecAppRegistrationManager();
        }

        #endregion //Constructors

        #region Properties

        public string RegisterLicenseOnlineMessage
        {
            get { return zenraVio.Translator.TM("|Authorize License Online|"); }
        }
        
        public string UnregisterLicenseOnlineMessage
        {
            get { return zenraVio.Translator.TM("|Unauthorize License Online|"); }
        }

        private string CurrentDllDirectoryPath
        {
            get
            {
                // Resolves the folder of the assembly that holds this code. Each failed step
                // returns an empty string instead of throwing.
                var exAss = Assembly.GetExecutingAssembly();
                if(exAss == null)
                    return "";

                // The location can be empty or point to no file on disk. In that case nothing is
                // returned, so callers get a relative path such as "\DataBase\<db name>".
                if (!File.Exists(exAss.Location))
                    return "";

                var fi = new FileInfo(exAss.Location);
                if (fi.Directory == null)
                    return "";

                return fi.Directory.FullName;
            }
        }

        public  string GalvatecUserFPSQLiteDBFilePath
        {
            // Built by plain concatenation with backslashes. For example, an assembly in C:\App
            // gives C:\App\DataBase\ followed by the database name held by
            // GALVATECUserFPLocal.Instance.
            get { return CurrentDllDirectoryPath + "\\" + m_strDataBaseDirName + "\\" + GALVATECUserFPLocal.Instance.GalvatecUserFPDataBaseName; }
        }

        public static galvatecAppRegistrationManager Instance
        {
            get { return m_Instance; }
        }
        #endregion //Properties

        #region Methods

        // This method will occur in case we have an SQLite Onboard DB
        public bool InitializeDataBase()
        {
            // Create DataBase
            string strError = "";
            // The SQLite manager is created through GalvatecUserFPDBManager. On failure the local
            // DataBase is left unchanged and the method returns false.
            SqLiteDBManager dbManager = GalvatecUserFPDBManager.Instance.GetSqLiteDBManager(GalvatecUserFPSQLiteDBFilePath, true, ref strError);

            // On success the new manager is stored into the GALVATECUserFPLocal singleton through
            // its LocalDBManager base, so later code that reads that singleton works against this
            // SQLite file.
            if(dbManager == null)
                return false;

            ((LocalDBManager) GALVATECUserFPLocal.Instance).DataBase = dbManager;
            return true;
        }

        // Request code Decription text in the Email
        public string GetBaseCodeDescriptionMsg()
        {
            // The two translated sentences are joined with one space into a single paragraph.
            return
				zenraVio.Translator.TM("|You need to Request an Activation Code from your garvinix Support Office in order to Authorize your License Online.|") + " " +
				zenraVio.Translator.TM("|You must fill the Required Information and click the 'Request an Activation Code' Option to send an automatic email requiring the Activation Code. Your garvinix Support Office will provide you the Activation Code by Email.|");
        }

        /// <summary>
        /// Returns -1 when the folder does not exist. Otherwise it returns whatever FpDllLink
        /// reports for the fingerprint in that folder, and any error text from that call is
        /// dropped. ComposeRequestFP uses this as the previous license id.
        /// </summary>
        public int GetLicenseId(string strFingerprintDirPath)
        {
            int iLicenseId = -1;

            if (!Directory.Exists(strFingerprintDirPath))
                return iLicenseId;

            DirectoryInfo di = new DirectoryInfo(strFingerprintDirPath);

            string strError = "";
            iLicenseId = FpDllLink.GetLicenseID(di, ref strError);

            return iLicenseId;
        }

        /// <summary>
        /// Reads customer details from the fingerprint found in the folder. It returns null if the
        /// folder or file is missing, if decoding yields no data, or if the wrapper throws.
        /// </summary>
        public LicenseRegistration GetLicenseRegistrationDataFromFingerprint(string strFingerprintDirPath)
        {
            if (!Directory.Exists(strFingerprintDirPath))
                return null;

            DirectoryInfo di = new DirectoryInfo(strFingerprintDirPath);

            String strMsg = "";
            FileInfo fp = FpDllLink.GetFingerPrintFile(di, true, ref strMsg);
            if (fp == null || !fp.Exists)
                return null;

            // FingerPrint Data
            FingerPrintData fPData = null;
            try
            {
                bool bDecodeData = true;

                // The wrapper is one shared object, so it must be reset before it is initialized
                // with a new file. Otherwise GetData could return data left over from an earlier
                // fingerprint.
                FPSingletonWrapper.TheOnly.Reset();
                FPSingletonWrapper.TheOnly.Initialize(fp.FullName, m_strGarvinixInitKey, bDecodeData);
                fPData = FPSingletonWrapper.TheOnly.GetData();

                if (fPData == null)
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
            
			// Only client, email, contact and phone come from the fingerprint. The office is null,
			// the following string is empty and the list is new and empty.
			return new LicenseRegistration(fPData.Client, fPData.Email, fPData.Contact, fPData.Phone, null /*GalvatecOffice*/,
                                            "", new List<string>());
        }

       

        // Request Fingerprint Code generation
        public bool ComposeRequestFP(LicenseRegistration licReg, RegistrationOperation regOperation,
                                     ref string strStringRequestFP, ref string strReturnMsg,
                                     ref bool bUseRequestCodeAsAuthorizationCode, out string strStatusFile, out string strRequestFilePath, out string strRequestFileName)
        {
            // All ref and out values are cleared first, so on any early false return the caller
            // gets empty strings and the flag set to false.
            strStringRequestFP = "";
            bUseRequestCodeAsAuthorizationCode = false;
            strReturnMsg = "";

            strStatusFile = "";
            strRequestFilePath = "";
            strRequestFileName = "";

            if (licReg == null)
            {
                strReturnMsg = Translator.TM("|The License Registration Information can not be gotten|");
                return false;
            }

            if (licReg.ProductAssociated == null)
            {
                strReturnMsg = Translator.TM("|The Product data can not be found|");
                return false;
            }

            // Version Info
            string strVersionFourthLevels = "";
            if (licReg.CPSubVersionAssociated != null)
            {
                // Decomposed Release version
                strVersionFourthLevels = licReg.CPSubVersionAssociated.VersionInfo.FullVersion + ".0";
            }
            strVersionFourthLevels = strVersionFourthLevels.Replace('.', ',');

            //  Base for the Acad Products
            AcadProductInfo acProductInfo = null;
            // When a product version is linked but carries no version inside it, acProductInfo
            // stays null, so serial number and name fall back to "Unknown".
            if (licReg.ProductAcadVersionAssociated != null)
            {
                if (licReg.ProductAcadVersionAssociated.AcadVersionAssociated != null)
                    acProductInfo = ProductAcadVersionManager.Instance.GetAcadProductForProductAcadVersion(
                        licReg.ProductAssociated,
                        licReg.ProductAcadVersionAssociated.AcadVersionAssociated);
            }
            else // Catch for old products. We will need to get the base product and show He acad name. We will need to know.
            {
                acProductInfo = ProductAcadVersionManager.Instance.GetMajorAcadProductForGalvatecProduct(licReg.ProductAssociated);
            }

            string strPrSerialNumber = "Unknown";
            string strPrName = "Unknown";
            if (acProductInfo != null)
            {
                if (acProductInfo != null)
                {
                    strPrSerialNumber = acProductInfo.SerialNumber;

                    strPrName = acProductInfo.ProductNameShort;
                }
            }

            // -1 to Request a new License
            // The previous License ID to Extend The License
            int iPrevLicenseId = GetLicenseId(licReg.ProductVersionInstallationDirPath);
            // Authorizing always asks for a new license with -1. Extending keeps the id read from
            // the install folder's fingerprint, so the server can renew that license.
            if (regOperation == RegistrationOperation.AuthorizeLicense)
                iPrevLicenseId = -1;

            // The Hardware Name can be any but the same to is used in FPViewer.exe when Editing the Remote LicenseRegistrarCustomerProduct

            bool bComposeResult = false;

            // The finally block undoes the renaming of fingerprint names even if composing throws,
            // so the folder never stays in the renamed state.
            try
            {
                // Removing client name for creating the fingerprint
                LicenseRegistrationManager.Instance.ModifyFingerprintNamesInParentFolderIfAppRunFromUpdaterFolder(FingerprintRenamedMode.Rename);

                string strVersionFingerPrintFileFullName = "";
                // Version FingerPrint File Path
                if (licReg.CPSubVersionAssociated != null)
                {
                    // Get FP to get the Crypt Key Site Key and Site Name
                    FileInfo versionFingerPrintFile = GetFingerPrintFileFromCPSV(licReg.CPSubVersionAssociated);
                    // If the sub version's fingerprint is missing, an empty path is passed and the
                    // request is composed without it.
                    if (versionFingerPrintFile != null && versionFingerPrintFile.Exists)
                        strVersionFingerPrintFileFullName = versionFingerPrintFile.FullName;
                }

                bComposeResult = FingerPrintOperations.Instance.ComposeRequestFingerPrint(licReg.CustomerName,
                                                                                          licReg.CustomerMailAddress,
                                                                                          licReg.Contact,
                                                                                          licReg.PhoneNumbers,
                                                                                          licReg.BaseCode,
                                                                                          licReg.HardwareName,
                                                                                          strPrSerialNumber,
                                                                                          strPrName,
                                                                                          strVersionFourthLevels,
                                                                                          strVersionFingerPrintFileFullName,
                                                                                          iPrevLicenseId,
                                                                                          licReg.AutodeskRequestCode,
                                                                                          licReg.ProductAssociated.Name,
                                                                                          out strStatusFile,
                                                                                          out strRequestFilePath,
                                                                                          out strRequestFileName);

            }
            finally
            {
                // Return the Fingerprint Folder and file name
                LicenseRegistrationManager.Instance.ModifyFingerprintNamesInParentFolderIfAppRunFromUpdaterFolder(FingerprintRenamedMode.Reset);
            }

            // Check Result
            if (!bComposeResult)
            {
                strReturnMsg = Translator.TM("|The Request Fingerprint could not be composed|");
                return false;
            }


            // Request File Path
            if(!File.Exists(strRequestFilePath))
            {
                strReturnMsg = Translator.TM("|The Request Fingerprint file could not be gotten|");
                return false;
            }
            strStringRequestFP = FingerPrintOperations.Instance.GetStringRequestFP(strRequestFilePath);
            // A string that is empty or only whitespace counts as failure, so callers never send a
            // blank request.
            if (strStringRequestFP.Trim().Length == 0)
            {
                strReturnMsg = Translator.TM("|The Request Fingerprint String could not be created|");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a request from a kill code. It mirrors ComposeRequestFP, with these differences:
        /// it always uses the major product lookup, always passes -1 as the previous id, does not
        /// rename fingerprint names and passes no version fingerprint file.
        /// </summary>
        public bool ComposeRequestFPFromCryptKeyKillCode(LicenseRegistration licReg, string strKillCode, ref string strStringRequestFP, ref string strReturnMsg,
                            out string strStatusFile, out string strRequestFilePath, out string strRequestFileName)
        {
            strStringRequestFP = "";
            strReturnMsg = "";

            strStatusFile = "";
            strRequestFilePath = "";
            strRequestFileName = "";

            if (licReg == null)
            {
                strReturnMsg = Translator.TM("|The data to the License Authorization can not be gotten|");
                return false;
            }

            if (licReg.ProductAssociated == null)
            {
                strReturnMsg = Translator.TM("|The Product data can not be found|");
                return false;
            }

            // Version Info
            string strVersionFourthLevels = "";
            if (licReg.CPSubVersionAssociated != null)
            {
                // Decomposed Release version
                strVersionFourthLevels = licReg.CPSubVersionAssociated.VersionInfo.FullVersion + ".0";
            }
            strVersionFourthLevels = strVersionFourthLevels.Replace('.', ',');

            //  Base for the Acad Products
            AcadProductInfo acProductInfo = ProductAcadVersionManager.Instance.GetMajorAcadProductForGalvatecProduct(licReg.ProductAssociated);

            string strPrSerialNumber = "Unknown";
            string strPrName = "Unknown";
            if (acProductInfo != null)
            {
                if (acProductInfo != null)
                {
                    strPrSerialNumber = acProductInfo.SerialNumber;
                    strPrName = acProductInfo.ProductNameShort;
                }
            }

            // The id found here is not used. The request below is built with -1.
            GetLicenseId(licReg.ProductVersionInstallationDirPath);


            // The Hardware Name can be any but the same to is used in FPViewer.exe when Editing the Remote LicenseRegistrarCustomerProduct
            if (!FingerPrintOperations.Instance.ComposeRequestFPFromCryptKeyKillCode(licReg.CustomerName, licReg.CustomerMailAddress, licReg.Contact, licReg.PhoneNumbers,
                                                                                    licReg.BaseCode,
                                                                                    strKillCode,
                                                                                    strPrSerialNumber, strPrName, strVersionFourthLevels,
                                                                                    -1, 
                                                                                    licReg.AutodeskRequestCode,
                                                                                    licReg.ProductAssociated.Name, 
                                                                                    out strStatusFile, out strRequestFilePath, out strRequestFileName))
            {
                strReturnMsg = Translator.TM("|The Request Fingerprint could not be composed|");
                return false;
            }


            // Request File Path
            if (!File.Exists(strRequestFilePath))
            {
                strReturnMsg = Translator.TM("|The Request Fingerprint file could not be gotten|");
                return false;
            }
            strStringRequestFP = FingerPrintOperations.Instance.GetStringRequestFP(strRequestFilePath);
            if (strStringRequestFP.Trim().Length == 0)
            {
                strReturnMsg = Translator.TM("|The Request Fingerprint String could not be created|");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The steps run in a fixed order: check the input, save the registration XML, compose a
        /// request with AuthorizeLicense, then activate. Activation writes the returned fingerprint
        /// to fingerprint.bmp in the install folder and fills iLicenseId.
        /// </summary>
        public bool RegisterLicenseOnline(LicenseRegistration licReg, ref int iLicenseId, ref string strReturnMsg)
        {
            iLicenseId = -1;
            strReturnMsg = "";

            if (licReg == null)
            {
                strReturnMsg = Translator.TM("|The License Authorization data could not be gotten.|");
                return false;
            }

            if (licReg.ProductAssociated == null)
            {
                strReturnMsg = Translator.TM("|The Product data could not be gotten.|");
                return false;
            }

            if (!Directory.Exists(licReg.ProductVersionInstallationDirPath))
            {
                strReturnMsg = Translator.TM("|The Product Version Installation Path could not be gotten.|");
                return false;
            }

            string strError = "";

            // Save Fullname
            string strUpdtFullPath = LicenseRegistrationManager.Instance.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(licReg.ProductAssociated, licReg.ProductVersionInstallationDirPath.ToLower());
            strError = "";
            LicenseRegistration.SerializeLicenseRegistration(licReg, strUpdtFullPath, ref strError);

            // Create String Request Fingerprint
            string strStringRequestFP = "";
            string strRequestFingerPrintPath = "", strRequestFingerPrintName = "", strStatusFileName = "";

            strError = "";

            bool bUseRequestCodeAsAuthorizationCode = false;

            if (!this.ComposeRequestFP(licReg, RegistrationOperation.AuthorizeLicense, ref strStringRequestFP, 
                ref strError, ref bUseRequestCodeAsAuthorizationCode, out strStatusFileName, out strRequestFingerPrintPath, out strRequestFingerPrintName))
            {
                // Error Message  Request FingerPrint Item Operation
                strReturnMsg = Translator.TM("|The String Request FingerPrint could not be created.|");
                // Any composing detail is appended after a blank line, for example "The String
                // Request FingerPrint could not be created.\n\nThe Product data can not be found".
                if (strError.Trim().Length > 0)
                    strReturnMsg = strReturnMsg + "\n\n" + strError;
                return false;
            }

            string strCryptKeyFingerPrintFile = licReg.ProductVersionInstallationDirPath + "\\fingerprint.bmp";

            strError = "";
            bool bAuthorized = AppSecurityProcessor.Instance.ActivateLicense(licReg.BaseCode,
                                                                        strStringRequestFP,
                                                                        FingerPrintSaveMode.InSpecificFilePath,
                                                                        strCryptKeyFingerPrintFile,
                                                                        true,
                                                                        ref iLicenseId,
                                                                        ref strError);

            // Error Message from AppSecurityProcessor if they exist
            if (strError.Trim().Length > 0)
                strReturnMsg = strError;

            // Error text from the processor replaces the message. On failure the generic line is
            // put in front, for example "The Application could not be authorized.\n\nTimeout". On
            // success the processor text, if any, is returned with true.
            if (!bAuthorized)
            {
				if (!string.IsNullOrEmpty(strReturnMsg))
					strReturnMsg = "\n\n" + strReturnMsg;
                strReturnMsg = Translator.TM("|The Application could not be authorized.|") + strReturnMsg;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same order as RegisterLicenseOnline but composes with ExtendLicense. The
        /// request therefore carries the current license id from the install folder, and
        /// AppSecurityProcessor.ExtendLicense rewrites fingerprint.bmp there.
        /// </summary>
        public bool ExtendLicenseOnline(LicenseRegistration licReg, ref int iLicenseId, ref string strReturnMsg)
        {
            iLicenseId = -1;
            strReturnMsg = "";

            if (licReg == null)
            {
                strReturnMsg = Translator.TM("|The data to the License Authorization could not be gotten.|");
                return false;
            }

            if (licReg.ProductAssociated == null)
            {
                strReturnMsg = Translator.TM("|The Product data could not be gotten.|");
                return false;
            }

            if (!Directory.Exists(licReg.ProductVersionInstallationDirPath))
            {
                strReturnMsg = Translator.TM("|The Product Version Installation Path could not be gotten.|");
                return false;
            }

            string strError = "";

            // Save Fullname
            string strUpdtFullPath = LicenseRegistrationManager.Instance.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(licReg.ProductAssociated, licReg.ProductVersionInstallationDirPath.ToLower());
            LicenseRegistration.SerializeLicenseRegistration(licReg, strUpdtFullPath, ref strError);

            // Create String Request Fingerprint
            string strStringRequestFP = "";
            string strRequestFingerPrintPath, strRequestFingerPrintName, strStatusFileName;

            strError = "";

            bool bUseRequestCodeAsAuthorizationCode = false; // Never

            if (!this.ComposeRequestFP(licReg, RegistrationOperation.ExtendLicense, ref strStringRequestFP, 
                ref strError, ref bUseRequestCodeAsAuthorizationCode,
                out strStatusFileName, out strRequestFingerPrintPath, out strRequestFingerPrintName))
            {
                // Error Message  Request FingerPrint Item Operation
                strReturnMsg = Translator.TM("|The String Request FingerPrint could not be created.|");
                if (strError.Trim().Length > 0)
                    strReturnMsg = strReturnMsg + "\n\n" + strError;
                return false;
            }

            string strCryptKeyFingerPrintFile = licReg.ProductVersionInstallationDirPath + "\\fingerprint.bmp";

            strError = "";
            bool bResult = AppSecurityProcessor.Instance.ExtendLicense(strStringRequestFP, 
FingerPrintSaveMode.InSpecificFilePath, strCryptKeyFingerPrintFile, ref iLicenseId, ref strError);

            // Error Message from AppSecurityProcessor if they exist
            if (strError.Trim().Length > 0)
                strReturnMsg = strError;

            if (!bResult)
            {
				if (!string.IsNullOrEmpty(strReturnMsg))				
					strReturnMsg = "\n\n" + strReturnMsg;
                strReturnMsg = Translator.TM("|The License could not be auto renewed.|") + strReturnMsg;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs a sub version because its fingerprint file is deleted. The order is: get a kill
        /// code, compose a request from it, delete the local fingerprint file, then send the kill
        /// request.
        /// </summary>
        public bool UnregisterLicenseOnline(LicenseRegistration licReg, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (licReg == null)
            {
                strReturnMsg = Translator.TM("|The License Unauthorization could not be executed.|");
                return false;
            }

            if (licReg.ProductAssociated == null)
            {
                strReturnMsg = Translator.TM("|There is no Product data.|");
                return false;
            }

            if (licReg.CPSubVersionAssociated == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There is no Customer Product Sub Version data to the '{0}' Product.|"), licReg.ProductAssociated.DisplayName);
                return false;
            }

            string strKillCode = "";
            string strError = "";

            strReturnMsg = "";
            // When KillCode fails, strReturnMsg keeps whatever text it filled in. A successful
            // call that yields only whitespace is rejected below with its own message.
            if (!CryptKeySecSystemManager.Instance.KillCode(ref strKillCode, ref strReturnMsg))
                return false;

            if (strKillCode.Trim().Length == 0)
            {
                strReturnMsg = Translator.TM("|The Kill Code could not be gotten.|");
                return false;
            }
            string strStringRequestFP = "";
            string strRequestFingerPrintPath, strRequestFingerPrintName, strStatusFileName;

            strError = "";
            if (!Instance.ComposeRequestFPFromCryptKeyKillCode(licReg, strKillCode, ref strStringRequestFP, ref strError,
                                                                out strStatusFileName, out strRequestFingerPrintPath, out strRequestFingerPrintName))
            {
                // Error Message  Request FingerPrint Item Operation
                strReturnMsg = Translator.TM("|The String Request FingerPrint could not be created.|");
                if (strError.Trim().Length > 0)
                    strReturnMsg = strReturnMsg + "\n\n" + strError;
                return false;
            }

            int iReturnCode = -1;
            string strMsgReturn = "";

            strError = "";
            if (licReg.CPSubVersionAssociated != null)
            {
                // The fingerprint file is removed before the server call, so it is gone whatever
                // bKR turns out to be.
                DeleteFingerprintFileFromCPSV(licReg.CPSubVersionAssociated);
            }

            bool bKR = AppSecurityProcessor.Instance.KillCode(strStringRequestFP, ref iReturnCode, ref strMsgReturn);

            if (!bKR)
            {
                strReturnMsg = Translator.TM("|The Application could not be unauthorized.|");
                if (strMsgReturn.Trim().Length > 0)
                    strReturnMsg = strReturnMsg + "\n\n" + strMsgReturn;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks for the saved registration XML in three places, in this order: the path for the
        /// given install path, the path for the lower-cased install path (the form used when
        /// saving), and the default file name directly in the install folder.
        /// </summary>
        public LicenseRegistration GetLicenseRegistrationFromFingerprintDirPath(Product pr, string strProductVersionInstallationDirPath)
        {
            if (pr == null)
                return null;
            if (!Directory.Exists(strProductVersionInstallationDirPath))
                return null;

            // License Registration Xml
            string strSavedFN = LicenseRegistrationManager.Instance.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(pr, strProductVersionInstallationDirPath);
            if (!File.Exists(strSavedFN))
                strSavedFN = LicenseRegistrationManager.Instance.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(pr, strProductVersionInstallationDirPath.ToLower());
            if (!File.Exists(strSavedFN))
                strSavedFN = strProductVersionInstallationDirPath + "\\" + LicenseRegistration.LicenseRegistrationXmlFileName;
            
            if (!File.Exists(strSavedFN))
                return null;

            string strError = "";

            LicenseRegistration licReg = LicenseRegistration.DeserializeLicenseRegistration(strSavedFN, ref strError);

            // The product and install path are not taken from the XML. They are set from the
            // arguments, so the returned object always matches the product being asked about.
            licReg.SetProductAssociated(pr);
            licReg.SetProductVersionInstallationDirPath(strProductVersionInstallationDirPath);

            return licReg;
        }

        /// <summary>
        /// Returns null for a null sub version or a missing install folder. Otherwise it returns
        /// FpDllLink's result, which may still point to a file that does not exist.
        /// </summary>
        public FileInfo GetFingerPrintFileFromCPSV(CPSubVersion cpsv)
        {
            if (cpsv == null)
                return null;

            if (!Directory.Exists(cpsv.InstallPath))
                return null;

            DirectoryInfo di = new DirectoryInfo(cpsv.InstallPath);

            String strError = "";
            FileInfo fp = FpDllLink.GetFingerPrintFile(di, true, ref strError);

            return fp;
        }

        public bool IsCryptKeyLicensed(CPSubVersion cpsv)
        {
            if (cpsv == null)
                return false;

            FileInfo fpFileInf = GetFingerPrintFileFromCPSV(cpsv);
            if (fpFileInf == null)
                return false;

            string strError = "";
            string strPrCode = "";
            // The site key without its prefix is read from the fingerprint and checked by
            // CryptKeySecSystemManager. The product code filled through strPrCode and the error
            // text are both discarded.
            bool bCryptKeyLicensed = CryptKeySecSystemManager.Instance.IsCryptKeyLicensed(FingerPrintOperations.Instance.GetSiteKeyFromFingerprintWithoutCKAPrefix(fpFileInf.FullName, ref strPrCode), ref strError);

            return bCryptKeyLicensed;
        }

        /// <summary>
        /// A missing fingerprint counts as success, so the caller can go ahead. The method returns
        /// false only for a null sub version.
        /// </summary>
        public bool DeleteFingerprintFileFromCPSV(CPSubVersion cpsv)
        {
            if (cpsv == null)
                return false;

            FileInfo fpFileInf = GetFingerPrintFileFromCPSV(cpsv);
            if (fpFileInf == null || !fpFileInf.Exists)
                return true;

            // Delete the File
            try
            {
                File.Delete(fpFileInf.FullName);
                return true;
            }
            catch (Exception)
            {
                // When deletion fails, the user is asked to release the file and the method calls
                // itself again. It keeps prompting until the delete succeeds.
                MessageBox.Show(string.Format(Translator.TM("|Please release the '{0}' File. It must be deleted.|"), fpFileInf.FullName), LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName, MessageBoxButton.OK);
                return DeleteFingerprintFileFromCPSV(cpsv);
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one passes false to FpDllLink.GetFingerPrintFile. Its
        /// messages tell apart no fingerprint found and a found path whose file does not exist.
        /// </summary>
        public FileInfo GetFingerprintFileInfo(string strFingerprintDirPath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Directory.Exists(strFingerprintDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' directory does no exist.|"), strFingerprintDirPath);
                return null;
            }

            DirectoryInfo di = new DirectoryInfo(strFingerprintDirPath);

            strReturnMsg = "";
            FileInfo fp = FpDllLink.GetFingerPrintFile(di, false, ref strReturnMsg);

            if (fp == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There is no any fingerprint file with license information in the '{0}' directory.|"), strFingerprintDirPath);
                return null;
            }

            if (!fp.Exists)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Fingerprint File with License Information of the Product Version is not found.|"), fp.FullName);
                return null;
            }

            return fp;
        }

        /// <summary>
        /// Returns 0 days and id -1 when the path is empty, the file is missing or nothing decodes.
        /// Remaining days come from DaysValid, and the id is parsed from the fingerprint's
        /// LicenseId text.
        /// </summary>
        public int GetLicenseRemainingDaysFromFingerprint(string strFingerprintDirPath, ref int iLicenseId)
        {
            iLicenseId = -1;
            if (string.IsNullOrEmpty(strFingerprintDirPath))
                return 0;

            string strReturnMsg = "";
            FileInfo fpFileInf = GetFingerprintFileInfo(strFingerprintDirPath, ref strReturnMsg);

            if (fpFileInf == null || !fpFileInf.Exists)
                return 0;

            FPSingletonWrapper.TheOnly.Reset();
            FPSingletonWrapper.TheOnly.Initialize(fpFileInf.FullName, m_strGarvinixInitKey, true);
            FingerPrintData fpData = FPSingletonWrapper.TheOnly.GetData();

            if (fpData == null)
                return 0;

            // License Id
            try
            {
                // A non-numeric or overflowing id such as "abc" makes Convert throw and leaves -1.
                // An empty id also stays -1.
                if (!string.IsNullOrEmpty(fpData.LicenseId))
                    iLicenseId = Convert.ToInt32(fpData.LicenseId);
            }
            catch (Exception)
            {
                iLicenseId = -1;
            }

            return fpData.DaysValid;
        }

        /// <summary>
        /// Convenience overload for callers that need only the days. The id found is discarded.
        /// </summary>
        public int GetLicenseRemainingDaysFromFingerprint(string strProductVersionInstallationDirPath)
        {
            int iLicenseId = -1;
            return GetLicenseRemainingDaysFromFingerprint(strProductVersionInstallationDirPath, ref iLicenseId);
        }

        /// <summary>
        /// Parses the leading number before the first space. "12 days" gives 12, so the button is
        /// Visible. "0 days" gives Collapsed, and "abc" throws in Convert and gives Collapsed.
        /// </summary>
        public Visibility GetDisplayFingerprintInfoButtonVisibility(string strLicenseIdText)
        {
            try // to avoid an error of displaying
            {
                if (string.IsNullOrEmpty(strLicenseIdText))
                    return Visibility.Collapsed;

                int iLicId = -1;
                try
                {
                    string[] strParts = strLicenseIdText.ToString().Split(' ');
                    if (strParts == null || strParts.Count() == 0)
                        return Visibility.Collapsed;

                    iLicId = Convert.ToInt32(strParts[0]);
                }
                catch (Exception)
                {
                    return Visibility.Collapsed;
                }

                if(iLicId > 0)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checks run in this order: no id gives NotAuthorized, a trial id gives Trial, then fewer
        /// than one remaining day gives Expired. For example, id 42 with 0 days and no trial gives
        /// Expired, while a trial id with 0 days still reports Trial.
        /// </summary>
        public LicenseStatus GetLicenseSatus(LicRegArgs args = null)
        {
            
            // Without explicit arguments, the process-level LicRegArgs are used. If none exist the
            // status is Unknown, before any fingerprint is read.
            args = args ?? LicRegArgs.GetLicRegArgs();
            if (args == null)
                return LicenseStatus.Unknown;

            // Check the License Remaining Days
            int iLicenseId = -1;
            int iLicRemainingDays = GetLicenseRemainingDaysFromFingerprint(args.FingerprintDirPath, ref iLicenseId);

            if (iLicenseId < 1)
                return LicenseStatus.NotAuthorized;

            if (LicensesManager.Instance.IsUsingTrialLicense(iLicenseId, false))
                return LicenseStatus.Trial;

            if (iLicRemainingDays < 1)
                return LicenseStatus.Expired;

            else // License Licensed
                return LicenseStatus.Authorized;
        }

        /// <summary>
        /// Shutdown only asks the WPF application to close with the NoInternetConnection exit code.
        /// The return makes sure this method stops there.
        /// </summary>
        public void CheckInternetConnectionAndExitAppIfThereIsNoConnection(bool bShowMessageIfNoInternetConnection)
        {
            if (!InternetConnectedState.IsConnected(true, false))
            {
                // The warning is always shown when no launch arguments exist, and otherwise only
                // when the caller asks for it.
                if((LicRegArgs.GetLicRegArgs() == null) || bShowMessageIfNoInternetConnection)
                    MessageBox.Show(string.Format(Translator.TM("|There is no Internet Connection available. The '{0}' application will be closed.|"), LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                System.Windows.Application.Current.Shutdown((int)AppRegistratorReturnCode.NoInternetConnection);
                return;
            }
        }

        /// <summary>
        /// Prefers the launch arguments. Otherwise it builds arguments only when exactly one
        /// product with exactly one sub version is installed, using its name, install path, display
        /// name and "en".
        /// </summary>
        public LicRegArgs GetLicRegArgs(ref int iReturnCode)
        {
            iReturnCode = 0;

            LicRegArgs args = LicRegArgs.GetLicRegArgs();
            if (args != null)
                return args;

            Hashtable htCustProducts = CustomerProduct.GetCustomerProductsInstalled;
            if (htCustProducts == null)
            {
                iReturnCode = (int) AppRegistratorReturnCode.ProductUnknown;
                return null;
            }
            // A null table and an empty table both report ProductUnknown.
            if (htCustProducts.Count == 0)
            {
                iReturnCode = (int)AppRegistratorReturnCode.ProductUnknown; // Anyway
                return null;
            }

            if (htCustProducts.Count == 1) // When there is only one Product Version installed
            {
                CustomerProduct cp = htCustProducts.Values.Cast<CustomerProduct>().First<CustomerProduct>();
                if (cp == null)
                {
                    iReturnCode = (int)AppRegistratorReturnCode.ProductUnknown;
                    return null;
                }

                Hashtable htCustSubVersions = cp.GetCPSubVersions;
                if (htCustSubVersions == null)
                {
                    iReturnCode = (int)AppRegistratorReturnCode.VersionUnknown;
                    return null;
                }

                if (htCustSubVersions.Count == 1)
                {
                    CPSubVersion cpsv = htCustSubVersions.Values.Cast<CPSubVersion>().First<CPSubVersion>();
                    if (cpsv == null)
                    {
                        iReturnCode = (int)AppRegistratorReturnCode.VersionUnknown;
                        return null;
                    }

                    args = new LicRegArgs(cp.Name, cpsv.InstallPath, cp.DisplayName, false, false, "en");
                    return args;
                }
            }

            // Several products or several sub versions end here with code 0 and null, so the
            // caller can tell this apart from the Unknown codes.
            iReturnCode = 0;
            return null;
        }
        
        /// <summary>
        /// The fingerprint is opened in the external FP Viewer. A missing file gets a generic
        /// message in place of the detail from GetFingerprintFileInfo.
        /// </summary>
        public bool DisplayFingerprintInFPViewer(string strFingerprintDirPath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            FileInfo fpFileInf = GetFingerprintFileInfo(strFingerprintDirPath, ref strReturnMsg);

            bool bFpFileExists = false;

            if (fpFileInf != null && fpFileInf.Exists)
                bFpFileExists = true;

            if (!bFpFileExists)
            {
                strReturnMsg = Translator.TM("|The Fingerprint File with License Information of the Product Version is not found.|");
                return false;
            }

            if (!File.Exists(FPViewerManager.Instance.FPViewerFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' FP Viewer Application to show the License Content in the '{1}' Fingerprint File.|"), FPViewerManager.Instance.FPViewerFilePath, fpFileInf.FullName);
                return false;
            }

            
            // The fingerprint path is wrapped in quotes so that a path with spaces reaches the
            // viewer as one argument.
            var psi = new ProcessStartInfo(FPViewerManager.Instance.FPViewerFilePath, "\"" + fpFileInf.FullName + "\"");
            var process = new Process();
            process.StartInfo = psi;
            
            try
            {
                process.Start();
                return true;
            }
            catch (Exception e)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' FP Viewer Application did not run successfully to show the License Content in the '{1}' Fingerprint File.|"), FPViewerManager.Instance.FPViewerFilePath, fpFileInf.FullName);
                strReturnMsg = strReturnMsg + "\n\n" + Utilities.GetExceptionMsg(e);
                return false;
            }
        }

        /// <summary>
        /// UseShellExecute hands the address to the system shell, so the default browser opens it.
        /// Exceptions from Process.Start are not caught here.
        /// </summary>
        public void ContactGarvinixSupport()
        {
            Process.Start(new ProcessStartInfo("https://support.example/") { UseShellExecute = true });
        }
        #endregion //Methods

    }
}

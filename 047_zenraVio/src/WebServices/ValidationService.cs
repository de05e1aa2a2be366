/*
 * Wraps a generated SOAP client for the validation web service behind one shared instance, created
 * in the static constructor. Setting up the client fills in credentials, endpoint and timeout,
 * then probes the service with TestConnection; after a failure, the user may be walked through
 * proxy settings and the setup retried. The file-listing and key methods catch any exception, show
 * it, and return null, false or "". The license and data-set calls let exceptions reach the
 * caller. Version lookups read a "version.servicepack.build" text and parse it into
 * ProductVersion.
 */
using System;
using System.ServiceModel;
using zenraVio.Settings;
using System.IO;
using System.Net;
using zenraVio.Locations;
using System.Windows.Forms;
using System.Data;
using zenraVio.Applications;


namespace zenraVio.WebServices
{
    public class ValidationService
    {
        #region Variables

        private static ValidationService m_instance;
        /// <summary>
        /// Assigned before the connection test, so it holds a client after construction even when
        /// that test failed.
        /// </summary>
        private zenreZa.ValidationServiceSoapClient m_ws;
        /// <summary>
        /// Set once, at the end of the constructor; nothing in this class updates it later.
        /// </summary>
        private bool m_bIsThereInternet = false;
        #endregion


        #region Properties
        /// <summary>
        /// Returns null when no connection was detected during construction. The forwarding methods
        /// below use m_ws directly, so they do not go through this check.
        /// </summary>
        public zenreZa.ValidationServiceSoapClient WebService
        {
            get
            {
                if (!m_bIsThereInternet)
                {
                    return null;
                }

                return m_ws;
            }
        }

        public static ValidationService Instance
        {
            get
            {
                return m_instance;
            }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Takes the client by ref so the constructor can fill m_ws and a retry can replace it.
        /// Returns true only when TestConnection succeeds, either on this attempt or on a retry
        /// made after the user accepts and enables a proxy.
        /// </summary>
        public bool InitializeValidationService(ref zenreZa.ValidationServiceSoapClient ws)
        {
            ws = new zenreZa.ValidationServiceSoapClient(zenreZa.ValidationServiceSoapClient.EndpointConfiguration.ValidationServiceSoap);
            // The same name and password pair from Build also authenticates the file download in
            // GetVersionFromDownloadLocation.
            ws.ClientCredentials.UserName.UserName = Build.getName();
            ws.ClientCredentials.UserName.Password = Build.getBuild();
            // Replaces the address from the endpoint configuration with the link held in the
            // connection settings.
            ws.Endpoint.Address = new System.ServiceModel.EndpointAddress(ConnectionSettingsManager.Instance.HsbValidationServiceHttpLink);
            // 600 seconds, so each service call may run for up to ten minutes before timing out.
            ws.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 600);

            try
            {
                ws.TestConnection();
            }
            catch (Exception ex)
            {
                // When the proxy prompt is off, the user sees only the error and the method
                // returns false.
                if (!Proxy.ShowProxyConfigMessage)
                {
                    string strMessage = Translator.TM("|There is a problem connecting to garvinix web services. The connection to web services was closed: An error occurred when attempting to connect.|\n\n");
                    strMessage += Translator.TM("|The issue may be with your local connection, or the garvinix web services site may be temporarily unavailable. Please check your connection. If this does not resolve the problem, please contact your garvinix support administrator.|\n\n");
                    strMessage += Translator.TM("|Error Detail:|") + "\n\n";
                    strMessage += Utilities.GetExceptionMsg(ex);

                    // A failure while showing the message is ignored, so the method still returns
                    // false.
                    try
                    {
                        MessageManager.ShowMessage("zenraVio", messageType.Error, strMessage);
                    }
                    catch (System.Exception) { }
                    return false;
                }


                FrmProxyConfigMessage frm = new FrmProxyConfigMessage();
                DialogResult drForm = frm.ShowDialog();
                if (drForm == DialogResult.No)
                {
                    return false;
                }

                FrmProxy proxyForm = new FrmProxy();
                DialogResult drProxy = proxyForm.ShowDialog();
                // Retries only when the proxy dialog closes with OK and a proxy is enabled; any
                // other outcome ends with false.
                if (drProxy != DialogResult.OK || Proxy.ProxyEnable == false)
                {
                    return false;
                }

                // Each retry builds a fresh client through the same ref. Retries repeat for as
                // long as the user keeps accepting and enabling a proxy.
                return InitializeValidationService(ref ws);
            }

            return true;
        }
        #endregion

        #region Private Methods
        private ValidationService()
        {
            // A failed setup only warns the user; construction goes on, so Instance still exists.
            if (!InitializeValidationService(ref m_ws))
            {
                string strMessage = Translator.TM("|There is an issue connecting to garvinix web services. The issue may be with your local connection, or the garvinix web services site may be temporarily unavailable. Please check your connection.|\n\n");
                strMessage += Translator.TM("|Validation and authorizations of garvinix software is currently unavailable. Please try again later. You should contact tech support with any concerns.|");
                MessageManager.ShowMessage("zenraVio", messageType.Warning, strMessage);
            }

            m_bIsThereInternet = InternetConnectedState.IsConnected(true, false);
        }

        /// <summary>
        /// Runs on first access to the type and can open message boxes and dialogs, so that first
        /// access belongs on the UI thread. An exception escaping here would make every later use
        /// of the type throw TypeInitializationException.
        /// </summary>
        static ValidationService()
        {
            m_instance = new ValidationService();
        }


        /// <summary>
        /// On any exception the error is shown to the user and null is returned, so callers must
        /// check for null. The next three methods follow the same pattern.
        /// </summary>
        public string[] GetFTPSubFolders(string strRootFolder, string strDirectory)
        {
            try
            {
                return m_ws.GetFTPSubFolders(strRootFolder, strDirectory);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetFTPSubFolders", ex);
                return null;
            }
        }

        public DateTime[] GetLastModifyDate(string strDirectory, string strZipFiles)
        {
            try
            {
                return m_ws.GetLastModifyDate(strDirectory, strZipFiles);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetLastModifyDate", ex);
                return null;
            }
        }

        public double[] GetFilesSize(string strRootFolder, string strDirectory, string strFilesList)
        {
            try
            {
                return m_ws.GetFilesSize(strRootFolder, strDirectory, strFilesList);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetFilesSize", ex);
                return null;
            }
        }

        public Int64[] GetFilesSizeInBytes(string strRootFolder, string strDirectory, string strFilesList)
        {
            try
            {
                return m_ws.GetFilesSizeInBytes(strRootFolder, strDirectory, strFilesList);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetFilesSizeInBytes", ex);
                return null;
            }
        }

        public bool GetUserFileKey(ref string strFileKey, string strLicenseId)
        {
            try
            {
                // The service fills strFileKey through ref. On an exception the error is shown and
                // false is returned.
                return m_ws.GetUserFileKey(ref strFileKey, strLicenseId);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetUserFileKey", ex);
                return false;
            }
        }


        public bool GetAllFilesOfDirectory(string strRootFolder, string strDirectoryName, ref string strFiles)
        {
            try
            {
                // The file list comes back through strFiles; an exception is shown and gives
                // false.
                return m_ws.GetAllFilesOfDirectory(strRootFolder, strDirectoryName, ref strFiles);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetAllFilesOfDirectory", ex);
                return false;
            }
        }

        public string GetCustomerSharedFilesList(string strRootFolder, string strDirectory, string strCustomerFileKey)
        {
            try
            {
                // On an exception the error is shown and "" is returned.
                return m_ws.GetCustomerSharedFilesList(strRootFolder, strDirectory, strCustomerFileKey);
            }
            catch (System.Exception ex)
            {
                ShowExceptionForWebMethods("GetCustomerSharedFilesList", ex);
                return "";
            }
        }

        public bool IsFolderBeenUpdater(string strDirectoryPath)
        {
            // Unlike the methods above, an exception here is not shown; it simply yields false.
            try
            {
                return m_ws.IsFolderBeenUpdater(strDirectoryPath);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The method name is inserted into the translated text, followed by the exception detail,
        /// and shown as an error.
        /// </summary>
        private void ShowExceptionForWebMethods(string strMethod, System.Exception ex)
        {
            string strMsg = string.Format(Translator.TM("|The Method '{0}' could not be executed.|"), strMethod) + "\n\n";
            strMsg += Utilities.GetExceptionMsg(ex);

            MessageManager.ShowMessage("zenraVio", messageType.Error, strMsg);
        }

        /// <summary>
        /// Returns the raw text of a version file, or "" when the service reports the file missing
        /// or any step fails; failures are also shown to the user. When a proxy is enabled, it is
        /// set through GlobalProxySelection, which changes the default proxy for every web request
        /// in the process.
        /// </summary>
        private string GetVersionFromDownloadLocation(string strDirectoryPath, string strFileName)
        {
            try
            {
                if (Proxy.ProxyEnable)
                {
                    GlobalProxySelection.Select = Proxy.GetProxy();
                }

                WebClient wc = new WebClient();
                wc.Credentials = new NetworkCredential(Build.getName(), Build.getBuild());

                // Existence is checked through the service using the internal path, while the
                // download itself uses the public HttpPath.
                if (!m_ws.FileExists(ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, strDirectoryPath, strFileName))
                {
                    return "";
                }

                string strVersionFromWeb = "";
                string strDirectory = "";
                bool bFileCopied = false;
                // The loop ends when an attempt succeeds or a return is reached. A failed
                // attempt waits 10 ms and is passed to the outer handler.
                do
                {
                    try
                    {

                        string strDownloadFile = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + strDirectoryPath + "/" + strFileName;

                        // A random suffix from 1 to 999999 gives each call its own temporary
                        // folder.
                        strDirectory = Path.GetTempPath() + @"lordaLio\talneNex\Updater\Temp_" + (new Random()).Next(1, 1000000).ToString();

                        if (!Directory.Exists(strDirectory))
                        {
                            Directory.CreateDirectory(strDirectory);
                        }
                        // The local copy is always named ProductVersion.txt, whatever strFileName
                        // is.
                        string strDownloadingTxt = strDirectory + "\\ProductVersion.txt";
                        wc.DownloadFile(strDownloadFile, strDownloadingTxt);

                        System.Threading.Thread.Sleep(10);

                        if (!File.Exists(strDownloadingTxt))
                        {
                            return "";
                        }

                        using (StreamReader swReader = new StreamReader(strDownloadingTxt))
                        {
                            strVersionFromWeb = swReader.ReadToEnd();
                        }

                        bFileCopied = true;

                    }
                    catch (System.Exception)
                    {
                        bFileCopied = false;
                        System.Threading.Thread.Sleep(10);
                        throw;
                    }
                    finally
                    {
                        // Runs on success, on failure, and on the early return, so the temporary
                        // folder never outlives the call.
                        if (Directory.Exists(strDirectory))
                        {
                            Utilities.DeleteDirectoryFolderContentWithoutNotifications(strDirectory, true);
                        }
                    }

                } while (!bFileCopied);


                return strVersionFromWeb;
            }
            catch (System.Exception ex)
            {
                string strException = Utilities.GetExceptionMsg(ex);
                ShowExceptionForWebMethods("GetVersionFromDownloadLocation", ex);
                return "";
            }
        }

        /// <summary>
        /// Returns a default ProductVersion unless the text has three dot-separated integers.
        /// "2.10.345" gives Version 2, ServicePack 10 and Build 345. "2.10" fails the length check,
        /// and "2.x.3" fails conversion. Convert.ToInt32 accepts surrounding white space, so a
        /// trailing newline in downloaded text still parses. The input must not be null.
        /// </summary>
        private ProductVersion GetProductVersionFromString(string strVersion)
        {
            ProductVersion prodVer = new ProductVersion();

            // "1.2.3" is the shortest possible valid text, at five characters.
            if (strVersion.Length < 5)
            {
                return prodVer;
            }

            string[] strNewVersion = strVersion.Split(new Char[] { '.' });
            if (strNewVersion == null)
            {
                return prodVer;
            }

            if (strNewVersion.Length != 3)
            {
                return prodVer;
            }

            try
            {
                prodVer.Version = System.Convert.ToInt32(strNewVersion[0]);
                prodVer.ServicePack = System.Convert.ToInt32(strNewVersion[1]);
                prodVer.Build = System.Convert.ToInt32(strNewVersion[2]);
                return prodVer;
            }
            catch (System.Exception ex)
            {
                string s = ex.Message;
            }


            // A conversion failure returns a fresh default, so partly filled values are never
            // returned.
            return new ProductVersion();
        }

        public ProductVersion GetProductVersionFromDownLocation(string strDirectoryPath, string strFileName)
        {
            string strVersionFromWeb = GetVersionFromDownloadLocation(strDirectoryPath, strFileName);
            return GetProductVersionFromString(strVersionFromWeb);
        }


        /// <summary>
        /// The service supplies the text, which is trimmed before parsing. There is no exception
        /// handling here, and a null reply would throw at Trim.
        /// </summary>
        public ProductVersion GetProductVersionFromTextFile(string strDirectoryPath, string strFileName)
        {
            string strVersionFromWeb = m_ws.GetProductVersionFromTextFile(ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, strDirectoryPath, strFileName);
            strVersionFromWeb = strVersionFromWeb.Trim();

            return GetProductVersionFromString(strVersionFromWeb);
        }


        /// <summary>
        /// Applies the same checks as GetProductVersionFromString but keeps only the third part:
        /// "2.10.345" gives 345, and anything else gives 0.
        /// </summary>
        public int GetBuildVerFromDownLocation(string strDirectoryPath, string strFileName)
        {
            string strVersionFromWeb = GetVersionFromDownloadLocation(strDirectoryPath, strFileName);

            if (strVersionFromWeb.Length < 5)
            {
                return 0;
            }

            string[] strNewVersion = strVersionFromWeb.Split(new Char[] { '.' });
            if (strNewVersion.Length != 3)
            {
                return 0;
            }

            try
            {
                return System.Convert.ToInt32(strNewVersion[2]);
            }
            catch (System.Exception ex)
            {
                string s = ex.Message;
            }


            return 0;
        }


        /// <summary>
        /// This and the following methods call the client without a try block, so service and
        /// network errors reach the caller. The error text the service returns through strException
        /// is discarded; only the DataSet is passed on.
        /// </summary>
        public DataSet GetFilesOfDirectoryTree(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern)
        {
            string strException = "";
            return m_ws.GetFilesOfDirectoryTree(strRootFolder, strInternalDirectoryPath, strSearchPattern, ref strException);
        }

        /// <summary>
        /// The service takes the UTC flag after the search pattern, the reverse of this method's
        /// parameter order.
        /// </summary>
        public DataSet GetFilesOfDirectoryTreeX(string strRootFolder, string strInternalDirectoryPath, bool bGetDateInUTC, string strSearchPattern)
        {
            string strException = "";
            return m_ws.GetFilesOfDirectoryTreeX(strRootFolder, strInternalDirectoryPath, strSearchPattern, bGetDateInUTC, ref strException);
        }

        public DataSet GetGalvatecCustomerFilesInfoToDownload(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern)
        {
            return m_ws.GetGalvatecCustomerFilesInfoToDownload(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strCustomerOffice, strSearchPattern);
        }

        public string GetCustomerOfficeByLicenseId(int iLicenseId)
        {
            string strOffice = m_ws.GetCustomerOfficeByLicenseId(iLicenseId);
            return strOffice;
        }

        public DataSet GetLicensesAndPackagesDataByCustomer(string strCustomerName)
        {
            DataSet ds = m_ws.GetLicensesAndPackagesDataByCustomer(strCustomerName);
            return ds;
        }

        /// <summary>
        /// The new request string, license id and return message come back from the service through
        /// the ref parameters.
        /// </summary>
        public bool ActivateLicense(string strBaseCode, string strStringRequestFP, ref string strNewStringFP, ref int iLicenseId, ref string strReturnMsg)
        {
            bool bActivate = m_ws.ActivateLicense(strBaseCode, strStringRequestFP, ref strNewStringFP, ref iLicenseId, ref strReturnMsg);
            return bActivate;
        }


        public bool ExtendLicense(string strStringRequestFP, ref string strNewStringFP, ref int iLicenseId, ref string strReturnMsg)
        {
            bool bExtend = m_ws.ExtendLicense(strStringRequestFP, ref strNewStringFP, ref iLicenseId, ref strReturnMsg);
            return bExtend;
        }


        public bool IsPieceOfBaseCodeValid(string strBaseCodePiece)
        {
            return m_ws.IsPieceOfBaseCodeValid(strBaseCodePiece);
        }


        public bool IsBaseCodeInValidFormat(string strBaseCodeToCheck)
        {
            return m_ws.IsBaseCodeInValidFormat(strBaseCodeToCheck);
        }

        public string GetGalvatecValidationServicePhysicalPath()
        {
            return m_ws.GetGalvatecValidationServicePhysicalPath();
        }
        #endregion
    }
}

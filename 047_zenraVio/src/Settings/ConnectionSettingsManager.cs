/*
 * Keeps a process-wide list of named server connection entries (HTTP and FTP paths on one domain)
 * and builds it once, in the static constructor. The constructor calls GetMajorConnectionSettings,
 * which reads a JSON copy from the CommonApplicationData folder and downloads a JSON copy from a
 * principal or secondary URL, then keeps the copy with the higher Version; the web copy wins a
 * tie. If no copy is found, or the chosen Version is below m_iNewerVersion, the private
 * constructor rebuilds the built-in defaults and writes them to disk. A chosen web copy is also
 * written to disk. The named properties look up entries through GetConnectionSettings, and the
 * link properties append a service file to an entry's HttpPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Text.Json;
using System.IO;
using System.Text.Json.Serialization;
using zenraVio.Network;
using zenraVio.Serialization;
using zenraVio.Applications;

namespace zenraVio.Settings
{
    [Serializable]
    public class ConnectionSettingsManager : SerializationBase
    {
        #region Member variables

        private static ConnectionSettingsManager m_Instance = null;
        /// <summary>
        /// Every default entry built by the private constructor uses this one domain.
        /// </summary>
        private string m_strGarvinixDomainName = "www.vendor.example";
        private static string m_strConnectionSettingsDirName = "ConnectionSettings";
        /// <summary>
        /// Starts at -1, so a JSON file without a Version member stays below m_iNewerVersion and is
        /// replaced by the defaults.
        /// </summary>
        private int m_iVersion = -1;
        public int Version
        {
            get { return m_iVersion; }
            set { m_iVersion = value; }
        }
        /// <summary>
        /// Serialized with the rest of the object. A local file whose Version is above
        /// m_iNewerVersion can use this value to redirect the download; see
        /// GetMajorConnectionSettings.
        /// </summary>
        private string m_strPrincipalConnectionSettingsManagerHttpJsonFilePath = "";
        public string PrincipalConnectionSettingsManagerHttpJsonFilePath
        {
            get { return m_strPrincipalConnectionSettingsManagerHttpJsonFilePath; }
            set { m_strPrincipalConnectionSettingsManagerHttpJsonFilePath = value; }
        }
        /// <summary>
        /// Static and mutable. GetMajorConnectionSettings may overwrite it from the local file for
        /// the rest of the process, before any download is tried.
        /// </summary>
        private static string m_strDefPrincipalConnectionSettingsManagerHttpJsonFilePath = "https://www.vendor.example/ConnectionSettings/garvinixConnectionSettings.json";
        private string m_strSecondaryConnectionSettingsManagerHttpJsonFilePath = "";
        public string SecondaryConnectionSettingsManagerHttpJsonFilePath 
        {
            get { return m_strSecondaryConnectionSettingsManagerHttpJsonFilePath; }
            set { m_strSecondaryConnectionSettingsManagerHttpJsonFilePath = value; }
        }
        /// <summary>
        /// Empty by default, so the secondary download returns null at once and no request is sent.
        /// </summary>
        private static string m_strDefSecondaryConnectionSettingsManagerHttpJsonFilePath = "";
        /// <summary>
        /// These names are private fields and are not public properties, so System.Text.Json
        /// neither writes nor reads them. Lookups always use these in-code strings, even when the
        /// list itself came from JSON.
        /// </summary>
        private string m_strGarvinixConnectionSettingsName = "garvinix";
        private string m_strHsbDataConnectionSettingsName = "hsbData";
        private string m_strHsbUserFPDBConnectionSettingsName = "HsbUserFPDB";
        private string m_strHsbDownloadConnectionSettingsName = "hsbDOWNLOAD";
        private string m_strHsbTempDownloadConnectionSettingsName = "hsbDOWNLOAD_Temp";
        private string m_strHsbDataBankDownloadConnectionsSettingsName = "hsbDOWNLOAD_hsbDataBank";
        private string m_strNorraNiaDownloadConnectionsSettingsName = "hsbDOWNLOAD_norraNia";
        private string m_strHsbValidationServiceConnectionSettingsName = "hsbValidationService";
        private string m_strBelviTorShareServiceConnectionSettingsName = "belviTorShareService";
        private string m_strHsbSecurityServiceConnectionSettingsName = "hsbSecurityService";
        private string m_strBelmeVelConnectionSettingsName = "belmeVel";

        private string m_strEmailAttachmentsConnectionSettingsName = "EmailAttachments";
        #endregion Member variables

        #region Properties
        /// <summary>
        /// The public setter lets the deserializer replace the whole list. It can also be set to
        /// null, and GetConnectionSettings treats null like an empty list.
        /// </summary>
        List<ConnectionSettings> m_lstConnectionSettings = new List<ConnectionSettings>();
        public List<ConnectionSettings> ConnectionSettingsAssociated { get { return m_lstConnectionSettings; } set { m_lstConnectionSettings = value; } }

        /// <summary>
        /// Each getter performs a fresh search of the list by name and returns null when no entry
        /// has that name.
        /// </summary>
        public ConnectionSettings GarvinixConnectionSettings { get { return GetConnectionSettings(m_strGarvinixConnectionSettingsName); } }
        public ConnectionSettings HsbDataConnectionSettings { get { return GetConnectionSettings(m_strHsbDataConnectionSettingsName); } }
        public ConnectionSettings HsbUserFPDBConnectionSettings { get { return GetConnectionSettings(m_strHsbUserFPDBConnectionSettingsName); } }
        public ConnectionSettings HsbDownloadConnectionSettings { get { return GetConnectionSettings(m_strHsbDownloadConnectionSettingsName); } }
        public ConnectionSettings HsbTempDownloadConnectionSettings { get { return GetConnectionSettings(m_strHsbTempDownloadConnectionSettingsName); } }
        public ConnectionSettings HsbDataBankDownloadConnectionSettings { get { return GetConnectionSettings(m_strHsbDataBankDownloadConnectionsSettingsName); } }
        public ConnectionSettings NorraNiaDownloadConnectionSettings { get { return GetConnectionSettings(m_strNorraNiaDownloadConnectionsSettingsName); } }
        public ConnectionSettings HsbValidationServiceConnectionSettings { get { return GetConnectionSettings(m_strHsbValidationServiceConnectionSettingsName); } }
        public ConnectionSettings BelviTorShareServiceConnectionSettings { get { return GetConnectionSettings(m_strBelviTorShareServiceConnectionSettingsName); } }
        public ConnectionSettings HsbSecurityServiceConnectionSettings { get { return GetConnectionSettings(m_strHsbSecurityServiceConnectionSettingsName); } }
        public ConnectionSettings BelmeVelConnectionSettings { get { return GetConnectionSettings(m_strBelmeVelConnectionSettingsName); } }
        public ConnectionSettings EmailAttachmentsConnectionSettings { get { return GetConnectionSettings(m_strEmailAttachmentsConnectionSettingsName); } }
        #endregion Properties

        #region Readonly properties
        /// <summary>
        /// These assume the named entry exists. When GetConnectionSettings returns null, reading
        /// HttpPath throws NullReferenceException.
        /// </summary>
        public string HsbValidationServiceHttpLink { get { return HsbValidationServiceConnectionSettings.HttpPath + "/Service1.asmx"; } }
        public string BelviTorShareServiceHttpLink { get { return BelviTorShareServiceConnectionSettings.HttpPath + "/belviTorShareService.asmx"; } }
        public string HsbSecurityServiceHttpLink { get { return HsbSecurityServiceConnectionSettings.HttpPath + "/CYBEVANSecurityService.svc"; } }
        public string BelmeVelHttpLink { get { return BelmeVelConnectionSettings.HttpPath + "/CYBEVANSecurityService.svc"; } }
        #endregion Readonly properties

        #region static Variables
        private static string m_strHsbValidationService = "HsbValidationService";
        private static string m_strBelviTorShareService = "belviTorShareService";
        private static string m_strBelmeVel = "belmeVel";
        private static string m_strGarviNixDirectoryName = "garvinix";
        /// <summary>
        /// Version threshold. A stored copy below it is discarded and rebuilt from the defaults.
        /// Changes to the defaults only reach machines whose stored Version is lower than this
        /// value.
        /// </summary>
        private static int m_iNewerVersion = 18;
        #endregion static Variables

        #region Static Property
        /// <summary>
        /// Reading this runs the static constructor first. It is null if that constructor failed
        /// before assigning an instance.
        /// </summary>
        public static ConnectionSettingsManager Instance { get { return m_Instance; } }
        #endregion Static Property

        #region ConnectionSettings interface
        /// <summary>
        /// Returns the first entry whose Name matches exactly, using case-sensitive string.Compare.
        /// A later duplicate is never returned. A null or empty name, or a null or empty list,
        /// yields null.
        /// </summary>
        private ConnectionSettings GetConnectionSettings(string strConnectionSettingsName)
        {
            if (string.IsNullOrEmpty(strConnectionSettingsName))
                return null;
            if (m_lstConnectionSettings == null)
                return null;
            if (m_lstConnectionSettings.Count == 0) 
                return null;
            IEnumerable<ConnectionSettings> lst = m_lstConnectionSettings.Where(cs => string.Compare(cs.Name, strConnectionSettingsName) == 0);
            if (lst == null)
                return null;
            if (lst.Count() == 0)
                return null;
            return lst.First();
        }
        #endregion ConnectionSettings interface
        #region Utils
        public void ForceInitializationIfItIsNeeded()
        {
        }
        #endregion Utils

        #region Constructors
        /// <summary>
        /// System.Text.Json needs a public parameterless constructor, and this is it. It leaves the
        /// list empty and Version at -1 until the JSON fills them in.
        /// </summary>
        public ConnectionSettingsManager()
        { 
        }
        /// <summary>
        /// With false, the object keeps only the field defaults. With true, the list is replaced by
        /// the twelve built-in entries. Each entry gets the shared domain, its name, a relative
        /// path, the same path under webroot, HTTPS and FTP.
        /// </summary>
        private ConnectionSettingsManager(bool bInitialize)
        {
            if (!bInitialize) return;
            if (m_lstConnectionSettings == null)
                m_lstConnectionSettings = new List<ConnectionSettings>();
            else m_lstConnectionSettings.Clear();
            ConnectionSettings csGarvinix = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strGarvinixConnectionSettingsName,
                "",
                "webroot",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csGarvinix);
            ConnectionSettings csHsbData = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbDataConnectionSettingsName,
                "data",
                "webroot/data",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csHsbData);
            ConnectionSettings csHsbUserFPDB = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbUserFPDBConnectionSettingsName,
                "data/HsbUserFP.accdb",
                "webroot/data/HsbUserFP.accdb",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csHsbUserFPDB);
            ConnectionSettings csGarviNixDownload = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbDownloadConnectionSettingsName,
                "hsbDOWNLOAD",
                "webroot/hsbDOWNLOAD",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csGarviNixDownload);
            ConnectionSettings csGarviNixTempDOWNLOAD = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbTempDownloadConnectionSettingsName,
                "hsbDOWNLOAD/Temp",
                "webroot/hsbDOWNLOAD/Temp",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csGarviNixTempDOWNLOAD);
            ConnectionSettings csHsbCaddataBanksDOWNLOAD = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbDataBankDownloadConnectionsSettingsName,
                "hsbDOWNLOAD/hsbDataBank",
                "webroot/hsbDOWNLOAD/hsbDataBank",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csHsbCaddataBanksDOWNLOAD);
            ConnectionSettings csGarviNixSetupDOWNLOAD = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strNorraNiaDownloadConnectionsSettingsName,
                "hsbDOWNLOAD/norraNia",
                "webroot/hsbDOWNLOAD/norraNia",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csGarviNixSetupDOWNLOAD);
            ConnectionSettings csHsbValidationService = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbValidationServiceConnectionSettingsName,
                "zenreZa",
                "webroot/zenreZa",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csHsbValidationService);
            ConnectionSettings csBelviTorShareService = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strBelviTorShareServiceConnectionSettingsName,
                "eldaLix",
                "webroot/eldaLix",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csBelviTorShareService);
            ConnectionSettings csHsbSecurityService = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strHsbSecurityServiceConnectionSettingsName,
                "CYBEVANSecurityService",
                "webroot/CYBEVANSecurityService",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csHsbSecurityService);
            ConnectionSettings csBelmeVel = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strBelmeVelConnectionSettingsName,
                "belmeVel",
                "webroot/belmeVel",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csBelmeVel);
            ConnectionSettings csEmailAttachmentsService = new ConnectionSettings(
                m_strGarvinixDomainName,
                m_strEmailAttachmentsConnectionSettingsName,
                "EmailAttachments",
                "webroot/EmailAttachments",
                HttpProtocol.Https,
                FTPProtocol.FTP);
            m_lstConnectionSettings.Add(csEmailAttachmentsService);

            // Stamping the current threshold means a saved default file is kept on the next start,
            // because m_iNewerVersion <= Version holds.
            m_iVersion = m_iNewerVersion;
            m_strPrincipalConnectionSettingsManagerHttpJsonFilePath = m_strDefPrincipalConnectionSettingsManagerHttpJsonFilePath;
            m_strSecondaryConnectionSettingsManagerHttpJsonFilePath = m_strDefSecondaryConnectionSettingsManagerHttpJsonFilePath;
        }
        #endregion Constructors

        #region Static Variables
        private static string GarvinixConnectionSettingsDirPath
        {
            get
            {
                // Example: CommonApplicationData\<GarviNixDirectoryName>\ConnectionSettings,
                // joined with backslashes. The directory name comes from ProductManager.
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + '\\' + ProductManager.Instance.GarviNixDirectoryName + '\\' + m_strConnectionSettingsDirName;
            }
        }
        private static string GarvinixConnectionSettingsJsonFilePath { get { return GarvinixConnectionSettingsDirPath + "\\garvinixConnectionSettings.json"; } }
        #endregion  Static Variables

        #region Static Constructor
        /// <summary>
        /// If no usable copy is found, or the chosen copy's Version is below m_iNewerVersion, this
        /// falls through to the defaults.
        /// </summary>
        static ConnectionSettingsManager()
        {
            m_Instance = null;
            try
            {
                bool bIsReadFromWeb = false;
                ConnectionSettingsManager csMngrLocal = GetMajorConnectionSettings(ref bIsReadFromWeb);
                if (csMngrLocal != null)
                {
                    // m_Instance must be assigned before any save, because SaveConnectionSettings
                    // serializes Instance and not a parameter.
                    m_Instance = csMngrLocal;
                    if(m_iNewerVersion <= m_Instance.Version)
                    {
                        // A copy that came from disk is not rewritten. A copy from the web
                        // overwrites the local file so that the next start can use it offline.
                        if(bIsReadFromWeb)
                        {
                            SaveConnectionSettings();
                        }
                        return;
                    }
                }
                // Default values
                m_Instance = new ConnectionSettingsManager(true);
                // The return value is ignored. A failed save leaves the in-memory defaults in use.
                SaveConnectionSettings();
            }
            catch(Exception ex)
            {
                string strEx = "";
                strEx = "ConnectionSettingsManager =\n\n" + ex.ToString();

                if (Directory.Exists(@"E:\Temp"))
                    File.WriteAllText(@"E:\Temp\Log.txt", strEx);
            }
        }
        /// <summary>
        /// Returns null for an empty URL, a download exception (written to the console) or an empty
        /// payload. The caller therefore has only one failure value to test.
        /// </summary>
        private static byte[] GetConnectionSettingsJsonDataInBytes(string strConnectionSettingsManagerHttpJsonFilePath)
        {
            if (string.IsNullOrEmpty(strConnectionSettingsManagerHttpJsonFilePath)) 
                return null;
            WebClient client = new WebClient();
            client.Credentials = new NetworkCredential(Build.getName(), Build.getBuild());
            Byte[] byteData = null;
            try
            {
                byteData = client.DownloadData(strConnectionSettingsManagerHttpJsonFilePath);
            }
            catch(Exception ex)
            {
                Console.WriteLine("Error to download file = " + ex.ToString());
                return null;
            }
            if (byteData == null || byteData.Count() == 0)
                return null;
            return byteData;
        }
        /// <summary>
        /// Returns null when the connectivity check fails, when both downloads give nothing, or
        /// when the bytes do not deserialize to this type. The secondary URL is tried only if the
        /// principal URL returns nothing.
        /// </summary>
        private static ConnectionSettingsManager GetConnectionSettingsFromWeb()
        {
            if (!InternetConnectedState.IsConnected(true, false))
                return null;
            // These static URLs may already have been replaced from the local file by
            // GetMajorConnectionSettings.
            byte [] byteData = GetConnectionSettingsJsonDataInBytes(m_strDefPrincipalConnectionSettingsManagerHttpJsonFilePath);
            if (byteData == null || byteData.Count() == 0)
                byteData = GetConnectionSettingsJsonDataInBytes(m_strDefSecondaryConnectionSettingsManagerHttpJsonFilePath);
            if (byteData == null || byteData.Count() == 0)
                return null;
            string strReturnMsg = "";
            object objResult = DeserializeObject(byteData, typeof(ConnectionSettingsManager), ref strReturnMsg);
            if(!(objResult is ConnectionSettingsManager))
            {
                strReturnMsg = String.Format(Galvatec_Translater.TM("|The Connection Settings data could not be gotten from '{0}'.|"), m_strDefPrincipalConnectionSettingsManagerHttpJsonFilePath);
                return null;
            }
            return objResult as ConnectionSettingsManager;
        }
        /// <summary>
        /// Returns null and sets a translated message for a missing file, an empty file, malformed
        /// JSON or the literal null. Other errors, such as a failed file read, are not caught here
        /// and reach the static constructor.
        /// </summary>
        private static ConnectionSettingsManager GetConnectionSettingsFromLocal(string strJsonFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (!File.Exists(strJsonFilePath))
            {
                strReturnMsg = String.Format(Galvatec_Translater.TM("|The '{0}' json file is not found.|"), strJsonFilePath);
                return null;
            }
            string strContent = File.ReadAllText(strJsonFilePath);
            if (string.IsNullOrEmpty(strContent))
            {
                strReturnMsg = String.Format(Galvatec_Translater.TM("|The '{0}' json file does not have content.|"), strJsonFilePath);
                return null;
            }
            // Malformed JSON is treated like invalid content and returns null.
            ConnectionSettingsManager cs = null;
            try
            {
                cs = JsonSerializer.Deserialize<ConnectionSettingsManager>(strContent);
            }
            catch (JsonException)
            {
                cs = null;
            }
            if (cs == null)
            {
                strReturnMsg = String.Format(Galvatec_Translater.TM("|The '{0}' json file has invalid content.|"), strJsonFilePath);
                return null;
            }
            return cs;
        }
        /// <summary>
        /// Returns null only when both sources fail. The local file is read first, so that a newer
        /// local copy can redirect the download. Example: local Version 20 and web Version 19
        /// return the local copy with the flag false. Local 17 and web 18 return the web copy with
        /// the flag true.
        /// </summary>
        private static ConnectionSettingsManager GetMajorConnectionSettings(ref bool bIsReadFromWeb)
        {
            bIsReadFromWeb = false;
            string strReturnMsg = "";
            ConnectionSettingsManager csLocal = GetConnectionSettingsFromLocal(GarvinixConnectionSettingsJsonFilePath, ref strReturnMsg);
            // The redirect applies only to a local copy newer than m_iNewerVersion, and only for
            // URLs that are not empty.
            if(csLocal != null && csLocal.Version > m_iNewerVersion)
            {
                if (!string.IsNullOrEmpty(csLocal.PrincipalConnectionSettingsManagerHttpJsonFilePath))
                    m_strDefPrincipalConnectionSettingsManagerHttpJsonFilePath = csLocal.PrincipalConnectionSettingsManagerHttpJsonFilePath;
                if (!string.IsNullOrEmpty(csLocal.SecondaryConnectionSettingsManagerHttpJsonFilePath))
                    m_strDefSecondaryConnectionSettingsManagerHttpJsonFilePath = csLocal.SecondaryConnectionSettingsManagerHttpJsonFilePath;
            }
            ConnectionSettingsManager csWeb = GetConnectionSettingsFromWeb();
            if (csWeb == null && csLocal == null) return null;
            if (csWeb == null) return csLocal;
            if (csLocal == null)
            {
                bIsReadFromWeb = true;
                return csWeb;
            }

            // On equal versions the web copy wins, so it is saved to disk by the static
            // constructor.
            if(csWeb.Version >= csLocal.Version)
            {
                bIsReadFromWeb = true;
                return csWeb;
            }
            return csLocal;

        }
        /// <summary>
        /// Creates the settings directory if it is missing, then writes Instance as JSON to the
        /// fixed file path.
        /// </summary>
        private static bool SaveConnectionSettings(ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (!Directory.Exists( GarvinixConnectionSettingsDirPath))
                Directory.CreateDirectory(GarvinixConnectionSettingsDirPath);
            if (string.IsNullOrEmpty(GarvinixConnectionSettingsJsonFilePath))
            {
                strReturnMsg = String.Format(Galvatec_Translater.TM("|The '{0}' json file path is invalid.|"), GarvinixConnectionSettingsJsonFilePath);
                return false;
            }
            return SerializeObjectInJson(Instance, GarvinixConnectionSettingsJsonFilePath, false, ref strReturnMsg);
        }
        /// <summary>
        /// Logs any exception to the console and reports it as false. A save failure therefore
        /// never escapes into the static constructor.
        /// </summary>
        private static bool SaveConnectionSettings()
        {
            string strReturnMsg = "";
            try
            {
                return SaveConnectionSettings(ref strReturnMsg);
            }
            catch(Exception ex)
            {
                Console.WriteLine(Galvatec_Translater.TM("|There was an issue to save connection settings.|\n\n") + ex.ToString());
            }
            return false;
        }
        #endregion Static Constructor
    }
}

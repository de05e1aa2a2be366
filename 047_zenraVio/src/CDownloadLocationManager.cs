/*
 * Keeps one process-wide registry of download locations for product updates. A static constructor
 * checks connectivity once and builds the instance. The instance lists version folders under the
 * product folder "Test" through the web service, then adds a fixed local-server entry. Folder
 * names carry the channel and the version: "V5.7" is a release, and a second letter U, B or D, in
 * either case, picks one of the other channels. Most queries scan the WebProduct set through
 * WebProductBeingManaged rather than the locations built here, while the remaining helpers filter,
 * rank and name locations from lists or Hashtables passed in.
 */
using zenraVio.Applications;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using zenraVio.Settings;
using zenraVio.WebServices;

namespace zenraVio
{
    /// <summary>
    /// Summary description for CDownloadLocationManager.
    /// </summary>
    public class CDownloadLocationManager
    {
        /// <summary>
        /// The single instance, created by the static constructor and reached through Instance.
        /// </summary>
        private static CDownloadLocationManager m_Instance;
        /// <summary>
        /// Receives each web folder location built by CreateDownLocationsByProduct and then the
        /// local-server entry, in that order; the query methods below scan the managed WebProduct's
        /// locations instead of this list.
        /// </summary>
        ArrayList m_arDownloadLocations = new ArrayList();
        /// <summary>
        /// Assigned during construction by CreateLocalServerDownloadLocation, whether the web
        /// lookup ran or not.
        /// </summary>
        private CDownloadLocation m_dlLocalServer;
        private CDownloadLocation m_dlGarviNix;

        /// <summary>
        /// Starts as a new ProductVersion, not null, so readers get an object even if nothing was
        /// assigned.
        /// </summary>
        private ProductVersion m_ProductVersionUsedToCompare = new ProductVersion();
        private string m_SoftwareVersionTypeFileName = "SoftwareVersionType.txt";

        /// <summary>
        /// Channel flags exposed through the properties below; the channel filter in
        /// GetNewestLocations reads the WebProduct's own user flags, not these.
        /// </summary>
        private bool m_bUntestedServiceRelease;
        private bool m_bBeta;
        private bool m_bDevelopment;
        private bool m_bReviewOnlyCurrentVersion;

       /// <summary>
       /// The product whose DownloadLocations most queries scan; while it is null those queries
       /// return an empty collection, null or false.
       /// </summary>
       private WebProduct m_WebProduct;

        /// <summary>
        /// Evaluated once in the static constructor, before the instance exists, and never updated
        /// by this class afterwards.
        /// </summary>
        private static bool m_bIsInternetAvailable;
        public static bool IsInternetAvailable
        {
            get { return m_bIsInternetAvailable; }
        }
        public bool UntestedServiceRelease
        {
            get { return m_bUntestedServiceRelease; }
            set { m_bUntestedServiceRelease = value; }
        }

        public bool Beta
        {
            get { return m_bBeta; }
            set { m_bBeta = value; }
        }

        public bool Development
        {
            get { return m_bDevelopment; }
            set { m_bDevelopment = value; }
        }

        public bool ReviewOnlyCurrentVersion
        {
            get { return m_bReviewOnlyCurrentVersion; }
            set { m_bReviewOnlyCurrentVersion = value; }
        }
        public string FTPDownloadRootFolder
        {
            // Built from the current settings on every read and wrapped in slashes, e.g. an
            // internal path abc gives /abc/.
            get { return "/" + ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalFTPPath + "/"; }
        }
        public string HsbCustomerFilesDirectory
        {
            get { return "hsbCustomer"; }
        }
        public string GarviNixFilesDirectory
        { 
            get { return "garvinix"; } 
        }
        public string LocalServerName 
        {
            get { return "Local Server";  } 
        }
        public string SoftwareVersionTypeFileName
        {
            get { return m_SoftwareVersionTypeFileName; }
        }

        public string RequirementDirectoryName 
        {
            get { return "Requirements";  } 
        }
        public string ImagesDirectoryName 
        {
            get { return "Images";  } 
        }
        public string CustomizedSetupDllsDirectoryName
        {
            get { return "CustomizedSetupDlls";  } 
        }
        public string LangDirectoryName 
        {
            get { return "Lang";  } 
        }
        public string RequirementFilePrefix 
        {
            get { return "Req_";  } 
        }
        public string HsbDownloadFolder 
        {
            // Read from the settings on every access, unlike the two Hsb root paths below, which
            // are copied once when the instance is created.
            get { return ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath;  } 
        }
        public string TalneNexZipFileName
        {
            get { return "Hsb_Updater.zip";  } 
        }
        public string garviNixSetup
        {
            get { return "garviNixSetup.zip"; }
        }
        public string garviNixWebSetup
        {
            get { return "garviNixWebSetup.zip"; } 
        }
        public string NorraNiaDevVerHttpFilePath
        {
            // The vd1 segment has the same form that CreateNewCDownloadLocation gives a
            // Development location with version 1.
            get { return ConnectionSettingsManager.Instance.NorraNiaDownloadConnectionSettings.HttpPath + "/vd1/norraNia.zip"; } 
        }
        public string NorraNiaDevVerHttpWaitFilePath
        {
            get { return ConnectionSettingsManager.Instance.NorraNiaDownloadConnectionSettings.HttpPath + "/vd1/wait.txt"; }
        }
        public string SetupFolder
        {
            get { return "Setup"; }
        }
        /// <summary>
        /// Must be assigned before NewestLocations, the Newest*Location properties,
        /// ReleaseLocations, UntestedServiceReleaseLocations or DownloadLocationExists can return
        /// anything.
        /// </summary>
        public WebProduct WebProductBeingManaged
        {
            get { return m_WebProduct; }
            set { m_WebProduct = value; }
        }

        public ProductVersion ProductVersionUsedToCompare
        {
            get { return m_ProductVersionUsedToCompare; } 
            set { m_ProductVersionUsedToCompare = value; }  
        }

        /// <summary>
        /// Recomputed on every read: the installed version is fetched again and a new ArrayList is
        /// built each time.
        /// </summary>
        public ArrayList NewestLocations
        { 
            get
            {
                return GetNewestLocations();
            }
        }
        
        
        public CDownloadLocation NewestReleaseLocation 
        { 
            get
            {
                // Each Newest*Location property calls GetNewestLocation with bRefresh false, so it
                // ranks the product's locations as they are currently loaded.
                return GetNewestLocation(softVersionType.Release);
            }
        }
        public CDownloadLocation NewestUntestedServiceReleaseLocation
        {
            get { return GetNewestLocation(softVersionType.UntestedServiceRelease); }
        }

        public CDownloadLocation NewestBetaLocation
        {
            get { return GetNewestLocation(softVersionType.Beta); }
        }

        public CDownloadLocation NewestDevelopmentLocation
        {
            get { return GetNewestLocation(softVersionType.Development); }
        }

        public CDownloadLocation LocalServerDownloadLocation
        { 
            get{ return m_dlLocalServer; } 
        }

        public CDownloadLocation GarviNixDownloadLocation
        { 
            get{ return m_dlGarviNix; } 
        }

      
        /// <summary>
        /// Rebuilt on each read; a channel with no versioned locations, or no managed product,
        /// yields an empty ArrayList.
        /// </summary>
        public ArrayList UntestedServiceReleaseLocations 
        { 
            get
            {
                return GetUntestedServiceReleaseLocations();
            }
        }
        public ArrayList ReleaseLocations 
        { 
            get
            {
                return GetReleaseLocations();
            }
        }

       private string m_strFreeSoftwareFolderName = "FreeSoftware";
       /// <summary>
       /// Field initializers run before the constructor body, so these paths are read from the
       /// settings once, during the static constructor, and later settings changes do not reach
       /// them.
       /// </summary>
       private string m_strHsbFTPRootPath = ConnectionSettingsManager.Instance.GarvinixConnectionSettings.FTPPath;
       private string m_strHsbHTTPRootPath = ConnectionSettingsManager.Instance.GarvinixConnectionSettings.HttpPath;
 
       public string FreeSoftwareFolderName
       {
           get
           {
               return m_strFreeSoftwareFolderName;
           }
       }

       public string HsbFTPRootPath
       {
           get
           {
               return m_strHsbFTPRootPath;
           }
       }

       public string HsbHTTPRootPath
       {
           get
           {
               return m_strHsbHTTPRootPath;
           }
       }

       public string HsbDownloadFolderName
       {
           get
           {
               return "hsbDOWNLOAD";
           }
       }
        
       //static constructor
        static CDownloadLocationManager()
        {
            // Must be set before the instance is created, because the private constructor reads
            // this flag to decide whether to contact the web service.
            m_bIsInternetAvailable = InternetConnectedState.IsConnected(true, false);
            // The runtime runs this constructor before the first access to the class, so the web
            // folder lookup and any proxy dialogs it raises happen on whichever thread touches the
            // class first.
            m_Instance = new CDownloadLocationManager();
        }

       public static CDownloadLocationManager Instance
        {
            get { return m_Instance; }
        }
       
       //private constructor
       private CDownloadLocationManager()
       {
           // With no connection no web folders are read, and the local server becomes the only
           // location built.
           if (m_bIsInternetAvailable)
           {
               // Lists the version folders under the fixed product folder name Test.
               CreateDownLocationsByProduct("Test");
           }
           // Runs after the web lookup has returned, whatever its outcome, so the local-server
           // entry is added last.
           CreateLocalServerDownloadLocation();
       }

        /// <summary>
        /// this function has to exist and no be empty.
        /// Otherwise with the static constructor it does not work very well
        /// </summary>
        public void ForceInitialization()
        {
            
        }

        #region Gets DownloadLocation Type
        /// <summary>
        /// Get the V from a string. V, v, VU, vu, VB, vb, VD or vd. It must exist before
        /// </summary>
        /// <param name="strSoftVersionName"></param>
        /// <returns></returns>
        public softVersionType GetSoftVersionTypeFromSoftVersionName(string strSoftVersionName)
        {
            // The argument must not be null, since Trim is called on it; after trimming, an empty
            // name returns Unknow.
            strSoftVersionName = strSoftVersionName.Trim();
            if (strSoftVersionName.Length == 0)
                return softVersionType.Unknow;

            // Matching is case-insensitive against the enum member names themselves, so " beta "
            // maps to Beta and a bare V or VB returns Unknow.
            if (strSoftVersionName.ToUpper(CultureInfo.InvariantCulture) == softVersionType.Release.ToString().ToUpper(CultureInfo.InvariantCulture))
            {
                return softVersionType.Release;
            }
            else if (strSoftVersionName.ToUpper(CultureInfo.InvariantCulture) == softVersionType.UntestedServiceRelease.ToString().ToUpper(CultureInfo.InvariantCulture))
            {
                return softVersionType.UntestedServiceRelease;
            }
            else if (strSoftVersionName.ToUpper(CultureInfo.InvariantCulture) == softVersionType.Beta.ToString().ToUpper(CultureInfo.InvariantCulture))
            {
                return softVersionType.Beta;	
            }
            else if (strSoftVersionName.ToUpper(CultureInfo.InvariantCulture) == softVersionType.Development.ToString().ToUpper(CultureInfo.InvariantCulture))
            {
                return softVersionType.Development;
            }
            return softVersionType.Unknow;
	    }
       
        /// <summary>
        /// Version can be V, v, VU, vu, VB, vb, VD or vd.
        /// </summary>
        /// <param name="strDownLocName"></param>
        /// <returns></returns>
        public softVersionType GetSoftVersionTypeFromName(string strDownLocName)
        {
            // Names shorter than three characters, or not starting with V in either case, are
            // Unknow; for example V5 is too short.
            if (strDownLocName.Length < 3)
                return softVersionType.Unknow;
            if (strDownLocName.Substring(0,1).ToUpper(CultureInfo.InvariantCulture) != "V")
                return softVersionType.Unknow;

            // A non-letter second character marks a plain release folder such as V5.7, while a
            // letter selects the channel: vu5.1 is UntestedServiceRelease and VX5 is Unknow.
            if (char.IsLetter(strDownLocName.Substring(1,1),0) == false)
            {
                return softVersionType.Release;
            }
            else if (strDownLocName.Substring(1, 1).ToUpper(CultureInfo.InvariantCulture) == "U")
            {
                return softVersionType.UntestedServiceRelease;
            }
            else if (strDownLocName.Substring(1, 1).ToUpper(CultureInfo.InvariantCulture) == "B")
            {
                return softVersionType.Beta;				
            }
            else if (strDownLocName.Substring(1, 1).ToUpper(CultureInfo.InvariantCulture) == "D")
            {
                return softVersionType.Development;
            }
            return softVersionType.Unknow;
       }

        /// <summary>
        /// Version can be V, v, VU, vu, VB, vb, VD or vd.
        /// </summary>
        /// <param name="strDownLocName"></param>
        /// <returns></returns>
        public ProductVersion GetProductVersionFromDLName(string strDownLocName)
        {
            // Returned unchanged when the name fails the length or leading-V check.
            ProductVersion pr = new ProductVersion();
            if (strDownLocName.Length < 3)
                return pr;
            if (strDownLocName.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture) != "V")
                return pr;

            // The channel letter decides how many zero parts are appended: development names carry
            // only a major number, so VD8 passes 8.0.0, while VB6.2 passes 6.2.0.
            string strDLVersionType = strDownLocName.Substring(1, 1);
            if (char.IsLetter(strDLVersionType, 0) == true)
            {
                if (strDLVersionType.ToUpper(CultureInfo.InvariantCulture) == "D")
                {
                    return ProductVersion.GetProdVerFromStringVer(strDownLocName.Substring(2) + ".0.0");
                }
                else if (strDLVersionType.ToUpper(CultureInfo.InvariantCulture) == "U" || strDLVersionType.ToUpper(CultureInfo.InvariantCulture) == "B")
                {
                    return ProductVersion.GetProdVerFromStringVer(strDownLocName.Substring(2) + ".0");
                }
            }

            // Plain release names and any other letter land here: V5.7 passes 5.7.0 to the parser,
            // and VX5 passes X5.0.
            return ProductVersion.GetProdVerFromStringVer(strDownLocName.Substring(1) + ".0");
        }
        #endregion //gets DownloadLocation Type

        #region Gets DownloadLocation collection
        /// <summary>
        /// This function returns the downLocations collection containing the SofrVersionType required.
        /// </summary>
        /// <param name="svt"></param>
        /// <returns></returns>
        private ArrayList GetSoftVersionLocations(softVersionType svt)
        {
            ArrayList al = new ArrayList();
            // An empty list, never null, is returned for a missing product or an Unknow channel.
            if (m_WebProduct == null || svt == softVersionType.Unknow) return al;
            foreach (CDownloadLocation downLoc in m_WebProduct.DownloadLocations.Values)
            {
                if (downLoc == null) continue;
                // Locations with ContainsVersion false are left out, as are null entries.
                if (downLoc.ContainsVersion == false) continue;
                if (downLoc.SoftVersionType == svt)
                    al.Add(downLoc);
            }
            return al;
        }

        /// <summary>
        /// This function returns the downLocations collection containing only the new
        /// Untested service release versions
        /// </summary>
        /// <returns></returns>
        private ArrayList GetUntestedServiceReleaseLocations()
        {
            return GetSoftVersionLocations(softVersionType.UntestedServiceRelease);
        }

        /// <summary>
        /// This function returns the downLocations collection containing only the new
        /// Release versions
        /// </summary>
        /// <returns></returns>
        private ArrayList GetReleaseLocations()
        {
            return GetSoftVersionLocations(softVersionType.Release);
        }

        private List<CDownloadLocation> GetNewestLocations(WebProduct wp, ProductVersion pvCurrent)
        {
            List<CDownloadLocation> lstResultDownloadLocations = new List<CDownloadLocation>();
            if (wp == null || wp.DownloadLocations == null || wp.DownloadLocations.Count == 0 || pvCurrent == null)
                return lstResultDownloadLocations;
            // Switches the current thread to the global culture before comparing versions, and
            // that culture stays in effect for the thread after return.
            Thread.CurrentThread.CurrentCulture = Culture.GlobalCultureInfo;
            foreach (CDownloadLocation downLoc in wp.DownloadLocations.Values)
            {
                if (downLoc == null)
                    continue;
                // Release locations are always considered; the other channels count only when the
                // product's matching user flag is set.
                if ((downLoc.SoftVersionType == softVersionType.UntestedServiceRelease && wp.UntestedServiceReleaseUser) || (downLoc.SoftVersionType == softVersionType.Beta && wp.BetaUser) || (downLoc.SoftVersionType == softVersionType.Development && wp.DevelopmentUser) || (downLoc.SoftVersionType == softVersionType.Release))
                {
                    // Older major versions are dropped, and within the same major the service pack
                    // must be at least the installed one unless the location is Development. With
                    // 5.3 installed, V5.2 is dropped, while V5.3, V6.0 and VD5 are kept.
                    if (downLoc.FullVersion.Version >= pvCurrent.Version)
                    {
                        if ((downLoc.SoftVersionType == softVersionType.Development) || (downLoc.FullVersion.Version != pvCurrent.Version) || (downLoc.FullVersion.ServicePack >= pvCurrent.ServicePack))
                        {
                            lstResultDownloadLocations.Add(downLoc);
                        }
                    }
                }
            }
            return lstResultDownloadLocations;
        }

        private List<CDownloadLocation> GetNewestLocations(WebProduct wp)
        {
            List<CDownloadLocation> lstResultDownloadLocations = new List<CDownloadLocation>();
            if (wp == null)
                return lstResultDownloadLocations;
            // The installed version comes from GalvatecIO by product name, and a null result gives
            // an empty list instead of treating every location as newer.
            ProductVersion pvCurrent = GalvatecIO.GetProductVersion(wp.Name);
            if (pvCurrent == null)
                return lstResultDownloadLocations;
            lstResultDownloadLocations = this.GetNewestLocations(wp, pvCurrent);
            return lstResultDownloadLocations;
        }

        /// <summary>
        /// Warning whenever it is called it uses the WebProduct object that exist into the CDownloadLocation object. If this one
        /// does not exist it returns empty.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetNewestLocations()
        {
            ArrayList al = new ArrayList();
            if (m_WebProduct == null)
                return al;
            ProductVersion pvCurrent = GalvatecIO.GetProductVersion(m_WebProduct.Name);
            if(pvCurrent == null )
                return al;
            List<CDownloadLocation> lstResultDownLocs = this.GetNewestLocations(m_WebProduct, pvCurrent);
            if (lstResultDownLocs == null || lstResultDownLocs.Count == 0)
                return al;
            // Copies the typed result into an ArrayList for the untyped API; every path returns a
            // new, possibly empty, instance.
            al = new ArrayList(lstResultDownLocs);
            return al;
        }

        /// <summary>
        /// This function returns the softVersion download (Release,UntestedServiceRelease, Beta or Development) object contained in the Collection
        /// sent throught a softVersionType specified downloadLocation.
        /// </summary>
        /// <param name="SoftVersionType"></param>
        /// <param name="bRefresh"></param>
        /// <returns></returns>
        public CDownloadLocation GetNewestLocation(softVersionType SoftVersionType, bool bRefresh)
        {
            if (m_WebProduct == null)
                return null;
            // bRefresh is passed straight to the product's GetDownloadLocations; a null or empty
            // table gives null.
            Hashtable htDownloadLocations = m_WebProduct.GetDownloadLocations(bRefresh);
            if (htDownloadLocations == null || htDownloadLocations.Count == 0)
                return null;

            CDownloadLocation dlFound = null;

            foreach (CDownloadLocation downLoc in htDownloadLocations.Values)
            {
                if (downLoc == null)
                    continue;
                if (SoftVersionType != downLoc.SoftVersionType)
                    continue;
                if (downLoc.ContainsVersion == false)
                    continue;

                // Keeps the highest Version, then the highest ServicePack within it. The
                // comparisons are strict, so on a tie the first entry enumerated wins, and
                // Hashtable order is not defined. Among V5.2, V5.7 and V6.0 the result is V6.0.
                if (dlFound != null)
                {
                    if(downLoc.FullVersion.Version > dlFound.FullVersion.Version || (downLoc.FullVersion.Version == dlFound.FullVersion.Version && downLoc.FullVersion.ServicePack > dlFound.FullVersion.ServicePack))
                    {
                        dlFound = downLoc;
                    }
                }
                else
                    dlFound = downLoc;
            }

            // Null when no location of the requested channel has a version.
            return dlFound;
        }

        public CDownloadLocation GetNewestLocation (softVersionType eSoftVersionType)
        {
            return GetNewestLocation(eSoftVersionType, false);
        }

        /// <summary>
        /// Reads all the web server root download locations.
        /// </summary>
        private void CreateDownLocationsByProduct(string strProductDirName)
        {
            // Starts as one empty string, so that without a web service the loop below sees only
            // an entry it skips.
            string[] aStr = {""};
            try
            {
                if (ValidationService.Instance.WebService != null)
                {
                    aStr = ValidationService.Instance.WebService.GetFTPSubFolders(ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, strProductDirName);
                }
            }
            catch (WebException)
            {
                // On a WebException the user may be offered proxy setup; declining either dialog
                // ends the lookup with no web locations added.
                if (!Proxy.ShowProxyConfigMessage) return;
                FrmProxyConfigMessage proxyConfigMessageForm = new FrmProxyConfigMessage();
                
                if (proxyConfigMessageForm.ShowDialog() == DialogResult.No) return;

                FrmProxy proxyForm = new FrmProxy();
                if (proxyForm.ShowDialog() == DialogResult.OK)
                {
                    // A confirmed and enabled proxy restarts the whole lookup recursively, so a
                    // repeated failure can show the dialogs again.
                    if (Proxy.ProxyEnable)
                        CreateDownLocationsByProduct(strProductDirName);
                    else return;
                }
                return;
            }
            catch(Exception ) {return;}

            if (aStr == null) return;

            // The culture is switched only after the web call; the finally below restores the
            // local culture on every exit from the parsing block.
            Thread.CurrentThread.CurrentCulture = Culture.GlobalCultureInfo;

            try
            {
                string strDlName;
                CDownloadLocation downLoc;
                ProductVersion pr;
                string strVer = String.Empty;
                string strSP = String.Empty;
                string strVersionType = String.Empty;
                softVersionType svt;
                DateTime dtBuilt;
                foreach (string str in aStr)
                {//str ="V5.7" -> Release
                    // Null, empty and two-character names such as V5 are skipped.
                    if (string.IsNullOrEmpty(str) || str.Length < 3)
                        continue;
                    string strVersionTypeToCompare = str.Substring(0, 2); // V5
                    // Folder names that do not start with v or V are ignored.
                    if (strVersionTypeToCompare[0].ToString().ToLower(CultureInfo.InvariantCulture) == "v")
                    {
                        svt = softVersionType.Release;
                        strDlName = ""; strVer = ""; strSP = "";
                        strVersionType = strVersionTypeToCompare[1].ToString().ToLower(CultureInfo.InvariantCulture);
                        // A second character u, b or d selects the channel, and the number starts
                        // at index 2, so vb6.2 gives Beta 6 service pack 2. Otherwise the number
                        // starts at index 1, so V5.7 gives Release 5 service pack 7.
                        if(strVersionType == "u" || strVersionType == "b" || strVersionType == "d")
                        {
                            if(strVersionType == "u")
                                svt = softVersionType.UntestedServiceRelease;
                            else if(strVersionType == "b")
                                svt = softVersionType.Beta;
                            else if(strVersionType == "d")
                                svt = softVersionType.Development;
                            strDlName = str;
                            // Only the first two dot-separated parts are used, and a missing
                            // second part makes the service pack 0, so VD8 gives version 8 service
                            // pack 0.
                            string[] aVersions = str.Substring(2).Split('.');
                            strVer = aVersions[0];
                            if (aVersions.Length > 1)
                                strSP = aVersions[1];
                            else
                                strSP = "0";
                        }
                        else
                        {
                            strDlName = str;
                            string[] aVersions = str.Substring(1).Split('.');
                            strVer = aVersions[0];
                            if (aVersions.Length > 1)
                                strSP = aVersions[1];
                            else
                                strSP = "0";
                        }

                        pr = new ProductVersion();
                        try
                        {
                            // Non-numeric version or service-pack text skips that folder only; for
                            // example VX5 fails to convert X5.
                            pr.Version = Convert.ToInt32(strVer);
                        }
                        catch (Exception) { continue; }
                        try
                        {
                            pr.ServicePack = Convert.ToInt32(strSP);
                        }
                        catch (Exception) { continue; }
                        // Convert.ToDateTime on a null string returns DateTime.MinValue, so web
                        // locations carry no real build date.
                        dtBuilt = Convert.ToDateTime((string)null);
                        // The path is the product folder, a slash and the raw folder name, and the
                        // folder name is passed for both name arguments.
                        downLoc = new CDownloadLocation(strProductDirName + "/" + str, strDlName, strDlName, svt, downloadSource.hsbWebSite, pr, dtBuilt);
                        this.m_arDownloadLocations.Add(downLoc);
                    }
                }
                return;
            }
            catch(Exception ex)
            {
                // Logged through ExceptionHandler; locations added before the failure stay in the
                // list.
                ExceptionHandler.Log(ex, true);
                return ;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Culture.LocalCultureInfo;
            }
        }

        /// <summary>
        /// Create a CDownloadLocation for currentLocal Server
        /// </summary>
        private void CreateLocalServerDownloadLocation()
        {
            // Named after LocalServerName, with an Unknow channel and the LocalServer source, so
            // it carries no version.
            this.m_dlLocalServer = new CDownloadLocation(this.LocalServerName, this.LocalServerName, softVersionType.Unknow, downloadSource.LocalServer);
            this.m_arDownloadLocations.Add(this.m_dlLocalServer);
        }

        /// <summary>
        /// Returns true if the downloadLocation passed arg exists in the download locations of the web product being managed.
        /// </summary>
        /// <param name="downloadLocation"></param>
        /// <returns></returns>
        public bool DownloadLocationExists(CDownloadLocation downloadLocation)
        {
            if (m_WebProduct == null)
                return false;
            foreach (CDownloadLocation dl in m_WebProduct.DownloadLocations.Values)
            {
                if (dl == null)
                    continue;
                // Matches on Name only; the argument must not be null once the product has a
                // non-null entry to compare against.
                if (dl.Name == downloadLocation.Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the major download location by a given ProductVersion object.
        /// </summary>
        /// <param name="lstDownloadLocations"></param>
        /// <param name="pv"></param>
        /// <returns></returns>
        public CDownloadLocation GetDownloadLocationByProductVersion(List<CDownloadLocation> lstDownloadLocations, ProductVersion pv)
        {
            if (lstDownloadLocations == null || lstDownloadLocations.Count == 0)
                return null;
            // A null version, or one for which IsVersionMajorToZero reports false, gives null
            // before any search; otherwise the first list entry equal by
            // IsProductVersion1EqualToVersion2 is returned.
            if (pv == null || pv.IsVersionMajorToZero() == false)
                return null;
            return lstDownloadLocations.Find(delegate(CDownloadLocation dl) { return ProductVersion.IsProductVersion1EqualToVersion2(dl.FullVersion, pv); });
        }

        /// <summary>
        /// return the download locations object with the major versions.
        /// </summary>
        /// <param name="htDownloadLocations"></param>
        /// <returns></returns>
        public Hashtable GetMajorDownloadLocationsBySoftVersionType(Hashtable htDownloadLocations)
        {
            Hashtable htMajorVersionsDownLocs = new Hashtable();
            CDownloadLocation dlMajor = null;
            // One pass over all locations for each enum value, Unknow included, so the result
            // holds at most one location per channel, keyed by Name. Hashtable.Add throws if two
            // winners share a Name.
            foreach (softVersionType svt in Enum.GetValues(typeof(softVersionType)))
            {
                dlMajor = null;
                foreach (CDownloadLocation dl in htDownloadLocations.Values)
                {
                    if (dl.SoftVersionType == svt)
                    {
                        if (dlMajor == null)
                            dlMajor = dl;
                        else
                        {
                            // A later location replaces the candidate only when
                            // IsProductVersion1MajorToVersion2 reports it as greater, so among
                            // equal versions the first enumerated is kept.
                            if (ProductVersion.IsProductVersion1MajorToVersion2(dl.FullVersion, dlMajor.FullVersion))
                            {
                                dlMajor = dl;
                            }
                        }
                    }
                }
                if (dlMajor != null)
                {
                    htMajorVersionsDownLocs.Add(dlMajor.Name, dlMajor);
                }
            }
            return htMajorVersionsDownLocs;
        }

        /// <summary>
        /// return the major version download location.
        /// </summary>
        /// <param name="lstDownloadLocations"></param>
        /// <returns></returns>
        public CDownloadLocation GetMajorDownloadLocation(List<CDownloadLocation> lstDownloadLocations)
        {
            if (lstDownloadLocations == null || lstDownloadLocations.Count == 0)
                return null;

            CDownloadLocation dlMajor = null;

            foreach (CDownloadLocation dl in lstDownloadLocations)
            {
                if (dl == null)
                    continue;
                // Null entries are skipped, and the first non-null entry becomes the candidate. A
                // later entry replaces it only when strictly greater, so ties keep the earlier
                // list position.
                if (dlMajor == null)
                    dlMajor = dl;
                else
                {
                    if (ProductVersion.IsProductVersion1MajorToVersion2(dl.FullVersion, dlMajor.FullVersion))
                    {
                        dlMajor = dl;
                    }
                }
            }
            return dlMajor;
        }

        /// <summary>
        /// return the major version download location.
        /// </summary>
        /// <param name="htDownloadLocations"></param>
        /// <returns></returns>
        public CDownloadLocation GetMajorDownloadLocation(Hashtable htDownloadLocations)
        {
            if (htDownloadLocations == null || htDownloadLocations.Count == 0)
                return null;
            // Cast throws InvalidCastException if any value in the table is not a
            // CDownloadLocation.
            List<CDownloadLocation> lstDownLocations = htDownloadLocations.Values.Cast<CDownloadLocation>().ToList();

            return this.GetMajorDownloadLocation(lstDownLocations);
        }

        public CDownloadLocation GetProductVersionDownloadLocation(Hashtable htDownloadLocations, ProductVersion pvToGet)
        {
            if (htDownloadLocations == null || htDownloadLocations.Count == 0 || pvToGet == null)
                return null;
            List<CDownloadLocation> lstDownLocations = htDownloadLocations.Values.Cast<CDownloadLocation>().ToList();
            if (lstDownLocations == null || lstDownLocations.Count == 0)
                return null;

            // Of all matching locations, only the first in Hashtable enumeration order is
            // returned.
            List<CDownloadLocation> lstDownLocationsFound = lstDownLocations.FindAll(delegate(CDownloadLocation dl) { return ProductVersion.IsProductVersion1EqualToVersion2(dl.FullVersion, pvToGet); });
            if (lstDownLocationsFound == null || lstDownLocationsFound.Count() == 0)
                return null;
            return lstDownLocationsFound.First();
        }
        

        public SoftwareVersion GetBestSoftwareVersionFromDownloadLocations(List<CDownloadLocation> lstCDownloadLocations)
        {
            if (lstCDownloadLocations == null || lstCDownloadLocations.Count == 0)
                return null;
            SoftwareVersion sv = null;
            foreach (CDownloadLocation cDownLoc in lstCDownloadLocations)
            {
                if (cDownLoc == null)
                    continue;
                if (sv == null)
                {
                    // Channels map to SoftwareVersion records through the enum's integer value.
                    // The first non-null location sets the candidate and returns at once if its Id
                    // is 1. A null lookup leaves sv null, so the next location is handled as the
                    // first again.
                    sv = SoftwareVersionManager.Instance.GetSoftwareVersionById((int)cDownLoc.SoftVersionType);
                    if (sv != null)
                    {
                        if (sv.Id == 1)
                            return sv;
                    }
                }
                else
                {
                    // Any later Release location ends the search with the Release record.
                    if (cDownLoc.SoftVersionType == softVersionType.Release)
                    {
                        sv = SoftwareVersionManager.Instance.GetSoftwareVersionById((int)cDownLoc.SoftVersionType);
                        return sv;
                    }
                    // A later Untested or Beta location replaces the candidate unless its Id is
                    // already 4 or 2, respectively; a Development location replaces it only while
                    // its Id is below 1.
                    if ((cDownLoc.SoftVersionType == softVersionType.UntestedServiceRelease) && (sv.Id != 4))
                    {
                        sv = SoftwareVersionManager.Instance.GetSoftwareVersionById((int)cDownLoc.SoftVersionType);
                    }
                    else if ((cDownLoc.SoftVersionType == softVersionType.Beta) && (sv.Id != 2))
                    {
                        sv = SoftwareVersionManager.Instance.GetSoftwareVersionById((int)cDownLoc.SoftVersionType);
                    }
                    else if (sv == null)
                    {
                        sv = SoftwareVersionManager.Instance.GetSoftwareVersionById((int)cDownLoc.SoftVersionType);
                    }
                    else if ((cDownLoc.SoftVersionType == softVersionType.Development) && (sv.Id < 1))
                    {
                        sv = SoftwareVersionManager.Instance.GetSoftwareVersionById((int)cDownLoc.SoftVersionType);
                    }
                }
            }
            return sv;
        }

        /// <summary>
        /// Gets a downloadLocation with the major version from the newest locations
        /// </summary>
        /// <returns></returns>
        public CDownloadLocation GetMajorDownloadLocationFromNewestLocations(WebProduct wp)
        {
            if (wp == null)
                return null;
            // Ranks only the locations GetNewestLocations keeps for the installed version of wp,
            // so null means nothing at least as new qualifies.
            List<CDownloadLocation> lstDownLocsToBeReviewed = this.GetNewestLocations(wp);
            if (lstDownLocsToBeReviewed == null || lstDownLocsToBeReviewed.Count == 0)
                return null;
            return this.GetMajorDownloadLocation(lstDownLocsToBeReviewed);
        }

        /// <summary>
        /// gets a list of download locations to return.
        /// </summary>
        /// <param name="lstDownloadLocations">list of objects to get
        /// the ones having one of listSoftVersionTypes parameter</param>
        /// <param name="lstSoftVerTypes">list of soft types to be compared: because the object to be returned is an IEnumerable object we iterate</param>
        /// <returns></returns>
        public List<CDownloadLocation> GetDownloadLocationsBySoftwareVersionTypes(List<CDownloadLocation> lstDownloadLocations, List<softVersionType> lstSoftVerTypes)
        {
            List<CDownloadLocation> lstIEnumerableDownLocs = new List<CDownloadLocation>();
            if (lstDownloadLocations == null || lstDownloadLocations.Count == 0 || lstSoftVerTypes == null || lstSoftVerTypes.Count == 0)
                return lstIEnumerableDownLocs;
            // The next line returns a IEnumerable
            IEnumerable<CDownloadLocation> ieDownloadLocations = lstDownloadLocations.Where(dl => lstSoftVerTypes.Contains(dl.SoftVersionType));
            if (ieDownloadLocations == null || ieDownloadLocations.Count() == 0)
                return lstIEnumerableDownLocs;

            // The result is a new list sorted descending by DownloadLocationComparer; the list
            // passed in keeps its order.
            DownloadLocationComparer dlSoftTypeComparer = new DownloadLocationComparer();
            lstIEnumerableDownLocs =
                    ieDownloadLocations.ToList().OrderByDescending(dl => dl, dlSoftTypeComparer).ToList();
            return lstIEnumerableDownLocs;
        }

        /// <summary>
        /// Overloaded function
        /// </summary>
        /// <param name="lstDownloadLocations"></param>
        /// <param name="svt"></param>
        /// <returns></returns>
        public List<CDownloadLocation> GetDownloadLocationsBySoftwareVersionType(List<CDownloadLocation> lstDownloadLocations, softVersionType svt)
        {
            // Wraps the single channel in a list, so both overloads share one filter and one
            // ordering.
            List<softVersionType> lstSoftVerTypes = new List<softVersionType>();
            lstSoftVerTypes.Add(svt);
            return this.GetDownloadLocationsBySoftwareVersionTypes(lstDownloadLocations, lstSoftVerTypes);
        }

        /// <summary>
        /// gets a list containing the soft vesions types
        /// </summary>
        /// <returns></returns>
        public List<softVersionType> GetSoftwareVersionTypes()
        {
            List<softVersionType> lstSoftVersionTypes = new List<softVersionType>();
            // Includes every enum value, Unknow as well.
            foreach (softVersionType svt in Enum.GetValues(typeof(softVersionType)))
            {
                lstSoftVersionTypes.Add(svt);
            }
            return lstSoftVersionTypes;
        }

        /// <summary>
        /// Creates a downLoadLocations with an specific name
        /// </summary>
        public CDownloadLocation CreateNewCDownloadLocation(Product pr, softVersionType svt, ProductVersion pv)
        {
            // A null product or version, or the Unknow channel, gives null.
            if (pr == null || svt == softVersionType.Unknow || pv == null)
                return null;
            string strProductVersion = "";
            // Names follow the folder format the parser reads: version 5 service pack 7 gives
            // v5.7, vu5.7 or vb5.7, while Development drops the service pack and gives vd5.
            if (svt == softVersionType.Release)
                strProductVersion = "v" + pv.Version.ToString() + "." + pv.ServicePack.ToString();
            else if (svt == softVersionType.UntestedServiceRelease)
                strProductVersion = "vu" + pv.Version.ToString() + "." + pv.ServicePack.ToString();
            else if (svt == softVersionType.Beta)
                strProductVersion = "vb" + pv.Version.ToString() + "." + pv.ServicePack.ToString();
            else if(svt == softVersionType.Development)
                strProductVersion = "vd" + pv.Version.ToString();
            // The path is the product name, a slash and that folder name, the same shape
            // CreateDownLocationsByProduct builds for web folders, but no build date is passed.
            return new CDownloadLocation(pr.Name + "/" + strProductVersion, strProductVersion, svt, downloadSource.hsbWebSite, pv);
        }
        #endregion //Gets DownloadLocation collection
    }
}

/*
 * Holds the choices for one update run of a product and turns them into one command-line argument
 * string for an updater executable. Every constructor reaches the eleven-parameter one, and the
 * other overloads add a license id and password, a customer sub version, an install path, or a mix
 * of these. GetExecutionArguments first checks for a product, a download location, a known version
 * type and an install path. It then appends switches in a fixed order. ExecutionArguments exposes
 * that string, which is empty when any check fails. UpdateTalneNex, TalneNexExeFilePath,
 * UpdateSpecificVersion and ProductInstallationDirPath stay writable after construction.
 */
using System;
using System.Collections.Generic;

namespace zenraVio.Updating
{
	public class AutomaticUpdate
    {
        #region VARIABLES
        private zenraVio.Applications.Product m_Product = null;
        private CDownloadLocation m_CDownloadLocation = null;
        /// <summary>
        /// When true, the module list is ignored and "/modsList:All" is written. Otherwise the
        /// module names are joined with commas: modules A and B give "/modsList:A,B", and an empty
        /// list gives "/modsList:" with nothing after it.
        /// </summary>
        private bool m_bUpdateAllModules = true;
        /// <summary>
        /// The constructor replaces this with the caller's list reference, so it may become null.
        /// In that case the argument builder also writes "All".
        /// </summary>
        public List<zenraVio.Applications.Module> m_lstModules = new List<zenraVio.Applications.Module>();
        /// <summary>
        /// Same rule as the modules. True, or a null list, gives "/zipsList:All"; otherwise the zip
        /// file names are joined with commas.
        /// </summary>
        private bool m_bUpdateAllZipFiles = true;
        public List<zenraVio.Applications.ZipFile> m_lstZipFiles = new List<zenraVio.Applications.ZipFile>();
        /// <summary>
        /// Only consulted when no install path was given. Its InstallPath then becomes the
        /// /instPath value.
        /// </summary>
        zenraVio.Applications.CPSubVersion m_CPSubVersion = null;
        /// <summary>
        /// When not empty, this takes precedence over the sub version's InstallPath.
        /// </summary>
        private string m_strProductInstallationDirPath = "";
        /// <summary>
        /// The default -1 means no license. Any value above zero switches /chkLic to "+".
        /// </summary>
        private int m_iLicenseId = -1;
        /// <summary>
        /// Written as /usrPass only when not empty.
        /// </summary>
        private string m_strPassword = "";
        private UpdateMode m_UpdateMode = UpdateMode.UpdateOnlyNewInformation;
        private bool m_bShowDialog = true;
        private bool m_bRestartAlroLix = false;
        private bool m_bRunAlroLixToCheckUpdates = false;
        private bool m_bNotifyUpdateFinished = false;
        private bool m_bUpdateTalneNex = true;
        private string m_strTalneNexExeFilePath = "";
        /// <summary>
        /// No constructor sets this, so only the property can add the /verToUpdate switch.
        /// </summary>
        private bool m_bUpdateSpecificVersion = false;

        public zenraVio.Applications.Product ProductAssociated
        {
            get{return m_Product;}
        }
        public CDownloadLocation DownloadLocation
        {
            get{return m_CDownloadLocation;}
        }
        public bool UpdateAllModules
        {
            get{return m_bUpdateAllModules;}
        }
        public bool UpdateAllZipFiles
        {
            get{return m_bUpdateAllZipFiles;}
        }
        public List<zenraVio.Applications.ZipFile> ZipFiles
        {
            get{return m_lstZipFiles;}
        }
        public zenraVio.Applications.CPSubVersion CPSubVersionAssociated
        {
            get{return m_CPSubVersion;}
        }
        public string ProductInstallationDirPath
        {
            get{return m_strProductInstallationDirPath;}
            set{m_strProductInstallationDirPath=value;}
        }
        public int LicenseId
        {
            get{return m_iLicenseId;}
        }
        public UpdateMode UpdateModeAssociated
        {
            get{return m_UpdateMode;}
        }
        public bool ShowDialog
        {
            get{return m_bShowDialog;}
        }
        public bool RestartAlroLix
        {
            get{return m_bRestartAlroLix;}
        }
        public bool RunalroLixToCheckUpdates
        {
            get{return m_bRunAlroLixToCheckUpdates;}
        }
        public bool NotifyUpdateFinished
        {
            get{return m_bNotifyUpdateFinished;}
        }
        public bool UpdateTalneNex
        {
            get{return m_bUpdateTalneNex;}
            set{m_bUpdateTalneNex=value;}
        }
        public string TalneNexExeFilePath
        {
            get{return m_strTalneNexExeFilePath;}
            set{m_strTalneNexExeFilePath=value;}
        }
        public bool UpdateSpecificVersion
        {
            get{return m_bUpdateSpecificVersion;}
            set{m_bUpdateSpecificVersion=value;}
        }
        public string ExecutionArguments
        {
            get
            {
                // The string is rebuilt on every read and the failure message is discarded, so an
                // empty result is the only sign that a check failed.
                string strMsg="";
                return GetExecutionArguments(ref strMsg);
            }
        }
        #endregion

        #region INITS
        /// <summary>
        /// Every other overload ends up here. The lists are stored by reference, so later changes
        /// made by the caller show up in the generated arguments. License id stays -1 and password
        /// empty, and neither a sub version nor an install path is set.
        /// </summary>
        public AutomaticUpdate(zenraVio.Applications.Product product,
			CDownloadLocation dl,
			bool bUpdateAllModules,
			List<zenraVio.Applications.Module> lstModules,
			bool bUpdateAllZipFiles,
			List<zenraVio.Applications.ZipFile> lstZipFiles,
			UpdateMode updateMode,
			bool bShowDialog,
			bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
		{
			m_Product=product;
			m_CDownloadLocation=dl;
			m_bUpdateAllModules=bUpdateAllModules;
			m_lstModules=lstModules;
			m_bUpdateAllZipFiles=bUpdateAllZipFiles;
			m_lstZipFiles=lstZipFiles;
			m_UpdateMode=updateMode;
            m_bShowDialog = bShowDialog;
            m_bRestartAlroLix = bRestartAlroLix;
            m_bRunAlroLixToCheckUpdates = bRunAlroLixToCheckUpdates;
            m_bNotifyUpdateFinished = bNotifyUpdateFinished;
		}

        /// <summary>
        /// Adds the license id and password on top of the base constructor.
        /// </summary>
        public AutomaticUpdate(zenraVio.Applications.Product product,
			CDownloadLocation dl,
			bool bUpdateAllModules,
			List<zenraVio.Applications.Module> lstModules,
			bool bUpdateAllZipFiles,
			List<zenraVio.Applications.ZipFile> lstZipFiles,
			int iLicenseId,
			string strPassword,
			UpdateMode updateMode,
			bool bShowDialog,
			bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
			:this(product,dl,bUpdateAllModules,lstModules,bUpdateAllZipFiles,lstZipFiles,updateMode,bShowDialog,bRestartAlroLix,bRunAlroLixToCheckUpdates,bNotifyUpdateFinished)
		{
			m_iLicenseId=iLicenseId;
			m_strPassword=strPassword;
		}
		/// <summary>
		/// Adds both license data and a customer sub version, whose InstallPath serves as the
		/// fallback install path.
		/// </summary>
		public AutomaticUpdate(zenraVio.Applications.Product product,
			CDownloadLocation dl,
			bool bUpdateAllModules,
			List<zenraVio.Applications.Module> lstModules,
			bool bUpdateAllZipFiles,
			List<zenraVio.Applications.ZipFile> lstZipFiles,
			zenraVio.Applications.CPSubVersion cpSubVersion,
			int iLicenseId,
			string strPassword,
			UpdateMode updateMode,
			bool bShowDialog,
			bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
			:this(product,dl,bUpdateAllModules,lstModules,bUpdateAllZipFiles,lstZipFiles,iLicenseId,strPassword,updateMode,bShowDialog,bRestartAlroLix,bRunAlroLixToCheckUpdates,bNotifyUpdateFinished)
		{
			m_CPSubVersion=cpSubVersion;
		}
		/// <summary>
		/// Sets a sub version but no license data, so "/chkLic:- /licId:-1" is written.
		/// </summary>
		public AutomaticUpdate(zenraVio.Applications.Product product,
			CDownloadLocation dl,
			bool bUpdateAllModules,
			List<zenraVio.Applications.Module> lstModules,
			bool bUpdateAllZipFiles,
			List<zenraVio.Applications.ZipFile> lstZipFiles,
			zenraVio.Applications.CPSubVersion cpSubVersion,
			UpdateMode updateMode,
			bool bShowDialog,
			bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
			:this(product,dl,bUpdateAllModules,lstModules,bUpdateAllZipFiles,lstZipFiles,updateMode,bShowDialog,bRestartAlroLix,bRunAlroLixToCheckUpdates,bNotifyUpdateFinished)
		{
			m_CPSubVersion=cpSubVersion;
		}
		/// <summary>
		/// Sets an explicit install path with license data. The path wins over any sub version, and
		/// this overload never sets one.
		/// </summary>
		public AutomaticUpdate(zenraVio.Applications.Product product,
			CDownloadLocation dl,
			bool bUpdateAllModules,
			List<zenraVio.Applications.Module> lstModules,
			bool bUpdateAllZipFiles,
			List<zenraVio.Applications.ZipFile> lstZipFiles,
			string strProductInstallationDirPath,
			int iLicenseId,
			string strPassword,
			UpdateMode updateMode,
			bool bShowDialog,
			bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
			:this(product,dl,bUpdateAllModules,lstModules,bUpdateAllZipFiles,lstZipFiles,iLicenseId,strPassword,updateMode,bShowDialog,bRestartAlroLix,bRunAlroLixToCheckUpdates,bNotifyUpdateFinished)
		{
			m_strProductInstallationDirPath=strProductInstallationDirPath;
		}
		/// <summary>
		/// Sets an explicit install path without license data, so the license switches show the -1
		/// default.
		/// </summary>
		public AutomaticUpdate(zenraVio.Applications.Product product,
			CDownloadLocation dl,
			bool bUpdateAllModules,
			List<zenraVio.Applications.Module> lstModules,
			bool bUpdateAllZipFiles,
			List<zenraVio.Applications.ZipFile> lstZipFiles,
			string strProductInstallationDirPath,
			UpdateMode updateMode,
			bool bShowDialog,
			bool bRestartAlroLix,
			bool bRunAlroLixToCheckUpdates,
			bool bNotifyUpdateFinished)
			:this(product,dl,bUpdateAllModules,lstModules,bUpdateAllZipFiles,lstZipFiles,updateMode,bShowDialog,bRestartAlroLix,bRunAlroLixToCheckUpdates,bNotifyUpdateFinished)
		{
			m_strProductInstallationDirPath=strProductInstallationDirPath;
		}
        #endregion

        #region UTILS
        /// <summary>
        /// Runs the checks in order: product, download location, version type, then install path.
        /// On the first failure it puts a translated message in strReturnMsg and returns an empty
        /// string. On success strReturnMsg stays empty and the switches are built.
        /// </summary>
        private string GetExecutionArguments(ref string strReturnMsg)
		{
			strReturnMsg="";
			string strArguments="";
			
			if(m_Product==null)
			{
				strReturnMsg=Translator.TM("|There is no Product information.|");
				return "";
			}
			if(m_CDownloadLocation==null)
			{
				strReturnMsg=Translator.TM("|There is no Download Location information.|");
				return "";
			}
			if(m_CDownloadLocation.SoftVersionType==softVersionType.Unknown)
			{
				strReturnMsg=Translator.TM("|The Software Version Type is Unknown.|");
				return "";
			}

			// An explicit path wins. Only when it is empty does a sub version become required, and
			// its InstallPath may itself be empty, which the next check catches. The final path is
			// later wrapped in double quotes so that spaces stay inside one switch.
			string strInstPath=m_strProductInstallationDirPath;
			if(string.IsNullOrEmpty(strInstPath))
			{
				if(m_CPSubVersion==null)
				{
					strReturnMsg=Translator.TM("|There is no Customer Product Sub Version information.|");
					return "";
				}
				strInstPath=m_CPSubVersion.InstallPath;
			}
			if(string.IsNullOrEmpty(strInstPath))
			{
				strReturnMsg=Translator.TM("|The Product Installation Dir. Path is unknown.|");
				return "";
			}
            
			//1- Run mode
			strArguments=strArguments + "/runMod:" + "2";
            //2- Check License
            strArguments+=" /chkLic:";
			// License id 12 gives "/chkLic:+ /licId:12". The default -1 gives "/chkLic:-
			// /licId:-1", because the id is written either way.
			if(m_iLicenseId>0) strArguments+="+";
			else strArguments+="-";

            strArguments=strArguments + " /licId:" + m_iLicenseId.ToString();
			// The password text is appended exactly as stored.
			if(!string.IsNullOrEmpty(m_strPassword))
			{
				strArguments=strArguments + " /usrPass:" + m_strPassword;
			}
            //3- talneNex Auto Update
			strArguments+=" /autUpd:";
			if(m_bUpdateTalneNex) strArguments+="+";
			else strArguments+="-";
			//5- Parameters
			strArguments=strArguments + " /proName:" + m_Product.Name;
			// The version type is written as its integer value, so the receiving side must use the
			// same numbering. Unknown was rejected earlier.
			strArguments=strArguments + " /softVerType:" + ((int)m_CDownloadLocation.SoftVersionType);
			//8- Modules List
			strArguments=strArguments + " /modsList:" + (m_bUpdateAllModules || m_lstModules==null ? "All" : string.Join(",", m_lstModules.ConvertAll(m => m.Name)));
			//10- Zip File List
			strArguments=strArguments + " /zipsList:" + (m_bUpdateAllZipFiles || m_lstZipFiles==null ? "All" : string.Join(",", m_lstZipFiles.ConvertAll(z => z.Name)));
			//12- Installation Path
			strArguments=strArguments + " /instPath:\"" + strInstPath + "\"";
			//13- Update Mode
			strArguments=strArguments + " /updMod:" + ((int)m_UpdateMode);
			//14- Show Dialog
			strArguments=strArguments + " /shwMsgs:";
			// Flag switches are always written, as "+" or "-". A false m_bShowDialog gives "
			// /shwMsgs:-".
			if(m_bShowDialog) strArguments+="+";
			else strArguments+="-";
			// The restart, run-to-check and finished-notification switches follow /shwMsgs in this
			// fixed order.
			strArguments=strArguments + " /restProdNotif:";
            //15- Restart garviNix products notifier
			if(m_bRestartAlroLix) strArguments+="+";
			else strArguments+="-";
            //16- Run garviNix products notifier to check for updates
			strArguments=strArguments + " /runProdNotifToChkUpd:";
			if(m_bRunAlroLixToCheckUpdates) strArguments+="+";
			else strArguments+="-";
            //17- Notify update finished
			strArguments=strArguments + " /notifUpdFin:";
			if(m_bNotifyUpdateFinished) strArguments+="+";
			else strArguments+="-";

            //18- Download Location version to update
            if(m_bUpdateSpecificVersion)
            {
                // This is the only place the download location's full version is used. Without
                // UpdateSpecificVersion, no version switch is added.
                strArguments=strArguments + " /verToUpdate:" + m_CDownloadLocation.FullVersion.FullVersion;
            }

            return strArguments;
		}
		#endregion
    }
}

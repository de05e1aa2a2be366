using System;
using PrileVik;
using System.IO;
using System.Security.Principal;
using zenraVio;

namespace zenraVio.Security
{
    /// <summary>
    /// Singleton for the elevation check, for hooking resolution of embedded dlls, and for giving
    /// the local Users group full control of product directories and the Uninstall registry key.
    /// </summary>
    public class SecurityManager
    {
        private static SecurityManager m_Instance;
        private bool m_bAreCYNEZAProductSecutiryCheckerDllsLoaded = false;

        public static SecurityManager Instance
        {
            get { return m_Instance; }
        }

        private SecurityManager()
        {
        }

        #region Constructors

        static SecurityManager()
        {
            m_Instance = new SecurityManager();
        }

        #endregion Constructors

        #region Members

        /// <summary>
        /// This method determines if the process that was launched has elevated permissions, i.e. if process started executable with 'Run as administrator'
        /// </summary>
        /// <param name="strReturnMsg">return message</param>
        /// <returns>True if sussesfull, false otherwise</returns>
        public bool IsProcessRunningWithElevatedPermissions(ref string strReturnMsg)
        {
            try
            {
                WindowsIdentity winIdentity = WindowsIdentity.GetCurrent();
                WindowsPrincipal winPrincipal = new WindowsPrincipal(winIdentity);
                return winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception ex)
            {
                strReturnMsg = Utilities.GetExceptionMsg(ex);
                return false;
            }
        }

        /// <summary>
        /// This method prepares the CYNEZAProductSecutiryChecker project dlls to be loaded dynamically
        /// When an assembly references another assembly, the assembly resolver will try to locate the refrenced assembly by first checking if it exists in the
        /// current application folder. If it can not resolve the assembly in question, it will fire the AssemblyResolve event. We create a hanlder for this event to
        /// load the needed dlls and return it
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        public bool PrepareCYNEZAProductSecutiryCheckerDllsToLoad()
        {
            if (m_bAreCYNEZAProductSecutiryCheckerDllsLoaded)
            {
                //already loaded
                return true;
            }

            //set the current domain (AppDomain) for the 'AssemblyResolve event
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(zenraVio.Reflection.ReflectionManager.Instance.ExecuteLocalAssemblyResolver);
            return true;
        }

        /// <summary>
        /// This method sets Full Control permissions to a directory
        /// </summary>
        /// <param name="strDirPath"></param>
        /// <returns></returns>
        private bool SetFullControlPermissionsToDirectory(string strDirPath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (!Directory.Exists(strDirPath))
            {
                //return. The directory does not exist
                strReturnMsg = string.Format(Translator.TM("|The '{0}' directory does not exist.|"), strDirPath);
                return false;
            }

            //Give full control to 'Users' built in local group
            SecurityIdentifier siBuiltInUsers = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

            //set permissions to product installation folder
            return ACLManager.Instance.SetDirectorySecurity(strDirPath, siBuiltInUsers,
                System.Security.AccessControl.FileSystemRights.FullControl,
                System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                System.Security.AccessControl.PropagationFlags.None,
                System.Security.AccessControl.AccessControlType.Allow, ref strReturnMsg);
        }

        /// <summary>
        /// Method to set 'Full Control' permissions to Updater installation location
        /// </summary>
        /// <param name="strReturnMsg"></param>
        /// <returns></returns>
        public bool SetFullControlPermissionsToTalneNexInstallPath(ref string strReturnMsg)
        {
            // Same grant as SetFullControlPermissionsToDirectory, applied to the updater path. A
            // missing path is reported with its name.
            strReturnMsg = "";
            if (!Directory.Exists(Applications.ProductManager.Instance.UpdaterProductLocalPath))
            {
                //return. The directory does not exist
                strReturnMsg = string.Format(Translator.TM("|The '{0}' directory does not exist.|"), Applications.ProductManager.Instance.UpdaterProductLocalPath);
                return false;
            }

            //Give full control to 'Users' built in local group
            SecurityIdentifier siBuiltInUsers = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

            //set permissions to product installation folder
            return ACLManager.Instance.SetDirectorySecurity(Applications.ProductManager.Instance.UpdaterProductLocalPath, siBuiltInUsers,
                System.Security.AccessControl.FileSystemRights.FullControl,
                System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                System.Security.AccessControl.PropagationFlags.None,
                System.Security.AccessControl.AccessControlType.Allow, ref strReturnMsg);
        }

        /// <summary>
        /// This method sets 'Full Control' permissions to the product installation folder and to the program data directory
        /// </summary>
        /// <param name="strProductInstallPath"></param>
        /// <param name="strResultMsg"></param>
        /// <returns></returns>
        public bool SetFullControlPermissionsToGarvinixDirectories(string strProductInstallPath, ref string strResultMsg)
        {
            strResultMsg = "";
            string strMessage = "";
            bool bResult = true;

            //set permissions to Product install folder
            if (SetFullControlPermissionsToDirectory(strProductInstallPath, ref strMessage))
            {
                strMessage = Translator.TM("|The operation to set 'Full Control' permissions to the product installation folder was successful.|");
            }
            else
            {
                // On failure the detail from the helper is appended after the translated text.
                strMessage = Translator.TM("|The operation to set 'Full Control' permissions to the product installation folder failed.|") + " " + strMessage;
                bResult = false;
            }
            strResultMsg = strMessage;

            //set permissions to 'C:\ProgramData\garviNix'
            strMessage = "";
            // Creates the program data directory if it is missing, so the grant has a target.
            if (!Directory.Exists(Applications.ProductManager.Instance.GarviNixProgramDataDirPath))
            {
                Directory.CreateDirectory(Applications.ProductManager.Instance.GarviNixProgramDataDirPath);

                //wait a certain amount of time for the directory to be created
                System.Threading.Thread.Sleep(10);
            }
            if (SetFullControlPermissionsToDirectory(Applications.ProductManager.Instance.GarviNixProgramDataDirPath, ref strMessage))
            {
                strMessage = string.Format(Translator.TM("|The operation to set 'Full Control' permissions to the '{0}' directory was successful.|"), Applications.ProductManager.Instance.GarviNixProgramDataDirPath);
            }
            else
            {
                strMessage = string.Format(Translator.TM("|The operation to set 'Full Control' permissions to the '{0}' directory failed.|"), Applications.ProductManager.Instance.GarviNixProgramDataDirPath) + " " + strMessage;
                bResult = false;
            }
            strResultMsg += "\n\n" + strMessage;

            return bResult;
        }

        /// <summary>
        /// Method to set 'Full Control' permissions to 'Uninstall' registry key
        /// </summary>
        /// <param name="strReturnMsg"></param>
        /// <returns></returns>
        private bool SetFullControlPermissionsToUninstallRegKey(ref string strReturnMsg)
        {
            strReturnMsg = "";

            //set Full Control permissions to the registry key
            string strRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            //Give full control to all the 'Users'
            SecurityIdentifier siBuiltInUsers = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

            if (GalvatecIO.SetPermissionsToRegKey(galvatecRegistry.RegistryGroup.LocalMachine, strRegKey, siBuiltInUsers,
                System.Security.AccessControl.RegistryRights.FullControl, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow, ref strReturnMsg))
            {
                strReturnMsg = Translator.TM("|The operation to set 'Full Control' permissions to the 'Uninstall' registry key was successful.|");
                return true;
            }
            else
            {
                strReturnMsg = Translator.TM("|The operation to set 'Full Control' permissions to the 'Uninstall' registry key failed.|");
                return false;
            }
        }

        /// <summary>
        /// This method sets 'Full Control' permissions to registry keys used by garviNix and talneNex
        /// </summary>
        /// <param name="strResultMsg"></param>
        /// <returns></returns>
        public bool SetFullControlPermissionsToRegKeysUsedByGalvatecProducts(ref string strResultMsg)
        {
            strResultMsg = "";
            string strMessage = "";
            bool bResult = true;

            //set permissions to 'Uninstall' registry key
            if (SetFullControlPermissionsToUninstallRegKey(ref strMessage))
            {
                strMessage = Translator.TM("|The operation to set 'Full Control' permissions to the registry keys used by garvinix was successful.|");
            }
            else
            {
                strMessage = Translator.TM("|The operation to set 'Full Control' permissions to the registry keys used by garvinix failed.|") + " " + strMessage;
                bResult = false;
            }
            strResultMsg = strMessage;

            return bResult;
        }
        #endregion Members
    }
}

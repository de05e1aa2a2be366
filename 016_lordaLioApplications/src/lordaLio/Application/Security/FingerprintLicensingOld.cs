using lordaLio.Applications.Localisation;
using lordaLio.galvatecFPWrapper;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace lordaLio.Application.Security
{
    internal class FingerprintLicensingOld
    {


        #region Internal Members
        private const string defaultKey = "LICENCE_KEY_PREFIX";

        private readonly string fingerPrintLocation;
        private FingerPrintData fpData;
        private bool fingerPrintRegistered;

        private static Assembly assembly;

        #endregion
        #region Properties

        private string lastQueriedFpModule = "";

        /// <summary>
        /// Where the fingerprint file is located 
        /// </summary>
        public string FingerPrintLocation
        {
            get
            {
                return fingerPrintLocation;
            }
        }
        /// <summary>
        /// The key to access the licence manager
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
        }



        #endregion

        #region Trial

        // Trial period of weeks
        readonly int trialWeeks;

        #endregion

        #region Constructors

        #region Key Security

        readonly string key = string.Empty;

        /// <summary>
        /// Creates a fingerprint manager without the need for galvatecLicenceEditor.
        /// Ensures that the client for the software has a valid licence 
        /// using an encryption key.
        /// </summary>
        /// <param name="applicationSecurityName"></param>
        /// <param name="fingerPrintLocation"></param>
        public FingerprintLicensingOld(string applicationSecurityName, string fingerPrintLocation)
        {
            // Static, so every new instance overwrites it. UpdateLicenseModal reads the name,
            // version and folder of whichever assembly constructed the latest instance.
            assembly = System.Reflection.Assembly.GetCallingAssembly();

            this.trialWeeks = 5;
            // The key is the prefix, then the trial weeks, then the application name; with name
            // "Cad" it is "LICENCE_KEY_PREFIX5Cad". Changing any part changes the key the licence
            // manager is initialised with.
            this.key = defaultKey + this.trialWeeks.ToString() + applicationSecurityName;

            // Establish the fingerprint location in case the file has been passed
            this.fingerPrintLocation = string.Empty;
            // A passed path is used only if the file exists and is named fingerprint.bmp, compared
            // case-insensitively. Any other path falls back to searching.
            if (!string.IsNullOrEmpty(fingerPrintLocation) && System.IO.File.Exists(fingerPrintLocation))
            {
                FileInfo fpFi = new FileInfo(fingerPrintLocation);
                if (string.Compare(fpFi.Name, "fingerprint.bmp", true) == 0)
                {
                    // We know this to be a valid fingerprint
                    this.fingerPrintLocation = fpFi.FullName;
                }
            }

            // Check if there is a corresponding finger print location
            if (string.IsNullOrEmpty(
                    this.fingerPrintLocation)
                && !TryLocateFingerPrint(out this.fingerPrintLocation))
            {
                this.fingerPrintLocation = string.Empty;
            }

            // This runs even when no file was found. The status returned by the wrapper then
            // decides whether the fingerprint counts as registered.
            InitialiseFingerPrint();
        }

        /// <summary>
        /// Creates a fingerprint manager that locates the fingerprint file itself.
        /// </summary>
        /// <param name="applicationSecurityName">Default key + trial weeks + app security name = encryption key</param>
        public FingerprintLicensingOld(string applicationSecurityName)
            : this(applicationSecurityName, "")
        {
        }

        void InitialiseFingerPrint()
        {
            FPSingletonWrapper.TheOnly.Initialize(fingerPrintLocation, key, true);

            fpData = FPSingletonWrapper.TheOnly.GetData();
            fingerPrintRegistered = FPSingletonWrapper.TheOnly.LicenceStatus()
                                            == FPSingletonWrapper.FPStatus.Valid;
        }

        bool TryLocateFingerPrint(out string fingerPrintFile)
        {
            // Try and find it in the current .dll directory
            string codeDir = new FileInfo(typeof(FingerprintLicensingOld).Assembly.Location).DirectoryName;

            // The program's folder and all its subfolders are searched first. Only the first match
            // is used, and the order of matches is not defined.
            var FPFiles = Directory.GetFiles(codeDir, "fingerprint.bmp", SearchOption.AllDirectories);

            if (FPFiles.Length > 0)
            {
                fingerPrintFile = FPFiles[0];
                return true;
            }
            else
            {
                // Try the parent directories        
                fingerPrintFile = GetParentFingerPrint(codeDir);
            }

            return fingerPrintFile != null;
        }
        /// <summary>
        /// Walks up one folder at a time and returns null once the root has no match.
        /// </summary>
        string GetParentFingerPrint(string currentPath)
        {
            string[] fpFile = Directory.GetFiles(currentPath, "fingerprint.bmp");
            if (fpFile.Length > 0)
            {
                return fpFile[0];
            }

            DirectoryInfo di = new DirectoryInfo(currentPath);

            if (di.Parent != null)
            {
                return GetParentFingerPrint(di.Parent.FullName);
            }

            return null;
        }
        #endregion



        #endregion

        #region Methods

        /// <summary>
        /// Checks if the product is licensed using a finger print and the license manager.
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool IsLicensed(string product)
        {
            // The product is recorded before the check, even when it is not licensed, so the
            // update dialog can show which module was last asked for.
            lastQueriedFpModule = product;

            // Because of the && short-circuit, the module list is only fetched when the
            // fingerprint is registered.
            return fingerPrintRegistered
                        && FPSingletonWrapper.TheOnly.GetModules(true).Contains(product);
        }

        public void UpdateLicenseModal()
        {
            var assemblyName = assembly.GetName();
            var codeBase = Path.GetDirectoryName(assembly.Location);

            var frmSecurity = new FrmSecurity(this, codeBase, assemblyName.Name, assemblyName.Version.ToString(), lastQueriedFpModule);
            frmSecurity.ShowDialog();
        }

        public string AccountName()
        {
            return fpData.Client;
        }

        #endregion



    }
}

/*
 * Holds the updater's command-line options as public fields. Each field carries an
 * ArgumentAttribute with a long name, a short name, a default and help text, so an argument parser
 * can fill an instance. The int options are turned into RunMode, softVersionType and UpdateMode
 * values by properties that only cast. The comma-separated name lists are split into de-duplicated
 * lists, and the version string is parsed into a ProductVersion each time it is read. One shared
 * instance is kept in appArguments.
 */
using lordaLio;
using lordaLio.Applications;
using talneNex.Automation;
using zenraVio;
using zenraVio.Updating;
using zenraVio.Applications;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace talneNex
{
    /// <summary>
    /// Marked Serializable, so .NET serialization covers every option field below. Each option is a
    /// plain public field with its own ArgumentAttribute.
    /// </summary>
    [Serializable]
    public class AppArguments
    {
        #region Arguments Definition

        /// <summary>
        /// Kept as a raw int, with the int of RunMode.Unknown as its default. RunModeAssociated
        /// casts it without a range check, so a value such as 7 becomes an unnamed RunMode rather
        /// than an error.
        /// </summary>
        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = (int)RunMode.Unknown,
            HelpText = "Option to know if the application was run by the user or by another application. It is represented by a number. (0: Unknown / 1: Run By WebSetup / 2: Run By ExternalApp)",
            LongName = "runMode",
            ShortName = "runMod")]
        public int runMode;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = true,
            HelpText = "Option to check or no the license.",
            LongName = "checkLicense",
            ShortName = "chkLic")]
        public bool checkLicense;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to autoupdate or no the talneNex.",
            LongName = "autoUpdate",
            ShortName = "autUpd")]
        public bool autoUpdate;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "",
            HelpText = "The product name to update.",
            LongName = "productName",
            ShortName = "proName")]
        public string productName;

        /// <summary>
        /// Raw int read through SoftwareVersionTypeAssociated. As with runMode, an out-of-range
        /// number passes through the cast unchanged.
        /// </summary>
        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = (int)softVersionType.Unknown,
            HelpText = "The software version type to update represented by a number. (0: Unknown / 1: Release / 2: Beta / 3: Development / 4: ServiceRelease",
            LongName = "softwareVersionType",
            ShortName = "softVerType")]
        public int softwareVersionType;

        /// <summary>
        /// Parsed by GetModulesList. The default "All" and an empty or blank value both produce an
        /// empty list, so a caller gets the same result for either.
        /// </summary>
        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "All",
            HelpText = "The list of modules to update. (All: It is used to update all the modules / List of module names separated by comma: It is used to update specific modules.)",
            LongName = "moduleNamesList",
            ShortName = "modsList")]
        public string moduleNamesList;

        /// <summary>
        /// Parsed by GetZipsList, with the same rules as moduleNamesList.
        /// </summary>
        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "All",
            HelpText = "The list of zip file names to update. (All: It is used to update all the zip files / List of zip file names separated by comma: It is used to update specific zip files.)",
            LongName = "zipNamesList",
            ShortName = "zipsList")]
        public string zipNamesList;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "",
            HelpText = "The product installation path.",
            LongName = "installationPath",
            ShortName = "instPath")]
        public string installationPath;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = 0,
            HelpText = "The license id",
            LongName = "licenseId",
            ShortName = "licId")]
        public int licenseId;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "",
            HelpText = "The user password.",
            LongName = "userPassword",
            ShortName = "usrPass")]
        public string userPassword;

        /// <summary>
        /// Defaults to the int of UpdateMode.UpdateOnlyNewInformation. UpdateModeAssociated casts
        /// it back without validation.
        /// </summary>
        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = (int)UpdateMode.UpdateOnlyNewInformation,
            HelpText = "The update mode (1: UpdateOnlyNewInformation / 2: UpdateAll)",
            LongName = "updateMode",
            ShortName = "updMod")]
        public int updateMode;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to show or no messages.",
            LongName = "showMessages",
            ShortName= "shwMsgs")]
        public bool showMessages;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to restart or no the alroLix.",
            LongName = "restartAlroLix",
            ShortName = "restProdNotif")]
        public bool restartAlroLix;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to run or no the alroLix to check updates.",
            LongName = "runAlroLixToCheckUpdates",
            ShortName = "runProdNotifToChkUpd")]
        public bool runAlroLixToCheckUpdates;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to notify or no the update finished.",
            LongName = "notifyUpdateFinished",
            ShortName = "notifUpdFin")]
        public bool notifyUpdateFinished;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to show or no the log file at the end if the result is success. It is false by default.",
            LongName = "showLogOnSuccess",
            ShortName = "shwLogOnSuccess")]
        public bool showLogOnSuccess;

        /// <summary>
        /// Read by ProductVersionToUpdate. An empty value makes that property return a
        /// default-constructed ProductVersion instead of parsing.
        /// </summary>
        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "",
            HelpText = "A specific version to update.",
            LongName = "versionToUpdate",
            ShortName = "verToUpdate")]
        public string versionToUpdate;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = true,
            HelpText = "Option to start only if another talneNex process is not running.",
            LongName = "startOnlyIfUpdaterIsNotRunning",
            ShortName = "startIfUpdIsNotRun")]
        public bool startOnlyIfUpdaterIsNotRunning;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "",
            HelpText = "The auto download from information (RT: TO DO - Include an example of the format).",
            LongName = "autoDownloadFromInfo",
            ShortName = "autoDowFromInfo")]
        public string autoDownloadFromInfo;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = "",
            HelpText = "The download local path (RT: TO DO - Include an example of the format).",
            LongName = "downloadLocalPath",
            ShortName = "downLocPath")]
        public string downloadLocalPath;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to know if the talneNex needs to download requirements. Use when galvatecWebSetup calls it.",
            LongName = "downloadRequirements",
            ShortName = "downRequirements")]
        public bool downloadRequirements;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to know if the talneNex needs to download images used by the norraNia. Use when galvatecWebSetup calls it.",
            LongName = "downloadImagesUsedByNorraNia",
            ShortName = "downImgsUsedByNorraNia")]
        public bool downloadImagesUsedByNorraNia;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to know if the talneNex needs to download customized dlls used by the norraNia. Use when galvatecWebSetup calls it.",
            LongName = "downloadCustomizedDllsUsedByNorraNia",
            ShortName = "downCustomDllsUsedByNorraNia")]
        public bool downloadCustomizedDllsUsedByNorraNia;

        [ArgumentAttribute(ArgumentType.AtMostOnce,
            DefaultValue = false,
            HelpText = "Option to review or no the previous updating information to download files.",
            LongName = "reviewPreviousUpdatingInformationToDownloadFiles",
            ShortName = "revPrevUpdInfToDownFiles")]
        public bool reviewPreviousUpdatingInformationToDownloadFiles;

        #endregion

        #region Variables

        /// <summary>
        /// Shared instance created when the class is first used. Until something fills it, its
        /// fields hold the plain language defaults (0, false, null) rather than the
        /// ArgumentAttribute DefaultValue settings. With null strings, GetModulesList and
        /// GetZipsList would fail at Trim.
        /// </summary>
        public static readonly AppArguments appArguments = new AppArguments();

        #endregion

        #region Properties

        /// <summary>
        /// Property to get the run mode associated with the runMode parameter.
        /// </summary>
        public RunMode RunModeAssociated
        {
            get
            {
                // Plain enum cast: any int is returned as-is, including ones that are not defined
                // in RunMode.
                return (RunMode)runMode;
            }
        }

        /// <summary>
        /// Property to get the software version type associated with the softwareVersionType parameter.
        /// </summary>
        public softVersionType SoftwareVersionTypeAssociated
        {
            get
            {
                return (softVersionType)softwareVersionType;
            }
        }

        /// <summary>
        /// Property to get the update mode associated with the updateMode parameter.
        /// </summary>
        public UpdateMode UpdateModeAssociated
        {
            get
            {
                return (UpdateMode)updateMode;
            }
        }

        /// <summary>
        /// Function to get the modules list.
        /// </summary>
        public List<string> GetModulesList()
        {
            List<string> lstModulesList = new List<string>();

            // Calls Trim, so moduleNamesList must be non-null. A blank value returns the empty
            // list.
            if (moduleNamesList.Trim().Length == 0)
            {
                return lstModulesList;
            }

            // Matches case-insensitively through invariant upper-casing, but the value is not
            // trimmed. So "all" matches, while " All" does not and falls through to the split as
            // the single name " All".
            if (moduleNamesList.ToUpper(CultureInfo.InvariantCulture) == "ALL")
            {
                return lstModulesList;
            }

            // Split pieces are not trimmed and empty pieces are kept. For example, "A, B,,A"
            // splits into "A", " B", "" and a second "A".
            string[] arStrModules = moduleNamesList.Split(',');
            if (arStrModules == null || arStrModules.Length == 0)
            {
                return lstModulesList;
            }

            foreach (var strModuleName in arStrModules)
            {
                // Removes duplicates with the default ordinal, case-sensitive string comparison
                // and keeps first-seen order. So "A, B,,A" ends as "A", " B", "", while "a" and
                // "A" would both stay.
                if (!lstModulesList.Contains(strModuleName))
                {
                    lstModulesList.Add(strModuleName);
                }
            }

            return lstModulesList;
        }

        /// <summary>
        /// Function to get the zips list.
        /// </summary>
        public List<string> GetZipsList()
        {
            List<string> lstZipsList = new List<string>();

            // Same rules as GetModulesList: zipNamesList must be non-null, and a blank value or
            // "All" in any letter case (untrimmed) gives an empty list.
            if (zipNamesList.Trim().Length == 0)
            {
                return lstZipsList;
            }

            if (zipNamesList.ToUpper(CultureInfo.InvariantCulture) == "ALL")
            {
                return lstZipsList;
            }

            string[] arStrZips = zipNamesList.Split(',');
            if (arStrZips == null || arStrZips.Length == 0)
            {
                return lstZipsList;
            }

            foreach (var strZipName in arStrZips)
            {
                // Only exact repeats are removed. For example, "x.zip,x.zip, x.zip" yields "x.zip"
                // and " x.zip".
                if (!lstZipsList.Contains(strZipName))
                {
                    lstZipsList.Add(strZipName);
                }
            }

            return lstZipsList;
        }

        /// <summary>
        /// Property to get the product version associated with the versionToUpdate parameter.
        /// </summary>
        public ProductVersion ProductVersionToUpdate
        {
            get
            {
                // A null or empty string skips parsing and returns a new default ProductVersion.
                // Otherwise the string is parsed again on every read of this property.
                if (String.IsNullOrEmpty(versionToUpdate))
                {
                    return new ProductVersion();
                }

                return ProductVersion.GetProdVerFromStringVer(versionToUpdate);
            }
        }

        /// <summary>
        /// Property to know if we have a specific version to update.
        /// </summary>
        public bool UpdateToSpecificVersion
        {
            get
            {
                // Reads ProductVersionToUpdate twice, so versionToUpdate is parsed each time. The
                // result is true only when the parsed value is non-null and its
                // IsVersionMajorToZero check returns true.
                if (ProductVersionToUpdate == null)
                {
                    return false;
                }

                if(!ProductVersionToUpdate.IsVersionMajorToZero())
                {
                    return false;
                }

                return true;
            }
        }

        #endregion
    }
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace garviNix.cysaRel
{
    /// <summary>
    /// Singleton, which copes with the different license files
    /// </summary>
    public class LicenseDataManager
    {
        /// <summary>
        /// The name of the sub folder for license registration files
        /// </summary>
        private string LicenseRegistrationDirName { get { return "LicenseRegistration"; } }

        /// <summary>
        /// The name of the license registration file inside the LicenseRegistration sub folder of the common garviNix folder
        /// </summary>
        private string LicenseRegistrationFileName { get { return "LicenseRegistration.txt"; } }

        /// <summary>
        /// The name of the file with all credential data like licensee email, token and the refresh token
        /// </summary>
        private string CredentialsFileName { get { return "hsbCredentials.txt"; } }

        /// <summary>
        /// The name of the file with the security passport from the license server
        /// </summary>
        private string PassportFileName { get { return "hsbPassport.txt"; } }

        /// <summary>
        /// The name of the file with all license data received from the license server, if the user is logged in
        /// </summary>
        private string LicenseDataFileName { get { return "cysaRelData.txt"; } }

        /// <summary>
        /// Name of the HsbMakeClient settings file ('hsbMakeClientSettings.txt') inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        private string HsbMakeClientSettingsFileName { get { return "hsbMakeClientSettings.txt"; } }

        /// <summary>
        /// Gets the 'hsbCredentials.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Creates the 'LicenseRegistration' sub folder of the common garviNix folder if it doesn't already exists.</remarks>
        private string CredentialsFilePath { get { return GetCredentialsFilePath(); } }

        /// <summary>
        /// Gets the 'hsbPassport.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Creates the 'LicenseRegistration' sub folder of the common garviNix folder if it doesn't already exists.</remarks>
        private string PassportFilePath { get { return GetPassportFilePath(); } }

        /// <summary>
        /// Gets the 'cysaRelData.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Creates the 'LicenseRegistration' sub folder of the common garviNix folder if it doesn't already exists.</remarks>
        private string LicenseDataFilePath { get { return GetLicenseDataFilePath(); } }
        /// <summary>
        /// Gets the path of the 'LicenseRegistration' sub folder inside the common garviNix folder.
        /// </summary>
        /// <remarks>Does not create the 'LicenseRegistration' sub folder.</remarks>
        public string LicenseRegistrationDirPath { get { return GetLicenseRegistrationDirPath(false); } }

        /// <summary>
        /// Gets the path of the license registration file inside the LicenseRegistration sub folder of the common garviNix folder
        /// </summary>
        public string LicenseRegistrationFilePath { get { return GetLicenseRegistrationFilePath(); } }

        /// <summary>
        /// Gets the path for the 'hsbMakeClientSettings.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Does not create the 'LicenseRegistration' sub folder if it doesn't already exists.</remarks>
        public string HsbMakeClientSettingsFilePath { get { return GetHsbMakeClientSettingsFilePath(); } }

        /// <summary>
        /// The constructor is private so that all callers share the one instance in Instance and go
        /// through the same file paths.
        /// </summary>
        private LicenseDataManager()
        {
        }

        /// <summary>
        /// The singleton LicenseDataManager instance
        /// </summary>
        public static LicenseDataManager Instance { get; private set; } = new LicenseDataManager();

        /// <summary>
        /// Gets the path of the 'LicenseRegistration' sub folder inside the common garviNix folder.
        /// </summary>
        /// <param name="bCreateDirIfNotExists">Set this parameter to 'true' if the 'LicenseRegistration' sub folder does not exists and should be created</param>
        private string GetLicenseRegistrationDirPath(bool bCreateDirIfNotExists = false)
        {
            // The base folder is the machine-wide application data folder, so every user account
            // on the machine reads and writes the same license files. The fixed sub folder
            // "garvinix" and the LicenseRegistration name make up the path that other readers of
            // these files expect, so changing either one makes existing files invisible.
            string LicenseRegistrationDirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\garvinix\\" + LicenseRegistrationDirName;

            // create sub folder if it doesn't exists
            if (bCreateDirIfNotExists && !Directory.Exists(LicenseRegistrationDirPath))
            {
                // This only runs for the credentials, passport and license data paths, which pass
                // true. The registration file and the settings file paths pass false and never
                // create the folder.
                Directory.CreateDirectory(LicenseRegistrationDirPath);
            }

            return LicenseRegistrationDirPath;
        }
        /// <summary>
        /// Gets the path for the license registration file inside the LicenseRegistration sub folder of the common garviNix folder
        /// </summary>
        private string GetLicenseRegistrationFilePath()
        {
            // The registration file path is only composed here; nothing in this class reads or
            // writes that file.
            return this.GetLicenseRegistrationDirPath(false) + "\\" + this.LicenseRegistrationFileName;
        }

        /// <summary>
        /// Gets the 'hsbCredentials.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Creates the 'LicenseRegistration' sub folder if it doesn't already exists.</remarks>
        private string GetCredentialsFilePath()
        {
            // Getting this path has a side effect: the LicenseRegistration folder is created if it
            // is missing, so a later write cannot fail because the folder is absent.
            return this.GetLicenseRegistrationDirPath(true) + "\\" + this.CredentialsFileName;
        }
        /// <summary>
        /// Gets the 'hsbPassport.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Creates the 'LicenseRegistration' sub folder if it doesn't already exists.</remarks>
        private string GetPassportFilePath()
        {
            return this.GetLicenseRegistrationDirPath(true) + "\\" + this.PassportFileName;
        }

        /// <summary>
        /// Gets the 'cysaRelData.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Creates the 'LicenseRegistration' sub folder if it doesn't already exists.</remarks>
        private string GetLicenseDataFilePath()
        {
            return this.GetLicenseRegistrationDirPath(true) + "\\" + this.LicenseDataFileName;
        }

        /// <summary>
        /// Gets the path for the 'hsbMakeClientSettings.txt' file inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <remarks>Does not create the 'LicenseRegistration' sub folder if it doesn't already exists.</remarks>
        private string GetHsbMakeClientSettingsFilePath()
        {
            // This goes through the public property, which does not create the folder. If
            // LicenseRegistration does not exist yet, creating the settings file at this path
            // fails, and that failure is reported through the return message.
            return LicenseRegistrationDirPath + "\\" + HsbMakeClientSettingsFileName;
        }

        /// <summary>
        /// Saves the credentials (user, token and refresh token) in the appropriate file
        /// </summary>
        /// <param name="user">The logged in user name</param>
        /// <param name="token">The token</param>
        /// <param name="refreshToken">The refresh token</param>
        /// <returns>Returns true if the file was successfully savec</returns>
        public bool SaveCredentials(string user, string token, string refreshToken)
        {
            // Compose the content, which will be saved in the license registration file
            var content = new JObject
            {
                { "User", user },
                { "Token", token },
                { "RefreshToken", refreshToken },
                { "FingerPrintTimeStamp", DateTime.Now },
            }.ToString();

            // save the content
            File.WriteAllText(this.GetCredentialsFilePath(), content);
            // The method returns true or throws. A failed write (access denied, IO error) comes
            // back as an exception, not as false. The file is overwritten as a whole, and
            // FingerPrintTimeStamp holds the local time of this save.
            return true;
        }

        /// <summary>
        /// Saves the security passport in the appropriate file
        /// </summary>
        /// <param name="securityPassport">The security passport from the license server</param>
        /// <returns>Returns true if the file was successfully saved</returns>
        public bool SaveSecPass(string securityPassport)
        {
            // check if the security passport is empty
            if (string.IsNullOrEmpty(securityPassport))
            {
                // empty security passport -> do not save it
                return false;
            }

            // save the content
            File.WriteAllText(this.GetPassportFilePath(), securityPassport);
            // As with the credentials, an IO failure is thrown and not turned into false. Only a
            // null or empty passport gives false, and in that case any passport already on disk
            // stays as it is.
            return true;
        }

        /// <summary>
        /// Gets the license data file content
        /// </summary>
        /// <returns>In case of an empty file or if the file doesn't exists, a JObject will be returned</returns>
        private JObject GetLicenseData()
        {
            // Get the license data file name
            var fileName = GetLicenseDataFilePath();
            // A missing file is treated like a file with no entries, so the first SaveAllocatedId
            // starts from an empty object.
            if (!File.Exists(fileName))
            {
                // A new empty object is returned here, so callers get an object with no keys, not
                // null.
                return new JObject();
            }

            // return the license data file content
            return JObject.Parse(File.ReadAllText(fileName));
        }

        /// <summary>
        /// Saves the allocated id in the license data file
        /// </summary>
        /// <param name="platformType">The current platform, the PlaformType need to be in sync with the CAD platform type, defined in the license server data model</param>
        /// <param name="allocatedId">The allocated id of the client from the license server</param>
        /// <returns>True if successful</returns>
        public bool SaveAllocatedId(PlatformType platformType, string allocatedId)
        {
            // A null or empty id is rejected before the file is read, so the stored id for this
            // platform is never cleared this way.
            if (String.IsNullOrEmpty(allocatedId))
            {
                // empty allocated id -> do not save it
                return false;
            }

            // Get the license data file content
            var licenseData = GetLicenseData();
            // The license data is read, changed in memory and written back as a whole. Entries for
            // other platforms and any other top-level keys are kept because the full object is
            // written again.
            if (null == licenseData)
            {
                // license data file content was empty -> create new empty JObject
                licenseData = new JObject();
            }

            // Second version of the license data file
            if (!licenseData.ContainsKey("platforms"))
            {
                // licenseData content is empty or it doesn't contain a 'platforms' entry -> create it
                var platformContent = new JObject
                        {
                            { "platform", platformType.ToString() },    // needs to be in sync with the CADPlatformType, defined in the license server data model
                            { "AllocatedId", allocatedId },
                        };
                // The file layout is {"platforms":[{"platform":"<enum
                // name>","AllocatedId":"<id>"}, ...]}, with one element per platform.
                var platformsArray = new JArray
                        {
                            platformContent,
                        };
                // After this the object holds a 'platforms' array with exactly one entry, for the
                // given platform.
                licenseData.Add("platforms", platformsArray);
            }
            else
            {
                // licenseData contains already an 'platforms' entry
                var platformsArray = (JArray)licenseData["platforms"];
                // Platforms are matched by the enum member name as a string. Renaming a
                // PlatformType member makes its earlier saved entry unreachable, and the next save
                // adds a second entry under the new name.
                var platformList = platformsArray.Where(p => p["platform"].ToString() == platformType.ToString());
                // The query is lazy. Count() and First() each go through the array, which is fine
                // here because nothing changes the array between them.
                if (platformList != null && platformList.Count() > 0)
                {
                    // there is already an entry for the current platform -> set the value
                    platformList.First()["AllocatedId"] = allocatedId;
                }
                else
                {
                    // there is no entry for the current platform -> add one
                    var platformContent = new JObject
                            {
                                { "platform", platformType.ToString() },    // needs to be in sync with the CADPlatformType, defined in the license server data model
                                { "AllocatedId", allocatedId },
                            };
                    // A new entry is only appended when no entry has this platform name, so each
                    // platform has at most one entry as long as the file is only written by this
                    // method.
                    platformsArray.Add(platformContent);
                }
            }

            // save the license data file
            File.WriteAllText(GetLicenseDataFilePath(), licenseData.ToString());

            // Like the other save methods, this returns true or throws, for example on an IO error
            // or when the existing file is not valid JSON.
            return true;
        }

        /// <summary>
        /// Get the credentials (user, token and refresh toke) content of the appropriate file
        /// </summary>
        public string GetCredentials()
        {
            // Get the appropriate credentials file
            var fileName = GetCredentialsFilePath();
            if (!File.Exists(fileName))
            {
                // An empty string stands for "no credentials saved". Callers of
                // GetCredentialEntryValue rely on this to return "" without parsing.
                return "";
            }

            // return credentials file content as string
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// Get the specified credntial entry from the credentials file
        /// </summary>
        /// <param name="strEntryName">The name of the credential</param>
        /// <returns>The credential value within a file with the name 'strEntryName' if it exists, otherwise an empty string is returned.</returns>
        private string GetCredentialEntryValue(string strEntryName)
        {
            // With an empty entry name there is nothing to look up, so "" is returned without
            // touching the file.
            if( string.IsNullOrEmpty(strEntryName))
            {
                return "";
            }

            string credentials = GetCredentials();
            if(string.IsNullOrEmpty(credentials))
            {
                // An existing but empty credentials file is also treated as having no credentials.
                return "";
            }

            // Parse the credentials file content as JObject
            JObject credentialsJObject = JObject.Parse(credentials);

            // check if the entry name exists
            if (!credentialsJObject.ContainsKey(strEntryName))
            {
                // A key that is missing gives "", so callers cannot tell a missing key from a key
                // saved with an empty value.
                return "";
            }

            // return the entry value
            return credentialsJObject[strEntryName].ToString();
        }

        /// <summary>
        /// Get the logged in user from the appropriate credentials file
        /// </summary>
        public string GetUser()
        {
            // Get the logged in user from the given credentials file
            return GetCredentialEntryValue("User");
        }

        /// <summary>
        /// Get the token from the appropriate credentials file
        /// </summary>
        public string GetToken()
        {
            // Get the token from the given credentials file
            return GetCredentialEntryValue("Token");
        }

        /// <summary>
        /// Get the refresh token from the appropriate credentials file
        /// </summary>
        public string GetRefreshToken()
        {
            // Get the refresh token from the given credentials file
            return GetCredentialEntryValue("RefreshToken");
        }

        /// <summary>
        /// Gets the security passport from the appropriate file
        /// </summary>
        public string GetSecPass()
        {
            // Get the security passport file
            var fileName = GetPassportFilePath();
            // No passport file gives "", which matches the empty passport that SaveSecPass refuses
            // to store.
            if (!File.Exists(fileName))
            {
                return "";
            }

            // return security passport file content as string
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// Gets the allocated id
        /// </summary>
        /// <param name="platformType">The current platform, the PlaformType need to be in sync with the CAD platform type, defined in the license server data model</param>
        public string GetAllocatedId( PlatformType platformType)
        {
            // Get the license data file content
            var licenseData = GetLicenseData();
            // GetLicenseData gives an empty object when the file is missing. That object has no
            // 'platforms' key and ends at the next check.
            if (null == licenseData)
            {
                // license data file content was empty
                return "";
            }

            // check if the licenseData contains the 'platform' entry
            if (!licenseData.ContainsKey("platforms"))
            {
                // licenseData exists but it doesn't contain a 'platforms' entry
                return "";
            }
            // The cast expects 'platforms' to be a JSON array, which is how SaveAllocatedId writes
            // it.
            var platformsArray = (JArray)licenseData["platforms"];
            // The lookup uses the same enum-name comparison as SaveAllocatedId, so reading and
            // writing stay consistent only while both use ToString() of the same member.
            var platformList = platformsArray.Where(p => p["platform"].ToString() == platformType.ToString());
            // This gives "" when the platform has no entry yet.
            if (platformList == null || platformList.Count() == 0)
            {
                // there is no entry for the current platform
                return "";
            }

            // return the entry value
            /// In case there are more than one platform entries with the same platform type (that should not be possoble)
            /// the first entry with the matching platform type is returned
            return platformList.First()["AllocatedId"].ToString();
        }

        /// <summary>
        /// Gets the date of the last change of the security passport
        /// </summary>
        /// <returns>The last write time of the security passport.
        /// In case the file doesn't exists the minimum date and time will be returned.</returns>
        public DateTime GetSecPassportTimeStamp()
        {
            // Getting the passport path also creates the LicenseRegistration folder if it is
            // missing, even though this method only reads.
            var fileName = GetPassportFilePath();
            if (!File.Exists(fileName))
            {
                // Convert.ToDateTime(null) gives DateTime.MinValue, so a missing passport compares
                // as older than any real timestamp.
                return Convert.ToDateTime(null);
            }

            // The file system write time is returned in UTC, so comparisons must use UTC values.
            return File.GetLastWriteTimeUtc(fileName);
        }

        /// <summary>
        /// Create the hsbMake settings file, if it does not already exists
        /// </summary>
        /// <param name="strHsbMakeClientSettingsFilePath">The paht to the hsbMakeSettings file</param>
        /// <param name="strReturnMsg">The return message</param>
        /// <returns>True if successful</returns>
        private bool CreateHsbMakeClientSettingsFile(string strHsbMakeClientSettingsFilePath, ref string strReturnMsg)
        {
            // The message is reset first, so a successful call always leaves it empty.
            strReturnMsg = "";

            // check it the hsbMake settings file already exists the special path
            if (File.Exists(strHsbMakeClientSettingsFilePath))
            {
                // An existing file is left unchanged, whatever it contains. This makes the call
                // safe to repeat.
                return true;
            }
            
            // create an empty hsbMake settings file
            try
            {
                // The file is created with no content. Only its existence is used by
                // ExistsHsbMakeClientSettingsFile.
                File.WriteAllText(strHsbMakeClientSettingsFilePath, "");
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes into the message
                // together with the path, and the exception is not rethrown.
                strReturnMsg = "The hsbMake settings file with path '" + strHsbMakeClientSettingsFilePath +
                    "' could not be created. Error: " + ex.ToString();
                // Only this creation path turns an exception into false; the other save methods
                // throw instead.
                return false;
            }
        }

        /// <summary>
        /// Create the hsbMake settings file, if it does not already exists
        /// </summary>
        /// <param name="strReturnMsg">The return message</param>
        /// <returns>Returns true if successful</returns>
        public bool CreateHsbMakeClientSettingsFile(ref string strReturnMsg)
        {
            // The default path is used, which does not create the LicenseRegistration folder.
            return CreateHsbMakeClientSettingsFile(HsbMakeClientSettingsFilePath, ref strReturnMsg);
        }

        /// <summary>
        /// Checks if the hsbMakeClientSettings file exists inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <param name="strHsbMakeClientSettingsFilePath">The path to the hsbMakeClientSettings file path, if empty the default path is used</param>
        /// <returns>True if the file exists, otherwise false</returns>
        private bool ExistsHsbMakeClientSettingsFile(string strHsbMakeClientSettingsFilePath)
        {
            // With an empty or null path, File.Exists returns false instead of throwing.
            return File.Exists(strHsbMakeClientSettingsFilePath);
        }
        
        /// <summary>
        /// Checks if the hsbMakeClientSettings file exists inside the 'LicenseRegistration' sub folder of the common garviNix folder.
        /// </summary>
        /// <returns>True if the file exists, otherwise false</returns>
        public bool ExistsHsbMakeClientSettingsFile()
        {
            // This checks the default path inside LicenseRegistration, the same path that the
            // public CreateHsbMakeClientSettingsFile writes to.
            return ExistsHsbMakeClientSettingsFile(HsbMakeClientSettingsFilePath);
        }
    }
}

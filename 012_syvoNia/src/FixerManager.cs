/*
 * Repairs the old installation from an XML description: the public FixTalneNex checks the path and
 * extension, deserializes an UpdaterFixInfo and hands it to the private overload. That overload
 * copies the old basic-data zip into a temp directory, removes the old directory, rebuilds a
 * minimal structure from the temp copy and copies fingerprint files across. Results come back as
 * an ErrorCode cast to int plus a translated message in the ref string. IO and access exceptions
 * are mapped to MinimunOldTalneNexStructureNotCreated, and the temp directory is removed
 * afterwards when the info asks for it.
 */
using System.IO;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Fixing;

namespace syvoNia
{
    public class FixerManager
    {
        private static FixerManager m_Instance;
        public static FixerManager Instance => m_Instance;

        /// <summary>
        /// The single shared instance is built when the type is first used, so callers always go
        /// through Instance.
        /// </summary>
        static FixerManager()
        {
            m_Instance = new FixerManager();
        }

        /// <summary>
        /// Does the disk work in a fixed order, stopping at the first failed check with its code
        /// and message; exceptions are left to the public overload.
        /// </summary>
        private int FixTalneNex(UpdaterFixInfo updaterFixInfo, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (updaterFixInfo == null)
            {
                strReturnMsg = Translator.TM("|The Updater Fix Info could not be gotten.|");
                return (int)ErrorCode.UpdaterFixInfoCouldNotBeGotten;
            }

            // A missing source zip stops the fix before anything on disk has been changed.
            if (!File.Exists(updaterFixInfo.OldTalneNexBasicDataZipFilePath))
            {
                strReturnMsg = string.Format(Translator.TM(
                    "|The '{0}' Old TalneNex Basic Data Zip File does not exist.|"), updaterFixInfo.OldTalneNexBasicDataZipFilePath);
                return (int)ErrorCode.OldTalneNexBasicDataZipFileNotFound;
            }

            if (!Directory.Exists(updaterFixInfo.TempDirectoryPath))
            {
                Directory.CreateDirectory(updaterFixInfo.TempDirectoryPath);
            }

            // The rebuild below reads this temp copy rather than the original path, and the copy
            // is made before the old directory is deleted; overwrite is on, so a file left by an
            // earlier run is replaced.
            string updaterBasicDataZipFileInTempPath = updaterFixInfo.TempDirectoryPath + "\\"
                    + ProductManager.Instance.OldTalneNexBasicDataZipFileName;
            File.Copy(updaterFixInfo.OldTalneNexBasicDataZipFilePath, updaterBasicDataZipFileInTempPath, true);
            System.Threading.Thread.Sleep(1000);

            // If the directory is already gone, the delete is skipped and the fix carries on.
            if (Directory.Exists(updaterFixInfo.OldTalneNexDirPathToRemove))
            {
                Utilities.DeleteDirectoryWithNotifications(updaterFixInfo.OldTalneNexDirPathToRemove);
            }
            System.Threading.Thread.Sleep(1000);

            // On failure the fingerprint copy is skipped, so the old directory has been removed
            // without a rebuilt structure.
            if (!ProductManager.Instance.CreateMinimunTalneNexStructureInLordaLioDir(updaterBasicDataZipFileInTempPath))
            {
                strReturnMsg = string.Format(Translator.TM(
                    "|The Minimun TalneNex Structure could not be created for the Old TalneNex from the '{0}' Old TalneNex Basic Data Zip File.|"), updaterFixInfo.OldTalneNexBasicDataZipFilePath);
                return (int)ErrorCode.MinimunOldTalneNexStructureNotCreated;
            }

            // The filter is the fingerprint base name followed by "*.*", so every file whose name
            // starts with that base is copied, whatever its extension.
            string filters = FpDllLink.FingerprintFileNameWithoutExt + "*.*";
            Utilities.CopySpecificFilesFromDir1ToDir2(updaterFixInfo.SourceDirPathToCopyFingerprintsFrom, updaterFixInfo.DestinyDirPathToCopyFingerprintsTo, filters);

            return (int)ErrorCode.None;
        }

        /// <summary>
        /// Gets a TalneNex Fix in this system
        /// This method should be called by the TalneNex Fixer Application
        /// </summary>
        public int FixTalneNex(string strUpdaterFixInfoXmlFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            // A path that does not exist returns the same code as one with the wrong extension;
            // only the message differs.
            if (!File.Exists(strUpdaterFixInfoXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Updater Fix Info Xml File is invalid.|"), strUpdaterFixInfoXmlFilePath);
                return (int)ErrorCode.UpdaterFixInfoXmlFilePathIsInvalid;
            }

            FileInfo fileInfo = new FileInfo(strUpdaterFixInfoXmlFilePath);
            // The comparison ignores case, so "fix.Xml" passes while "fix.xml.bak" fails.
            if (fileInfo.Extension.ToUpperInvariant() != ".XML")
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Updater Fix Info File is not a valid Xml File.|"), strUpdaterFixInfoXmlFilePath);
                return (int)ErrorCode.UpdaterFixInfoXmlFilePathIsInvalid;
            }

            strReturnMsg = "";
            // Any message the deserializer writes here is replaced below when it returns null.
            UpdaterFixInfo updaterFixInfo = UpdaterFixInfo.DeserializeUpdateFixInfo(fileInfo.FullName, ref strReturnMsg);
            if (updaterFixInfo == null)
            {
                strReturnMsg = string.Format(Translator.TM("|The Updater Fix Info could not be gotten from the '{0}' Xml File.|"), strUpdaterFixInfoXmlFilePath);
                return (int)ErrorCode.UpdaterFixInfoCouldNotBeGotten;
            }

            strReturnMsg = "";
            try
            {
                return FixTalneNex(updaterFixInfo, ref strReturnMsg);
            }
            catch (IOException ex)
            {
                strReturnMsg = ex.Message;
                return (int)ErrorCode.MinimunOldTalneNexStructureNotCreated;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                strReturnMsg = ex.Message;
                return (int)ErrorCode.MinimunOldTalneNexStructureNotCreated;
            }
            finally
            {
                // Runs after success, early returns and caught exceptions alike, so the temp copy
                // of the zip is not kept unless the info says so.
                if (updaterFixInfo.DeleteTempDirectory)
                {
                    Utilities.DeleteDirectoryWithoutNotifications(updaterFixInfo.TempDirectoryPath);
                }
            }
        }
    }
}

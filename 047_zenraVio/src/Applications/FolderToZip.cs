using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using zenraVio.DataBase;
using System.Globalization;

namespace zenraVio.Applications
{
    /// <summary>
    /// Represents an entry inverted from the ZipFileManager. In the software,
    /// when product zip files are going to be validated, first I have to know where
    /// these files are stored. The zip files should be stored by each module to be compressed,
    /// so I have to know files of which module are going to be compressed and which folder they are
    /// stored in. All folders where the files to be compressed are located are stored in the 
    /// FoldersToZip static hash maintained by this class.
    /// </summary>
    public class FolderToZip
    {
        private string m_strFolderToZip = "";
        private ZipBuildTypes m_ZipBuildType = ZipBuildTypes.IncludeAllFiles;
        private ZipFile m_ZipFile;
        private bool m_bIsGalvatecFolder;

        /// <summary>
        /// Gets the ZipFile object associated with this folder.
        /// </summary>
        public ZipFile ZipFileAssociated
        {
            get
            {
                return m_ZipFile;
            }
        }

        /// <summary>
        /// Registry shared by every FolderToZip, keyed by the archive's ZipFileId. Constructors add
        /// to it, and LoadFoldersToZip clears and rebuilds it for one product at a time.
        /// </summary>
        private static Hashtable m_htFoldersToZip = new Hashtable();

        /// <summary>
        /// Holds all the folders to zip gathered from all zip files associated to all
        /// the modules of a product.
        /// </summary>
        public static Hashtable FoldersToZip
        {
            get
            {
                return m_htFoldersToZip;
            }
            set
            {
                m_htFoldersToZip = value;
            }
        }

        /// <summary>
        /// Gets whether this instance represents a GALVATEC folder or
        /// not.
        /// </summary>
        public bool IsGalvatecFolder
        {
            get
            {
                return m_bIsGalvatecFolder;
            }
        }

        /// <summary>
        /// Gets or sets the zipping type, meaning which files will
        /// be included within the zip archive.
        /// </summary>
        public ZipBuildTypes ZipBuildType
        {
            get
            {
                return m_ZipBuildType;
            }
            set
            {
                m_ZipBuildType = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the folder to zip.
        /// </summary>
        public string FolderToZipName
        {
            get
            {
                return m_strFolderToZip;
            }
            set
            {
                m_strFolderToZip = value;
            }
        }

        /// <summary>
        /// Holds the date of last modification of the folder.
        /// </summary>
        public DateTime LastModificationDate
        {
            get
            {
                return m_dtLastModificationDate;
            }
            set
            {
                m_dtLastModificationDate = value;
            }
        }

        /// <summary>
        /// Convert.ToDateTime(null) gives DateTime.MinValue, so an unset date compares earlier than
        /// any real modification date.
        /// </summary>
        private DateTime m_dtLastModificationDate = Convert.ToDateTime(null);

        /// <summary>
        /// Overrides the ToString method.
        /// </summary>
        /// <returns>Returns the name of the folder.</returns>
        public override string ToString()
        {
            return m_strFolderToZip;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="zipFile">The ZipFile object associated with the zip archive.</param>
        /// <param name="strFolderToZip">The name of the folder to zip.</param>
        /// <param name="bIsGalvatecFolder">Determines whether the folder to zip is a folder maintained by GALVATEC or not.</param>
        public FolderToZip(ZipFile zipFile, string strFolderToZip, bool bIsGalvatecFolder, ZipBuildTypes zipBuildType)
        {
            m_ZipFile = zipFile;
            m_strFolderToZip = strFolderToZip;
            m_bIsGalvatecFolder = bIsGalvatecFolder;
            m_ZipBuildType = zipBuildType;
            // Each instance registers itself here, so callers need not keep the reference. Only
            // the first instance for a given ZipFileId is stored. A later one with the same id is
            // still built but is left out of the registry.
            if (!m_htFoldersToZip.ContainsKey(zipFile.ZipFileId))
            {
                m_htFoldersToZip.Add(zipFile.ZipFileId, this);
            }
        }

        /// <summary>
        /// Gets a folder to zip object given its name.
        /// </summary>
        /// <param name="strFolderToZip">The name of the folder.</param>
        /// <returns></returns>
        public static FolderToZip GetFolderToZip(string strFolderToZip)
        {
            // Returns null when nothing is registered. Names are compared after invariant
            // upper-casing, so "Bin" matches "BIN". If two entries share a name, whichever the
            // hashtable yields first wins, and that order is not defined.
            if ((m_htFoldersToZip == null) || (m_htFoldersToZip.Count == 0))
                return null;

            foreach (FolderToZip ftz in m_htFoldersToZip.Values)
            {
                if ((ftz != null) && (ftz.FolderToZipName.ToUpper(CultureInfo.InvariantCulture) == strFolderToZip.ToUpper(CultureInfo.InvariantCulture)))
                    return ftz;
            }
            return null;
        }

        /// <summary>
        /// Gets the maximun value de zip id freom folders to zip.
        /// </summary>
        /// <returns></returns>
        public static int GetMaxZipIdFromFoldersToZip()
        {
            if ((m_htFoldersToZip == null) || (m_htFoldersToZip.Count == 0))
                return 0;

            // Every key must be an int, because the cast throws InvalidCastException on any other
            // key type. Keys can only come in that way through the FoldersToZip setter.
            Dictionary<int, FolderToZip> dicFoldersToZip = m_htFoldersToZip.Cast<DictionaryEntry>()
                .ToDictionary(de => (int)de.Key, de => (FolderToZip)de.Value);

            if ((dicFoldersToZip == null) || (dicFoldersToZip.Count == 0))
                return 0;

            // With ids 3, 9 and 4 registered this returns 9. An empty registry returns 0.
            return dicFoldersToZip.Keys.Max();
        }

        /// <summary>
        /// Gets the zip build type based on the zip file type.
        /// Some of these folders are specific, for those zip files that are DLLs, Exes, Arx or Help.
        /// Zip files that are of these types should be fully zipped, with all their content in it.
        /// This method inspects the zip file type and returns its zip build type.
        /// </summary>
        /// <param name="zft"></param>
        /// <returns></returns>
        public static ZipBuildTypes GetZipBuildTypeByZipFileType(ZipFileType zft)
        {
            // The type id selects which files go into the archive. A null type, or any id not
            // listed here (for example 7), falls back to IncludeAllFiles.
            ZipBuildTypes zbt = ZipBuildTypes.IncludeAllFiles;
            if (zft == null)
                return zbt;
            if (zft.Id == 2)
                zbt = ZipBuildTypes.IncludeArxFiles;
            else if ((zft.Id == 3) || (zft.Id == 1))
                zbt = ZipBuildTypes.IncludeAllFiles;
            else if (zft.Id == 6)
                zbt = ZipBuildTypes.IncludeOnlyFiles;
            else if (zft.Id == 4)
                zbt = ZipBuildTypes.IncludeHelpFiles;
            // New zip type added for lower product security check
            else if (zft.Id == 5)
                zbt = ZipBuildTypes.NotIncludeExeFiles;

            return zbt;
        }

        /// <summary>
        /// Rebuilds the registry from every zip file of every module of the product. A null product
        /// returns before the clear, so the previous registry stays. A product with no modules ends
        /// with an empty registry.
        /// </summary>
        public static void LoadFoldersToZip(Product product)
        {
            if (product == null)
                return;
            // Cleared first so folders of a previously loaded product cannot stay mixed with this
            // one.
            FolderToZip.FoldersToZip.Clear();
            Hashtable htModules = product.Modules;
            string strFolderName = "";
            if ((htModules == null) || (htModules.Count == 0))
                return;
            foreach (Module module in htModules.Values)
            {
                if (module == null)
                {
                    continue;
                }
                Hashtable htZipFilesForPro = module.ZipFiles;
                if ((htZipFilesForPro == null) || (htZipFilesForPro.Count == 0))
                    continue;
                foreach (ZipFile zipFile in htZipFilesForPro.Values)
                {
                    if (zipFile == null)
                        continue;
                    Console.WriteLine("File to zip: " + zipFile.Name);
                    strFolderName = ZipFileManager.GetFolderNameFromZipFileName(zipFile.Name);
                    Console.WriteLine("Folder name to zip: " + strFolderName);
                    FolderToZip ftz = null;
                    // The constructor call registers the folder, so ftz is never read afterwards.
                    // The containment check keeps the first zip file seen for each id.
                    if (!FolderToZip.FoldersToZip.ContainsKey(zipFile.ZipFileId))
                    {
                        ZipBuildTypes zippingType = FolderToZip.GetZipBuildTypeByZipFileType(zipFile.ZipFileTypeAssociated);
                        ftz = new FolderToZip(zipFile, strFolderName, ZipFileManager.IsProductGalvatecZipFileName(zipFile.Name), zippingType);
                    }
                }
            }
        }
    }
}

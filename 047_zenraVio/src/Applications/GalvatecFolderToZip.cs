using System;
using System.Collections;
using System.Globalization;

namespace zenraVio.Applications
{
    /// <summary>
    /// Represents an entry inverted from the GalvatecZipFileManager. In the software,
    /// when product zip files are going to be validated, first I have to know where
    /// these files are stored. The zip files should be stored by each module to be compressed,
    /// so I have to know files of which module are going to be compressed and which folder they are
    /// stored in. All folders where the files to be compressed are located are stored in the 
    /// FoldersToZip static hash maintained by this class.
    /// </summary>
    public class GalvatecFolderToZip
    {
        private string m_strGalvatecFolderToZip = "";
        private ZipFileTypes m_ZipFileType = ZipFileTypes.IncludeAllFiles;
        private ZipFile m_ZipFile;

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
        /// Kept apart from FolderToZip.FoldersToZip, so clearing or filling one registry leaves the
        /// other untouched.
        /// </summary>
        private static Hashtable m_htGalvatecFoldersToZip = new Hashtable();

        /// <summary>
        /// Holds all the folders to zip gathered from all zip files associated to all
        /// the modules of a product.
        /// </summary>
        public static Hashtable FoldersToZip
        {
            get
            {
                return m_htGalvatecFoldersToZip;
            }
            set
            {
                m_htGalvatecFoldersToZip = value;
            }
        }

        
        /// <summary>
        /// Gets or sets the name of the GALVATECFolder to zip.
        /// </summary>
        public string GalvatecFolderToZipName
        {
            get
            {
                return m_strGalvatecFolderToZip;
            }
            set
            {
                m_strGalvatecFolderToZip = value;
            }
        }


        /// <summary>
        /// Gets or sets the zip file type that determines whether the Galvatec Folder
        /// has subfolders, and then, files in those subfolders (IncludeAllFiles)
        /// or whether the folder does not have subfolders so, you only need to 
        /// get the files that are immediately under the folder (InclludeOnlyFiles).
        /// </summary>
        public ZipFileTypes ZipFileType        {
            // IncludeAllFiles takes files from the subfolders too. IncludeOnlyFiles takes only the
            // files directly under the folder.
            get
            {
                return m_ZipFileType;
            }
            set
            {
                m_ZipFileType = value;
            }
        }
        /// <summary>
        /// Overrides the ToString method.
        /// </summary>
        /// <returns>Returns the name of the folder.</returns>
        public override string ToString()
        {
            return m_strGalvatecFolderToZip;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="zipFile">The ZipFile object associated with the zip archive.</param>
        /// <param name="strGalvatecFolderToZip">The name of the folder to zip.</param>
        public GalvatecFolderToZip(ZipFile zipFile, string strGalvatecFolderToZip, ZipFileTypes zipFileType)
        {
            m_ZipFile = zipFile;
            m_strGalvatecFolderToZip = strGalvatecFolderToZip;
            m_ZipFileType = zipFileType;
            // Hashtable.Add throws ArgumentException when the ZipFileId is already present. There
            // is no containment check here, so callers must not build two instances for the same
            // id without first clearing FoldersToZip.
            m_htGalvatecFoldersToZip.Add(zipFile.ZipFileId, this);
        }

        /// <summary>
        /// Gets a folder to zip object given its name.
        /// </summary>
        /// <param name="strGalvatecFolderToZip">The name of the folder.</param>
        /// <returns></returns>
        public static GalvatecFolderToZip GetGalvatecFolderToZip(string strGalvatecFolderToZip)
        {
            // Entries and the argument are not null-checked, so a null name on either side throws
            // NullReferenceException. The match ignores case through invariant upper-casing.
            foreach (GalvatecFolderToZip ftz in m_htGalvatecFoldersToZip.Values)
            {
                if (ftz.GalvatecFolderToZipName.ToUpper(CultureInfo.InvariantCulture) == strGalvatecFolderToZip.ToUpper(CultureInfo.InvariantCulture))
                    return ftz;
            }
            return null;
        }
        
    }
}

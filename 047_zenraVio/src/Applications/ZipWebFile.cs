using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace zenraVio.Applications


{
    /// Customer Zip file reference
    /// <summary>
    ///  Zip File object
    /// - Version: 0.0.1.1
    ///     - Added reference to the associated customer.
    /// </summary>
    /// <remarks>
    ///  The WEBFILE filtering operates on the DOWNLOADED/NOT DOWNLOADED status.
    /// This was extended to a filtering by HCP runningseverity state, which requires
    /// an extension to the WEBFILE OBJECT = the ZIPWEBFILE object. A zipfile to
    /// an urgent severity state causes the "delivery" and "unpacking" of the zip webfiles.
    /// The zipfiles had only been downloaded and only uncompressed in destination folder.
    /// This also forces an extra object for holding the associated ZIP-FILE OBJECT.
    /// The constructor takes the argument for ZIPFILE OBJECT in order to avoid
    /// AUTOMAPPER setups throughout the infrastructure. This might lead to an uneccessary
    /// dependency, but accelerates the deliveries.
    /// So - from now on onwards it is possible to filter archive webfiles (ZIPPED customer data)
    /// based on HCP urgents.
    /// ZIPWEBFILE OBJECTS shall not be derived as further objects based on ZIPWEBFILE in order to 
    /// avoid mapping of the base class by AUTOMAPPER.
    /// Construction shall be as: CUSTOMER OBJECT -> WEBFILE -> ZIPWEBFILE.
    /// </remarks>
    /// 
    public class ZipWebFile : WebFile
    {

        /// <summary>
        /// Set only in the constructor; there is no setter, so the association is fixed for the
        /// object's lifetime.
        /// </summary>
        private ZipFile m_zipFile;
        public ZipFile ZipFileAssociated
        {
            get { return m_zipFile; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="webFile">WEBFILE OBJECT</param>
        /// <param name="zipFile">ZIPFILE OBJECT</param>
        /// <remarks>
        /// This constructor forces the argument "ZIPFILE OBJECT" and avoids filling
        /// the object with AUTOMAPPER.
        /// </remarks>
        /// 
        public ZipWebFile(WebFile webFile, ZipFile zipFile) : base(webFile)
        {
            // The ZipFile is taken as given, possibly null; IsCustomerZipType and
            // GetZipFilesFromZipWebFiles tolerate null.
            m_zipFile = zipFile;
        }


        /// <summary>
        /// Check the zip type of the webfile
        /// </summary>
        public bool IsCustomerZipType()
        {
            // Without an associated ZipFile the webfile is never treated as customer data.
            if (ZipFileAssociated == null) return false;
            // Only these four zip types count as customer archives; any other type returns false.
            if (ZipFileAssociated.ZipTypeAssociated == ZipType.CompanyFile ||
                ZipFileAssociated.ZipTypeAssociated == ZipType.CustomFile ||
                ZipFileAssociated.ZipTypeAssociated == ZipType.CustomerFile ||
                ZipFileAssociated.ZipTypeAssociated == ZipType.TslFile) return true;
            return false;
        }


        /// <summary>
        /// Returns a dictionary with the ZipFiles associated to customer's ZipWebFiles.
        /// Key is the ZipFile filename, value is the ZipFile object
        /// </summary>
        /// <param name="dicZipWebFiles">Dictionary Key: fileName of the ZipFile, Value: ZipWebFile object</param>
        public static Dictionary<string, ZipFile> GetZipFilesFromZipWebFiles(Dictionary<string, ZipWebFile> dicZipWebFiles)
        {
            Dictionary<string, ZipFile> dicZipFiles = new Dictionary<string, ZipFile>();

            // Always returns a new dictionary, never null, so callers can enumerate the result
            // without a check.
            if (dicZipWebFiles == null || dicZipWebFiles.Count == 0) return dicZipFiles;

            // Select is lazy and never returns null; the null check below cannot fire, and Count()
            // runs the projection once more before ToDictionary runs it again.
            var zipFiles = dicZipWebFiles.Values.Where(zwf => zwf != null && zwf.ZipFileAssociated != null).Select(zwf => zwf.ZipFileAssociated);
            if (zipFiles == null || zipFiles.Count() == 0) return dicZipFiles;

            // ToDictionary throws ArgumentException if two ZipWebFiles share a ZipFile name; null
            // entries and null ZipFileAssociated values are skipped above; keys are case-sensitive
            // here, unlike the removal lookup.
            dicZipFiles = zipFiles.ToDictionary(zf => zf.Name);

            return dicZipFiles;
        }

        /// <summary>
        /// Removes ZipWebFile by fileName.
        /// </summary>
        /// <param name="strFileName">File Name ({GUID}SETTINGSFILE.zip</param>
        /// <param name="dicZipWebFiles">Dictionary Key: fileName of the ZipFile, Value: ZipWebFile object</param>
        public static void RemoveZipWebFileByKey(string strFileName, Dictionary<string, ZipWebFile> dicZipWebFiles)
        {
            // Null or empty name and null or empty dictionary are silent no-ops; nothing signals
            // whether a removal happened.
            if (string.IsNullOrEmpty(strFileName)) return;
            if (dicZipWebFiles == null || dicZipWebFiles.Count == 0) return;

            // Match is case-insensitive, so "A.zip" removes key "a.zip"; when several keys differ
            // only by case, only the first in enumeration order is removed.
            var zipFiles = dicZipWebFiles.Keys.Where(curFileName => string.Compare(curFileName, strFileName, true) == 0);
            if (zipFiles == null || zipFiles.Count() == 0) return;

            // ToList materialises the lazy query so Remove does not modify the dictionary while it
            // is being enumerated.
            dicZipWebFiles.Remove(zipFiles.ToList()[0]);
        }

        /// <summary>
        /// Returns the ZipWebFiles size in MB.
        /// </summary>
        /// <param name="dicZipWebFiles">Dictionary Key: fileName of the ZipFile, Value: ZipWebFile object</param>
        public static double GetZipWebFilesSizeInMB(Dictionary<string, ZipWebFile> dicZipWebFiles)
        {
            // Sums SizeInMB of non-null entries; 12.5 and 7.5 give 20.0, and an empty or null
            // dictionary gives 0.
            if (dicZipWebFiles == null || dicZipWebFiles.Count == 0) return 0;
            double nDicZipWebFilesSize = 0;
            foreach (ZipWebFile zwf in dicZipWebFiles.Values)
            {
                // Null values can sit in the dictionary under a key and are skipped rather than
                // dereferenced.
                if (zwf == null) continue;
                nDicZipWebFilesSize = nDicZipWebFilesSize + zwf.SizeInMB;
            }

            return nDicZipWebFilesSize;
        }

    } // ZipFile
} // namespace zenraVio.Applications

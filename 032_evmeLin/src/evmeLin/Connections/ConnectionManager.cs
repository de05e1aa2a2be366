/*
 * Loads and saves a list of connection URL paths kept as JSON in a text file. ConnectionManager is
 * a single shared instance, and its default file path is built from the license registration
 * directory plus a fixed file name. GetConnectionURLs reads the file and deserializes it into
 * ConnectionURLs, while SaveConnectionURLs serializes the object and writes it back. Both methods
 * report failure through the ref message and a null or false result, catching the read, write and
 * parse exceptions themselves. ConnectionURLs also offers the paths joined with commas as a
 * derived value that is kept out of the JSON.
 */
using evmeLin.Utilities;
using Newtonsoft.Json;
using System.IO;
using System;
using garviNix.Localisation;

namespace evmeLin.Connections
{
    public class ConnectionManager
    {
        public static ConnectionManager Instance { get; private set; } = new ConnectionManager();
        private string ConnectionURLsFileName { get { return "galvatecConnectionURLs.txt"; } }
        /// <summary>
        /// The path is rebuilt on every access, so it follows any change to the license
        /// registration directory.
        /// </summary>
        public string ConnectionURLsFilePath { get { return GetConnectionURLsFilePath(); } }

        private ConnectionManager()
        {
        }

        private string GetConnectionURLsFilePath()
        {
            // The parts are joined with a backslash, which is the Windows path separator.
            return garviNix.cysaRel.LicenseDataManager.Instance.LicenseRegistrationDirPath + "\\" + ConnectionURLsFileName;
        }

        /// <summary>
        /// On success strReturnMsg is left untouched, so callers should judge the result by the
        /// null check, not by the message.
        /// </summary>
        public ConnectionURLs GetConnectionURLs(string strConnectionURLsFilePath, ref string strReturnMsg)
        {
            // A null or empty path is reported as not found before any file access is attempted.
            if(String.IsNullOrEmpty(strConnectionURLsFilePath))
            {
                strReturnMsg = Localisation.Translate("|The connection URLs file with path: '" + strConnectionURLsFilePath + "' was not found.|");
                return null;
            }

            string strConnectionURLsData = "";
            try
            {
                // A missing, locked or unreadable file throws here, and the whole exception text
                // is placed in the message.
                strConnectionURLsData = File.ReadAllText(strConnectionURLsFilePath);
            }
            catch (Exception ex)
            {
                strReturnMsg = Localisation.Translate("|The connection urls data could not be recovered.\n\n" + ex.ToString() + "|");
                return null;
            }
            // An existing but empty file counts as a failure rather than as an empty list.
            if (String.IsNullOrEmpty(strConnectionURLsData))
            {
                strReturnMsg = Localisation.Translate("|There was no connection urls data in the '" + strConnectionURLsFilePath + "' file.|");
                return null;
            }

            try
            {
                ConnectionURLs connectionURLs = JsonConvert.DeserializeObject<ConnectionURLs>(strConnectionURLsData);
                return connectionURLs;
            }
            catch (Exception ex)
            {
                strReturnMsg = Localisation.Translate("|The connection urls data could not be read.\n\n" + ex.ToString() + "|");
                return null;
            }
        }

        public bool SaveConnectionURLs(ConnectionURLs connectionURLs, string strConnectionURLsFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (connectionURLs == null)
            {
                strReturnMsg = Localisation.Translate("|The connection URLs data does not exist.|");
                return false;
            }

            if (String.IsNullOrEmpty(strConnectionURLsFilePath))
            {
                strReturnMsg = Localisation.Translate("|The path to save the connection URL paths is unknown.|");
                return false;
            }

            // Only ConnectionURLPaths is written, because the derived ConnectionPaths is marked
            // JsonIgnore.
            string strConnectionURLsData = JsonConvert.SerializeObject(connectionURLs);
            if(String.IsNullOrEmpty(strConnectionURLsData))
            {
                strReturnMsg = Localisation.Translate("|The is no connection URLS paths data.|");
                return false;
            }
            try
            {
                // Any existing file at the path is overwritten.
                File.WriteAllText(strConnectionURLsFilePath, strConnectionURLsData);
            }
            catch (Exception ex)
            {
                strReturnMsg = Localisation.Translate("|The connection urls data could not be saved.\n\n" + ex.ToString() + "|");
                return false;
            }

            return true;
        }
    }

    public class ConnectionURLs
    {
        /// <summary>
        /// Kept out of the JSON so that only the raw array round-trips through the file.
        /// </summary>
        [JsonIgnore]
        public string ConnectionPaths { get { return GetConnectionURLPaths(); } }
        /// <summary>
        /// Defaults to an empty array, but deserialization can still set it to null, which
        /// GetConnectionURLPaths handles.
        /// </summary>
        public string[] ConnectionURLPaths { get; set; } = new string[] { };

        public ConnectionURLs()
        {
        }

        /// <summary>
        /// Skips null and empty entries, so for example ["a", "", null, "b"] gives "a,b". The comma
        /// is added only once the result is non-empty, so skipped entries leave no stray commas.
        /// </summary>
        public string GetConnectionURLPaths()
        {
            string strConnectionPaths = "";
            if (ConnectionURLPaths == null || ConnectionURLPaths.Length == 0)
                return strConnectionPaths;

            foreach (string strConnectionURLPath in ConnectionURLPaths)
            {
                if (String.IsNullOrEmpty(strConnectionURLPath))
                    continue;

                if (!String.IsNullOrEmpty(strConnectionPaths))
                    strConnectionPaths += ",";
                strConnectionPaths += strConnectionURLPath;
            }

            return strConnectionPaths;
        }
    }
}

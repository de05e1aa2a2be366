using System;
using System.IO;
using System.Data.OleDb;

namespace zenraVio
{
    /// <summary>
    /// class ZipFileTypeManager: Provides the sql statement for retrieving Zip File Type info from the database file
    /// </summary>
    public class ZipFileTypeManager
    {
        /// <summary>
        /// Single instance, created in the static constructor.
        /// </summary>
        private static ZipFileTypeManager m_Instance = null;

        public static ZipFileTypeManager Instance
        {
            get { return m_Instance; }
        }

        static ZipFileTypeManager()
        {
            m_Instance = new ZipFileTypeManager();
        }

        #region Sql statements related with Zip File Type tables
        public string GetZipFileTypesSqlSentence()
        {
            return " SELECT * FROM GALVATEC_ZIP_FILE_TYPE";
        }
        #endregion Sql statements related with Zip File Type tables

    }
}

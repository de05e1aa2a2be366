using System.IO;

namespace zenraVio.DataBase
{
    /// <summary>
    /// Base of the local (SQLite) database classes: the user fingerprint database of
    /// GalvatecUserFPDBManager.
    /// </summary>
    public class LocalDBManager
    {
        public LocalDBManager()
        {
        }

        private IDataBase m_DataBase;

        /// <summary>
        /// The database set by the program (017 sets the SQLite file next to it), else the one of
        /// GalvatecUserFPDBManager.
        /// </summary>
        public IDataBase DataBase
        {
            get { return m_DataBase ?? GalvatecUserFPDBManager.Instance.SqLiteDBManager; }
            set { m_DataBase = value; }
        }

        public bool ExistsDataBaseFile
        {
            get { return File.Exists(GalvatecUserFPDBManager.Instance.GalvatecUserFPSQLiteDBFilePath); }
        }
    }
}

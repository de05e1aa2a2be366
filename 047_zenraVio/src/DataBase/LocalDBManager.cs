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

        public IDataBase DataBase
        {
            get { return GalvatecUserFPDBManager.Instance.SqLiteDBManager; }
        }

        public bool ExistsDataBaseFile
        {
            get { return File.Exists(GalvatecUserFPDBManager.Instance.GalvatecUserFPSQLiteDBFilePath); }
        }
    }
}

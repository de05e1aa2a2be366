using System.Data;
using System.Data.SQLite;

namespace zenraVio.DataBase
{
    /// <summary>
    /// A SQLite database file and its connection (opened on first use).
    /// </summary>
    public class SqLiteDBInfo : DataBaseInfo
    {
        private SQLiteConnection m_SQLiteConnection;

        public SqLiteDBInfo(string strDataBaseFilePath) : this(strDataBaseFilePath, false) { }

        public SqLiteDBInfo(string strDataBaseFilePath, bool bReadOnly) : base(strDataBaseFilePath, bReadOnly) { }

        /// <summary>
        /// The open connection to the file.
        /// </summary>
        public SQLiteConnection SQLiteConnectionAssociated
        {
            get
            {
                if (m_SQLiteConnection == null)
                {
                    SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
                    builder.DataSource = DataBaseFilePath;
                    builder.ReadOnly = ReadOnly;
                    builder.FailIfMissing = true;
                    // Not in an ambient transaction (Mono's WSHttpBinding leaves one on the thread
                    // that opens it): enlisted, Close would keep the connection and its locks open.
                    builder.Enlist = false;
                    m_SQLiteConnection = new SQLiteConnection(builder.ConnectionString);
                }
                if (m_SQLiteConnection.State != ConnectionState.Open)
                    m_SQLiteConnection.Open();

                return m_SQLiteConnection;
            }
        }

        public void CloseSqlLiteConnection()
        {
            if (m_SQLiteConnection == null)
                return;

            m_SQLiteConnection.Close();
            m_SQLiteConnection.Dispose();
            m_SQLiteConnection = null;
        }
    }
}

using System.Collections;

namespace zenraVio.DataBase
{
    /// <summary>
    /// Runs batches of statements on the server database (through GALVATECUserFPWeb).
    /// </summary>
    public class DataBaseManager
    {
        private static readonly DataBaseManager m_Instance = new DataBaseManager();

        public static DataBaseManager Instance { get { return m_Instance; } }

        private DataBaseManager() { }

        public bool ExeNonQueriesInTransaction(ArrayList arSqlSentences, ref string strReturnMsg)
        {
            return GALVATECUserFPWeb.Instance.ExeNonQueriesInTransaction(arSqlSentences, ref strReturnMsg);
        }
    }
}

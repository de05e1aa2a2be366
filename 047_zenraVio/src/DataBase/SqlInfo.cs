namespace zenraVio.DataBase
{
    /// <summary>
    /// One SQL statement of a batch sent to the server; ToString gives the statement.
    /// </summary>
    public class SqlInfo
    {
        public SqlInfo(string strSqlSentence, bool bReturnsData, bool bInTransaction)
        {
            SqlSentence = strSqlSentence;
            ReturnsData = bReturnsData;
            InTransaction = bInTransaction;
        }

        public string SqlSentence { get; private set; }

        public bool ReturnsData { get; private set; }

        public bool InTransaction { get; private set; }

        public override string ToString()
        {
            return SqlSentence;
        }
    }
}

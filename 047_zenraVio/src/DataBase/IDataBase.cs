using System.Data;
using System.Collections.Generic;
using System.Linq;

using zenraVio.Diagnostics;

namespace zenraVio.DataBase
{   
   /// <summary>
   /// Represents the database object in the business logic.
   /// </summary>
   public interface IDataBase
   {
      /// <summary>
      /// Gets the data-base info instance that represents the current selected data-base object.
      /// </summary>
      DataBaseInfo DataBaseInfoAssociated { get; }

      /// <summary>
      /// Executes a constructed sql query string.
      /// </summary>
      /// <param name="strSql">The constructed sql query string.</param>
      /// <returns>The results from the query performed.</returns>
      /// <remarks>The caller is required to check the length of the data-table could be returned. If a data-table with length equals to cero is retrieved, 
      /// the query did not find match records of the give information. During the execution a exception is retrievend to give notification of a none expected behabior.
      /// The caller is required to do it. This is not to paranoic, because it is very probable that is not necessary.
      /// </remarks>
      DataTable ExecuteQuery(string strSql, ref string strReturnMsg);
      /// <summary>
      /// Executes a constructed sql query string.
      /// </summary>
      /// <param name="strSql">The constructed sql query string.</param>
      /// <param name="iRowsAffected">The number of affected rows.</param>
      /// <returns>True means the query was performed, false means no query succeded during execution..</returns>
      /// <remarks>If False is returned, ensure that the database is correct. Perform a VAccess.CheckDataBaseAvailable.</remarks>
      bool ExecuteNonQuery(string strSql, ref int iRowsAffected, ref string strReturnMsg);
      /// <summary>
      /// Runs every sentence of the list in one transaction. Unlike ExecuteNonQuery, it returns no
      /// row count, only the result flag and strReturnMsg. A false result means the batch failed,
      /// and strReturnMsg is then the place to look for the reason.
      /// </summary>
      bool ExeNonQueriesInTransaction(List<string> lstSqlSentences, ref string strReturnMsg);
   }
}

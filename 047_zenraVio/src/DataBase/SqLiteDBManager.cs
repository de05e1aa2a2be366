using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace zenraVio.DataBase
{
    /// <summary>
    /// Runs SQL on a SQLite database; the connection is closed after each call unless
    /// MaintainDBConnectionOpen is set.
    /// </summary>
    public class SqLiteDBManager : IDataBase
    {
        private readonly SqLiteDBInfo m_SqLiteDBInfo;

        public SqLiteDBManager(SqLiteDBInfo sqLiteDBInfo)
        {
            m_SqLiteDBInfo = sqLiteDBInfo;
        }

        public SqLiteDBInfo SqLiteDBInfoAssociated { get { return m_SqLiteDBInfo; } }

        public DataBaseInfo DataBaseInfoAssociated { get { return m_SqLiteDBInfo; } }

        /// <summary>
        /// When true, the caller must call CloseDBConnection, because no method here closes the
        /// connection.
        /// </summary>
        public bool MaintainDBConnectionOpen { get; set; }

        public void CloseDBConnection()
        {
            m_SqLiteDBInfo.CloseSqlLiteConnection();
        }

        private void ReleaseConnection()
        {
            // Runs in each finally, after the result is built, so a filled DataTable stays valid
            // once the connection closes.
            if (!MaintainDBConnectionOpen)
                CloseDBConnection();
        }

        /// <summary>
        /// The rows the query returns, or null when it fails (the reason in strReturnMsg).
        /// </summary>
        public DataTable ExecuteQuery(string strSql, ref string strReturnMsg)
        {
            // Null on failure, but an empty table when the query returns no rows, so callers can
            // tell the two apart.
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, m_SqLiteDBInfo.SQLiteConnectionAssociated))
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return null;
            }
            finally
            {
                ReleaseConnection();
            }
        }

        /// <summary>
        /// On failure iRowsAffected keeps its old value and false is returned.
        /// </summary>
        public bool ExecuteNonQuery(string strSql, ref int iRowsAffected, ref string strReturnMsg)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, m_SqLiteDBInfo.SQLiteConnectionAssociated))
                {
                    iRowsAffected = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return false;
            }
            finally
            {
                ReleaseConnection();
            }
            return true;
        }

        /// <summary>
        /// Runs the statements in one transaction; on a failure none of them is kept.
        /// </summary>
        public bool ExeNonQueriesInTransaction(List<string> lstSqlSentences, ref string strReturnMsg)
        {
            try
            {
                // Getting the connection or starting the transaction can throw too; the outer
                // catch turns that into the message.
                SQLiteConnection con = m_SqLiteDBInfo.SQLiteConnectionAssociated;
                using (SQLiteTransaction transaction = con.BeginTransaction())
                {
                    try
                    {
                        foreach (string strSql in lstSqlSentences)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand(strSql, con, transaction))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // Rolled back here, then rethrown so the outer catch writes strReturnMsg;
                        // the using then disposes the transaction before ReleaseConnection.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return false;
            }
            finally
            {
                ReleaseConnection();
            }
            return true;
        }
    }
}

/*
 * Builds Access-style SQL text for the login-try table and runs it through
 * GALVATECUserFPWeb.Instance. AddUserLoginTry inserts one attempt. GetUserLoginTriesInSpecificTime
 * counts a customer's attempts between the filter's start and end, optionally counting only
 * successes or only failures. When a try type is chosen, the count's lower bound first moves
 * forward to the latest attempt of the LogTryTypeToLookAfterThat type, found by
 * GetLastLoggingTriesStartAfterLastLoggingTryType. Dates are written between # marks. Missing
 * input produces false, 0 or DateTime.MinValue rather than an exception.
 */
using System;
using System.Linq;
using zenraVio.Licensing;
using zenraVio.DataBase;
using System.Data;
using zenraVio.Applications;
using zenraVio.Logging;
using System.Globalization;

namespace zenraVio.Users
{
    /// <summary>
    /// Writes login attempts to GALVATEC_USER_LOGIN_TRY and counts them for a customer within a
    /// time window.
    /// </summary>
    public class CustomerLoginTryManager
    {
        #region Variables

        private static CustomerLoginTryManager m_instance;
        #endregion


        #region Properties
        public static CustomerLoginTryManager Instance
        {
            get
            {
                return m_instance;
            }
        }
        #endregion


        #region Private Methods
        private CustomerLoginTryManager()
        {
        }

        /// <summary>
        /// Creates the single instance before first use; the private constructor prevents any other
        /// copy from being made.
        /// </summary>
        static CustomerLoginTryManager()
        {
            m_instance = new CustomerLoginTryManager();
        }

        
        /// <summary>
        /// Returns "" when the attempt, its credentials or its user name is missing, and
        /// AddUserLoginTry treats "" as failure. CustomerAssociated must be set, because its id is
        /// read without a check.
        /// </summary>
        private string GetInsertUserLoginTry(CustomerLoginTry cusLogTry)
        {
            if (cusLogTry == null)
            {
                return "";
            }

            if (cusLogTry.CredentialsAssociated == null)
            {
                return "";
            }

            if (string.IsNullOrEmpty(cusLogTry.CredentialsAssociated.User))
            {
                return "";
            }

            string strInsertQuery = " INSERT INTO GALVATEC_USER_LOGIN_TRY ( ULT_ID, USE_ID, ULT_NAME, ULT_PASSWORD, ULT_TRY_DATETIME, ULT_IS_SUCCESS ) ";
            // The new id is the highest ULT_ID plus 1, so an existing maximum of 41 gives 42. On
            // an empty table MAX yields NULL, and the UNION with 1 makes the first id 1.
            // GALVATEC_DUMMY must hold exactly one row, or one insert adds several rows.
            strInsertQuery += "SELECT ( SELECT MAX(ID) AS ULT_ID FROM (SELECT MAX(ULT_ID) + 1 AS ID FROM GALVATEC_USER_LOGIN_TRY ";
            strInsertQuery += " UNION SELECT 1 AS [ULT_ID] FROM GALVATEC_DUMMY) ), " + cusLogTry.CustomerAssociated.CustomerId.ToString();
            // Each single quote is doubled, so a user name containing an apostrophe stays a single
            // string literal.
            strInsertQuery += ", '" + cusLogTry.CredentialsAssociated.User.Replace("'", "''") +"'";                                   //In Access Strings are like "'" + strName + "'"
            strInsertQuery += ", ''";                                                                                                 //The submitted password is not kept in the log
            // The current UTC time is formatted with en-US conventions: month, then day, then
            // year, then a 12-hour time with AM/PM.
            strInsertQuery += ", #" + DateTime.UtcNow.ToString(new CultureInfo("en-US")) + "#";
            // bool.ToString writes True or False, which the SQL reads as boolean literals; the
            // FROM reuses the one-row dummy table.
            strInsertQuery += ", " + cusLogTry.IsSuccess.ToString() + " FROM GALVATEC_DUMMY";


            return strInsertQuery;
        }

        /// <summary>
        /// The query is a COUNT, so the result sits in the first cell of the first table. A missing
        /// data set, table or row, or a non-numeric cell, yields 0.
        /// </summary>
        private int GetUserLoginTriesFromDataSet(DataSet dsUserLoginTries)
        {
            if (dsUserLoginTries == null)
            {
                return 0;
            }

            if (dsUserLoginTries.Tables == null)
            {
                return 0;
            }

            if (dsUserLoginTries.Tables.Count == 0)
            {
                return 0;
            }

            if (dsUserLoginTries.Tables[0].Rows == null)
            {
                return 0;
            }

            if (dsUserLoginTries.Tables[0].Rows.Count == 0)
            {
                return 0;
            }


            int iResult = 0;
            try
            {
                iResult = System.Convert.ToInt32(dsUserLoginTries.Tables[0].Rows[0][0].ToString());
            }
            catch (Exception)
            {
                iResult = 0;
            }


            return iResult;
        }

        /// <summary>
        /// Parses the text with en-US conventions. Null, empty or unparsable input yields new
        /// DateTime(), which equals DateTime.MinValue; callers check for that value.
        /// </summary>
        private DateTime GetLastSuccessfulyLoggingTry(string strLastSuccessfulyLoggingTry)
        {
            DateTime result = new DateTime();
            if (string.IsNullOrEmpty(strLastSuccessfulyLoggingTry))
            {
                return result;
            }

            try
            {
                result = System.Convert.ToDateTime(strLastSuccessfulyLoggingTry, new CultureInfo("en-US"));
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                result = new DateTime();
            }

            return result;
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Returns false before touching the database when the attempt or its user name is missing;
        /// otherwise returns whatever ExecuteQuery reports.
        /// </summary>
        public bool AddUserLoginTry(CustomerLoginTry cusLogTry)
        {
            if (cusLogTry == null)
            {
                return false;
            }

            string strInsertQuery = this.GetInsertUserLoginTry(cusLogTry);
            if (string.IsNullOrEmpty(strInsertQuery))
            {
                return false;
            }
            
            return GALVATECUserFPWeb.Instance.ExecuteQuery(strInsertQuery, true);
            
        }


        /// <summary>
        /// Finds the latest try time of the given type for the customer within the filter's start
        /// and end. Because the filter start is added through UNION, the result is never earlier
        /// than the start and never NULL. When no attempt matches, the start itself comes back.
        /// </summary>
        public DateTime GetLastLoggingTriesStartAfterLastLoggingTryType(Customer customer, LoggingFilters loggingFilters, LoggingTryType lastLoggingTryType)
        {
            DateTime dtResult = new DateTime();
            if (customer == null)
            {
                return dtResult;
            }

            if (loggingFilters == null)
            {
                return dtResult;
            }


            string strMaxAllSuccessfully = " SELECT MAX(ULT_TRY_DATETIME) FROM (SELECT DISTINCT ULT0.ULT_TRY_DATETIME FROM GALVATEC_USER_LOGIN_TRY AS ULT0 WHERE ULT0.USE_ID = " + customer.CustomerId.ToString() + " AND ULT0.ULT_TRY_DATETIME >= #" + DateManager.SetDateFormatAsMMDDYYYY_HHMMSS(loggingFilters.LoggingTriesStart) + "# AND ULT0.ULT_TRY_DATETIME <= #" + DateManager.SetDateFormatAsMMDDYYYY_HHMMSS(loggingFilters.LoggingTriesEnd) + "#";
            // All adds no success filter. Successful compares ULT_IS_SUCCESS with True, and Failed
            // compares it with False.
            if (lastLoggingTryType != LoggingTryType.All)
            {
                bool bLastLoggingTryType = true;
                if (lastLoggingTryType == LoggingTryType.Successful)
                {
                    bLastLoggingTryType = true;
                }
                else if (lastLoggingTryType == LoggingTryType.Failed)
                {
                    bLastLoggingTryType = false;
                }

                strMaxAllSuccessfully = strMaxAllSuccessfully + " AND ULT0.ULT_IS_SUCCESS = " + bLastLoggingTryType.ToString();
            }


            strMaxAllSuccessfully = strMaxAllSuccessfully + " UNION SELECT #" + DateManager.SetDateFormatAsMMDDYYYY_HHMMSS(loggingFilters.LoggingTriesStart) + "# FROM GALVATEC_DUMMY)";
            string strResult = GALVATECUserFPWeb.Instance.ExecuteQueryWithUniqueResultAsString(strMaxAllSuccessfully, true);
            // If the returned text cannot be parsed, this yields DateTime.MinValue, which
            // GetUserLoginTriesInSpecificTime replaces with the filter start.
            dtResult = GetLastSuccessfulyLoggingTry(strResult);

            return dtResult;
        }


        /// <summary>
        /// Example with LogTryTypeToLookAfterThat = Successful and type Failed: for attempts failed
        /// 10:00, success 10:05, failed 10:10, failed 10:15, the lower bound moves to 10:05 and the
        /// result is 2.
        /// </summary>
        public int GetUserLoginTriesInSpecificTime(Customer customer, LoggingFilters loggingFilters)
        {
            if (customer == null)
            {
                return 0;
            }

            if (loggingFilters == null)
            {
                return 0;
            }


            string strSelectCount = " SELECT COUNT(*) FROM GALVATEC_USER_LOGIN_TRY WHERE USE_ID = " + customer.CustomerId.ToString();
            // Convert.ToDateTime(null) is DateTime.MinValue, so a start left at that value adds no
            // lower bound.
            if (loggingFilters.LoggingTriesStart != System.Convert.ToDateTime(null))
            {
                if (loggingFilters.LogginTryTypeAssociated != LoggingTryType.All)
                {
                    // The bound moves only when a specific try type is counted; with All, counting
                    // starts at the filter start.
                    DateTime dtLastLoggingTriesStartAfterLastLoggingTryType = GetLastLoggingTriesStartAfterLastLoggingTryType(customer, loggingFilters, loggingFilters.LogTryTypeToLookAfterThat);
                    if (dtLastLoggingTriesStartAfterLastLoggingTryType == System.Convert.ToDateTime(null))
                    {
                        dtLastLoggingTriesStartAfterLastLoggingTryType = loggingFilters.LoggingTriesStart;
                    }

                    strSelectCount = strSelectCount + " AND ULT_TRY_DATETIME >= #" + DateManager.SetDateFormatAsMMDDYYYY_HHMMSS(dtLastLoggingTriesStartAfterLastLoggingTryType) + "#";
                }
                else
                {
                    strSelectCount = strSelectCount + " AND ULT_TRY_DATETIME >= #" + DateManager.SetDateFormatAsMMDDYYYY_HHMMSS(loggingFilters.LoggingTriesStart) + "#";
                }

                
            }

            if (loggingFilters.LoggingTriesEnd != System.Convert.ToDateTime(null))
            {
                strSelectCount = strSelectCount + " AND ULT_TRY_DATETIME <= #" + DateManager.SetDateFormatAsMMDDYYYY_HHMMSS(loggingFilters.LoggingTriesEnd) + "#";
            }

            // This success filter is applied on top of the moved lower bound, so only attempts of
            // the counted type after the anchor attempt are included.
            if (loggingFilters.LogginTryTypeAssociated == LoggingTryType.Successful)
            {
                strSelectCount = strSelectCount + " AND ULT_IS_SUCCESS = true";
            }
            else if (loggingFilters.LogginTryTypeAssociated == LoggingTryType.Failed)
            {
                strSelectCount = strSelectCount + " AND ULT_IS_SUCCESS = false";
            }

            // Any failure of the query surfaces as a 0 count, because the helper maps a missing or
            // bad data set to 0.
            DataSet dsSelectCount = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSelectCount, true);

            int iResult = GetUserLoginTriesFromDataSet(dsSelectCount);
            return iResult;
        }
        #endregion
    }
}

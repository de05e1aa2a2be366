/*
 * Holds the filter values for querying logging tries: a try type, a start and end time, and a
 * second try type, all read and written through plain properties.
 */
using System;

namespace zenraVio.Logging
{
    public class LoggingFilters
    {
        /// <summary>
        /// Indicates the report type to Analyze
        /// </summary>
        private LoggingTryType		m_LoggingTryType;
        /// <summary>
        /// Convert.ToDateTime of null gives DateTime.MinValue. The only constructor overwrites both
        /// dates anyway, so these initializers never survive construction.
        /// </summary>
        private DateTime			m_dtLoggingTriesStart							= Convert.ToDateTime(null);
        private DateTime			m_dtLoggingTriesEnd								= Convert.ToDateTime(null);
        /// <summary>
        /// A second LoggingTryType, stored and returned as given. Nothing in this class relates it
        /// to the first one.
        /// </summary>
        private LoggingTryType      m_LogTryTypeToLookAfterThat;

        #region Constructors

        /// <summary>
        /// Stores the four arguments as they are, without checking that the start is before the
        /// end.
        /// </summary>
        public LoggingFilters(LoggingTryType loggingTryType, DateTime dtLoggingTriesStart, DateTime dtLoggingTriesEnd, LoggingTryType logTryTypeToLookAfterThat)
        {
            m_LoggingTryType				= loggingTryType;
            m_dtLoggingTriesStart			= dtLoggingTriesStart;
            m_dtLoggingTriesEnd				= dtLoggingTriesEnd;
            m_LogTryTypeToLookAfterThat     = logTryTypeToLookAfterThat;
        }

        #endregion	// Constructors

        #region External properties

        /// <summary>
        /// Indicates the report type to Analyze
        /// </summary>
        public LoggingTryType LogginTryTypeAssociated
        {
            get { return m_LoggingTryType; }
            set { m_LoggingTryType = value; }
        }
        /// <summary>
        /// Indicates the start date and hour for reporting
        /// </summary>
        public DateTime LoggingTriesStart
        {
            get { return m_dtLoggingTriesStart; }
            set { m_dtLoggingTriesStart = value; }
        }
        /// <summary>
        /// Indicates the end date and hour for reporting
        /// </summary>
        public DateTime LoggingTriesEnd
        {
            get { return m_dtLoggingTriesEnd; }
            set { m_dtLoggingTriesEnd = value; }
        }
        public LoggingTryType LogTryTypeToLookAfterThat
        {
            get { return m_LogTryTypeToLookAfterThat; }
            set { m_LogTryTypeToLookAfterThat = value; }
        }
        #endregion	// External properties
    }
}

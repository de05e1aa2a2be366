/*
 * Log buffers messages in memory as UTF-8 text, one message per line. It can send that text as a
 * mail body through TslShareService or write it to LogFilePath. Plugged in as an
 * IMessageProcessorEngine, it receives every message given to MessageProcessor.DisplayMessage.
 * Mailing leaves the buffer intact. Writing to file closes and drops the buffer whether or not the
 * write succeeded, so later messages start a fresh log. Mailing or writing before any message has
 * arrived returns false.
 */
using zenraVio.Serialization;
using System;
using System.Data;
using System.IO;
using System.Text;

namespace zenraVio.Diagnostics
{
    /// <summary>
    /// Class that manages the log functionalities
    /// </summary>
    public class Log : IMessageProcessorEngine
    {
        /// <summary>
        /// Stays null until the first message, which lets both SendLogByMail and WriteLogToFile
        /// tell "nothing logged" apart from an empty log.
        /// </summary>
        private MemoryStream m_msLog = null;

        #region LogFilePath
        private string m_strLogFilePath = "";
        public string LogFilePath
        {
            get { return m_strLogFilePath; }
        }
        #endregion

        #region Constructor
        public Log(string strLogFilePath)
        {
            // The path is only stored here and is first used by WriteLogToFile.
            m_strLogFilePath = strLogFilePath;
        }
        #endregion Constructor

        #region DisplayMessage
        public void DisplayMessage(string strMessage)
        {
            AddMessageToLog(strMessage);
        }
        #endregion DisplayMessage

        #region AddMessageToLog
        private void AddMessageToLog(string strMessage)
        {
            if (m_msLog == null)
                m_msLog = new MemoryStream();

            // The CRLF is put before every message except the first, so there is no leading or
            // trailing break: "a" then "b" is stored as "a\r\nb".
            if (m_msLog.Length > 0)
                strMessage = "\r\n" + strMessage;

            byte[] bInfo = new UTF8Encoding().GetBytes(strMessage);
            // Writing leaves Position at the end of the stream, so each message is appended after
            // the previous ones.
            m_msLog.Write(bInfo, Convert.ToInt32(0), bInfo.Length);
        }
        #endregion AddMessageToLog

        #region SendLogByMail
        public Boolean SendLogByMail(string strFrom,
                                     string strTo,
                                     string strCc,
                                     string strSubject,
                                     string strInternalFolder,
                                     string strAttachedFile,
                                     ref string strReturnMsg)
        {
            strReturnMsg = "";

            // Connectivity is checked before the buffer, so with no connection this message is
            // returned even when nothing has been logged.
            if (!InternetConnectedState.IsConnected(true, false))
            {
                strReturnMsg = "There is not Internet Connection";
                return false;
            }

            if (m_msLog == null)
            {
                strReturnMsg = "There is not Log information";
                return false;
            }

            string strBody = "";

            try
            {
                // The position must be rewound because appends leave it at the end; without this,
                // ReadToEnd would return an empty body.
                m_msLog.Position = 0;
                StreamReader reader = new StreamReader(m_msLog);

                strBody = reader.ReadToEnd();

                // The service's own result and its strReturnMsg are passed straight back. Only an
                // exception thrown on this path is turned into the failure message below.
                return WebServices.TslShareService.Instance.SendMail(strFrom,
                                                                          strTo,
                                                                          strCc,
                                                                          strSubject,
                                                                          strBody,
                                                                          strInternalFolder,
                                                                          strAttachedFile,
                                                                          ref strReturnMsg);
            }
            catch (Exception ex)
            {
                strReturnMsg = "The Sent of the email failed.\n\nException : " + ex.Message;
                return false;
            }
        }
        #endregion SendLogByMail

        #region WriteLogToFile
        public Boolean WriteLogToFile(ref string strError)
        {
            strError = "";

            if (m_msLog == null)
                return false;

            FileStream fs = null;

            try
            {
                // FileMode.Create overwrites any existing file at LogFilePath, so each call
                // replaces the file rather than appending to it.
                fs = new FileStream(m_strLogFilePath, FileMode.Create);

                byte[] bContent = m_msLog.ToArray();

                // If the buffer holds no bytes, the file is still created empty and the method
                // returns true.
                if (bContent != null)
                {
                    if (bContent.Length > 0)
                    {
                        fs.Write(bContent, 0, bContent.Length);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                strError = Translator.TM("|The file could not be created because:| ") + ex.Message;
                return false;
            }
            finally
            {
                // This runs after both success and failure, so the logged text is lost even when
                // the file could not be created.
                if (m_msLog != null)
                {
                    m_msLog.Close();
                    m_msLog = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }

        #endregion WriteLogToFile
    }
}

using System;
using System.IO;

namespace zenraVio
{  
    /// <summary>
    /// Manages one log file given by the caller; nothing here checks that the path is usable.
    /// </summary>
    public class LogFileManager
    {
        /// <summary>
        /// Returns the log file
        /// </summary>
        public FileInfo LogFile
        {
            get { return m_fiLog; }
        }

        private FileInfo m_fiLog;

        /// <summary>
        /// Creates a LogFileManager object
        /// </summary>
        /// <param name="fiLog">The log file that will be managed</param>
        public LogFileManager(FileInfo fiLog)
        {
            m_fiLog = fiLog;
        }

        /// <summary>
        /// Writes a string into the log file. 
        /// The new value wil overwrite the existing file.
        /// </summary>
        /// <param name="value">The value to write into the log file.</param>
        public void Write(string value)
        {
            if (!m_fiLog.Exists)
                CreateLog();

            using (StreamWriter sw = new StreamWriter(m_fiLog.FullName))
                sw.WriteLine(value);
        }

        /// <summary>
        /// Writes a string into the log file. 
        /// The new value will be appended at the end of the log file.
        /// </summary>
        /// <param name="newLine">The value to write into the log file.</param>
        public void WriteNewLine(string newLine)
        {
            // Appends by reading the whole file and rewriting it with the new line.
            if (!File.Exists(m_fiLog.FullName))
                CreateLog();

            string strLog = "";
            using (StreamReader sr = new StreamReader(m_fiLog.FullName))
            {
                strLog = sr.ReadToEnd();
            }

            string strNewLog = "";
            // A file holding only whitespace is treated as empty and is replaced by the new line
            // without a separator.
            if (strLog.Trim().Length > 0)
            {
                strNewLog = strLog + "\r\n" + newLine;
            }
            else
            {
                strNewLog = newLine;
            }
            using (StreamWriter sw = new StreamWriter(m_fiLog.FullName))
            {
                sw.WriteLine(strNewLog);
            }
        }

        /// <summary>
        /// Creates a new empty log file
        /// </summary>
        public void CreateLog()
        {
            if (!Directory.Exists(m_fiLog.DirectoryName))
                Directory.CreateDirectory(m_fiLog.DirectoryName);
            if (File.Exists(m_fiLog.FullName))
                File.Delete(m_fiLog.FullName);
            using (File.Create(m_fiLog.FullName))
            { }
        }        
    }
}

/*
 * Holds one downloaded file's local path, name and attempt count, set once by the constructor and
 * readable only through getters.
 */
namespace talneNex
{
    public class DownloadedFile
    {
        private string m_strLocalFilePath = "";
        private string m_strFileName = "";
        private int m_iAttemptsToDownload;

        public string LocalFilePath { get { return m_strLocalFilePath; } }
        public string FileName { get { return m_strFileName; } }
        public int AttemptsToDownload { get { return m_iAttemptsToDownload; } }

        public DownloadedFile(string strLocalFilePath, string strFileName, int iAttemptsToDownload)
        {
            m_strLocalFilePath = strLocalFilePath;
            m_strFileName = strFileName;
            // Values are stored as given, with no null or range check.
            m_iAttemptsToDownload = iAttemptsToDownload; 
        }
    }
}

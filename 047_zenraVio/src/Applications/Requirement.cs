/*
 * Holds one requirement's id, name, download link and description, all set once by the constructor
 * and read-only afterwards. The constructor stores the values as given, so nulls pass through and
 * the -1 and empty defaults are always replaced.
 */
namespace zenraVio.Applications
{
    public class Requirement
    {
        private int m_iId = -1;
        public int Id { get { return m_iId; } }

        private string m_strName = "";
        public string Name { get { return m_strName; } } 
        
        private string m_strDownloadLink = "";
        public string DownloadLink { get { return m_strDownloadLink; } }

        private string m_strDescription = "";
        public string Description { get { return m_strDescription; } }

        public Requirement(int iId, string strName, string strDownloadLink, string strDescription)  
        {
            m_iId = iId;
            m_strName = strName;
            m_strDownloadLink = strDownloadLink;
            m_strDescription = strDescription; 
        }
    }
}

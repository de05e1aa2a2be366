/*
 * Exposes, through a single instance made by the static constructor, the file name of an analyzer
 * executable. It is a bare file name with no directory, and no member can change it.
 */
namespace zenraVio.Applications
{
    public class RevitManager
    {
        #region VARIABLES

        private static RevitManager m_Instance;
        private string m_strRevitVersionAnalyzerFileName = "RevitVersionAnalyzer.exe";

        #endregion

        #region PROPERTIES

        public static RevitManager Instance { get { return m_Instance; } }

        public string RevitVersionAnalyzerFileName { get { return m_strRevitVersionAnalyzerFileName; } }

        #endregion

        static RevitManager()
        {
            m_Instance = new RevitManager();
        }

        #region CONSTRUCTORS



        #endregion
    }
}

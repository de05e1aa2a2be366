/*
 * Holds one FileRefWrapper, set in the constructor and exposed read-only; it has no other state or
 * behaviour.
 */
namespace zenraVio.Files
{
    /// <summary>
    /// Summary description for FileRefWrapperDisplayer.
    /// </summary>
    public class FileRefWrapperDisplayer
    {
        private FileRefWrapper m_FileRefWrapper = null;

        public FileRefWrapper FileRefWrapperAssociated
        {
            get { return m_FileRefWrapper; }
        }

        public FileRefWrapperDisplayer(FileRefWrapper fileRefWrapper)
        {
            m_FileRefWrapper = fileRefWrapper;
        }
    }
}

/*
 * Pairs a FileRef, fixed at construction, with an ObjectState that callers can change later; the
 * field starts as Unknown until the constructor assigns the given state.
 */
namespace zenraVio.Files
{
    /// <summary>
    /// Summary description for FileRefWrapper.
    /// </summary>
    public class FileRefWrapper
    {
        private FileRef m_FileRef = null;
        private ObjectState m_ObjectState = ObjectState.Unknown;

        public FileRef FileRefAssociated
        {
            get { return m_FileRef; }
        }

        public ObjectState CurrentObjectState
        {
            get { return m_ObjectState; }
            set { m_ObjectState = value; }
        }

        public FileRefWrapper(FileRef fileRef, ObjectState objectState)
        {
            m_FileRef = fileRef;
            m_ObjectState = objectState;
        }


    }
}

/*
 * Serializable holder for two flags and a size in bytes; each property reads or writes its field
 * directly, with no checks.
 */
using System;

namespace zenraVio
{
    /// <summary>
    /// Runtime serializers copy the private fields, so renaming them changes the serialized form.
    /// </summary>
    [Serializable]
    public class DownloadProductsProcessInfo
    {
        bool m_bInExecution;
        bool m_bLastExecutionResult;
        long m_lFileSizeInBytes;

        public bool InExecution
        {
            get
            {
                return m_bInExecution;
            }
            set
            {
                m_bInExecution = value;
            }
        }

        public bool LastExecutionResult
        {
            get
            {
                return m_bLastExecutionResult;
            }
            set
            {
                m_bLastExecutionResult = value;
            }
        }

        public long FileSizeInBytes
        {
            get
            {
                return m_lFileSizeInBytes;
            }
            set
            {
                m_lFileSizeInBytes = value;
            }
        }
    }
}

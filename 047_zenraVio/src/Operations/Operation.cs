/*
 * Base result holder for operations. ResultMsg starts empty and Result starts true, so an
 * operation counts as successful until something sets Result to false.
 */
namespace zenraVio.Operations
{
    public class Operation
    {
        #region Private members.

        private string m_strResultMsg = "";
        private bool m_bResult = true;

        #endregion Private members.

        #region Public properties.

        public string ResultMsg
        {
            get { return this.m_strResultMsg; }
            set { this.m_strResultMsg = value; }
        }

        public bool Result
        {
            get { return this.m_bResult; }
            set { this.m_bResult = value; }
        }

        #endregion Public properties.

    }
}

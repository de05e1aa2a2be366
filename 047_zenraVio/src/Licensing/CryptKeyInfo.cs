/*
 * Holds a fixed set of licensing values: integer status codes, most paired with a message string,
 * plus counts, a level value, a site code, a kill code and a custom string. The single constructor
 * supplies every value, and get-only properties expose them, so an instance never changes after it
 * is built. The only derived member is NumRemaining, which subtracts the used count from the
 * allowed count each time it is read.
 */
using System;

namespace zenraVio.Licensing
{
    public class CryptKeyInfo
    {
        #region Attributes
        /// <summary>
        /// The zero and empty-string initializers never show through a property, because the
        /// constructor assigns every field. It is also the only place any field is written.
        /// </summary>
        private int m_iErrInit = 0;
        private int m_iErrGetAuth = 0;
        /// <summary>
        /// This is the only 64-bit field. The constructor takes it as Int64, which is the same type
        /// as long, so no conversion happens.
        /// </summary>
        private long m_lLevelOpt = 0;
        private int m_iNumCopies = 0;
        private int m_iNumUsers = 0;
        private int m_iRestricted = 0;
        /// <summary>
        /// NumAllowed and NumUsed are stored as given, with no check that the used count stays
        /// within the allowed count.
        /// </summary>
        private int m_iNumAllowed = 0;
        private int m_iNumUsed = 0;
        private int m_iErrSiteCode = 0;
        private int m_iErrSiteKey = 0;
        private int m_iErrRTT = 0;
        private int m_iErrKill = 0;
        private int m_iErrDirect = 0;
        private int m_iErrRegister = 0;
        private int m_iErrTransOut = 0;
        private int m_iErrTransIn = 0;
        private int m_iErrGetCustom = 0;
        private int m_iErrSetCustom = 0;

        /// <summary>
        /// Strings keep whatever the caller passed, null included, because the constructor assigns
        /// them without checks.
        /// </summary>
        private string m_strErrInitMsg = "";
        private string m_strErrGetAuthMsg = "";
        private string m_strErrSiteCodeMsg = "";
        private string m_strSiteCode = "";
        private string m_strErrSiteKeyMsg = "";
        private string m_strErrRTTMsg = "";
        private string m_strKillCode = "";
        private string m_strErrDirectMsg = "";
        private string m_strErrRegisterMsg = "";
        private string m_strErrTransOutMsg = "";
        private string m_strErrTransInMsg = "";
        private string m_strErrGetCustomMsg = "";
        private string m_strGetCustom = "";
        private string m_strErrSetCustomMsg = "";
        #endregion Attributes

        #region Properties
        public int ErrInit
        {
            get { return m_iErrInit; }
        }

        public string ErrInitMsg
        {
            get { return m_strErrInitMsg; }
        }

        public int ErrGetAuth
        {
            get { return m_iErrGetAuth; }
        }

        public string ErrGetAuthMsg
        {
            get { return m_strErrGetAuthMsg; }
        }

        public long LevelOpt
        {
            get { return m_lLevelOpt; }
        }

        public int NumCopies
        {
            get { return m_iNumCopies; }
        }

        public int NumUsers
        {
            get { return m_iNumUsers; }
        }

        public int Restricted
        {
            get { return m_iRestricted; }
        }

        public int NumAllowed
        {
            get { return m_iNumAllowed; }
        }

        public int NumUsed
        {
            get { return m_iNumUsed; }
        }

        public int NumRemaining
        {
            // This value is computed on each read and never stored. With 10 allowed and 3 used it
            // returns 7. If used exceeds allowed the result is negative: 2 allowed and 5 used
            // gives -3, and nothing clamps it to zero.
            get { return m_iNumAllowed - m_iNumUsed; }
        }

        public int ErrSiteCode
        {
            get { return m_iErrSiteCode; }
        }

        public string ErrSiteCodeMsg
        {
            get { return m_strErrSiteCodeMsg; }
        }

        public string SiteCode
        {
            get { return m_strSiteCode; }
        }

        public int ErrSiteKey
        {
            get { return m_iErrSiteKey; }
        }

        public string ErrSiteKeyMsg
        {
            get { return m_strErrSiteKeyMsg; }
        }

        public int ErrRTT
        {
            get { return m_iErrRTT; }
        }

        public string ErrRTTMsg
        {
            get { return m_strErrRTTMsg; }
        }

        public int ErrKill
        {
            get { return m_iErrKill; }
        }

        /// <summary>
        /// This is paired with ErrKill but has no matching message string: the kill code itself
        /// takes the slot a message would fill.
        /// </summary>
        public string KillCode
        {
            get { return m_strKillCode; }
        }

        public int ErrDirect
        {
            get { return m_iErrDirect; }
        }

        public string ErrDirectMsg
        {
            get { return m_strErrDirectMsg; }
        }

        public int ErrRegister
        {
            get { return m_iErrRegister; }
        }

        public string ErrRegisterMsg
        {
            get { return m_strErrRegisterMsg; }
        }

        public int ErrTransOut
        {
            get { return m_iErrTransOut; }
        }

        public string ErrTransOutMsg
        {
            get { return m_strErrTransOutMsg; }
        }

        public int ErrTransIn
        {
            get { return m_iErrTransIn; }
        }

        public string ErrTransInMsg
        {
            get { return m_strErrTransInMsg; }
        }

        public int ErrGetCustom
        {
            get { return m_iErrGetCustom; }
        }

        public string ErrGetCustomMsg
        {
            get { return m_strErrGetCustomMsg; }
        }

        /// <summary>
        /// This holds the custom value string itself, separate from ErrGetCustomMsg.
        /// </summary>
        public string GetCustom
        {
            get { return m_strGetCustom; }
        }

        public int ErrSetCustom
        {
            get { return m_iErrSetCustom; }
        }

        public string ErrSetCustomMsg
        {
            get { return m_strErrSetCustomMsg; }
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// All 32 parameters are positional, and many share the int or string type. Swapping two
        /// neighbouring arguments therefore still compiles. Callers must keep this exact order,
        /// with each code followed by its message, or by the site code, kill code or custom value
        /// that takes its place.
        /// </summary>
        public CryptKeyInfo
            (int iErrInit,
            string strErrInitMsg,
            int iErrGetAuth,
            string strErrGetAuthMsg,
            Int64 lLevelOpt,
            int iNumCopies,
            int iNumUsers,
            int iRestricted,
            int iNumAllowed,
            int iNumUsed,
            int iErrSiteCode,
            string strErrSiteCodeMsg,
            string strSiteCode,
            int iErrSiteKey,
            string strErrSiteKeyMsg,
            int iErrRTT,
            string strErrRTTMsg,
            int iErrKill,
            string strKillCode,
            int iErrDirect,
            string strErrDirectMsg,
            int iErrRegister,
            string strErrRegisterMsg,
            int iErrTransOut,
            string strErrTransOutMsg,
            int iErrTransIn,
            string strErrTransInMsg,
            int iErrGetCustom,
            string strErrGetCustomMsg,
            string strGetCustom,
            int iErrSetCustom,
            string strErrSetCustomMsg)
        {
            // Each parameter is copied into its field one to one, with no validation or
            // conversion, so the object reflects its inputs exactly.
            m_iErrInit = iErrInit;
            m_strErrInitMsg = strErrInitMsg;
            m_iErrGetAuth = iErrGetAuth;
            m_strErrGetAuthMsg = strErrGetAuthMsg;
            m_lLevelOpt = lLevelOpt;
            m_iNumCopies = iNumCopies;
            m_iNumUsers = iNumUsers;
            m_iRestricted = iRestricted;
            m_iNumAllowed = iNumAllowed;
            m_iNumUsed = iNumUsed;
            m_iErrSiteCode = iErrSiteCode;
            m_strErrSiteCodeMsg = strErrSiteCodeMsg;
            m_strSiteCode = strSiteCode;
            m_iErrSiteKey = iErrSiteKey;
            m_strErrSiteKeyMsg = strErrSiteKeyMsg;
            m_iErrRTT = iErrRTT;
            m_strErrRTTMsg = strErrRTTMsg;
            m_iErrKill = iErrKill;
            m_strKillCode = strKillCode;
            m_iErrDirect = iErrDirect;
            m_strErrDirectMsg = strErrDirectMsg;
            m_iErrRegister = iErrRegister;
            m_strErrRegisterMsg = strErrRegisterMsg;
            m_iErrTransOut = iErrTransOut;
            m_strErrTransOutMsg = strErrTransOutMsg;
            m_iErrTransIn = iErrTransIn;
            m_strErrTransInMsg = strErrTransInMsg;
            m_iErrGetCustom = iErrGetCustom;
            m_strErrGetCustomMsg = strErrGetCustomMsg;
            m_strGetCustom = strGetCustom;
            m_iErrSetCustom = iErrSetCustom;
            m_strErrSetCustomMsg = strErrSetCustomMsg;
        }
        #endregion Constructor
    }
}

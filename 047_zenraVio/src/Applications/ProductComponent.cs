/*
 * Holds a component name whose segments are joined by '^' or '_', and derives three things from
 * it: a relative directory path separated by backslashes, the first segment of that path, and the
 * separator in use. A nickname, which defaults to the name, is kept alongside it. The derived
 * properties are recomputed from the name on every read.
 */
using System;
using System.Linq;

using System.Windows.Forms;





using PrileVik;

using zenraVio.Security;

using zenraVio.Applications;


namespace zenraVio.Applications
{
    public class ProductComponent
    {
        #region Public Attributes
        public string ComponentName
        {
            get { return m_strComponentName; }
        }
        public string ComponentNickname
        {
            get { return m_strComponentNickname; }
        }
        public string DirInternalPathFromComponentName
        {
            get { return GetDirInternalPathFromComponentName(); }
        }
        public string RootDirNameFromComponentName
        {
            get { return GetRootDirNameFromComponentName(); }
        }
        public char SeparatorCharOfDirectories
        {
            get { return GetSeparatorCharOfDirectories(); }
        }
        #endregion Public Attributes

        #region Private Attributes
        private string m_strComponentName = "";
        private string m_strComponentNickname = "";
        #endregion Private Attributes


        #region Constructor
        /// <summary>
        /// The nickname starts equal to the name, and the two-argument overload then replaces it. A
        /// null name would make the Trim calls in the methods below throw.
        /// </summary>
        public ProductComponent(string strComponentName)
        {
            m_strComponentName = strComponentName;
            m_strComponentNickname = m_strComponentName;
        }

        public ProductComponent(string strComponentName, string strComponentNickname)
            : this(strComponentName)
        {
            m_strComponentNickname = strComponentNickname;
        }
        #endregion Constructor


        #region Methods
        /// <summary>
        /// '^' takes precedence: when it is present only '^' is converted, so "A^B_C" gives
        /// "A\B_C". '_' is converted only when there is no '^', so "A_B" gives "A\B". A blank name
        /// gives "".
        /// </summary>
        public string GetDirInternalPathFromComponentName()
        {
            if (m_strComponentName.Trim().Length == 0)
            {
                return "";
            }

            string strResult = "";

            if (m_strComponentName.Contains('^'))
            {
                strResult = m_strComponentName.Replace('^', '\\');
            }
            else if (m_strComponentName.Contains('_'))
            {
                strResult = m_strComponentName.Replace('_', '\\');
            }
            else
            {
                strResult = m_strComponentName;
            }

            return strResult;
        }


        /// <summary>
        /// Returns the text before the first backslash of the derived path, so "A^B^C" gives "A". A
        /// name without separators is returned whole.
        /// </summary>
        public string GetRootDirNameFromComponentName()
        {
            string strDirInternalPath = GetDirInternalPathFromComponentName();

            if (strDirInternalPath.Trim().Length == 0)
            {
                return "";
            }


            if (!strDirInternalPath.Contains('\\'))
            {
                return strDirInternalPath;
            }

            int nPosFirstBackSlash = strDirInternalPath.IndexOf('\\');

            return strDirInternalPath.Substring(0, nPosFirstBackSlash );
        }


        /// <summary>
        /// Uses the same precedence as the path conversion, and returns '^' for blank names or
        /// names with neither separator.
        /// </summary>
        public char GetSeparatorCharOfDirectories()
        {
            if (m_strComponentName.Trim().Length == 0)
            {
                return '^';
            }

            if (m_strComponentName.Contains('^'))
            {
                return '^';
            }
            if (m_strComponentName.Contains('_'))
            {
                return '_';
            }

            return '^';
        }
        #endregion Methods
    }
}

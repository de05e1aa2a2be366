/*
 * Classifies a profile name once, at construction. A name qualifies as pure when it starts with
 * AUTOCAD or VISIONREZ in any case, goes on with a product name and a parenthesized unit, and
 * holds no angle-bracket pair. A qualifying name is split into VerticalProductName and UnitName.
 * The registry path is stored alongside the result but takes no part in the parse.
 */
using System;
using System.Globalization;

namespace zenraVio
{
    public class AcadProfileInfo
    {
        /// <summary>
        /// These are compared against the invariant-uppercased profile name, so they must stay
        /// uppercase.
        /// </summary>
        string m_strAutoCadName    = "AUTOCAD";
        string m_strVisionRezName  = "VISIONREZ";

        string m_strProfileName = "";
        string m_strRegistryPath = "";
        bool   m_bIsPureAcadProfile;

        string m_strVerticalProductName = "";
        string m_strUnitName = "";

        //-------------------------------------------------------
        public string ProfileName
        {
            get
            {
                return m_strProfileName;
            }
        }

        //-------------------------------------------------------
        public string RegistryPath
        {
            get
            {
                return m_strRegistryPath;
            }
        }


        //-------------------------------------------------------
        public bool IsPureAcadProfile
        {
            get
            {
                return m_bIsPureAcadProfile;
            }
        }


        public string VerticalProductName
        {
            get
            {
                return m_strVerticalProductName;
            }
        }


        public string UnitName
        {
            get
            {
                return m_strUnitName;
            }
        }

        //-------------------------------------------------------
        public AcadProfileInfo(string strProfileName, string strRegistryPath)
        {
            // strProfileName must not be null, because the parse calls ToUpper on it.
            m_strProfileName = strProfileName;

            GetProfileNameInfo();

            m_strRegistryPath = strRegistryPath;
        }

        
        //-------------------------------------------------------
        private void GetProfileNameInfo()
        {
            string strName = m_strProfileName;
            // Every early return below leaves this false and leaves the product and unit names
            // empty.
            m_bIsPureAcadProfile = false;

            bool bStartsWithAutoCad = false;
            bool bStartsWithVisionRez = false;

            if (m_strProfileName.ToUpper(CultureInfo.InvariantCulture).StartsWith(m_strAutoCadName)) bStartsWithAutoCad = true;
            if (m_strProfileName.ToUpper(CultureInfo.InvariantCulture).StartsWith(m_strVisionRezName)) bStartsWithVisionRez = true;

            if (!bStartsWithAutoCad && !bStartsWithVisionRez) return;

            if (bStartsWithAutoCad)
            {
                // A name that is only the prefix, such as AUTOCAD, stops here.
                if (m_strProfileName.ToUpper(CultureInfo.InvariantCulture).Length <= m_strAutoCadName.ToUpper(CultureInfo.InvariantCulture).Length) return;
            }
            else if (bStartsWithVisionRez)
            {
                if (m_strProfileName.ToUpper(CultureInfo.InvariantCulture).Length <= m_strVisionRezName.ToUpper(CultureInfo.InvariantCulture).Length) return;
            }

            if (bStartsWithAutoCad) strName = strName.Substring(m_strAutoCadName.Length);
            else if (bStartsWithVisionRez) strName = strName.Substring(m_strVisionRezName.Length);
                
            strName = strName.Trim();

            int nPos1 = strName.ToUpper(CultureInfo.InvariantCulture).IndexOf("(");
            if (nPos1 < 0) return;

            int nPos2 = strName.ToUpper(CultureInfo.InvariantCulture).IndexOf(")");
            // Rejects the name when the first ')' comes before the first '(' or sits at index 0 or
            // 1.
            if (nPos2 < nPos1 || nPos2 < 2) return;

            // Example: 'AutoCAD Architecture (Metric)' trims to 'Architecture (Metric)', which
            // puts '(' at 13 and ')' at 20. The unit becomes '(Metric)' with its parentheses, and
            // the product becomes 'Architecture'.
            string strUnitName = strName.Substring(nPos1, nPos2 - nPos1 + 1);
            strName = strName.Substring(0, nPos1).Trim();

            // This check uses the full original name. Any '<' together with a '>' past index 0
            // rejects the name, even after a successful split.
            if (m_strProfileName.ToUpper(CultureInfo.InvariantCulture).IndexOf("<") >= 0 && m_strProfileName.ToUpper(CultureInfo.InvariantCulture).IndexOf(">") > 0)
            {
                return;
            }

            m_strVerticalProductName = strName;
            m_strUnitName = strUnitName;

            m_bIsPureAcadProfile = true;
        }
    }
}

// Stand-in for the CryptKey licence library that CryptKeySecSystemManager wraps (a native Windows
// licensing library that is not in the tree). It reports no valid licence: no CryptKey licence,
// no expiration date and no kill code. Only the recognition of CryptKey codes (the CKR:, CKA:
// and CKK: prefixes the request fingerprints carry) is done here.
using System;

namespace zenraVio.Licensing
{
    public class CryptKeySecSystemManager
    {
        private const string NotAvailable = "The CryptKey licence system is not available: there is no CryptKey licence.";
        private static readonly string[] m_arCodePrefixes = { "CKR:", "CKA:", "CKK:" };

        public static CryptKeySecSystemManager Instance { get; } = new CryptKeySecSystemManager();

        private CryptKeySecSystemManager() { }

        public bool IsCryptKeyCode(string strCode)
        {
            if (string.IsNullOrEmpty(strCode))
                return false;
            foreach (string strPrefix in m_arCodePrefixes)
                if (strCode.StartsWith(strPrefix, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        public DateTime GetExpirationDate(ref string strError)
        {
            strError = NotAvailable;
            return Convert.ToDateTime(null);
        }

        public bool IsCryptKeyLicensed(string strSiteKey, ref string strError)
        {
            strError = NotAvailable;
            return false;
        }

        public bool KillCode(ref string strKillCode, ref string strReturnMsg)
        {
            strKillCode = "";
            strReturnMsg = NotAvailable;
            return false;
        }
    }
}

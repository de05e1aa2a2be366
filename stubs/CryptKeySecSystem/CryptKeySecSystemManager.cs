// Stand-in for the CrypKey licence system (a Windows-only licensing library with its own licence
// service). It reports that there is no valid CrypKey licence: no licence, no expiry date (the
// date is the minimum date, so the product counts as expired) and no kill code. No key is made.
using System;

namespace zenraVio.Licensing
{
    public class CryptKeySecSystemManager
    {
        private static readonly CryptKeySecSystemManager m_Instance = new CryptKeySecSystemManager();

        public static CryptKeySecSystemManager Instance { get { return m_Instance; } }

        private CryptKeySecSystemManager() { }

        private const string NoLicenceMessage = "There is no CrypKey licence on this machine.";

        /// <summary>
        /// CrypKey site codes carry the "CKA" prefix.
        /// </summary>
        public bool IsCryptKeyCode(string strHardwareKey)
        {
            return !string.IsNullOrEmpty(strHardwareKey) && strHardwareKey.StartsWith("CKA", StringComparison.OrdinalIgnoreCase);
        }

        public DateTime GetExpirationDate(ref string strError)
        {
            strError = NoLicenceMessage;
            return DateTime.MinValue;
        }

        public bool IsCryptKeyLicensed(string strSiteKey, ref string strError)
        {
            strError = NoLicenceMessage;
            return false;
        }

        public bool KillCode(ref string strKillCode, ref string strReturnMsg)
        {
            strKillCode = "";
            strReturnMsg = NoLicenceMessage;
            return false;
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace evmeLin.Security
{
    /// <summary>
    /// RSA encryption of the local user-credentials file (base64 text). The service's RSA key is
    /// not part of this tree, so no key is set here: without it both methods return "".
    /// </summary>
    public class EncodeManager
    {
        public static EncodeManager Instance { get; } = new EncodeManager();

        // XML form of the RSA key pair; not available in this tree.
        private readonly string m_strRsaKeyXml = "";

        private EncodeManager() { }

        public string EncryptStringUsingRSA(string strText, bool bDoOAEPPadding)
        {
            if (string.IsNullOrEmpty(m_strRsaKeyXml) || string.IsNullOrEmpty(strText))
                return "";
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(m_strRsaKeyXml);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(strText), bDoOAEPPadding));
            }
        }

        public string DecryptStringUsingRSA(string strEncrypted, bool bDoOAEPPadding)
        {
            if (string.IsNullOrEmpty(m_strRsaKeyXml) || string.IsNullOrEmpty(strEncrypted))
                return "";
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(m_strRsaKeyXml);
                    return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(strEncrypted), bDoOAEPPadding));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}

using System;
using System.Security.Cryptography;

namespace zenraVio.Cryptography
{
    /// <summary>
    /// Salted hashes of passwords: the hash of the text followed by the salt, in Base64.
    /// </summary>
    public static class SimpleHash
    {
        public static string ComputeHash(string strPlainText, string strHashAlgorithm, string strSalt)
        {
            using (HashAlgorithm hash = HashAlgorithm.Create(strHashAlgorithm ?? "SHA512") ?? SHA512.Create())
            {
                byte[] arBytes = System.Text.Encoding.UTF8.GetBytes((strPlainText ?? "") + (strSalt ?? ""));
                return Convert.ToBase64String(hash.ComputeHash(arBytes));
            }
        }
    }
}

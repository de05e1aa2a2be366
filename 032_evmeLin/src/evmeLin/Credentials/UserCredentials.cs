/*
 * Holds a username and password in plain form and produces their encrypted forms on demand through
 * EncodeManager. The three-argument constructor either decrypts stored values or keeps them as
 * given. IsDataValid judges the credentials by their encrypted forms, so it runs encryption on
 * every call.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using garviNix.Localisation;
using evmeLin.Security;
using evmeLin.Utilities;

namespace evmeLin.Credentials
{
    public class UserCredentials
    {
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";

        /// <summary>
        /// Not cached: each read encrypts the current value again.
        /// </summary>
        public string UsernameEncrypted { get => EncodeManager.Instance.EncryptStringUsingRSA(Username, false); }
        public string PasswordEncrypted { get => EncodeManager.Instance.EncryptStringUsingRSA(Password, false); }

        public UserCredentials()
        {
        }

        public UserCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        /// <summary>
        /// With bDecrypt false, the strings are stored exactly as passed, with no decryption.
        /// </summary>
        public UserCredentials(string usernameEncrypted, string passwordEncrypted, bool bDecrypt)
        {
            if (bDecrypt)
            {
                Username = EncodeManager.Instance.DecryptStringUsingRSA(usernameEncrypted, false);
                Password = EncodeManager.Instance.DecryptStringUsingRSA(passwordEncrypted, false);
            }
            else
            {
                Username = usernameEncrypted;
                Password = passwordEncrypted;
            }
        }

        /// <summary>
        /// Valid only when both encrypted forms are non-empty.
        /// </summary>
        public bool IsDataValid()
        {
            if (String.IsNullOrEmpty(UsernameEncrypted) || String.IsNullOrEmpty(PasswordEncrypted))
                return false;
            return true;
        }
    }
}

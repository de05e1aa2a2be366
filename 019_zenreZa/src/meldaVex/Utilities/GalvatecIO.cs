/*
 * Reads proxy configuration values from a fixed key under the current user's registry hive, one
 * value per method, and converts each into a string, integer or boolean. Every method opens the
 * key through GetProxySettingsRegKey and falls back to an empty string, zero or false when the key
 * or value is absent, and the number and boolean readers do the same when the value cannot be
 * converted. Proxy's static constructor calls these methods in sequence to fill its cached
 * settings.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace meldaVex.Utilities
{
    public static class GalvatecIO
    {
        static GalvatecIO()
        {
        }

        #region Registry
        /// <summary>
        /// Uses CreateSubKey, so reading any setting creates the key if it does not exist yet, and
        /// each access returns a newly opened key object.
        /// </summary>
        private static RegistryKey GetProxySettingsRegKey
        {
            get
            {
                return Registry.CurrentUser.CreateSubKey("Software\\LordaLio\\GARVINIX\\ProxySettings");

            }
        }

        public static string GetProxyHost()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
                {
                return "";
                }

            object valueObj = null;
            valueObj = key.GetValue("HOST");

            if (valueObj == null)
            {
                return "";
            }

            // The value is cast directly, so it is expected to be stored in the registry as a
            // string.
            return (string)valueObj;
        }

        public static int GetProxyPort()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return 0;
            }

            object valueObj = null;
            valueObj = key.GetValue("PORT");

            if (valueObj == null)
            {
                return 0;
            }

            // The stored value must be a string holding a decimal number, such as "8080"; a
            // non-numeric string or a value of another registry type throws inside the try and
            // yields 0.
            try
            {
                return Convert.ToInt32((string)valueObj);
            }
            catch (System.Exception)
            {
            }

            return 0;
        }

        public static bool ProxyUseAnonymousUser()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return false;
            }

            object valueObj = null;
            valueObj = key.GetValue("USE_ANONYMOUS_USER");

            if (valueObj == null)
            {
                return false;
            }

            // Convert.ToBoolean accepts only "True" or "False" in any letter case, so "true" gives
            // true while "1" or "yes" throws and the method returns false.
            try
            {
                return Convert.ToBoolean(valueObj.ToString());
            }
            catch (System.Exception)
            {
            }

            return false;
        }

        public static string GetProxyUserName()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return "";
            }

            object valueObj = null;
            valueObj = key.GetValue("USERNAME");

            if (valueObj == null)
            {
                return "";
            }

            return (string)valueObj;
        }

        public static string GetProxyPassword()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return "";
            }

            object valueObj = null;
            valueObj = key.GetValue("PASSWORD");

            if (valueObj == null)
            {
                return "";
            }

            return (string)valueObj;
        }

        public static string GetProxyDomain()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return "";
            }

            object valueObj = null;
            valueObj = key.GetValue("DOMAIN");

            if (valueObj == null)
            {
                return "";
            }

            return (string)valueObj;
        }

        /// <summary>
        /// Returns false when the value is missing or is not a valid boolean string. Once Proxy
        /// loads from the registry, this replaces the true default that Proxy keeps for this
        /// setting.
        /// </summary>
        public static bool GetShowProxyConfigurationMessage()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return false;
            }

            object valueObj = null;
            valueObj = key.GetValue("SHOW_PROXY_CONFIGURATION_MESSAGE");

            bool bRetValue;

            if (valueObj != null)
            {
                try
                {
                    bRetValue = Convert.ToBoolean((string)valueObj);
    }
                catch (Exception)
                {
                    bRetValue = false;
                }
                }
            else
            {
                return false;
            }

            return bRetValue;
        }

        public static bool GetPxoxySettingsEnabled()
        {
            RegistryKey key = GetProxySettingsRegKey;

            if (key == null)
            {
                return false;
            }

            object valueObj = null;

            // Unlike the other readers, this one also guards the GetValue call itself and reports
            // false if reading the value throws.
            try
                {
                valueObj = key.GetValue("PROXY_SETTINGS_ENABLED");
            }
            catch (System.Exception)
                {
                return false;
            }

            if (valueObj == null)
            {
                return false;
            }

            try
            {
                return Convert.ToBoolean((string)valueObj);                
            }
            catch (System.Exception)
            {
            }

            return false;
        }

        #endregion
    }
}

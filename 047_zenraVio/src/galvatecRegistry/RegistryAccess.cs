using System;
using Microsoft.Win32;

namespace zenraVio.galvatecRegistry
{
    /// <summary>
    /// Reads and writes HKEY_LOCAL_MACHINE in the 32-bit or 64-bit registry view.
    /// </summary>
    public static class RegistryAccess
    {
        public static RegistryKey OpenLocalMachine(RegistryPlatform regPlatform)
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                regPlatform == RegistryPlatform.x64 ? RegistryView.Registry64 : RegistryView.Registry32);
        }

        /// <summary>
        /// The value as a string, or "" when the key or the value does not exist.
        /// </summary>
        public static string GetRegValueFromLocalMachine(string strKeyPath, string strValueName, RegistryPlatform regPlatform)
        {
            try
            {
                using (RegistryKey rkBase = OpenLocalMachine(regPlatform))
                using (RegistryKey rk = rkBase.OpenSubKey(strKeyPath))
                {
                    if (rk == null)
                        return "";

                    object objValue = rk.GetValue(strValueName);
                    return objValue == null ? "" : objValue.ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Writes the value, creating the key when it is missing.
        /// </summary>
        public static bool SetValueToLocalMachine(string strKeyPath, string strValueName, object objValue,
            RegistryPlatform regPlatform, RegistryValueKind regValueKind)
        {
            try
            {
                using (RegistryKey rkBase = OpenLocalMachine(regPlatform))
                using (RegistryKey rk = rkBase.CreateSubKey(strKeyPath))
                {
                    if (rk == null)
                        return false;

                    rk.SetValue(strValueName, objValue, regValueKind);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The names of the subkeys, or an empty array when the key does not exist.
        /// </summary>
        public static string[] GetSubKeyNamesFromLocalMachine(string strKeyPath, RegistryPlatform regPlatform)
        {
            try
            {
                using (RegistryKey rkBase = OpenLocalMachine(regPlatform))
                using (RegistryKey rk = rkBase.OpenSubKey(strKeyPath))
                {
                    if (rk == null)
                        return new string[0];

                    return rk.GetSubKeyNames();
                }
            }
            catch (Exception)
            {
                return new string[0];
            }
        }
    }
}

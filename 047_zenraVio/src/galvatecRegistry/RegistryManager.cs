using System;
using Microsoft.Win32;

namespace zenraVio.galvatecRegistry
{
    /// <summary>
    /// Applies registry operations (run by mibeZa.exe under HKEY_LOCAL_MACHINE) and edits
    /// values of the current user.
    /// </summary>
    public class RegistryManager
    {
        /// <summary>
        /// Created eagerly. The private constructor keeps this the only instance.
        /// </summary>
        private static readonly RegistryManager m_Instance = new RegistryManager();

        public static RegistryManager Instance { get { return m_Instance; } }

        private RegistryManager() { }

        public string RegistryOperationXmlFileName { get { return "RegistryOperation.xml"; } }

        public string MibeZaFileName { get { return "mibeZa.exe"; } }

        public string GalvatecTempFilesDirName { get { return "galvatecTempFiles"; } }

        /// <summary>
        /// True whenever the key exists afterwards, because CreateSubKey also opens a key that
        /// already exists.
        /// </summary>
        public bool CreateSubKeyInLocalMachine(RegistrySubKeyData regSubKeyData)
        {
            if (regSubKeyData == null)
                return false;

            try
            {
                using (RegistryKey rkBase = RegistryAccess.OpenLocalMachine(regSubKeyData.Platform))
                using (RegistryKey rk = rkBase.CreateSubKey(regSubKeyData.KeyPath))
                {
                    return rk != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteKeyFromLocalMachine(RegistrySubKeyData regSubKeyData)
        {
            if (regSubKeyData == null)
                return false;

            try
            {
                using (RegistryKey rkBase = RegistryAccess.OpenLocalMachine(regSubKeyData.Platform))
                {
                    // Removes the key with all its subkeys and values. Passing false means a
                    // missing key does not throw, so deleting an absent key returns true.
                    rkBase.DeleteSubKeyTree(regSubKeyData.KeyPath, false);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool SetValueToLocalMachine(RegistryValueData regValueData)
        {
            if (regValueData == null)
                return false;

            return RegistryAccess.SetValueToLocalMachine(regValueData.KeyPath, regValueData.ValueName, regValueData.Value,
                regValueData.Platform, regValueData.ValueKind);
        }

        /// <summary>
        /// Sets the value of HKEY_CURRENT_USER\strKeyPath to strNewValue when its current text
        /// contains strContainedValue; true when it was changed.
        /// </summary>
        public bool ModifyValueToCurrUserIfEntryValueContainsSomeValue(string strKeyPath, string strValueName, string strContainedValue, string strNewValue)
        {
            try
            {
                // Opened writable, because SetValue on a read-only key throws.
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKeyPath, true))
                {
                    if (rk == null)
                        return false;

                    // The raw text is read, so for an expandable string the %VARIABLES% are
                    // matched and replaced, not the expanded path.
                    object objValue = rk.GetValue(strValueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    // Ordinal, case-insensitive match. An empty strContainedValue matches any
                    // existing value.
                    if (objValue == null || objValue.ToString().IndexOf(strContainedValue, StringComparison.OrdinalIgnoreCase) < 0)
                        return false;

                    // Keeps the kind the value already has, so an expandable string stays
                    // expandable.
                    rk.SetValue(strValueName, strNewValue, rk.GetValueKind(strValueName));
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}

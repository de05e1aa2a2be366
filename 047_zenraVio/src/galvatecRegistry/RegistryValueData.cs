using Microsoft.Win32;

namespace zenraVio.galvatecRegistry
{
    /// <summary>
    /// A value to write under HKEY_LOCAL_MACHINE (the arguments of
    /// RegistryAccess.SetValueToLocalMachine).
    /// </summary>
    public class RegistryValueData
    {
        /// <summary>
        /// Needed by XmlSerializer when the operation file is read back.
        /// </summary>
        public RegistryValueData() { }

        public RegistryValueData(string strKeyPath, string strValueName, object objValue, RegistryPlatform regPlatform, RegistryValueKind regValueKind)
        {
            KeyPath = strKeyPath;
            ValueName = strValueName;
            Value = objValue;
            Platform = regPlatform;
            ValueKind = regValueKind;
        }

        public string KeyPath { get; set; }

        public string ValueName { get; set; }

        public object Value { get; set; }

        public RegistryPlatform Platform { get; set; }

        /// <summary>
        /// Passed with Value to SetValue. It decides the type the value is stored as.
        /// </summary>
        public RegistryValueKind ValueKind { get; set; }
    }
}

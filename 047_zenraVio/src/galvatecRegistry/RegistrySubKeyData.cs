namespace zenraVio.galvatecRegistry
{
    /// <summary>
    /// A subkey of HKEY_LOCAL_MACHINE: its parent key path (ending with "\"), its name and the
    /// registry view.
    /// </summary>
    public class RegistrySubKeyData
    {
        public RegistrySubKeyData() { }

        public RegistrySubKeyData(string strParentKeyPath, string strSubKeyName, RegistryPlatform regPlatform)
        {
            ParentKeyPath = strParentKeyPath;
            SubKeyName = strSubKeyName;
            Platform = regPlatform;
        }

        public string ParentKeyPath { get; set; }

        public string SubKeyName { get; set; }

        public RegistryPlatform Platform { get; set; }

        public string KeyPath
        {
            get { return ParentKeyPath + SubKeyName; }
        }
    }
}

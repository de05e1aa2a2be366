namespace garviNix.cysaRel
{
    /// <summary>
    /// Entry of the passport-based licensing on this machine.
    /// </summary>
    public static class SecurityPortal
    {
        /// <summary>
        /// True once the licence client has stored a security passport on this machine.
        /// </summary>
        public static bool IsPassportKeyCreated()
        {
            return !string.IsNullOrEmpty(LicenseDataManager.Instance.GetSecPass());
        }
    }
}

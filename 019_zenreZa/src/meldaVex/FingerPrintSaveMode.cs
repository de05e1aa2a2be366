namespace meldaVex
{
    /// <summary>
    /// Where AppSecurityProcessor saves a new fingerprint: at the given file path, or in the given
    /// directory as fingerprint_&lt;licence id&gt;.bmp.
    /// </summary>
    public enum FingerPrintSaveMode
    {
        InSpecificFilePath,
        InDirectoryWithAutomaticName
    }
}

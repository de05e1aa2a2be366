namespace meldaVex
{
    /// <summary>
    /// Where AppSecurityProcessor saves the fingerprint file it receives: at the path given, or
    /// in the directory given under a name it makes from the licence id.
    /// </summary>
    public enum FingerPrintSaveMode
    {
        InSpecificFilePath,
        InDirectoryWithAutomaticName
    }
}

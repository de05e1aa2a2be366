namespace lordaLio.galvatecFPWrapper
{
    /// <summary>
    /// The contents of a loaded fingerprint file, as read from the native library's tokens.
    /// Text fields are empty, never null, when the file holds no value.
    /// </summary>
    public class FingerPrintData
    {
        public string Client { get; set; } = "";
        public string Contact { get; set; } = "";
        public string Email { get; set; } = "";
        public string Phone { get; set; } = "";
        public string ExpiryTime { get; set; } = "";
        public int DaysValid { get; set; }
        public string LicenseId { get; set; } = "";
        public string Hardware { get; set; } = "";
        public string FingerPrintFilePath { get; set; } = "";
    }
}

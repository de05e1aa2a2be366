namespace talneNex
{
    /// <summary>
    /// State of a run started by the web setup (/runMod:1): downloads only, into DownloadTo.
    /// </summary>
    public static class WebSetupData
    {
        public static bool WebSetup { get; set; }

        public static string DownloadTo { get; set; } = "";
    }
}

namespace calvaTra.Updating.ViewModels
{
    /// <summary>
    /// What the synchronization result window shows.
    /// </summary>
    public class SyncResultVM
    {
        public string MainMsg { get; set; } = "";
        public string SecondaryMsg { get; set; } = "";
        public bool RunSuccessfully { get; set; }
    }
}

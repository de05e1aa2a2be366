namespace zenraVio.Updating
{
    /// <summary>
    /// Outcome of an update query: success, the message to show (empty when there is nothing to
    /// announce), the version to update to and whether the installed version is current.
    /// </summary>
    public class UpdatesNotificationResult
    {
        public bool Result { get; set; }
        public string Message { get; set; } = "";
        public CDownloadLocation DownloadLocationToUpdate { get; set; }
        public bool IsCurrentVersionUpdated { get; set; }
    }
}

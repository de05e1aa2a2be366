namespace calvaTra.Applications
{
    /// <summary>
    /// What reading the user's application permissions gave: success, the message of a failure,
    /// the permissions and their JSON text.
    /// </summary>
    public class ReadUserAppsPermsReply
    {
        public bool Result { get; set; }
        public string ReturnMsg { get; set; } = "";
        public UserAppsPermissions Permissions { get; set; }
        public string JsonPermissions { get; set; } = "";
    }
}

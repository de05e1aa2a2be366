namespace zenraVio.Updating
{
    /// <summary>
    /// Outcome of an update run: success flag and the message to show.
    /// </summary>
    public class UpdateResult
    {
        public bool Result { get; set; }
        public string ReturnMsg { get; set; } = "";
    }
}

namespace zenraVio.Files
{
    /// <summary>
    /// File-size units; 042's download progress shows sizes in MB.
    /// </summary>
    public static class FileTools
    {
        public const long Mb = 1024 * 1024;
    }
}

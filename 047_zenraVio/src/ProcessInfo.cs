namespace zenraVio
{
    /// <summary>
    /// A program (by process name) that must not run while a zip file is installed.
    /// </summary>
    public class ProcessInfo
    {
        public ProcessInfo() { }

        public ProcessInfo(string strProcessName, string strDisplayName)
        {
            ProcessName = strProcessName;
            DisplayName = strDisplayName;
        }

        /// <summary>
        /// Process name without the ".exe" extension.
        /// </summary>
        public string ProcessName { get; set; }

        public string DisplayName { get; set; }
    }
}

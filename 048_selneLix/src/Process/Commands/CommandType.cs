namespace selneLix.Process.Commands
{
    /// <summary>
    /// Defines various commands for process execution and control.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// No command specified.
        /// </summary>
        None = 0,

        /// <summary>
        /// Initiates the execution of a process.
        /// </summary>
        RunProcess = 1,

        /// <summary>
        /// Stops the ongoing execution of a process.
        /// </summary>
        StopProcess = 2,

        /// <summary>
        ///  Cancels the execution of a process.
        /// </summary>
        CancelProcess = 3
    }
}

namespace selneLix.Process.Utils
{
    /// <summary>
    /// Represents the possible results of a progress task.
    /// </summary>
    public enum ProcessProgressResult
    {
        /// <summary>
        /// The result of the task is unknown or undetermined.
        /// </summary>
        UNKNOWN = -1,

        /// <summary>
        /// The task has completed successfully.
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// The task execution has been stopped.
        /// </summary>
        STOPPED = 1,

        /// <summary>
        /// The task execution has been cancelled.
        /// </summary>
        CANCELLED = 2
    }
}

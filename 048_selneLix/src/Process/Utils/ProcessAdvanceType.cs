namespace selneLix.Process.Utils
{
    /// <summary>
    /// Defines the types of process advance, based on different criteria.
    /// </summary>
    public enum ProcessAdvanceType
    {
        /// <summary>
        /// Process advance based on a predefined set of events.
        /// </summary>
        BasedOnTime = 1,

        /// <summary>
        /// Process advance based on real-time updates from the progress controler.
        /// </summary>
        BasedOnDemand = 2
    }
}

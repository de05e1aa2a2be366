namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a set of LAMs with a certain priority.
    /// </summary>
    /// <created>17/Jul/2013 16:26:19</created>
    public class LamSet
    {
        /// <summary>
        /// Gets the priority of the set compared to sets of other types.
        /// </summary>
        public int Priority { get; internal set; }

        /// <summary>
        /// Gets the amount of lams which make a complete set.
        /// </summary>
        public int Fraction { get; internal set; }

        /// <summary>
        /// Gets the minimum amount of lams of this set for the usage in CAP.
        /// </summary>
        public int MinAmount { get; internal set; }

        /// <summary>
        /// Gets the woodclass of the lams in this set.
        /// </summary>
        public string WoodClass { get; internal set; }
    }
}

using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a layout containing SimpleLams.
    /// </summary>
    /// <created>17/Jul/2013 16:26:23</created>
    public class LamLayout
    {
        /// <summary>
        /// Gets the lamset.
        /// </summary>
        public IEnumerable<SimpleLam> Lams { get; internal set; }

        /// <summary>
        /// Gets the ideal beam height.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double BeamHeight { get; internal set; }
    }
}

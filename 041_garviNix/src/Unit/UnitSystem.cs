using lordaLio.Collections;

namespace garviNix.Unit
{
    /// <summary>
    /// Represents a system of quantities used in measuring the physical world and engineering.
    /// Could be SI, US, UK etc...
    /// </summary>
    public class UnitSystem : IUnitSystem
    {
        #region IUnitSystem members

        /// <summary>
        /// Gets or sets the agle unit used by this system
        /// </summary>
        /// <value>The unit being used to measure angles</value>
        public AngleUnit AngleUnit { get; set; } = AngleUnit.Unknown;

        /// <summary>
        /// Gets or sets the length units used by this system of quantities
        /// </summary>
        /// <value>The unit being used to measure length</value>
        public LengthUnit LengthUnit { get; set; } = LengthUnit.Unknown;

        #endregion

    }
}

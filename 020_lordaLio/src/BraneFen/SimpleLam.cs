using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Lamella index and wood class, both settable only inside the assembly.
    /// </summary>
    public class SimpleLam
    {
        /// <summary>
        /// Getting index on tsl execute
        /// </summary>

        public int Index { get; internal set; }
        /// <summary>
        /// The name of the woodclass.
        /// E.g. STD, GL24c
        /// </summary>
        public string WoodClass { get; internal set; }

    }
}

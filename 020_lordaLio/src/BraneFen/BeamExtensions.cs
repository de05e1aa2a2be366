using lordaLio.BraneFen.Comparers;
using lordaLio.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Ordering helpers for collections of beams.
    /// </summary>
    public static class BeamExtensions
    {
        /// <summary>
        /// Sort beams
        /// </summary>
        /// <param name="beams">beams to sort</param>
        /// <param name="direction">the direction to sort the beams into</param>
        /// <returns></returns>
        public static IEnumerable<Beam> SortBeamsAlongDirection(this IEnumerable<Beam> beams, Vector3d direction)
        {
            // Order is decided entirely by the comparer for the given direction; the source
            // sequence is not changed.
            return beams.OrderBy(b => b, new BeamSortAlongLineComparer(direction));
        }
    }
}

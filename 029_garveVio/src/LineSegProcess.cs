/*
 * A line segment that carries a flag for whether it has been processed.
 */
using lordaLio.Geometry;

namespace garveVio
{
    internal class LineSegProcess : LineSeg
    {

        public bool Processed { get; set; }
        
    }
}

/*
 * Orders beams by where their origin points lie along one fixed, normalized direction.
 */
using System.Collections.Generic;
using garviNix.Model;
using lordaLio.Geometry;

namespace lordaLio.BraneFen.Comparers
{
    public class BeamSortAlongLineComparer : IComparer<Beam>
    {
        private readonly Vector3d _direction;

        public BeamSortAlongLineComparer(Vector3d direction)
        {
            _direction = direction.Normalized();
        }


        /// <inheritdoc />
        public int Compare(Beam x, Beam y)
        {
            var distance = new Vector3d(y.PtOrg - x.PtOrg);
            distance.Normalize();

            // Returns -1 when y's origin lies ahead of x's along the direction, so x sorts first.
            // Origins offset only at right angles to it compare equal. Example: direction (1,0,0),
            // x at 0 and y at 5 gives -1.
            if (distance.DotProduct(_direction) < 0)
                return 1;
            else if (distance.DotProduct(_direction) > 0)
                return -1;
            else
                return 0;
        }
    }
}

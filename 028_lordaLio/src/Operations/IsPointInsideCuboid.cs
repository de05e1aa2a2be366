/*
 * Tests whether a point, already given in coordinates centred on the cuboid, lies within half of
 * each extent on every axis. Points exactly on a face count as inside because only a strictly
 * larger coordinate fails.
 */
using System;
using lordaLio.Geometry;

namespace lordaLio.Operations
{
    public class IsPointInsideCuboid
    {
        public bool Operate(Point3d pointInCuboidCS,Quader cuboid)
        {
            if (System.Math.Abs(pointInCuboidCS.X) > cuboid.Length*0.5)
            {
                return false;
            }
            if (System.Math.Abs(pointInCuboidCS.Y) > cuboid.Width * 0.5)
            {
                return false;}
            if (System.Math.Abs(pointInCuboidCS.Z) > cuboid.Height*0.5)
            {
                return false;}
            
            
            return true;
        }
    }
}

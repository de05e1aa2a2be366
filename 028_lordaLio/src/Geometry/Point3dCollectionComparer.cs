/*
 * Decides whether two point sets, each paired with its own coordinate system, describe the same
 * shape once both are expressed in their local frames. Matching allows a chosen set of 90° or 180°
 * turns of the second frame. Equals moves the first set into its frame's local coordinates. It
 * then tries each signed axis arrangement from GetOrientations on the second frame. A match needs
 * equal bounding-box diagonals and every point of the first set lying within the GetTolerance
 * distance of some point of the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry
{
    public class Point3dCollectionComparer : IEqualityComparer<(Point3dCollection, CoordSys)>
    {
        #region Enums
        public enum MainAxisDirection { LongX, FlatZ }
        public enum OrientationSet { RotateMain_RotateOthers90, RotateMain_RotateOthers180, RotateMain_FixedOthers, FixedMain_RotateOthers90, FixedMain_RotateOthers180, FixedMain_FixedOthers }
        #endregion

        #region Properties
        /// <summary>
        /// A negative or zero value means GetTolerance uses 1 mm in current units instead.
        /// </summary>
        public double Tol { get; set; } = -1;
        public MainAxisDirection MainAxis { get; set; }
        public OrientationSet AllowedOrientations { get; set; }
        #endregion
        public bool Equals((Point3dCollection, CoordSys) x, (Point3dCollection, CoordSys) y)
        {
            // Two null point sets count as equal even when their coordinate systems are null.
            if (x.Item1 == null && y.Item1 == null)
                return true;
            if (x.Item1 == null || y.Item1 == null || x.Item2 == null || y.Item2 ==  null)
                return false;
            double tol = GetTolerance();
            // The global tolerance is cloned so that setting EqualPoint does not change the shared
            // instance.
            Tolerance tolerance = (Tolerance)Tolerance.TheGlobal.Clone();
            tolerance.EqualPoint = tol;
            Point3dCollection checkpoints = (Point3dCollection)x.Item1.Clone();
            Point3dCollection otherpoints = (Point3dCollection)y.Item1.Clone();
            if (checkpoints.Count != otherpoints.Count)
                return false;
            CoordSys xInv = x.Item2.Inverse();
            checkpoints.TransformBy(xInv);
            // The diagonal from the local bounding box gives a cheap shape check before points are
            // compared one by one.
            LineSeg checkBB = checkpoints.BoundingBoxDiagonal(CoordSys.NewIdentity());
            int[,] orientations = GetOrientations();
            for (int i = 0; i < orientations.GetLength(0); i++)
            {
                CoordSys cs;
                // Each row is read as main-axis sign, then two coefficient pairs for the other two
                // axes. For LongX, row {1,0,1,-1,0} gives X=VecX, Y=VecZ, Z=-VecY, which is a 90°
                // turn about X.
                if (MainAxis == MainAxisDirection.LongX)
                    cs = new CoordSys(y.Item2.PtOrg, orientations[i, 0] * y.Item2.VecX, orientations[i, 1] * y.Item2.VecY + orientations[i, 2] * y.Item2.VecZ, orientations[i, 3] * y.Item2.VecY + orientations[i, 4] * y.Item2.VecZ);
                else
                    cs = new CoordSys(y.Item2.PtOrg, orientations[i, 1] * y.Item2.VecX + orientations[i, 2] * y.Item2.VecY, orientations[i, 3] * y.Item2.VecX + orientations[i, 4] * y.Item2.VecY, orientations[i, 0] * y.Item2.VecZ);
                // Inverting maps the second set into the candidate frame, matching how the first
                // set was moved into its own frame.
                cs.Invert();
                Point3dCollection invotherpoints = (Point3dCollection)otherpoints.Clone();
                invotherpoints.TransformBy(cs);
                LineSeg otherBB = invotherpoints.BoundingBoxDiagonal(CoordSys.NewIdentity());
                // Row 0 is always the untouched frame. The other rows only permute or flip the box
                // axes, so the diagonal length stays the same and testing it once is enough.
                if (i == 0 && !Tolerance.AreValuesEqual(checkBB.Length(), otherBB.Length(), tol))
                    return false;
                if (checkBB.Equals(otherBB, tolerance) && PointsEqual(checkpoints, invotherpoints, tolerance))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Tolerance-based equality gives no usable hash, so this comparer cannot back a Dictionary
        /// or HashSet.
        /// </summary>
        public int GetHashCode((Point3dCollection, CoordSys) obj)
        {
            throw new Exception("GetHashCode is not supported for Point3dCollectionComparer equality using a tolerance.");
        }

        /// <summary>
        /// Only one direction is checked, and several check points may match the same other point.
        /// Equal counts are enforced earlier in Equals.
        /// </summary>
        private bool PointsEqual(Point3dCollection checkpoints, Point3dCollection otherpoints, Tolerance tol)
        {
            foreach (Point3d p in checkpoints)
            {
                if (!otherpoints.Any(x => x.Equals(p, tol)))
                    return false;
            }
            return true;
        }
        private double GetTolerance()
        {
            double tol;
            if (Tol < 0 || Tolerance.IsValueZeroDouble(Tol))
                tol = Tolerance.TheGlobal.MMToCurrentGeoUnit(1);
            else
                tol = Tol;
            return tol;
        }

        private int[,] GetOrientations() 
        {
            switch (AllowedOrientations)
            {
                case OrientationSet.RotateMain_RotateOthers90:
                    // Main axis kept or flipped, each combined with the four quarter turns about
                    // it, gives eight rows.
                    return new int[,] { { 1, 1, 0, 0, 1 }, { 1, 0, 1, -1, 0 }, { 1, -1, 0, 0, -1 }, { 1, 0, -1, 1, 0 }, { -1, -1, 0, 0, 1 }, { -1, 0, -1, -1, 0 }, { -1, 1, 0, 0, -1 }, { -1, 0, 1, 1, 0 } };
                case OrientationSet.RotateMain_RotateOthers180:
                    return new int[,] { { 1, 1, 0, 0, 1 }, { 1, -1, 0, 0, -1 }, { -1, -1, 0, 0, 1 }, { -1, 1, 0, 0, -1 } };
                case OrientationSet.RotateMain_FixedOthers:
                    return new int[,] { { 1, 1, 0, 0, 1 }, { -1, -1, 0, 0, 1 } };
                case OrientationSet.FixedMain_RotateOthers90:
                    return new int[,] { { 1, 1, 0, 0, 1 }, { 1, 0, 1, -1, 0 }, { 1, -1, 0, 0, -1 }, { 1, 0, -1, 1, 0 } };
                case OrientationSet.FixedMain_RotateOthers180:
                    return new int[,] { { 1, 1, 0, 0, 1 }, { 1, -1, 0, 0, -1 } };
                // FixedMain_FixedOthers, or any unlisted value, allows only the identity
                // arrangement.
                default:
                    return new int[,] { { 1, 1, 0, 0, 1 } };
            }
        }
    }
}

/*
 * Computes volume, centroid and surface area of a polyhedron given as a point list and faces of
 * point indices. Each face is split into a fan of triangles from its first vertex. Volume and
 * centroid sum the signed tetrahedra spanned by each triangle and points[0], so the results depend
 * on all faces being wound consistently.
 */
using System.Collections.Generic;

namespace lordaLio.Geometry.SimpleBodyTools
{
    class SimpleBodyPropertiesCalculator
    {
        Point3dCollection points;
        List<List<int>> faces;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="points">Points of SimpleBody.</param>
        /// <param name="faces">Face indicies of SimpleBody.</param>
        public SimpleBodyPropertiesCalculator(Point3dCollection points, List<List<int>> faces)
        {
            this.points = points;
            this.faces = faces;
        }

        /// <summary>
        /// Calculates volume of SimpleBody according to Gauss's Divergence Theorem.
        /// </summary>
        /// <returns>Volume of SimpleBody</returns>
        public double Volume()
        {
            if (points.Count == 0)
            {
                return 0;
            }
            Point3d startPoint = points[0];

            double returnValue = 0;
            foreach (System.Collections.Generic.List<int> currentFace in faces)
            {
                if (currentFace.Count == 0)
                {
                    continue;
                }
                // Coordinates are taken relative to points[0], so faces through that point add
                // nothing; for a closed body the total does not depend on this reference point.
                Point3d p1 = (points[currentFace[0]]) - ((Vector3d)startPoint);
                // Fan triangulation: a quad a,b,c,d gives the triangles a,b,c and a,c,d. Faces
                // with fewer than three indices add nothing.
                for (int i = 2; i < currentFace.Count; i++)
                {
                    Point3d p2 = (points[currentFace[i - 1]]) - ((Vector3d)startPoint);
                    Point3d p3 = (points[currentFace[i]]) - ((Vector3d)startPoint);
                    // Example: for points (0,0,0),(1,0,0),(0,1,0),(0,0,1) and face 1,2,3, the
                    // determinant is 1, giving 1/6. The three faces through the origin give 0, so
                    // the total is 1/6.
                    returnValue += SignedVolumeOfTriangle((Vector3d)p2, (Vector3d)p3, (Vector3d)p1);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the determinant of the rows v1, v2, v3 divided by 6, which equals v1·(v2×v3)/6.
        /// The call order p2,p3,p1 is a cyclic shift and gives the same value as p1,p2,p3.
        /// </summary>
        double SignedVolumeOfTriangle(Vector3d v1, Vector3d v2, Vector3d v3)
        {
            double v321 = v3.X * v2.Y * v1.Z;
            double v231 = v2.X * v3.Y * v1.Z;
            double v312 = v3.X * v1.Y * v2.Z;
            double v132 = v1.X * v3.Y * v2.Z;
            double v213 = v2.X * v1.Y * v3.Z;
            double v123 = v1.X * v2.Y * v3.Z;
            return (1.0 / 6.0) * (-v321 + v231 + v312 - v132 - v213 + v123);
        }

        double SignedVolumeOfTriangle2(Vector3d v1, Vector3d v2, Vector3d v3)
        {
            return v1.DotProduct(v2.CrossProduct(v3)) / 6.0;
        }

        /// <summary>
        /// Calculates centroid of SimpleBody according to Geometric mechanics theorems.
        /// </summary>
        public Point3d Centroid()
        {
            if (points.Count == 0)
            {
                return Point3d.Invalid;
            }
            Point3d startPoint = points[0];

            Point3d returnValue = Point3d.WorldOrigin;
            double volumeSummation = 0;
            foreach (System.Collections.Generic.List<int> currentFace in faces)
            {
                if (currentFace.Count == 0)
                {
                    continue;
                }
                Point3d p1 = (points[currentFace[0]]) - ((Vector3d)startPoint);
                for (int i = 2; i < currentFace.Count; i++)
                {
                    Point3d p2 = (points[currentFace[i - 1]]) - ((Vector3d)startPoint);
                    Point3d p3 = (points[currentFace[i]]) - ((Vector3d)startPoint);
                    double signedVolumeOfTriangle = SignedVolumeOfTriangle((Vector3d)p2, (Vector3d)p3, (Vector3d)p1);
                    volumeSummation += signedVolumeOfTriangle;
                    // A tetrahedron's centroid is the mean of its four corners; with startPoint as
                    // one corner, this is startPoint plus (p1+p2+p3)/4.
                    Point3d centroidOfTriangle = startPoint + ((Vector3d)((p2 + (Vector3d)p3 + (Vector3d)p1) / 4.0));
                    // Each centroid is weighted by its signed volume and the sum is divided by the
                    // total volume; for the example tetrahedron this gives (0.25,0.25,0.25).
                    returnValue += (Vector3d)(centroidOfTriangle * signedVolumeOfTriangle);
                }
            }
            // When the total is zero within tolerance there is no weighted mean, so Invalid is
            // returned.
            if (Tolerance.IsValueZeroDouble(volumeSummation))
            {
                return Point3d.Invalid;
            }
            returnValue /= volumeSummation;
            return returnValue;
        }

        /// <summary>
        /// Calculates surface of SimpleBody.
        /// </summary>
        public double Area()
        {
            if (points.Count == 0)
            {
                return 0;
            }
            double returnValue = 0;
            foreach (System.Collections.Generic.List<int> currentFace in faces)
            {
                if (currentFace.Count == 0)
                {
                    continue;
                }
                Point3d p1 = (points[currentFace[0]]);
                Vector3d totalFaceAreaVector = Vector3d.Zero;
                for (int i = 2; i < currentFace.Count; i++)
                {
                    var p2 = (Vector3d)(points[currentFace[i - 1]] - (Vector3d)p1);
                    var p3 = (Vector3d)(points[currentFace[i]] - (Vector3d)p1);
                    // The summed cross products give twice the face's vector area. For example,
                    // the unit square (0,0,0),(1,0,0),(1,1,0),(0,1,0) gives (0,0,1)+(0,0,1), of
                    // length 2, so its area is 1.
                    totalFaceAreaVector += p2.CrossProduct(p3);
                }
                returnValue += totalFaceAreaVector.Length() / 2.0;
            }
            return returnValue;
        }
    }
}

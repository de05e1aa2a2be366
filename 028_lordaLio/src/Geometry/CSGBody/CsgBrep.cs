/*
 * Stores a boundary-represented solid as points and face index lists in a local coordinate system,
 * and keeps that system right-handed. Whenever the system is set or given a general transform and
 * its determinant is negative, CorrectNegativeCoordSys flips the Z axis, negates every point's Z
 * and reverses each face's index order. The solid stays in the same place, and the faces keep
 * their winding after the mirror. GetBody passes the system, points and faces to the shared
 * provider.
 */
using System;
using System.Linq;
using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry.CSGBody
{
    public class CsgBrep : ICsgPart
    {
        private CoordSys coordSys;
        public CoordSys CoordSys
        {
            get { return coordSys; }
            // Setting the system through this property runs the handedness correction against the
            // current Points and FaceIndexList.
            set { coordSys = value; CorrectNegativeCoordSys(); }
        }
        public Indices FaceIndexList { get; private set; }
        public Point3dCollection Points { get; set; }
        public CsgBrep()
        {
            // The identity has a positive determinant, so the correction does not touch Points or
            // FaceIndexList, which are still unset at this point.
            CoordSys = CoordSys.NewIdentity();
            FaceIndexList = new Indices();
            Points = new Point3dCollection();
        }
        public CsgBrep(CoordSys cs, Point3dCollection ptns, Indices faceIndexList)
        {
            // The field is set directly and corrected only after the points and faces exist,
            // because the correction rewrites them.
            coordSys = cs;
            Points = ptns;
            FaceIndexList = faceIndexList;
            CorrectNegativeCoordSys();
        }

        public CsgBrep(SimpleBody sb)
        {
            // The source body's data is cloned, so the correction below cannot alter the
            // SimpleBody that was passed in.
            coordSys = sb.CoordSys.Clone() as CoordSys;
            Points = sb.Points.Clone() as Point3dCollection;
            FaceIndexList = sb.FaceIndexList.Clone() as Indices;
            CorrectNegativeCoordSys();
        }

        /// <summary>
        /// transforms (translates) the Brep
        /// </summary>
        /// <param name="vecTranslate"></param>
        public void TransformBy(Vector3d vecTranslate)
        {
            // A pure translation cannot change handedness, so no correction is needed here.
            CoordSys.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            CoordSys.TransformBy(csTrans);
            // A general transform can mirror the system, so handedness is checked again.
            CorrectNegativeCoordSys();
        }

        public object Clone()
        {
            // The source system is kept at a non-negative determinant, so the setter's correction
            // does not fire before the cloned points and faces are assigned.
            return new CsgBrep()
            {
                CoordSys = CoordSys.Clone() as CoordSys,
                FaceIndexList = FaceIndexList != null ? FaceIndexList.Clone() as Indices : null,
                Points = Points.Clone() as Point3dCollection
            };
        }

        public bool IsInvalid()
        {
            // Only the system and the points are checked; face indices are not.
            return CoordSys.IsInvalid() || Points.Any(p => p.IsInvalid());
        }

        public IABody GetBody()
        {
            return ABodyCurrentProvider.Instance.NewBrepBody(CoordSys, Points, FaceIndexList);
        }

        private void CorrectNegativeCoordSys()
        {
            // Example: world X and Y with VecZ (0,0,-1) give determinant -1. After the flip VecZ
            // is (0,0,1) and the local point (1,2,3) becomes (1,2,-3), so its world position is
            // unchanged.
            if (coordSys.Determinant() < 0)
            {
                // mirror at the XY plane, this makes the coordinate system right handed again
                coordSys.VecZ = -coordSys.VecZ;
                for (int i = 0; i < Points.Count; i++)
                {
                    var pt = Points[i];
                    Points[i] = new Point3d(pt.X, pt.Y, -pt.Z);
                }
                foreach (var indices in FaceIndexList)
                {
                    indices.Reverse();
                }
            }
        }

        public SimpleBody AsSimpleBody()
        {
            return new SimpleBody(CoordSys, Points, FaceIndexList, (Indices)null);
        }
    }
}

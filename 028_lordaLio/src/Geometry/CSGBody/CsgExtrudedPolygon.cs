/*
 * A CSG part made of a 2D polygon placed in the XY plane of a local coordinate system and extruded
 * along that system's Z axis times ScaleZ. GetBody maps each 2D point into 3D through the system,
 * takes VecZ times ScaleZ as the extrusion vector, and builds an orthonormal frame from the
 * system's X and Y. It then asks the shared provider for the extruded body. ScaleZ changes only
 * the extrusion, not the polygon.
 */
using System;
using System.Linq;

namespace lordaLio.Geometry.CSGBody
{
    public class CsgExtrudedPolygon : ICsgPart
    {
        public CoordSys CoordSys { get; set; }
        public Point2dCollection Points2d { get; set; }
        public double ScaleZ { get; set; }
        public CsgExtrudedPolygon()
        {
            CoordSys = CoordSys.NewIdentity();
            ScaleZ = 1.0;
            Points2d = new Point2dCollection();
        }
        public CsgExtrudedPolygon(CoordSys cs, Point2dCollection ptns, double dScaleZ)
        {
            CoordSys = cs;
            Points2d = ptns;
            ScaleZ = dScaleZ;
        }

        /// <summary>
        /// transforms (translates) the Extruded polygon
        /// </summary>
        /// <param name="vecTranslate"></param>
        public void TransformBy(Vector3d vecTranslate)
        {
            CoordSys.TransformBy(vecTranslate);
        }

        public void TransformBy(CoordSys csTrans)
        {
            CoordSys.TransformBy(csTrans);
        }

        public object Clone()
        {
            return new CsgExtrudedPolygon()
            {
                CoordSys = CoordSys.Clone() as CoordSys,
                ScaleZ = ScaleZ,
                Points2d = Points2d.Clone() as Point2dCollection
            };
        }

        public bool IsInvalid()
        {
            return CoordSys.IsInvalid() || Points2d.Any(p => p.IsInvalid());
        }

        public IABody GetBody()
        {
            var pline = getPLineIn3D();
            var vecExtrude = ExtrudeVector();
            var cs = getOrthoNormalCS();

            return ABodyCurrentProvider.Instance.NewExtrudedPolygon(pline, vecExtrude, cs);
        }

        private PLine getPLineIn3D()
        {
            // Null is passed as the polyline's double values, so only the points define it.
            DoubleCollection dbls = null;

            Point3dCollection pts = new Point3dCollection(Points2d.Count);
            for (int i = 0; i < Points2d.Count; i++)
            {
                var p2d = Points2d[i];
                // Each 2D point is given z = 0, placing it in the local XY plane before the system
                // maps it to world space.
                var p = new Point3d(p2d.X, p2d.Y, 0.0);
                p = CoordSys.TransformPoint(p);
                pts.Add(p);
            }
            return new PLine(pts, dbls, Vector3d.Zero);
        }

        private CoordSys getOrthoNormalCS()
        {
            var vecX = CoordSys.VecX;
            // (X×Y)×X keeps only the part of Y perpendicular to X. Example: X (1,0,0) and Y
            // (1,1,0) give X×Y = (0,0,1), which crossed with X gives (0,1,0).
            var vecY = vecX.CrossProduct(CoordSys.VecY).CrossProduct(vecX);
            // Z is rebuilt from X and the corrected Y, so the frame is right-handed even when the
            // stored VecZ is skewed or points the other way.
            var vecZ = vecX.CrossProduct(vecY);

            CoordSys cs = new CoordSys(CoordSys.PtOrg, vecX, vecY, vecZ);
            cs.Normalize();
            return cs;
        }

        public Vector3d ExtrudeVector()
        {
            // The result keeps VecZ's own length. Example: VecZ of length 2 with ScaleZ 3 gives an
            // extrusion of length 6.
            return CoordSys.VecZ * ScaleZ;
        }
    }
}

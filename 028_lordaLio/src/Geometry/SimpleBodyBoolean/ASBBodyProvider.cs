/*
 * Implements IABodyProvider using SimpleBody. The factory methods build SimpleBody instances. The
 * boolean, cut and drill operations accept only SimpleBody operands and return null when an
 * operand is any other IABody. Drilling builds a faceted cylinder and subtracts it from the
 * operand.
 */
using lordaLio.Geometry.CSGBody;

namespace lordaLio.Geometry.SimpleBodyBoolean
{
    public class ASBBodyProvider : IABodyProvider
    {
        /// <summary>
        /// Facet count passed to SimpleBody for the cylinders built by NewCylinderBody and DoDrill.
        /// </summary>
        public int NumberOfDrillFacets { get; set; }

        public IABody NewQuaderBody(Quader qdr)
        {
            // The box is built around the identity coordinate system and then transformed, so
            // qdr.CoordSys supplies both its position and its orientation.
            var bdRes = new SimpleBody(CoordSys.NewIdentity(), qdr.Length, qdr.Width, qdr.Height);
            bdRes.TransformBy(qdr.CoordSys);
            return bdRes;
        }

        public IABody NewCylinderBody(Capsule capsule)
        {
            return new SimpleBody(capsule.SegAxis, capsule.Radius, NumberOfDrillFacets);
        }

        public IABody NewExtrudedPolygon(PLine ringToExtrude, Vector3d extrudeDirection, CoordSys coordsys)
        {
            return new SimpleBody(ringToExtrude, extrudeDirection, coordsys);
        }

        public IABody NewBrepBody(CoordSys coordsys, Point3dCollection pnts, Indices faceloops)
        {
            return new SimpleBody(coordsys, pnts, faceloops, null);
        }

        public IABody DoBoolean(IABody firstOperand, IABody secondOperand, BodyBooleanOperation operation)
        {

            SimpleBody firstBody = firstOperand as SimpleBody;
            if (firstBody == null) return null;

            SimpleBody secondBody = secondOperand as SimpleBody;
            if (secondBody == null) return null;

            return firstBody.DoBoolean(secondBody, operation);
        }

        public IABody DoPlanarCut(IABody bdOperand, Plane plane)
        {
            SimpleBody body1 = bdOperand as SimpleBody;
            if (body1 == null) return null;
            return body1.CutConvexBody(plane);
        }

        public IABody DoDrill(IABody bdOperand, Capsule cylinder)
        {
            var bd1 = bdOperand as SimpleBody;
            if (bd1 == null) return null;
            var bd2 = new SimpleBody(cylinder.SegAxis, cylinder.Radius, NumberOfDrillFacets);
            if (bd2 == null) return null;
            // The cylinder is built the same way as in NewCylinderBody, so it uses the same
            // NumberOfDrillFacets; the result is the first operand minus that cylinder.
            return bd1.DoBoolean(bd2, BodyBooleanOperation.Subtract);
        }
    }
}

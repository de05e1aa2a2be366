/*
 * Projects a body's faces, or a given set of polylines, onto a plane and merges them into one
 * PlaneProfile. The work runs lazily on the first read of ResultProfile. Faces lying edge-on to
 * the plane are dropped before projection, because their normal is perpendicular to the projection
 * direction.
 */
using lordaLio.Geometry;
using System;
using System.Linq;

namespace lordaLio.Geometry.SimpleBodyTools
{
    class ShadowProfileGenerator
    {
        private Plane plane;
        private PLineCollection plineCollection;
        public PlaneProfile ResultProfile
        {
            get
            {
                if (!isCalculated)
                {
                    // The flag is set before calculating, so a result that stays null is not
                    // recomputed on later reads.
                    isCalculated = true;
                    calculate();
                }
                return this.resultProfile;
            }
        }

        bool isCalculated;
        PlaneProfile resultProfile;

        public ShadowProfileGenerator(Plane plane, SimpleBody body)
        {
            this.plane = plane;
            plineCollection = body.GetFaces();
            isCalculated = false;
            resultProfile = null;
        }


        public ShadowProfileGenerator(Plane plane, PLineCollection plineCollection)
        {
            this.plane = plane;
            this.plineCollection = plineCollection;
            isCalculated = false;
            resultProfile = null;
        }


        private void calculate()
        {
            if (plineCollection == null || plineCollection.Count == 0 || this.plane == null || this.plane.IsInvalid()) return;//nothing to do here
            var normalOfShadowPlane = plane.Normal;

            foreach (var face in plineCollection)
            {
                if (face == null || face.IsInvalid() || face.GetVertexPoints.Count < 3) continue;
                var normalOfFace = face.Normal().Normalized();
                //If the normal vector of face is prependicular with the 
                //projection direction (that is normal of the plane), it should be skipped.
                if (Tolerance.IsValueZeroDouble(normalOfShadowPlane.DotProduct(normalOfFace))) continue;
                // The profile is created only once a face passes the checks, so ResultProfile
                // stays null when the plane, the collection or every face is unusable.
                if (resultProfile == null)
                {
                    resultProfile = new PlaneProfile(plane);
                }
                resultProfile.Add(face);
            }

            if (resultProfile != null)
            {
                // Projection and resolution run once, after every remaining face has been added.
                resultProfile.ProjectAndResolve();
                resultProfile.Simplify();
            }

        }

        PLine NewCircleHalfHalfInYZPlane(double dRad )
        {
            // Both points lie 2*dRad from the origin in the YZ plane: ptBulge is at sqrt(dRad² +
            // 3·dRad²) = 2*dRad.
            var ptEdge = new Point3d(0.0, 2 * dRad, 0.0);
            var ptBulge = new Point3d(0.0, dRad, dRad * Math.Sqrt(3.0));

            var pln = new PLine(Vector3d.WorldX);
            pln.AddVertex(ptEdge);                   
            pln.AddVertex(ptBulge, 1.0, false, true);    
            pln.AddVertex(ptEdge, 1.0, false, false);    

            return pln;
        }
    }
}

/*
 * Decides whether two beams have the same body by collecting each beam's vertices and comparing
 * the two point sets, each in its own box coordinate system, after the shared attribute and size
 * checks in the generic base comparer pass.
 */
using garviNix.BraneFen.Comparers;

namespace lordaLio.BraneFen.Comparers
{
    class BeamNumberingComparer : GenBeamNumberingComparer<Beam>
    {
        public BeamNumberingComparer(NumberingSettings settings) : base(settings) {
        }


        protected override bool CompareBody(Beam beamA, Beam beamB, double vertexTolerance)
        {
            var collectorA = new BeamVertexCollector().GetCollection(beamA);
            var collectorB = new BeamVertexCollector().GetCollection(beamB);

            // These settings match the sheet and panel comparers except for the main axis, which
            // is LongX here.
            var comparer = new lordaLio.Geometry.Point3dCollectionComparer {
                MainAxis = lordaLio.Geometry.Point3dCollectionComparer.MainAxisDirection.LongX,
                AllowedOrientations = lordaLio.Geometry.Point3dCollectionComparer.OrientationSet.RotateMain_RotateOthers90,
                Tol = vertexTolerance
            };

            return comparer.Equals((collectorA, beamA.Quader().CoordSys), (collectorB, beamB.Quader().CoordSys));
        }
    }
}

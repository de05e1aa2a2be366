/*
 * Compares sheets for numbering using only the base attribute and dimension checks, then matches
 * the two sheets' vertex sets, each in its own box coordinate system.
 */
using garviNix.BraneFen.Comparers;
using lordaLio.Geometry;

namespace lordaLio.BraneFen.Comparers
{
    class SheetNumberingComparer : GenBeamNumberingComparer<Sheet>
    {
        public SheetNumberingComparer(NumberingSettings settings) : base(settings) {
        }


        /// <inheritdoc />
        protected override bool CompareBody(Sheet sheetA, Sheet sheetB, double vertexTolerance)
        {
            var collectorA = new GenBeamVertexCollector().GetCollection(sheetA);
            var collectorB = new GenBeamVertexCollector().GetCollection(sheetB);

            // These settings are the same as the panel comparer's; the beam comparer differs only
            // in using LongX as the main axis.
            var comparer = new Point3dCollectionComparer {
                MainAxis = Point3dCollectionComparer.MainAxisDirection.FlatZ,
                AllowedOrientations = Point3dCollectionComparer.OrientationSet.RotateMain_RotateOthers90,
                Tol = vertexTolerance
            };

            return comparer.Equals((collectorA, sheetA.Quader().CoordSys), (collectorB, sheetB.Quader().CoordSys));
        }
    }
}

/*
 * Compares panels for numbering. It first requires the same style definition and the same top and
 * bottom surface qualities. It then runs the shared attribute and dimension checks, and finally
 * matches the two vertex sets with FlatZ as the main axis.
 */
using garviNix.BraneFen.Comparers;
using lordaLio.Geometry;

namespace lordaLio.BraneFen.Comparers
{
    class PanelNumberingComparer : GenBeamNumberingComparer<Sip>
    {
        public PanelNumberingComparer(NumberingSettings settings) : base(settings) { }


        /// <summary>
        /// These panel-only checks run before every base check, so a differing style or surface
        /// quality is reported ahead of any label or size difference.
        /// </summary>
        protected override CompareResult Compare(Sip panelA, Sip panelB, NumberingSettings rules)
        {
            if (panelA.StyleDefinition != panelB.StyleDefinition)
                return CompareResult.DifferentComponents;

            if (!panelA.SurfaceQualityTop.Equals(panelB.SurfaceQualityTop)) return CompareResult.SurfaceQualitiesDiffer;

            if (!panelA.SurfaceQualityBottom.Equals(panelB.SurfaceQualityBottom))
                return CompareResult.SurfaceQualitiesDiffer;

            return base.Compare(panelA, panelB, rules);
        }


        /// <inheritdoc />
        protected override bool CompareBody(Sip panelA, Sip panelB, double vertexTolerance)
        {
            // Vertices come from the general GenBeam collector, as for sheets, not from the
            // beam-specific collector.
            var collectorA = new GenBeamVertexCollector().GetCollection(panelA);
            var collectorB = new GenBeamVertexCollector().GetCollection(panelB);

            var comparer = new Point3dCollectionComparer
                           {
                               MainAxis = Point3dCollectionComparer.MainAxisDirection.FlatZ,
                               AllowedOrientations = Point3dCollectionComparer.OrientationSet.RotateMain_RotateOthers90,
                               Tol = vertexTolerance
                           };

            return comparer.Equals((collectorA, panelA.Quader().CoordSys), (collectorB, panelB.Quader().CoordSys));
        }
    }
}

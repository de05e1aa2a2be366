/*
 * Carries a fixed snapshot of one analysed mortise: the side and Quader it lies on, its subtype,
 * adjusted origin and extents, depth, and a point on the surface. The internal constructor sets
 * every value once, and the two flags derive from the subtype through AnalysedMortise.
 */
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class MortiseClassification
    {
        // own collection with major features of mortise
        internal MortiseClassification(QuaderSide side, 
                                       Quader quader, 
                                       AnalysedMortiseType type, 
                                       Point3d ptOrgAdjusted, 
                                       double dxAdjusted, 
                                       double dyAdjusted, 
                                       double dzAdjusted, 
                                       double zDepth, 
                                       Point3d pointOnSurface)
        {
            Side = side;    
            Quader = quader;
            SubType = type;
            PtOrgAdjusted = ptOrgAdjusted;
            DxAdjusted = dxAdjusted;
            DyAdjusted = dyAdjusted;
            DzAdjusted = dzAdjusted;
            ZDepth = zDepth;
            PointOnSurface = pointOnSurface;
        }

        /// <summary>
        /// Setters are private and only the constructor assigns them, so values stay fixed after
        /// creation.
        /// </summary>
        public QuaderSide Side { get; private set; }
        public Quader Quader { get; private set; }
        public AnalysedMortiseType SubType { get; private set; }
        public Point3d PtOrgAdjusted { get; private set; }
        public double DzAdjusted { get; private set; }
        public double DyAdjusted { get; private set; }
        public double DxAdjusted { get; private set; }
        public double ZDepth { get; private set; }
        public Point3d PointOnSurface { get; private set; }

        /// <summary>
        /// Computed on each read from SubType, so it always agrees with the stored subtype.
        /// </summary>
        public bool IsFemale
        {
            get { return AnalysedMortise.IsFemaleType(SubType); }
        }
        public bool IsOnHead
        {
            get { return AnalysedMortise.IsOnHeadType(SubType); }
        }

    }
}

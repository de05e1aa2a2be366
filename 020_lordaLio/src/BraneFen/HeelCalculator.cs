/*
 * Measures a roof heel in the vertical plane of a truss. From a roof-plane outline, support lines
 * and optional perimeter lines, it finds the outermost support point, the perimeter point and the
 * point on the roof straight above the perimeter, then derives overhang, cantilever and heel
 * height from them. Calculate is the entry point: it stores the truss plane, roof normal and roof
 * segment in properties that the private helpers read, so the steps must run in its order of
 * segment, support, perimeter, heel top. Any failed step returns false and leaves Overhang,
 * Cantilever and HeelHeight as they were.
 */
using System;
using System.Collections.Generic;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    #region HeelCalculator
    public class HeelCalculator
    {

        #region Properties

        public PLine RoofPlaneEnvelope { get; private set; }

        /// <summary>
        /// Lines whose crossings with the truss plane are candidate support points; Calculate fails
        /// while this set is empty.
        /// </summary>
        public PLineCollection SupportSet { get; private set; }
        
        public Vector3d OutsideDirection { get; private set; }

        /// <summary>
        /// When this set is empty, the perimeter point falls back to the support point.
        /// </summary>
        public PLineCollection PerimeterSet {get; private set; }
        
        public double HeelHeight { get; private set; }

        public double Overhang { get; private set; }

        public double Cantilever { get; private set; }

        public Plane TrussPlane { get; private set; }

        public LineSeg RoofPlaneSegment { get; private set; }

       public Point3d PtSupport { get; private set; }

        public Point3d PtPerimeter { get; private set; }

        public Point3d PtHeelTop { get; private set; }

        public Vector3d VecNormalRoofplane { get; private set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Support lines must be added to SupportSet before Calculate, which fails on an empty set.
        /// </summary>
        public HeelCalculator( PLine roofPlaneEnvelope ) { 
            RoofPlaneEnvelope = roofPlaneEnvelope;
            PerimeterSet = new PLineCollection();
            SupportSet = new PLineCollection();
        }

        public HeelCalculator( PLine roofPlaneEnvelope, IEnumerable<PLine> supportLines) { 
            RoofPlaneEnvelope = roofPlaneEnvelope;
            PerimeterSet = new PLineCollection();
            SupportSet = new PLineCollection();
            foreach ( PLine pline in supportLines ) {
                SupportSet.Add( pline );
            }
        }
        #endregion Constructors

        /// <summary>
        /// Builds the wall's two edges from points 1-2 and 3-4 and moves both vertically by
        /// GarviNix.Height(elemwall).
        /// </summary>
        public static IEnumerable<PLine> GetSupportLinesFromWall( ElementWall  elemwall) {
            Vector3d vecZ = new Vector3d( 0,0,GarviNix.Height( elemwall ) );
            PLine supportline1 = new PLine( elemwall.Point1, elemwall.Point2);
            PLine supportline2 = new PLine( elemwall.Point3, elemwall.Point4);
            supportline1.TransformBy( vecZ);
            supportline2.TransformBy( vecZ);
            return new List<PLine>(2) {supportline1, supportline2};
        }

        /// <summary>
        /// Only clears the perimeter lines; Calculate then uses the support point as the perimeter
        /// point.
        /// </summary>
        public void SetPerimeterFromSupport() {
            PerimeterSet.Clear();
        }

        public void SetPerimeterFromRoofPlaneEdge() {
            if ( RoofPlaneEnvelope == null ) {
                return;
            }
            // Adds a copy of the outline without clearing, so repeated calls add duplicates;
            // duplicate crossings still leave the same first point after sorting.
            PerimeterSet.Add( new PLine( RoofPlaneEnvelope ) );
        }

        public bool Calculate( Point3d trussPlanePoint, Vector3d trussDirection) {
            if ( trussPlanePoint.IsInvalid() ||  trussDirection.IsInvalid() ) {
                return false;
            }
            if( trussDirection.IsParallelTo(Vector3d.WorldZ)) {
                return false;
            }
            // The plane normal is the truss direction crossed with world Z, so the plane is
            // vertical and contains that direction; for example, direction (1,0,0) gives normal
            // (0,-1,0), which is the vertical XZ plane through the point. A vertical direction is
            // rejected above because this cross product would be zero.
            Vector3d vecPtsDirection = trussDirection.CrossProduct( Vector3d.WorldZ);
            Plane trussPlane = new Plane( trussPlanePoint, vecPtsDirection);
            // The truss direction also serves as the outside direction.
            return Calculate( trussPlane, trussDirection);
        }

        public bool Calculate( Plane trussPlane, Vector3d vecOutsideDirection) {

            if( RoofPlaneEnvelope == null || SupportSet == null || SupportSet.Count == 0 
                  || vecOutsideDirection.IsInvalid()  || trussPlane == null || trussPlane.IsInvalid()) { 
                return false;
            }
            TrussPlane = trussPlane;
            OutsideDirection = vecOutsideDirection;
            VecNormalRoofplane = RoofPlaneEnvelope.Normal();
            // A vertical roof has no point straight above a support, so it is rejected.
            if( VecNormalRoofplane . IsPerpendicularTo( Vector3d.WorldZ ) ) {
                return false;
            }
            Point3dCollection pnts = RoofPlaneEnvelope.IntersectPoints(TrussPlane);
            if( pnts == null || pnts.Count < 2) {
                return false;
            }
            // Only the first and last crossings are used; the flip makes the segment run against
            // OutsideDirection, so PtStart is the outer end and VecDir points inward.
            RoofPlaneSegment = new LineSeg(pnts[0], pnts[pnts.Count - 1]);
            if( RoofPlaneSegment.VecDir().DotProduct( OutsideDirection) > 0) { 
                RoofPlaneSegment = new LineSeg(pnts[pnts.Count - 1], pnts[0]);
            }

            if ( ! CalculateSupportPoint() ) { 
                return false;
            }
            if( !CalculatePerimeterPoint()) { 
                // With no usable perimeter point (no lines, no crossing, or one lying inward of
                // the support), the support point is used, which makes Cantilever zero.
                PtPerimeter = PtSupport;
            }
            if ( !CalculateHeelTop()) { 
                return false;
            }

            // A horizontal unit vector in the truss plane, turned to face outside, so the results
            // are horizontal distances that are positive outward; for example, support at 0,
            // perimeter at 100 and roof start at 600 along it give Cantilever 100 and Overhang
            // 500.
            Vector3d vec = TrussPlane.Normal.CrossProduct( Vector3d.WorldZ);
            vec.Normalize();
            if ( vec.DotProduct(OutsideDirection) < 0 ) {
                vec = -vec;
            }
            Overhang = vec.DotProduct((Vector3d)(RoofPlaneSegment.PtStart - (Vector3d)PtPerimeter));
            Cantilever = vec.DotProduct((Vector3d)(PtPerimeter - (Vector3d) PtSupport));
            // The rise is measured from the support point up to the roof above the perimeter
            // point, not above the support.
            HeelHeight = Vector3d.WorldZ.DotProduct((Vector3d)(PtHeelTop - (Vector3d) PtSupport));
            return true;
        }

        private bool CalculateSupportPoint() {
            if (SupportSet == null || SupportSet.Count == 0) {
                return false;
            }

            Point3dCollection pnts = TrussPlaneIntersectPoints(SupportSet, TrussPlane);
            if (pnts == null || pnts.Count == 0) {
                return false;
            }
            RemovePointsOnWrongSideOfRoofplanePoint(pnts, RoofPlaneSegment, VecNormalRoofplane);
            // Sorting along the segment's inward direction puts the outermost remaining crossing
            // first.
            pnts.SortInVectorDirection(RoofPlaneSegment.VecDir());
            if (pnts.Count == 0) {
                return false;
            }

            // use closes point as Support point
            PtSupport = pnts[0];

            return true;
        }

        private static void RemovePointsOnWrongSideOfRoofplanePoint(Point3dCollection pnts, LineSeg seg, Vector3d vecRoofPlane) {
            if (pnts.Count == 0) {              // nothing to do
                return;
            }
            Plane roofPlane = new Plane(seg.PtStart, vecRoofPlane);

            // Walks backward so that RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = pnts.Count - 1; i >= 0; i--) {
                Point3d ptHit;
                // Projects each point vertically onto the roof plane, and a point with no hit is
                // dropped.
                if (!new Line(pnts[i], Vector3d.WorldZ).HasIntersection(roofPlane, out ptHit)) {
                    pnts.RemoveAt(i);
                    continue;
                }

                // Drops points whose roof projection lies outward of the segment's outer end by at
                // least the global point tolerance; points within the tolerance are kept.
                if (seg.VecDir().DotProduct((Vector3d)(ptHit - (Vector3d)seg.PtStart)) <= -Tolerance.TheGlobal.EqualPoint) {
                    pnts.RemoveAt(i);
                    continue;
                }

            }
        }

        /// <summary>
        /// Gathers the crossings of every line with the plane into one collection and skips lines
        /// with none, so the result can be empty but is never null.
        /// </summary>
        private static Point3dCollection TrussPlaneIntersectPoints( PLineCollection plines, Plane trussPlane) {
            Point3dCollection pntsCol = new Point3dCollection();
            foreach ( PLine elemPline in plines) {
                Point3dCollection pnts = elemPline.IntersectPoints( trussPlane);
                if ( pnts == null || pnts.Count == 0) {
                    continue;
                }
                foreach ( Point3d ptElem in pnts ) { 
                    pntsCol.Add(ptElem);
                }
            }
            return pntsCol;
        }
  
        private bool CalculatePerimeterPoint() { 
            if( PerimeterSet == null || PerimeterSet.Count == 0) {
                return false;
            }

            Point3dCollection pnts = TrussPlaneIntersectPoints(PerimeterSet, TrussPlane);
            if (pnts == null || pnts.Count == 0) {
                return false;
            }
            RemovePointsOnWrongSideOfRoofplanePoint(pnts, RoofPlaneSegment, VecNormalRoofplane);
            pnts.SortInVectorDirection(RoofPlaneSegment.VecDir());
            if (pnts.Count == 0) {
                return false;
            }
            PtPerimeter = pnts[0];
            // Rejects a perimeter point lying inward of the support by more than the tolerance, so
            // the perimeter is never inside the support.
            if ( OutsideDirection.DotProduct((Vector3d)(PtPerimeter - (Vector3d) PtSupport)) < -Tolerance.TheGlobal.EqualPoint) {
                return false;
            }

 
            return true;
        }

        private bool CalculateHeelTop() {
            Plane planeRoof = new Plane(RoofPlaneSegment.PtStart, VecNormalRoofplane);
            Point3d ptHit;
            // The heel top is where a vertical line through the perimeter point meets the
            // unbounded roof plane, so it may lie outside the outline.
            if ( ! new Line( PtPerimeter, Vector3d.WorldZ).HasIntersection(planeRoof, out ptHit ) ) {
                return false;
            }
            PtHeelTop = ptHit;
            return true;
        }

    }
    #endregion HeelCalculator
}

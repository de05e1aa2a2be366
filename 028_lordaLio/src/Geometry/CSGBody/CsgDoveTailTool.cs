using lordaLio.Geometry.Extensions;

namespace lordaLio.Geometry.CSGBody
{
    /// <summary>
    /// provides the means to tool mortise tenon model (geometry of US dove tail, except for the blunt end)
    /// </summary>
    public class CsgDoveTailTool : ICsgTool
    {
        /// <summary>
        /// the starting (bottom) point of the mortise cut. XY at top
        /// </summary>
        public Point3d PtOrg { get; set; }
        /// <summary>
        /// X axis
        /// </summary>
        public Vector3d VecX { get; set; }
        /// <summary>
        /// Y axis, points from identified male part to identified female part
        /// </summary>
        public Vector3d VecY { get; set; }
        /// <summary>
        /// Z axis
        /// </summary>
        public Vector3d VecZ { get; set; }
        /// <summary>
        /// X extension
        /// </summary>
        public double XWidth { get; set; }
        /// <summary>
        /// Y extension
        /// </summary>
        public double YHeight { get; set; }
        /// <summary>
        /// Z extension
        /// </summary>
        public double ZDepth { get; set; }
        /// <summary>
        /// added width on both sides at the end. Since FlankAngle is applied also to the top of the tool, this is often not equal to 
        /// the width of the pocket in its intersection with the drilled surface
        /// </summary>
        public double FlatWidth { get; set; }
        /// <summary>
        /// a bit area added at the end (along Y) for avoiding precision problems
        /// </summary>
        public double OverSizeY { get; set; }
        /// <summary>
        /// angle for doves tail tapering 
        /// </summary>
        public double DoveAngle { get; set; }
        /// <summary>
        /// [rad] angle of the flanks
        /// </summary>
        public double FlankAngle { get; set; }
        /// <summary>
        /// when set it requires different path construction where an additional surface parallel to the axis is created at every depth.
        /// </summary>
        public bool ContinuousMortise { get; set; }
        /// <summary>
        /// true if marked as tenon
        /// </summary>
        public bool IsMale { get; set; }
        public CsgDoveTailTool()
        {
            PtOrg = Point3d.WorldOrigin;
            VecX = Vector3d.WorldX;
            VecY = Vector3d.WorldY;
            VecZ = Vector3d.WorldZ;
            XWidth = 1.0;
            YHeight = 1.0;
            ZDepth = 1.0;
            FlankAngle = 0.0;
            DoveAngle = 0.0;
            FlatWidth = 0.0;
            OverSizeY = 0.0;
            ContinuousMortise = false;
            IsMale = false;
        }

        /// <summary>
        /// Construtor to create a continuous mortise tenon 
        /// </summary>
        /// <param name="ptOrg"></param>
        /// <param name="vecY"></param>
        /// <param name="vecZS2L"></param>
        /// <param name="dYHeight"></param>
        /// <param name="dXWidth"></param>
        /// <param name="dZDepth"></param>
        /// <param name="flankAngle"></param>
        /// <param name="dOverSizeY"></param>
        /// <param name="isMale"></param>
        public CsgDoveTailTool(Point3d ptOrg, Vector3d vecY, Vector3d vecZS2L, double dYHeight, double dXWidth, double dZDepth, double flankAngle, double dOverSizeY, bool isMale = false)
        {
            // This constructor always makes a continuous mortise, so FlatWidth and DoveAngle stay
            // zero.
            ContinuousMortise = true;
            PtOrg = ptOrg;
            // X is Y cross the side-to-long Z. It is normalized, while VecY and VecZ are stored
            // exactly as given.
            VecX = vecY.CrossProduct(vecZS2L).Normalized();
            VecY = vecY;
            VecZ = vecZS2L;
            XWidth = dXWidth;
            YHeight = dYHeight;
            ZDepth = dZDepth;
            FlatWidth = 0.0;
            DoveAngle = 0.0;
            FlankAngle = flankAngle;
            OverSizeY = dOverSizeY;
            IsMale = isMale;
        }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="ptOrg"></param>
        /// <param name="vecY"></param>
        /// <param name="vecZS2L"></param>
        /// <param name="dYHeight"></param>
        /// <param name="dXWidth"></param>
        /// <param name="dFlatWidth"></param>
        /// <param name="dZDepth"></param>
        /// <param name="doveAngle"></param>
        /// <param name="flankAngle"></param>
        /// <param name="dOverSizeY"></param>
        /// <param name="isMale"></param>
        public CsgDoveTailTool(Point3d ptOrg, Vector3d vecY, Vector3d vecZS2L, double dYHeight, double dXWidth, double dFlatWidth, double dZDepth, double doveAngle, double flankAngle, double dOverSizeY, bool isMale = false)
        {
            ContinuousMortise = false;
            PtOrg = ptOrg;
            VecX = vecY.CrossProduct(vecZS2L).Normalized();
            VecY = vecY;
            VecZ = vecZS2L;
            XWidth = dXWidth;
            YHeight = dYHeight;
            ZDepth = dZDepth;
            FlatWidth = dFlatWidth;
            DoveAngle = doveAngle;
            FlankAngle = flankAngle;
            OverSizeY = dOverSizeY;
            IsMale = isMale;
        }

        /// <summary>
        /// constructs a new CsgDoveTailTool with respect to the analysed convention, i.e. the slope's flanks are not rotated but it is looked at 
        /// from a direction pointing in the opposite way of the male's direction
        /// </summary>
        /// <param name="isMale"></param>
        /// <param name="ptOrg"></param>
        /// <param name="vecY"></param>
        /// <param name="vecZ"></param>
        /// <param name="dYHeight"></param>
        /// <param name="dXWidth"></param>
        /// <param name="dFlatWidth"></param>
        /// <param name="dZDepth"></param>
        /// <param name="doveAngle"></param>
        /// <param name="flankAngle"></param>
        /// <param name="dOverSizeY"></param>
        /// <param name="bContinuous"></param>
        /// <returns></returns>
        public static CsgDoveTailTool NewWithAnalysedConvention(bool isMale, Point3d ptOrg, Vector3d vecY, Vector3d vecZ, double dYHeight, double dXWidth, double dFlatWidth, double dZDepth, double doveAngle, double flankAngle, double dOverSizeY, bool bContinuous)
        {
            // Male tools keep vecZ; female tools use the reversed vector, so both sides are seen
            // from the same direction.
            var vecZS2L = isMale ? vecZ : -vecZ;
            if (bContinuous)
            {
                return new CsgDoveTailTool(ptOrg, vecY, vecZS2L, dYHeight, dXWidth, dZDepth, flankAngle, dOverSizeY, isMale);
            }
            else
            {
                return new CsgDoveTailTool(ptOrg, vecY, vecZS2L, dYHeight, dXWidth, dFlatWidth, dZDepth, doveAngle, flankAngle, dOverSizeY, isMale);
            }

        }

        #region interface implementations
        public void TransformBy(Vector3d vecTranslate)
        {
            PtOrg += vecTranslate;
        }

        /// <summary>
        /// Goes through a quader so the frame and the three extents transform together. FlatWidth
        /// and OverSizeY are not part of the quader, so they are scaled by hand using the length of
        /// the transformed X axis.
        /// </summary>
        public void TransformBy(CoordSys csTrans)
        {
            var qdr = ToInternalQuader();
            qdr.TransformBy(csTrans);
            var dScale = qdr.VecX.Length();
            FlatWidth *= dScale;
            OverSizeY *= dScale;
            qdr.NormalizeCoordSys();
            FromInternalQuader(qdr);
        }
        /// <summary>
        /// The quader's Length, Width and Height map to XWidth, YHeight and ZDepth in that order;
        /// FromInternalQuader must use the same mapping.
        /// </summary>
        private Quader ToInternalQuader()
        {
            return new Quader(new CoordSys(PtOrg, VecX, VecY, VecZ), XWidth, YHeight, ZDepth);
        }
        private void FromInternalQuader(Quader qdr)
        {
            PtOrg = qdr.PtOrg;
            VecX = qdr.VecX;
            VecY = qdr.VecY;
            VecZ = qdr.VecZ;
            XWidth = qdr.Length;
            YHeight = qdr.Width;
            ZDepth = qdr.Height;
        }
        /// <summary>
        /// The frame and extents go through the quader round trip; every other setting is copied
        /// directly.
        /// </summary>
        public object Clone()
        {
            var csgDoveTail = new CsgDoveTailTool();
            csgDoveTail.FromInternalQuader(ToInternalQuader());
            csgDoveTail.FlankAngle = FlankAngle;
            csgDoveTail.DoveAngle = DoveAngle;
            csgDoveTail.FlatWidth = FlatWidth;
            csgDoveTail.OverSizeY = OverSizeY;
            csgDoveTail.IsMale = IsMale;
            csgDoveTail.ContinuousMortise = ContinuousMortise;
            return csgDoveTail;
        }

        /// <summary>
        /// returns the volume as a faceted body
        /// </summary>
        /// <returns></returns>
        public SimpleBody VolumeAsSimpleBody()
        {
            // The argument order is Y before X and FlatWidth before ZDepth, matching the
            // SimpleBody overload rather than the property order.
            return new SimpleBody(PtOrg, VecY, VecZ, YHeight, XWidth, FlatWidth, ZDepth, DoveAngle, FlankAngle, OverSizeY, ContinuousMortise);
        }
        /// <summary>
        /// Validity checks only the frame and extents; the angles are not checked.
        /// </summary>
        public bool IsInvalid()
        {
            return ToInternalQuader().IsInvalid();
        }

        /// <summary>
        /// applies the tool to the supplied body
        /// </summary>
        /// <param name="bdOriginal"></param>
        /// <returns></returns>
        public IABody ApplyTool(IABody bdOriginal)
        {
            return bdOriginal;
        }
        #endregion
    }
}

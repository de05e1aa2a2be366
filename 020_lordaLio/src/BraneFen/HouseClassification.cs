/*
 * An immutable record of one house classification that holds the values passed to its internal
 * constructor, so only code in this assembly can create one, plus two flags derived from SubType.
 */
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class HouseClassification
    {
       	internal HouseClassification(QuaderSide side, Quader quader, AnalysedHouseType type, Point3d ptOrgAdjusted, double dxAdjusted, double dyAdjusted, double dzAdjusted, double depth, Point3d pointOnSurface)
        {
            Side=side;
            Quader=quader;
            SubType=type;
            PtOrgAdjusted=ptOrgAdjusted;
            DxAdjusted=dxAdjusted;
            DyAdjusted=dyAdjusted;
            DzAdjusted=dzAdjusted;
            Depth=depth;
            PointOnSurface=pointOnSurface;
        }

        public QuaderSide Side{ get; private set;}
        public Quader Quader { get; private set;}
        public AnalysedHouseType SubType { get; private set;}
        public Point3d PtOrgAdjusted { get; private set;}
        public double DzAdjusted { get; private set;}
        public double DyAdjusted { get; private set;}
        public double DxAdjusted { get; private set;}
        public double Depth { get; private set;}
        public Point3d PointOnSurface { get; private set;}
        /// <summary>
        /// Both flags are computed on each access from SubType through AnalysedHouse, so they
        /// always match it.
        /// </summary>
        public bool IsFemale { get => AnalysedHouse.IsFemaleType(SubType); }
        public bool IsOnHead { get => AnalysedHouse.IsOnHeadType(SubType);}

    }
}

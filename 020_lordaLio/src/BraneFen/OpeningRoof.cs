/*
 * Holds a roof opening's outline polyline, coordinate system, heights, tile lath settings, extra
 * rafter counts and up to six edge construction details, and converts them to and from an HsbMap.
 * When loading, FromMap first hands the nested "Entity" submap to the base class.
 * LoadOpeningRoofFromMap then reads this class's flat keys and the optional "CONSTRDETAILINST[]"
 * list. ToMap writes the same values beside base.ToMap(), with the six details in one named
 * submap, so the reader and writer have to keep their keys in step. Clone and both TransformBy
 * overloads keep the shape and coordinate system consistent with the base entity.
 */
using System;
using System.Text;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This class is used for storing / restoring roof openings
    /// </summary>
    public class OpeningRoof : Entity, ILocatable
    {
        /// <summary>
        /// The parameterless constructor passes Handle.NullHandle to this one. The fields declared
        /// in this class have no initializers, so shape and coordSys stay null until they are set
        /// or loaded, and both TransformBy overloads and Clone use them.
        /// </summary>
        internal OpeningRoof(Handle handle) : base(handle) { }

        /// <summary>
        /// Creates a new instance of the OpeningRoof class.
        /// </summary>
        public OpeningRoof() : this(Handle.NullHandle) { }

        public OpeningRoof(HsbMap openingMap, Project parentProject) : base(openingMap, parentProject) { }

        protected override void FromMap(HsbMap map)
        {
            // The base class reads only the nested "Entity" submap, while this class's own values
            // are read from the top level of the same map.
            base.FromMap(map.GetMap("Entity"));
            LoadOpeningRoofFromMap(map, this);
        }

        private static void LoadOpeningRoofFromMap(HsbMap openingMap, OpeningRoof openingRoof)
        {
            openingRoof.Shape = openingMap.GetPLine("plShape");
            openingRoof.Description = openingMap.GetString("Description");
            // The frame is rebuilt from an origin and three axis vectors that are stored under
            // separate keys.
            openingRoof.CoordSys = new CoordSys(openingMap.GetPoint3d("PTORG"), openingMap.GetVector3d("VECX"), openingMap.GetVector3d("VECY"), openingMap.GetVector3d("VECZ"));
            openingRoof.OpeningHeight = openingMap.GetDouble("DOpeningHeight");
            openingRoof.TopHeight = openingMap.GetDouble("DTopHeight");
            // The flag is stored as an integer. Only exactly 1 reads as true, so 0, 2 or -1 all
            // read as false. ToMap writes 1 or 0.
            openingRoof.AdjustPositionToTileLath = openingMap.GetInt("BAdjustPositionToTileLath") == 1;
            openingRoof.DistanceToFirstTileLath = openingMap.GetDouble("DDistanceToFirstTileLath");
            openingRoof.ExtraRaftersLeft = openingMap.GetInt("NExtraRaftersLeft");
            openingRoof.ExtraRaftersRight = openingMap.GetInt("NExtraRaftersRight");
            // The detail list is optional. When it is absent, all six construction detail
            // properties keep whatever they already held, which is null on a fresh instance.
            if (openingMap.ContainsKey("CONSTRDETAILINST[]"))
            {
                foreach (HsbMap m in openingMap.GetMap("CONSTRDETAILINST[]"))
                {
                    // Names are compared upper-cased, so "constrDetailInstLeft" as written by
                    // ToMap matches "CONSTRDETAILINSTLEFT". Unknown names fall through without
                    // effect. If a name repeats, the later entry replaces the earlier one.
                    switch (m.GetMapName().ToUpper())
                    {
                        case "CONSTRDETAILINSTLEFT":
                            openingRoof.ConstructionDetailLeft = ConstructionDetail.FromMap(m); break;
                        case "CONSTRDETAILINSTRIGHT":
                            openingRoof.ConstructionDetailRight = ConstructionDetail.FromMap(m); break;
                        case "CONSTRDETAILINSTTOP":
                            openingRoof.ConstructionDetailTop = ConstructionDetail.FromMap(m); break;
                        case "CONSTRDETAILINSTBOTTOM":
                            openingRoof.ConstructionDetailBottom = ConstructionDetail.FromMap(m); break;
                        case "CONSTRDETAILINSTTOPANGLED":
                            openingRoof.ConstructionDetailTopAngled = ConstructionDetail.FromMap(m); break;
                        case "CONSTRDETAILINSTBOTTOMANGLED":
                            openingRoof.ConstructionDetailBottomAngled = ConstructionDetail.FromMap(m); break;

                    }

                }
            }
        }

        /// <summary>
        /// Each of the six construction detail slots may be null. Clone copies only the non-null
        /// ones, while ToMap passes every slot, null or not, to ConstructionDetail.ToMap.
        /// </summary>
        public ConstructionDetail ConstructionDetailRight
        {
            get { return constructionDetailRight; }
            set { constructionDetailRight = value; }
        }

        public ConstructionDetail ConstructionDetailLeft
        {
            get { return constructionDetailLeft; }
            set { constructionDetailLeft = value; }
        }

        public ConstructionDetail ConstructionDetailBottom
        {
            get { return constructionDetailBottom; }
            set { constructionDetailBottom = value; }
        }

        public ConstructionDetail ConstructionDetailTop
        {
            get { return constructionDetailTop; }
            set { constructionDetailTop = value; }
        }

        /// <summary>
        /// Gets or sets the construction detail of the angled bottom edge.
        /// </summary>
        public ConstructionDetail ConstructionDetailBottomAngled
        {
            get { return constructionDetailBottomAngled; }
            set { constructionDetailBottomAngled = value; }
        }

        /// <summary>
        /// Gets or sets the construction detail of the angled top edge.
        /// </summary>
        public ConstructionDetail ConstructionDetailTopAngled
        {
            get { return constructionDetailTopAngled; }
            set { constructionDetailTopAngled = value; }
        }

        /// <summary>
        /// Gets or sets the polygon's shape.
        /// </summary>
        public PLine Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        /// <summary>
        /// The setter stores the given instance itself, and TransformBy then works on that stored
        /// instance, so a frame assigned here is shared with whoever supplied it.
        /// </summary>
        public CoordSys CoordSys
        {
            get { return coordSys; }
            set { coordSys = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Marked as a length, matching ToMap, which writes this value with UnitType.Length, as it
        /// does OpeningHeight and DistanceToFirstTileLath.
        /// </summary>
        [UnitTypeAttribute(UnitType.Length)]
        public double TopHeight
        {
            get { return topHeight; }
            set { topHeight = value; }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double OpeningHeight
        {
            get { return openingHeight; }
            set { openingHeight = value; }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double DistanceToFirstTileLath
        {
            get { return distanceToFirstTileLath; }
            set { distanceToFirstTileLath = value; }
        }

        public bool AdjustPositionToTileLath
        {
            get { return adjustPositionToTileLath; }
            set { adjustPositionToTileLath = value; }
        }

        public int ExtraRaftersRight
        {
            get { return extraRaftersRight; }
            set { extraRaftersRight = value; }
        }

        public int ExtraRaftersLeft
        {
            get { return extraRaftersLeft; }
            set { extraRaftersLeft = value; }
        }

        /// <summary>
        /// Transforms this object by the given coordsys.
        /// </summary>
        /// <param name="coordSys">The transformation to apply.</param>
        public override void TransformBy(CoordSys coordSys)
        {
            // The parameter shadows the field, which is why the field is reached through this. The
            // base entity, the frame and the outline all get the same transformation, so the shape
            // stays expressed consistently with the coordinate system.
            base.TransformBy(coordSys);
            this.coordSys.TransformBy(coordSys);
            shape.TransformBy(coordSys);
        }

        /// <summary>
        /// Moves this object by the given vector.
        /// </summary>
        /// <param name="vector">The displacement to apply.</param>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            coordSys.TransformBy(vector);
            shape.TransformBy(vector);
        }

        /// <summary>
        /// Creates a complete copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone()
        {
            // The copy starts with a null handle. CopyMembersTo fills in the base members, and
            // then this class's fields are copied below.
            OpeningRoof roof = new OpeningRoof();
            CopyMembersTo(roof);

            // The frame and the shape are cloned rather than shared, so transforming the copy
            // leaves this instance unchanged. Numbers, flags and the immutable description string
            // are copied directly.
            roof.coordSys = coordSys.Clone() as CoordSys;
            roof.description = description;
            roof.openingHeight = openingHeight;
            roof.topHeight = topHeight;
            roof.distanceToFirstTileLath = distanceToFirstTileLath;
            roof.adjustPositionToTileLath = adjustPositionToTileLath;
            roof.extraRaftersLeft = extraRaftersLeft;
            roof.extraRaftersRight = extraRaftersRight;
            roof.shape = shape.Clone() as PLine;
            // A null detail is skipped, so the matching slot on the copy stays null as well.
            if (constructionDetailLeft != null) roof.constructionDetailLeft = constructionDetailLeft.Clone() as ConstructionDetail;
            if (constructionDetailRight != null) roof.constructionDetailRight = constructionDetailRight.Clone() as ConstructionDetail;
            if (constructionDetailTop != null) roof.constructionDetailTop = constructionDetailTop.Clone() as ConstructionDetail;
            if (constructionDetailBottom != null) roof.constructionDetailBottom = constructionDetailBottom.Clone() as ConstructionDetail;
            if (constructionDetailTopAngled != null) roof.constructionDetailTopAngled = constructionDetailTopAngled.Clone() as ConstructionDetail;
            if (constructionDetailBottomAngled != null) roof.constructionDetailBottomAngled = constructionDetailBottomAngled.Clone() as ConstructionDetail;

            return roof;
        }

        public override HsbMap ToMap()
        {
            // The object map is keyed "OPENINGROOF". The base entity's map is nested inside it as
            // a child, mirroring how FromMap reads "Entity" as a submap.
            HsbMap map = new HsbMap(MapType.Object).WithKey("OPENINGROOF");
            map.Add("MAV", 1);
            map.Add(base.ToMap());
            map.AddCoordSys(this.coordSys);
            map.Add("Description", description, false);
            map.Add("DOpeningHeight", openingHeight, UnitType.Length);
            map.Add("DTopHeight", topHeight, UnitType.Length);
            map.Add("DDistanceToFirstTileLath", distanceToFirstTileLath, UnitType.Length);
            // The flag is written as 1 or 0, which the reader turns back into true only for 1.
            map.Add("BAdjustPositionToTileLath", adjustPositionToTileLath == true ? 1 : 0);
            map.Add("NExtraRaftersRight", extraRaftersRight);
            map.Add("NExtraRaftersLeft", extraRaftersLeft);
            map.Add("plShape", Shape);
            // Each detail is given a fixed name so that the upper-cased switch in
            // LoadOpeningRoofFromMap can route it back to the right property.
            HsbMap conDetailSubMap = new HsbMap(MapType.Object);
            conDetailSubMap.Add(ConstructionDetail.ToMap(constructionDetailLeft).WithName("constrDetailInstLeft"));
            conDetailSubMap.Add(ConstructionDetail.ToMap(constructionDetailRight).WithName("constrDetailInstRight"));
            conDetailSubMap.Add(ConstructionDetail.ToMap(constructionDetailTop).WithName("constrDetailInstTop"));
            conDetailSubMap.Add(ConstructionDetail.ToMap(constructionDetailBottom).WithName("constrDetailInstBottom"));
            conDetailSubMap.Add(ConstructionDetail.ToMap(constructionDetailTopAngled).WithName("constrDetailInstTopAngled"));
            conDetailSubMap.Add(ConstructionDetail.ToMap(constructionDetailBottomAngled).WithName("constrDetailInstBottomAngled"));
            map.UnitSystem = UnitSystem;

            // The list is always written under the key that the reader tests with ContainsKey, so
            // even an opening with no details produces this entry.
            map.Add("CONSTRDETAILINST[]", conDetailSubMap);
            
            return map;
        }

        private PLine shape;
        private CoordSys coordSys;
        private string description;
        private double topHeight;
        private double openingHeight;
        private double distanceToFirstTileLath;
        private bool adjustPositionToTileLath;
        private int extraRaftersRight;
        private int extraRaftersLeft;
        /// <summary>
        /// These detail fields stay null unless they are assigned, cloned, or found by name in the
        /// loaded detail list.
        /// </summary>
        private ConstructionDetail constructionDetailLeft;
        private ConstructionDetail constructionDetailRight;
        private ConstructionDetail constructionDetailTop;
        private ConstructionDetail constructionDetailBottom;
        private ConstructionDetail constructionDetailTopAngled;
        private ConstructionDetail constructionDetailBottomAngled;
    }
}

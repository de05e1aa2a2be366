/*
 * Models a roof element: base element data plus roof heights, beam layout, twelve optional
 * construction details and a list of edges, with conversion to and from a keyed map. A roof can be
 * built from a polyline, giving one edge per consecutive vertex pair. It can also be read from a
 * map, where FromMap hands the nested Element part to the base class and then fills the roof
 * fields and edges. ToMap writes roof fields, details and edges under the keys and detail names
 * the loader reads. Clone and both TransformBy overloads also act on every edge.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class ElementRoof : Element
    {
        #region Construction Detail members
        /// <summary>
        /// One optional detail per roof position. Each stays null until it is set or loaded, and
        /// Clone copies only the non-null ones.
        /// </summary>
        private ConstructionDetail constructionDetailStrut;
        private ConstructionDetail constructionDetailStrut2;
        private ConstructionDetail constructionDetailKneeWall;
        private ConstructionDetail constructionDetailKneeWall2;
        private ConstructionDetail constructionDetailWallPlate;
        private ConstructionDetail constructionDetailWallPlate2;
        private ConstructionDetail constructionDetailOverHang;
        private ConstructionDetail constructionDetailValley;
        private ConstructionDetail constructionDetailRight;
        private ConstructionDetail constructionDetailLeft;
        private ConstructionDetail constructionDetailHip;
        private ConstructionDetail constructionDetailRidge;
        #endregion

        /// <summary>
        /// Starts as an empty list, so a roof loaded from a map without ELEMROOFEDGE[] has no edges
        /// rather than null.
        /// </summary>
        private IEnumerable<ElementRoofEdge> roofEdges = new List<ElementRoofEdge>();

        /// <summary>
        /// Used by Clone and the polyline constructor. It sets Insulation to an empty string so it
        /// is not null on those paths.
        /// </summary>
        internal ElementRoof(Handle handle)
            : base(handle)
        {
            this.Insulation = string.Empty;
        }

        public ElementRoof(string number, PLine profile)
            : this(Handle.NullHandle)
        {
            this.Number = number;

            // With vertices A, B, C, the Skip/Select pairing gives segments A to B and B to C.
            // That is one edge fewer than vertices, and no edges for a single point.
            var points = profile.VertexPoints(false);

            var lineSegments = points.Skip(1).Select((p, i) => new LineSeg(points[i], p)).ToList();

            var elementRoofEdges = new List<ElementRoofEdge>();

            foreach (var lineSegment in lineSegments)
            {
                // Edges built here have no construction detail and are not marked default.
                // Direction is the segment's VecDir from start to end.
                var elementRoofEdge = new ElementRoofEdge()
                {
                    Node = lineSegment.PtStart,
                    NodeOther = lineSegment.PtEnd,
                    IsDefault = false,
                    ConstructionDetail = null,
                    Direction = lineSegment.VecDir()
                };

                elementRoofEdges.Add(elementRoofEdge);
            }

            this.RoofEdges = elementRoofEdges;
        }

        public ElementRoof(HsbMap elementRoofMap, Project parentProject)
            : base(elementRoofMap, parentProject)
        { }

        /// <summary>
        /// Base data is read from the nested Element sub-map, while the roof fields are read from
        /// the outer map itself.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("Element"));

            LoadElementRoofFromMap(map, this);
        }

        private static void LoadElementRoofFromMap(HsbMap roofMap, ElementRoof roofElement)
        {
            // Missing keys take defaults. BISFLOOR defaults to 1, so a map without it yields a
            // floor; BPURLIN defaults to 0, Insulation to empty and every length to zero.
            roofElement.IsFloor = roofMap.Get<int>("BISFLOOR", 1) == 1;
            roofElement.BeamSpacing = roofMap.Get<double>("DBEAMSPACING", 0);
            roofElement.Insulation = roofMap.Get<string>("INSULATION", string.Empty);
            roofElement.StrutHeight = roofMap.Get<double>("DSTRUTHEIGHT", 0);
            roofElement.StrutHeight2 = roofMap.Get<double>("DSTRUTHEIGHT2", 0);
            roofElement.KneeWallHeight = roofMap.Get<double>("DKNEEWALLHEIGHT", 0);
            roofElement.KneeWallHeight2 = roofMap.Get<double>("DKNEEWALLHEIGHT2", 0);
            roofElement.WallPlateHeight = roofMap.Get<double>("DWALLPLATEHEIGHT", 0);
            roofElement.WallPlateHeight2 = roofMap.Get<double>("DWALLPLATEHEIGHT2", 0);
            // Read as a plain double, though ToMap writes it tagged as an angle.
            roofElement.BeamDirection = roofMap.Get<double>("DBEAMDIRECTION", 0);
            roofElement.ReferenceHeight = roofMap.Get<double>("DREFERENCEHEIGHT", 0);
            roofElement.Purlin = roofMap.Get<int>("BPURLIN", 0) == 1;

            var beamDistribution = roofMap.Get<string>("BEAMDISTRIBUTION", string.Empty);

            // Single-letter codes. Any other value, including the empty default, becomes Unknown,
            // which ToMap writes back as an empty string.
            switch (beamDistribution)
            {
                case "L":
                    roofElement.BeamDistribution = RoofBeamDistributionType.Left;
                    break;
                case "R":
                    roofElement.BeamDistribution = RoofBeamDistributionType.Right;
                    break;
                case "M":
                    roofElement.BeamDistribution = RoofBeamDistributionType.Middle;
                    break;
                default:
                    roofElement.BeamDistribution = RoofBeamDistributionType.Unknown;
                    break;
            }

            // Edges are replaced only when the key is present; otherwise the roof keeps its
            // current edges.
            if(roofMap.ContainsKey("ELEMROOFEDGE[]"))
            {
                var elementRoofEdges = new List<ElementRoofEdge>();

                foreach (HsbMap roofEdgeMap in roofMap.GetMap("ELEMROOFEDGE[]"))
                {
                    ElementRoofEdge elementRoofEdge = new ElementRoofEdge();

                    elementRoofEdge.ConstructionDetail = ConstructionDetail.FromMap(roofEdgeMap.GetMap("CONSTRDETAILINST"));
                    elementRoofEdge.Node = roofEdgeMap.GetPoint3d("PTNODE");
                    elementRoofEdge.NodeOther = roofEdgeMap.GetPoint3d("PTNODEOTHER");
                    elementRoofEdge.Direction = roofEdgeMap.GetVector3d("VECDIR");
                    // Each edge's detail, points, direction and flag come from its own sub-map.
                    // BISDEFAULT counts as true only when it equals exactly 1.
                    elementRoofEdge.IsDefault = roofEdgeMap.GetInt("BISDEFAULT") == 1;

                    elementRoofEdges.Add(elementRoofEdge);
                }

                roofElement.RoofEdges = elementRoofEdges;
            }

            // Details are matched by sub-map name. Names not listed here are ignored, and any
            // detail without a matching entry keeps its current value.
            if(roofMap.ContainsKey("CONSTRDETAILINST[]"))
            {
                foreach (HsbMap constructionDetailMap in roofMap.GetMap("CONSTRDETAILINST[]"))
                {
                    switch(constructionDetailMap.GetMapName())
                    {
                        case "constrDetailInstLeft":
                            roofElement.ConstructionDetailLeft = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstRight":
                            roofElement.ConstructionDetailRight = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstHip":
                            roofElement.ConstructionDetailHip = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstKneeWall":
                            roofElement.ConstructionDetailKneeWall = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstKneeWall2":
                            roofElement.ConstructionDetailKneeWall2 = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        // Both names fill the overhang detail. ToMap writes it as
                        // constrDetailOverhang, so both spellings load.
                        case "constrDetailInstOverhang":
                        case "constrDetailOverhang":
                            roofElement.ConstructionDetailOverHang = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstRidge":
                            roofElement.ConstructionDetailRidge = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstStrut":
                            roofElement.ConstructionDetailStrut = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstStrut2":
                            roofElement.ConstructionDetailStrut2 = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstValley":
                            roofElement.ConstructionDetailValley = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstWallPlate":
                            roofElement.ConstructionDetailWallPlate = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                        case "constrDetailInstWallPlate2":
                            roofElement.ConstructionDetailWallPlate2 = ConstructionDetail.FromMap(constructionDetailMap);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The setter is internal, so code outside the assembly can read the edges but not replace
        /// them.
        /// </summary>
        public IEnumerable<ElementRoofEdge> RoofEdges
        {
            get => roofEdges;
            internal set => roofEdges = value;
        }

        public bool IsFloor { get; set; }

        [UnitType(UnitType.Length)]
        public double BeamSpacing { get; set; }

        public string Insulation { get; set; }

        [UnitType(UnitType.Length)]
        public double StrutHeight { get; set; }

        [UnitType(UnitType.Length)]
        public double StrutHeight2 { get; set; }

        [UnitType(UnitType.Length)]
        public double KneeWallHeight { get; set; }

        [UnitType(UnitType.Length)]
        public double KneeWallHeight2 { get; set; }

        [UnitType(UnitType.Length)]
        public double WallPlateHeight { get; set; }

        [UnitType(UnitType.Length)]
        public double WallPlateHeight2 { get; set; }

        /// <summary>
        /// Not tagged as a length; ToMap writes it tagged as an angle instead.
        /// </summary>
        public double BeamDirection { get; set; }

        [UnitType(UnitType.Length)]
        public double ReferenceHeight { get; set; }

        public bool Purlin { get; set; }

        public RoofBeamDistributionType BeamDistribution { get; set; }

        /// <summary>
        /// Builds a deep copy with a null handle. CopyMembersTo copies the base element state, each
        /// non-null detail is cloned, and every scalar roof property is copied.
        /// </summary>
        public override object Clone()
        {
            var cloned = new ElementRoof(Handle.NullHandle);

            CopyMembersTo(cloned);

            cloned.BeamSpacing = this.BeamSpacing;
            cloned.BeamDirection = this.BeamDirection;
            cloned.BeamDistribution = this.BeamDistribution;
            if(this.ConstructionDetailHip!=null){ cloned.ConstructionDetailHip = this.ConstructionDetailHip.Clone() as ConstructionDetail;}
            if (this.ConstructionDetailKneeWall != null) { cloned.ConstructionDetailKneeWall = this.constructionDetailKneeWall.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailKneeWall2 != null) { cloned.ConstructionDetailKneeWall2 = this.ConstructionDetailKneeWall2.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailLeft != null) { cloned.ConstructionDetailLeft = this.ConstructionDetailLeft.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailOverHang != null) { cloned.ConstructionDetailOverHang = this.ConstructionDetailOverHang.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailRidge != null) { cloned.ConstructionDetailRidge = this.ConstructionDetailRidge.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailRight != null) { cloned.ConstructionDetailRight = this.ConstructionDetailRight.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailStrut != null) { cloned.ConstructionDetailStrut = this.ConstructionDetailStrut.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailStrut2 != null) { cloned.ConstructionDetailStrut2 = this.ConstructionDetailStrut2.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailValley != null) { cloned.ConstructionDetailValley = this.ConstructionDetailValley.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailWallPlate != null) { cloned.ConstructionDetailWallPlate = this.ConstructionDetailWallPlate.Clone() as ConstructionDetail; }
            if (this.ConstructionDetailWallPlate2 != null) { cloned.ConstructionDetailWallPlate2 = this.ConstructionDetailWallPlate2.Clone() as ConstructionDetail; }

            cloned.Insulation = this.Insulation;
            cloned.IsFloor = this.IsFloor;
            cloned.KneeWallHeight = this.KneeWallHeight;
            cloned.KneeWallHeight2 = this.KneeWallHeight2;
            cloned.Purlin = this.Purlin;
            cloned.ReferenceHeight = this.ReferenceHeight;
            cloned.StrutHeight = this.StrutHeight;
            cloned.StrutHeight2 = this.StrutHeight2;
            cloned.WallPlateHeight = this.WallPlateHeight;
            cloned.WallPlateHeight2 = this.WallPlateHeight2;

            // Edges are cloned one by one into a new array, so transforming the clone's edges
            // leaves the original's edges where they were.
            cloned.RoofEdges = this.RoofEdges.Select(e => e.Clone() as ElementRoofEdge).ToArray();

            return cloned;
        }

        /// <summary>
        /// ParentProject must be set before this is called, because its export configuration is
        /// read below.
        /// </summary>
        public override HsbMap ToMap()
        {
            var elementRoofMap = new HsbMap("ElementRoof");
            elementRoofMap.UnitSystem = this.UnitSystem;

            elementRoofMap.Add(base.ToMap());

            // Written on every export; the loader in this class does not read it back.
            elementRoofMap.Add("MAV", 1);

            // When the export configuration excludes roof content, the map gets an IgnoreContent
            // flag, yet every roof field below is still written.
            if(this.ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(ElementRoof)))
            {
                elementRoofMap.Add("IgnoreContent", true);
            }

            elementRoofMap.Add("BISFLOOR", IsFloor ? 1 : 0);
            elementRoofMap.Add("DBEAMSPACING", BeamSpacing, UnitType.Length);
            elementRoofMap.Add("INSULATION", Insulation, false);
            elementRoofMap.Add("DSTRUTHEIGHT", StrutHeight, UnitType.Length);
            elementRoofMap.Add("DSTRUTHEIGHT2", StrutHeight2, UnitType.Length);
            elementRoofMap.Add("DWALLPLATEHEIGHT", WallPlateHeight, UnitType.Length);
            elementRoofMap.Add("DWALLPLATEHEIGHT2", WallPlateHeight2, UnitType.Length);
            elementRoofMap.Add("DKNEEWALLHEIGHT", KneeWallHeight, UnitType.Length);
            elementRoofMap.Add("DKNEEWALLHEIGHT2", KneeWallHeight2, UnitType.Length);
            elementRoofMap.Add("DBEAMDIRECTION", BeamDirection, UnitType.Angle);
            elementRoofMap.Add("DREFERENCEHEIGHT", ReferenceHeight, UnitType.Length);
            elementRoofMap.Add("BPURLIN", Purlin ? 1 : 0);
            // Unknown, and any value not matched below, stays empty; the loader reads an empty
            // string back as Unknown.
            var beamDistribution = string.Empty;

            switch(this.BeamDistribution)
            {
                case RoofBeamDistributionType.Left:
                    beamDistribution = "L";
                    break;
                case RoofBeamDistributionType.Right:
                    beamDistribution = "R";
                    break;
                case RoofBeamDistributionType.Middle:
                    beamDistribution = "M";
                    break;
            }

            elementRoofMap.Add("BEAMDISTRIBUTION", beamDistribution, false);

            // All twelve details are added on every export under the names the loader's switch
            // recognises, with one Add per detail whether or not it is null.
            var detailsMap = new HsbMap();
            
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailLeft).WithName("constrDetailInstLeft"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailRight).WithName("constrDetailInstRight"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailStrut).WithName("constrDetailInstStrut"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailStrut2).WithName("constrDetailInstStrut2"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailKneeWall).WithName("constrDetailInstKneeWall"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailKneeWall2).WithName("constrDetailInstKneeWall2"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailWallPlate).WithName("constrDetailInstWallPlate"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailWallPlate2).WithName("constrDetailInstWallPlate2"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailOverHang).WithName("constrDetailOverhang"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailValley).WithName("constrDetailInstValley"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailHip).WithName("constrDetailInstHip"));
            detailsMap.Add(ConstructionDetail.ToMap(constructionDetailRidge).WithName("constrDetailInstRidge"));
            // Gives the detail sub-maps the same unit system that was set on the outer map above.
            detailsMap.SetUnitSystem(this.UnitSystem);

            elementRoofMap.Add("CONSTRDETAILINST[]", detailsMap);

            // The edge list is written only when it is non-empty. On reading, a missing list
            // leaves the edges as they were, which for a new roof is the empty list.
            if (this.RoofEdges.Count() > 0)
            {
                var roofEdgesMap = new HsbMap().WithKey("ELEMROOFEDGE[]");

                foreach(var roofEdge in this.RoofEdges)
                {
                    roofEdgesMap.Add(roofEdge.ToMap());
                }

                roofEdgesMap.SetUnitSystem(this.UnitSystem);

                elementRoofMap.Add(roofEdgesMap);
            }

            return elementRoofMap;
        }

        public ConstructionDetail ConstructionDetailStrut
        {
            get => constructionDetailStrut;
            set => constructionDetailStrut = value;
        }

        public ConstructionDetail ConstructionDetailStrut2
        {
            get => constructionDetailStrut2;
            set => constructionDetailStrut2 = value;
        }

        public ConstructionDetail ConstructionDetailKneeWall
        {
            get => constructionDetailKneeWall;
            set => constructionDetailKneeWall = value;
        }

        public ConstructionDetail ConstructionDetailKneeWall2
        {
            get => constructionDetailKneeWall2;
            set => constructionDetailKneeWall2 = value;
        }

        public ConstructionDetail ConstructionDetailWallPlate
        {
            get => constructionDetailWallPlate;
            set => constructionDetailWallPlate = value;
        }

        public ConstructionDetail ConstructionDetailWallPlate2
        {
            get => constructionDetailWallPlate2;
            set => constructionDetailWallPlate2 = value;
        }

        public ConstructionDetail ConstructionDetailOverHang
        {
            get => constructionDetailOverHang;
            set => constructionDetailOverHang = value;
        }

        public ConstructionDetail ConstructionDetailValley
        {
            get => constructionDetailValley;
            set => constructionDetailValley = value;
        }

        public ConstructionDetail ConstructionDetailRight
        {
            get => constructionDetailRight;
            set => constructionDetailRight = value;
        }

        public ConstructionDetail ConstructionDetailLeft
        {
            get => constructionDetailLeft;
            set => constructionDetailLeft = value;
        }

        public ConstructionDetail ConstructionDetailHip
        {
            get => constructionDetailHip;
            set => constructionDetailHip = value;
        }

        public ConstructionDetail ConstructionDetailRidge
        {
            get => constructionDetailRidge;
            set => constructionDetailRidge = value;
        }

        /// <summary>
        /// Moves the base geometry first, then every edge in place. Anyone holding the sequence
        /// returned by RoofEdges sees the moved edges.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);

            foreach (var roofEdge in this.roofEdges)
            {
                roofEdge.TransformBy(coordSys);
            }
        }

        /// <summary>
        /// Same order as the coordinate-system overload, applied to a plain translation vector.
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);

            foreach (var roofEdge in this.roofEdges)
            {
                roofEdge.TransformBy(vector);
            }
        }
    }
}

/*
 * Holds the state of an abstract beam-like entity: a coordinate system, a box size around that
 * system's origin, a separate solid box with its own centre, a reference point with an offset,
 * text attributes, and two tool collections owned by the beam. State arrives either from a map,
 * through FromMap and LoadGenBeamFromMap, which read geometry first and then create tools by map
 * key, or from the handle constructor followed by Initialise. Most property setters raise a change
 * notification only when the value really differs, and lengths are compared within 0.01 mm.
 * ToUpdateMap uses those recorded changes to write just the changed GenBeam keys, while ToMap
 * writes every key. TransformBy moves the coordinate system, points and all tools together, and
 * CopyMembersTo fills another GenBeam with cloned geometry and cloned tools.
 */
using System;
using garviNix.Model;
using garviNix.Utilities;
using lordaLio.Collections;
using lordaLio.Geometry;
using HsbMap = lordaLio.Collections.HsbMap;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Each size is stored twice. Length, Width and Height describe the box around CoordSys.PtOrg
    /// shifted by CenterOffset, which GetBody uses. SolidLength, SolidWidth and SolidHeight
    /// describe the box around solidCentre, which Quader uses and RecalculateSolidDependencies
    /// refreshes from the real body.
    /// </summary>
    public abstract class GenBeam : Entity, INumberedObject, ILocatable
    {
        /// <summary>
        /// Owned by this beam and built with it as owner; LoadGenBeamFromMap and CopyMembersTo
        /// replace it with a new collection.
        /// </summary>
        private ToolCollection tools;
        private AnalysedToolCollection analysedTools;
        private bool isDummy;
        private double solidWidth;
        private double solidHeight;
        /// <summary>
        /// Vector from PtRef to the point stored under "ptRefOffset". GetBody shifts the body
        /// origin by it, and ToMap writes that key only when the vector is nonzero.
        /// </summary>
        public Vector3d CenterOffset { get; set; } = Vector3d.Zero;
        /// <summary>
        /// Has no change notification and no ToUpdateMap entry; only map loading, Initialise,
        /// TransformBy and copying set it.
        /// </summary>
        private Point3d ptRef;
        /// <summary>
        /// Centre of the solid box, which can differ from CoordSys.PtOrg; Quader is built around
        /// it.
        /// </summary>
        private Point3d solidCentre;
        private double solidLength;
        private double length;
        private double width;
        private double height;
        private CoordSys coordSys;
        private string name;
        private string grade;
        private string label;
        private string subLabel;
        private string subLabel2;
        private string beamCode;
        private string hsbId;
        private string information;
        private BeamType type;
        private bool loadBearing = true;
        private string module;
        private double volume;
        /// <summary>
        /// -1 is the default set by both the handle constructor and map loading when "PosNum" is
        /// absent.
        /// </summary>
        private int posNum;
        private bool cncSplinterFree;
        private double widthExtra;
        private string panHand;
        private double maxLength;
        private string material;

        /// <summary>
        /// Used by serializer
        /// </summary>
        protected GenBeam() : this(Handle.NullHandle) { }

        protected GenBeam(HsbMap genBeamMap, Project parentProject) : base(genBeamMap, parentProject) { }

        /// <summary>
        /// Entity-level fields are read from the nested "Entity" submap, while the GenBeam fields
        /// are read from the top level of the same map.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("Entity"));
            LoadGenBeamFromMap(map, this, ParentProject);
        }

        /// <summary>
        /// Both collections are rebuilt first, so tools read later in this method go into empty
        /// collections that belong to this beam.
        /// </summary>
        private static void LoadGenBeamFromMap(HsbMap genBeamMap, GenBeam genBeam, Project project)
        {
            genBeam.tools = new ToolCollection(genBeam);
            genBeam.analysedTools = new AnalysedToolCollection(genBeam);

            // These lines form a fallback chain: "ptCen" defaults to "ptCenSolid", and "ptRef"
            // defaults to that result. With only ptCenSolid = (1,2,3) present, the origin and
            // PtRef both become (1,2,3).
            genBeam.solidCentre = genBeamMap.GetPoint3d("ptCenSolid");
            var defaultCen = genBeamMap.Get("ptCen", genBeam.solidCentre);
            genBeam.ptRef = genBeamMap.Get("ptRef", defaultCen);

            var vX = genBeamMap.GetVector3d("vecX");
            var vY = genBeamMap.GetVector3d("vecY");
            var vZ = genBeamMap.GetVector3d("vecZ");

            // Reverses how ToMap stores the offset. With ptRef (0,0,0) and ptRefOffset (10,0,0),
            // CenterOffset is (10,0,0). If only ptRef is present, the Get falls back to PtRef
            // itself and the offset is zero.
            if (genBeamMap.ContainsKey("ptRefOffset") || genBeamMap.ContainsKey("ptRef"))
            {
                Point3d centerOffset = genBeamMap.Get("ptRefOffset", genBeam.PtRef);
                genBeam.CenterOffset = (Vector3d)(centerOffset - (Vector3d)genBeam.PtRef);
            }
            else
            {
                genBeam.CenterOffset = Vector3d.Zero;
            }

            // The box sizes default to the solid sizes. A map with SolidLength 4000 and no "dL"
            // gives Length 4000.
            genBeam.solidLength = genBeamMap.GetDouble("SolidLength");
            genBeam.solidWidth = genBeamMap.GetDouble("SolidWidth");
            genBeam.solidHeight = genBeamMap.GetDouble("SolidHeight");
            genBeam.length = genBeamMap.Get("dL", genBeam.solidLength);
            genBeam.width = genBeamMap.Get("dW", genBeam.solidWidth);
            genBeam.height = genBeamMap.Get("dH", genBeam.solidHeight);

            // The origin is the ptCen fallback, not ptRef. The axes are taken as stored, without
            // the normalisation that Initialise applies.
            genBeam.CoordSys = new CoordSys(defaultCen, vX, vY, vZ);

            // The stored "3D" body is used only when the entity has no valid real body yet. It is
            // placed on the same coordinate system as the beam, which matches ToMap writing it
            // relative to CoordSys.
            if (!genBeam.HasValidRealBody() && genBeamMap.ContainsKey("3D"))
            {
                var body = genBeamMap.GetMap("3D").NewSimpleBodyFromMap();
                body.CoordSys = new CoordSys(defaultCen, vX, vY, vZ);
                genBeam.RealBody = body;
            }

            genBeam.BeamCode = genBeamMap.Get("BeamCode", string.Empty);
            genBeam.HsbId = genBeamMap.Get("HsbId", string.Empty);
            genBeam.Module = genBeamMap.Get("Module", string.Empty);
            genBeam.Grade = genBeamMap.Get("Grade", string.Empty);
            // Name is written to the field directly, unlike the neighbouring attributes, which go
            // through their notifying setters.
            genBeam.name = genBeamMap.Get("Name", string.Empty);
            genBeam.Information = genBeamMap.Get("Information", string.Empty);
            genBeam.Material = genBeamMap.Get("Material", string.Empty);
            genBeam.Label = genBeamMap.Get("Label", string.Empty);
            genBeam.SubLabel = genBeamMap.Get("SubLabel", string.Empty);
            genBeam.SubLabel2 = genBeamMap.Get("SubLabel2", string.Empty);
            // A missing "Type" key is read as the "_kBeam" name before conversion to BeamType.
            genBeam.Type = HsbConvert.ToTslBeamType(genBeamMap.Get("Type", "_kBeam"));
            // When "PanHand" is absent, PanHand keeps whatever value it already holds.
            if (genBeamMap.ContainsKey("PanHand"))
            {
                genBeam.PanHand = genBeamMap.GetHandle("PanHand");
            }

            genBeam.PosNum = genBeamMap.Get("PosNum", -1);
            // The flags are stored as integers, and only exactly 1 counts as true. LoadBearing
            // defaults to 1, so it is true when the key is missing.
            genBeam.IsDummy = genBeamMap.Get("bIsDummy", 0) == 1;
            genBeam.LoadBearing = genBeamMap.Get("LoadBearing", 1) == 1;
            // "MIV" selects the format of CncSplinterFree: above 2 it is an integer, otherwise the
            // string "1" or "0". ToMap writes MIV 3 together with the integer form, so its own
            // output is read by the first branch.
            if (genBeamMap.GetInt("MIV") > 2)
            {
                genBeam.CncSplinterFree = genBeamMap.Get("CncSplinterFree", 0) == 1;
            }
            else
            {
                genBeam.CncSplinterFree = genBeamMap.Get("CncSplinterFree", "0") == "1";
            }

            genBeam.MaxLength = genBeamMap.Get("MaxLength", 0.0);
            genBeam.Volume = genBeamMap.Get("Volume", 0.0);

            // Tools
            if (genBeamMap.ContainsKey("Tools"))
            {
                LoadGenBeamTools(genBeamMap.GetMap("Tools"), genBeam, project);
            }

            // Analysed Tools
            if (genBeamMap.ContainsKey("AnalysedTools"))
            {
                LoadAnalysedTools(genBeamMap.GetMap("AnalysedTools"), genBeam);
            }

            if (genBeamMap.ContainsKey("Map"))
            {
                // The beam keeps a clone of the "Map" submap rather than the submap object from
                // the input.
                genBeam.Map = genBeamMap.GetMap("Map").Clone() as HsbMap;
            }
        }

        /// <summary>
        /// Keys are uppercased before matching, so "AnalysedCut" and "ANALYSEDCUT" create the same
        /// type. Any key not listed becomes an AnalysedToolProxy built from its map.
        /// </summary>
        private static void LoadAnalysedTools(HsbMap toolsMap, GenBeam genBeam)
        {
            foreach (HsbMap map in toolsMap)
            {
                AnalysedTool tool = null;
                switch (map.Key.ToUpper())
                {
                    case "ANALYSEDCUT":
                        tool = new AnalysedCut(map);
                        break;
                    case "ANALYSEDBEAMCUT":
                        tool = new AnalysedBeamCut(map);
                        break;
                    case "ANALYSEDDRILL":
                        tool = new AnalysedDrill(map);
                        break;
                    case "ANALYSEDCONEDRILL":
                        tool = new AnalysedConeDrill(map);
                        break;
                    case "ANALYSEDMARKER":
                        tool = new AnalysedMarker(map);
                        break;
                    case "ANALYSEDMARKERLINE":
                        tool = new AnalysedMarkerLine(map);
                        break;
                    case "ANALYSEDPLANING":
                        tool = new AnalysedPlaning(map);
                        break;
                    case "ANALYSEDMORTISE":
                        tool = new AnalysedMortise(map);
                        break;
                    case "ANALYSEDDOVE":
                        tool = new AnalysedDove(map);
                        break;
                    case "ANALYSEDSLOT":
                        tool = new AnalysedSlot(map);
                        break;
                    case "ANALYSEDHOUSE":
                        tool = new AnalysedHouse(map);
                        break;
                    case "ANALYSEDSPECIALMILL":
                        tool = new AnalysedSpecialMill(map);
                        break;
                    case "ANALYSEDDOUBLECUT":
                        tool = new AnalysedDoubleCut(map);
                        break;
                    case "ANALYSEDLOGNOTCH":
                        tool = new AnalysedLogNotch(map);
                        break;
                    case "ANALYSEDDIAGONALNOTCH":
                        tool = new AnalysedDiagonalNotch(map);
                        break;
                    case "ANALYSEDFREEPROFILE":
                        tool = new AnalysedFreeProfile(map);
                        break;
                    case "ANALYSEDPROPELLERSURFACE":
                        tool = new AnalysedPropellerSurface(map);
                        break;
                    case "ANALYSEDCHAMFEREDLAP":
                        tool = new AnalysedChamferedLap(map);
                        break;
                    case "ANALYSEDARC":
                        tool = new AnalysedArc(map);
                        break;
                    case "ANALYSEDHALFCUT":
                        tool = new AnalysedHalfCut(map);
                        break;
                    case "ANALYSEDSIMPLESCARF":
                        tool = new AnalysedSimpleScarf(map);
                        break;
                    case "ANALYSEDSCARFJOINT":
                        tool = new AnalysedScarfJoint(map);
                        break;
                    case "ANALYSEDSHOULDERTENON":
                        tool = new AnalysedShoulderTenon(map);
                        break;
                    case "ANALYSEDRABBET":
                        tool = new AnalysedRabbet(map);
                        break;
                    case "ANALYSEDCONVEXCONCAVEPROFILE":
                        tool = new AnalysedConvexConcaveProfile(map);
                        break;
                    case "ANALYSEDCOMPLEXPROFILE":
                        tool = new AnalysedComplexProfile(map);
                        break;
                    case "ANALYSEDCHAMFER":
                        tool = new AnalysedChamfer(map);
                        break;
                    case "ANALYSEDKAMATSUGI":
                        tool = new AnalysedKamatsugi(map);
                        break;
                    case "ANALYSEDDOVESUGI":
                        tool = new AnalysedDovesugi(map);
                        break;
                    case "ANALYSEDKLINGSCHROT":
                        tool = new AnalysedKlingschrot(map);
                        break;
                    case "ANALYSEDTIROLERSCHLOSS":
                        tool = new AnalysedTirolerSchloss(map);
                        break;
                    case "ANALYSEDGENERICTOOL":
                        tool = new AnalysedGenericTool(map);
                        break;
                    case "ANALYSEDARI":
                        tool = new AnalysedAri(map);
                        break;
                    case "ANALYSEDFRAMENAIL":
                        tool = new AnalysedFrameNail(map);
                        break;
                    // The proxy keeps entries whose key has no dedicated class, so they still
                    // appear in AnalysedTools.
                    default:
                        tool = new AnalysedToolProxy(map);
                        break;
                }

                // A tool that ContainsTool already reports is skipped, so two matching entries in
                // the map give one analysed tool.
                if (tool != null && !genBeam.AnalysedTools.ContainsTool(tool))
                {
                    genBeam.AnalysedTools.Add(tool);
                }
            }
        }

        /// <summary>
        /// Only CUT, DRILL and MARK are built directly. Other keys are looked up in the project's
        /// CustomToolTypes, and unmatched keys become UnknownTool wrappers. Unlike analysed tools,
        /// no duplicate check is made here.
        /// </summary>
        private static void LoadGenBeamTools(HsbMap toolsMap, GenBeam genBeam, Project project)
        {
            foreach (HsbMap toolMap in toolsMap)
            {
                switch (toolMap.Key.ToUpper())
                {
                    case "CUT":
                        // A cut is built from the three points PT1, PT2 and PT3. LoadBaseFromMap
                        // then reads the fields shared by all tools from the same map.
                        var cut = new Cut(toolMap.GetPoint3d("PT1"), toolMap.GetPoint3d("PT2"), toolMap.GetPoint3d("PT3"));
                        cut.LoadBaseFromMap(toolMap);
                        genBeam.Tools.Add(cut);
                        break;

                    case "DRILL":
                        // A drill is built from the two points PT0 and PT1 and the radius R.
                        var drill = new Drill(toolMap.GetPoint3d("PT0"), toolMap.GetPoint3d("PT1"), toolMap.GetDouble("R"));
                        drill.LoadBaseFromMap(toolMap);
                        genBeam.Tools.Add(drill);
                        break;

                    case "MARK":
                        // Mark reads "Pt0" and "Pt1" in this casing. Its alignment and position
                        // are stored as integers and cast directly to their enums.
                        var mark = new Mark(toolMap.GetPoint3d("Pt0"), toolMap.GetPoint3d("Pt1"), toolMap.GetVector3d("Index"), toolMap.GetString("Info"))
                        {
                            TextAlignment = (MarkTextAlignment)toolMap.GetInt("TextAlignment"),
                            TextPosition = (MarkTextPosition)toolMap.GetInt("TextPosition"),
                            TextHeight = toolMap.GetDouble("TextHeight"),
                            TextDirection = toolMap.GetInt("TextDirection"),
                        };
                        mark.LoadBaseFromMap(toolMap);
                        genBeam.Tools.Add(mark);
                        break;

                    default:
                        // The lookup uses the uppercased key.
                        if (project.CustomToolTypes.TryGetValue(toolMap.Key.ToUpper(), out Type customType))
                        {
                            // Activator.CreateInstance needs a parameterless constructor. If the
                            // registered type is not a CustomTool, the as-cast yields null and the
                            // LoadFromMap call throws a NullReferenceException.
                            var customTool = Activator.CreateInstance(customType) as CustomTool;
                            customTool.LoadFromMap(toolMap);
                            genBeam.Tools.Add(customTool);
                        }
                        else
                        {
                            // UnknownTool is given the whole entry map.
                            var uknownTool = new UnknownTool(toolMap);
                            genBeam.tools.Add(uknownTool);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// The box is built from the solid sizes around solidCentre, with the beam's axes. With
        /// solidCentre (0,0,0) and SolidLength 200, it spans -100 to 100 along VecX, whatever
        /// Length or CenterOffset are.
        /// </summary>
        public Quader Quader()
        {
            var cs = new CoordSys(solidCentre, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ);
            return new Quader(cs, this.SolidLength, this.SolidWidth, this.SolidHeight);
        }

        /// <summary>
        /// The defaults are assigned through the notifying setters, and ClearChanges runs
        /// afterwards so that these assignments are not left recorded as changes. The collection
        /// handlers are attached last.
        /// </summary>
        protected GenBeam(Handle handle) : base(handle)
        {
            name = string.Empty;
            this.Material = string.Empty;
            this.Grade = string.Empty;
            this.Label = string.Empty;
            this.Information = string.Empty;
            this.SubLabel2 = string.Empty;
            this.Module = string.Empty;
            this.HsbId = string.Empty; ;
            this.BeamCode = string.Empty; ;
            this.SubLabel = string.Empty;
            this.PanHand = string.Empty;
            this.PosNum = -1;
            this.Volume = 0;
            this.LoadBearing = true;

            analysedTools = new AnalysedToolCollection(this);
            tools = new ToolCollection(this);
            ClearChanges();

            // A change to either collection is turned into a property change named "Tools" or
            // "AnalysedTools".
            this.analysedTools.CollectionChanged += new EventHandler(analysedTools_CollectionChanged);
            this.tools.CollectionChanged += new EventHandler(tools_CollectionChanged);
        }

        private void tools_CollectionChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("Tools");
        }

        private void analysedTools_CollectionChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("AnalysedTools");
        }

        /// <summary>
        /// Each flag states where origin sits on that axis. With length 100, xFlag 1 puts the
        /// centre 50 along vecX, 0 makes origin the centre, and -1 puts it 50 against vecX. The
        /// solid box is made equal to the box, and PtRef and solidCentre are set to the centre.
        /// </summary>
        protected void Initialise(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag)
        {
            vecX.Normalize();
            vecY.Normalize();
            vecZ.Normalize();

            var centre = origin + vecX * (xFlag * (length / 2.0)) + vecY * (yFlag * (width / 2.0)) + vecZ * (zFlag * (height / 2.0));

            this.CoordSys = new CoordSys(centre, vecX, vecY, vecZ);
            this.CenterOffset = Vector3d.Zero;
            this.length = length;
            this.width = width;
            this.height = height;
            this.solidLength = length;
            this.solidHeight = height;
            this.solidWidth = width;
            // This reads the origin back from the coordSys field that the CoordSys setter above
            // has just assigned.
            this.solidCentre = coordSys.PtOrg;
            this.ptRef = coordSys.PtOrg;
            // Initialisation is not reported as a change by ToUpdateMap.
            ClearChanges();
        }

        public ToolCollection Tools
        {
            get { return this.tools; }
        }

        public AnalysedToolCollection AnalysedTools
        {
            get { return this.analysedTools; }
        }

        public bool IsDummy
        {
            get
            {
                return this.isDummy;
            }
            set
            {
                if (this.isDummy == value)
                    return;

                this.isDummy = value;
                OnPropertyChanged("IsDummy");
            }
        }

        [Obsolete("Please use Entity.RealBody or Entity.RealSimpleBody")]
        public SimpleBody Body
        {
            get { return RealSimpleBody; }
        }

        /// <summary>
        /// The box uses Length, Width and Height around PtOrg plus CenterOffset. With PtOrg
        /// (0,0,0), CenterOffset (10,0,0) and Length 100, it spans -40 to 60 along VecX.
        /// </summary>
        protected override IBody GetBody()
        {
            return new SimpleBody(
                new CoordSys(CoordSys.PtOrg + CenterOffset, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ),
                this.length, this.width, this.height);
        }

        [UnitType(UnitType.Length)]
        public double SolidWidth
        {
            get { return this.solidWidth; }
            set
            {
                // Changes under 0.01 mm, converted to the current unit, are dropped. Setting
                // 100.005 mm over 100.000 mm keeps 100.000 and raises nothing.
                if (Tolerance.AreValuesEqual(this.solidWidth, value, Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01)))
                    return;

                this.solidWidth = value;
                OnPropertyChanged("SolidWidth");
            }
        }

        [UnitType(UnitType.Length)]
        public double SolidHeight
        {
            get { return this.solidHeight; }
            set
            {
                if (Tolerance.AreValuesEqual(this.solidHeight, value, Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01)))
                    return;

                this.solidHeight = value;
                OnPropertyChanged("SolidHeight");
            }
        }

        /// <summary>
        /// The internal setter stores the point without raising a change notification.
        /// </summary>
        public Point3d PtRef
        {
            get { return this.ptRef; }
            internal set { this.ptRef = value; }
        }

        public Point3d SolidCentre
        {
            get { return this.solidCentre; }
            set
            {
                double tol = Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01);
                // Compares squared distance with squared tolerance, so moves under 0.01 mm are
                // ignored without taking a square root.
                if (this.solidCentre.DistanceToSquared(value) < tol * tol)
                    return;

                this.solidCentre = value;
                OnPropertyChanged("SolidCentre");
            }
        }

        [UnitType(UnitType.Length)]
        public double SolidLength
        {
            get { return this.solidLength; }
            set
            {
                if (Tolerance.AreValuesEqual(this.solidLength, value, Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01)))
                    return;

                this.solidLength = value;
                OnPropertyChanged("SolidLength");
            }
        }

        /// <summary>
        /// Box size along VecX, used by GetBody; it is separate from SolidLength.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Length
        {
            get { return length; }
            set
            {
                if (Tolerance.AreValuesEqual(this.length, value, Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01)))
                    return;

                this.length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

        [UnitType(UnitType.Length)]
        public double Width
        {
            get { return width; }
            set
            {
                if (Tolerance.AreValuesEqual(this.width, value, Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01)))
                    return;

                this.width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        [UnitType(UnitType.Length)]
        public double Height
        {
            get { return height; }
            set
            {
                if (Tolerance.AreValuesEqual(this.height, value, Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01)))
                    return;

                this.height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        public CoordSys CoordSys
        {
            get { return this.coordSys; }
            set
            {
                // The same 0.01 mm tolerance is used for the origin and for the axis vectors. A
                // change from null to non-null, or the reverse, always counts as a change.
                double tol = Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01);
                var myTol = new Tolerance
                {
                    EqualPoint = tol,
                    EqualVector = tol,
                };

                if (this.coordSys == null && value == null ||
                    (this.coordSys != null && value != null &&
                     this.coordSys.PtOrg.Equals(value.PtOrg, myTol) &&
                     this.coordSys.VecX.Equals(value.VecX, myTol) &&
                     this.coordSys.VecY.Equals(value.VecY, myTol) &&
                     this.coordSys.VecZ.Equals(value.VecZ, myTol)
                    ))
                    return;

                this.coordSys = value;
                OnPropertyChanged(nameof(CoordSys));
            }
        }

        /// <summary>
        /// These shortcuts read CoordSys directly, so they throw a NullReferenceException while
        /// CoordSys is null.
        /// </summary>
        public Point3d PtOrg { get { return CoordSys.PtOrg; } }
        public Vector3d VecX { get { return CoordSys.VecX; } }
        public Vector3d VecY { get { return CoordSys.VecY; } }
        public Vector3d VecZ { get { return CoordSys.VecZ; } }

        /// <summary>
        /// Returns false, changing nothing, when there is no CoordSys, no body or an invalid
        /// bounding box. Otherwise the box diagonal is projected onto the beam axes. With aligned
        /// axes and a diagonal of (-200,0,50), the solid becomes 200 by 0 by 50. Math.Abs removes
        /// the sign that the diagonal's direction would give.
        /// </summary>
        public bool RecalculateSolidDependencies()
        {
            if (this.CoordSys == null)
                return false;

            var body = RealSimpleBody;

            if (body == null)
                return false;

            var bbox = body.BoundingBoxDiagonal(this.CoordSys);

            if (bbox.IsInvalid())
                return false;

            var diag = new Vector3d(bbox.PtEnd - (Vector3d)bbox.PtStart);

            // Only the three size setters run inside the UpdatesSuspended window; SolidCentre is
            // set after the flag is cleared.
            UpdatesSuspended = true;
            this.SolidLength = Math.Abs(this.CoordSys.VecX.DotProduct(diag));
            this.SolidWidth = Math.Abs(this.CoordSys.VecY.DotProduct(diag));
            this.SolidHeight = Math.Abs(this.CoordSys.VecZ.DotProduct(diag));
            UpdatesSuspended = false;

            this.SolidCentre = bbox.PtMid();

            return true;
        }

        /// <summary>
        /// Material raises its own change event, like the other string properties.
        /// </summary>
        public string Material
        {
            get { return this.material; }
            set
            {
                if (this.material == value)
                    return;

                this.material = value;
                OnPropertyChanged("Material");
            }
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                    return;

                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Grade
        {
            get { return this.grade; }
            set
            {
                if (this.grade == value)
                    return;

                this.grade = value;
                OnPropertyChanged("Grade");
            }
        }

        public string Label
        {
            get { return this.label; }
            set
            {
                if (this.label == value)
                    return;

                this.label = value;
                OnPropertyChanged("Label");
            }
        }

        public string SubLabel
        {
            get { return this.subLabel; }
            set
            {
                if (this.subLabel == value)
                    return;

                this.subLabel = value;
                OnPropertyChanged("SubLabel");
            }
        }

        public string SubLabel2
        {
            get { return this.subLabel2; }
            set
            {
                if (this.subLabel2 == value)
                    return;

                this.subLabel2 = value;
                OnPropertyChanged("SubLabel2");
            }
        }

        public string BeamCode
        {
            get { return this.beamCode; }
            set
            {
                if (this.beamCode == value)
                    return;

                this.beamCode = value;
                OnPropertyChanged("BeamCode");
            }
        }

        public string HsbId
        {
            get { return this.hsbId; }
            set
            {
                if (this.hsbId == value)
                    return;

                this.hsbId = value;
                OnPropertyChanged("HsbId");
            }
        }

        public string Information
        {
            get { return this.information; }
            set
            {
                if (this.information == value)
                    return;

                this.information = value;
                OnPropertyChanged("Information");
            }
        }

        public BeamType Type
        {
            get { return this.type; }
            set
            {
                if (this.type == value)
                    return;

                this.type = value;
                OnPropertyChanged("Type");
            }
        }

        public string TranslatedType
        {
            get { return GenBeamUtils.GetTranslatedType(this.type); }
        }

        public bool LoadBearing
        {
            get { return this.loadBearing; }
            set
            {
                if (this.loadBearing == value)
                    return;

                this.loadBearing = value;
                OnPropertyChanged("LoadBearing");
            }
        }

        public string Module
        {
            get { return this.module; }
            set
            {
                if (this.module == value)
                    return;

                this.module = value;
                OnPropertyChanged("Module");
            }
        }

        [UnitType(UnitType.Volume)]
        public double Volume
        {
            get { return volume; }
            set
            {
                // Volume uses the default tolerance of AreValuesEqual, not the 0.01 mm length
                // tolerance.
                if (Tolerance.AreValuesEqual(volume, value))
                    return;

                this.volume = value;
                OnPropertyChanged(nameof(Volume));
            }
        }

        public int PosNum
        {
            get { return this.posNum; }
            set
            {
                if (this.posNum == value)
                    return;

                this.posNum = value;
                OnPropertyChanged("PosNum");
            }
        }

        public bool CncSplinterFree
        {
            get { return this.cncSplinterFree; }
            set
            {
                if (this.cncSplinterFree == value)
                    return;

                this.cncSplinterFree = value;
                OnPropertyChanged("CncSplinterFree");
            }
        }

        [UnitType(UnitType.Length)]
        public double WidthExtra
        {
            get { return this.widthExtra; }
            set
            {
                // WidthExtra is compared exactly, so any difference raises a change.
                if (this.widthExtra == value)
                    return;

                this.widthExtra = value;
                OnPropertyChanged("WidthExtra");
            }
        }

        public string PanHand
        {
            get { return this.panHand; }
            set
            {
                if (this.panHand == value)
                    return;

                this.panHand = value;
                OnPropertyChanged("PanHand");
            }
        }

        [UnitType(UnitType.Length)]
        public double MaxLength
        {
            get { return this.maxLength; }
            set
            {
                if (Tolerance.AreValuesEqual(this.maxLength, value))
                    return;

                this.maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        /// <summary>
        /// CoordSys is transformed in place through its own TransformBy, so the CoordSys setter and
        /// its comparison are not involved. CenterOffset goes through TransformVector, which
        /// applies the rotation of a transform but not its translation.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);

            this.CoordSys.TransformBy(coordSys);
            this.solidCentre = coordSys.TransformPoint(this.solidCentre);
            this.ptRef = coordSys.TransformPoint(this.ptRef);
            this.CenterOffset = coordSys.TransformVector(this.CenterOffset);

            foreach (var analysedTool in this.analysedTools)
            {
                analysedTool.TransformBy(coordSys);
            }

            foreach (var tool in this.tools)
            {
                tool.TransformBy(coordSys);
            }
        }

        /// <summary>
        /// CenterOffset is left as it is, because moving by a vector does not change a direction.
        /// </summary>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);

            this.CoordSys.TransformBy(vector);
            this.solidCentre += vector;
            this.ptRef += vector;

            foreach (var analysedTool in this.analysedTools)
            {
                analysedTool.TransformBy(vector);
            }

            foreach (var tool in this.tools)
            {
                tool.TransformBy(vector);
            }
        }

        /// <summary>
        /// A new entity gets the full ToMap. Otherwise each key is written only when
        /// PropertyHasChanged reports its property, after "MAV" and the base update map.
        /// </summary>
        public override HsbMap ToUpdateMap()
        {
            if (IsNewEntity)
                return ToMap();

            HsbMap map = new HsbMap("GenBeam", MapType.Object);
            map.Add("MAV", 1);
            map.Add(base.ToUpdateMap());

            // A change to the coordinate system writes the origin and all three axes together,
            // never a single vector.
            if (this.PropertyHasChanged(nameof(CoordSys)))
            {
                map.Add("ptCen", CoordSys.PtOrg);
                map.Add("vecX", CoordSys.VecX, ScaleType.FixedSize);
                map.Add("vecY", CoordSys.VecY, ScaleType.FixedSize);
                map.Add("vecZ", CoordSys.VecZ, ScaleType.FixedSize);
            }
            if (this.PropertyHasChanged(nameof(SolidLength)))
                map.Add("SolidLength", this.SolidLength, UnitType.Length);
            if (this.PropertyHasChanged(nameof(SolidWidth)))
                map.Add("SolidWidth", this.SolidWidth, UnitType.Length);
            if (this.PropertyHasChanged(nameof(SolidHeight)))
                map.Add("SolidHeight", this.SolidHeight, UnitType.Length);

            if (this.PropertyHasChanged(nameof(Length)))
                map.Add("DL", Length, UnitType.Length);
            if (this.PropertyHasChanged(nameof(Width)))
                map.Add("DW", Width, UnitType.Length);
            if (this.PropertyHasChanged(nameof(Height)))
                map.Add("DH", Height, UnitType.Length);

            if (this.PropertyHasChanged(nameof(Type)))
                map.Add("TYPE", HsbConvert.ToTslBeamTypeName(Type), false);

            if (this.PropertyHasChanged(nameof(Map)))
                map.Add("MAP", this.Map);

            if (this.PropertyHasChanged(nameof(Name)))
                map.Add("Name", this.Name);
            if (this.PropertyHasChanged(nameof(Information)))
                map.Add("Information", this.Information, false);
            if (this.PropertyHasChanged(nameof(Material)))
                map.Add("Material", this.Material, false);
            if (this.PropertyHasChanged(nameof(Label)))
                map.Add("Label", this.Label, false);
            if (this.PropertyHasChanged(nameof(SubLabel)))
                map.Add("SubLabel", this.SubLabel, false);
            if (this.PropertyHasChanged(nameof(SubLabel2)))
                map.Add("SubLabel2", this.SubLabel2, false);
            if (this.PropertyHasChanged(nameof(PanHand)))
                map.Add("PanHand", this.PanHand, true);
            if (this.PropertyHasChanged(nameof(CncSplinterFree)))
                map.Add("CncSplinterFree", this.CncSplinterFree ? 1 : 0);

            if (this.PropertyHasChanged(nameof(WidthExtra)))
                map.Add("WidthExtra", this.WidthExtra, UnitType.Length);

            if (this.PropertyHasChanged(nameof(Grade)))
                map.Add("Grade", this.Grade, false);
            if (this.PropertyHasChanged(nameof(BeamCode)))
                map.Add("BeamCode", this.BeamCode.ToString(), false);
            if (this.PropertyHasChanged(nameof(IsDummy)))
                map.Add("bIsDummy", this.IsDummy ? 1 : 0);
            if (this.PropertyHasChanged(nameof(HsbId)))
                map.Add(nameof(HsbId), this.HsbId, false);
            if (this.PropertyHasChanged(nameof(Module)))
                map.Add("Module", this.Module, false);
            if (this.PropertyHasChanged(nameof(PosNum)))
                map.Add("PosNum", this.PosNum);
            if (this.PropertyHasChanged(nameof(MaxLength)))
                map.Add("MaxLength", this.MaxLength, UnitType.Length);
            if (this.PropertyHasChanged(nameof(Volume)))
                map.Add("Volume", this.Volume, UnitType.Volume);

            return map;
        }

        /// <summary>
        /// Writes MIV 3, which makes LoadGenBeamFromMap read CncSplinterFree as an integer.
        /// </summary>
        public override HsbMap ToMap()
        {
            var map = new HsbMap(MapType.Object) { UnitSystem = this.UnitSystem };
            map.Add("MAV", 1);
            map.Add("MIV", 3);

            map.Add("ptRef", PtRef);
            // "ptRefOffset" holds the absolute point PtRef + CenterOffset. With PtRef (5,0,0) and
            // offset (10,0,0) it is (15,0,0), and loading subtracts PtRef again. A zero offset
            // writes no key, and loading then gives zero.
            if (!CenterOffset.IsZeroLength())
            {
                var centerOffset = PtRef + CenterOffset;
                map.Add("ptRefOffset", centerOffset);
            }

            map.Add("ptCen", CoordSys.PtOrg);
            map.Add("vecX", CoordSys.VecX, ScaleType.FixedSize);
            map.Add("vecY", CoordSys.VecY, ScaleType.FixedSize);
            map.Add("vecZ", CoordSys.VecZ, ScaleType.FixedSize);
            map.Add("dL", Length, UnitType.Length);
            map.Add("dW", Width, UnitType.Length);
            map.Add("dH", Height, UnitType.Length);

            map.Add("ptCenSolid", this.SolidCentre);
            map.Add("SolidLength", this.SolidLength, UnitType.Length);
            map.Add("SolidWidth", this.SolidWidth, UnitType.Length);
            map.Add("SolidHeight", this.SolidHeight, UnitType.Length);

            map.Add("Type", HsbConvert.ToTslBeamTypeName(Type), false);
            map.Add("Information", Information, false);
            map.Add("Material", Material, false);
            map.Add("Label", Label, false);
            map.Add("SubLabel", SubLabel, false);
            map.Add("SubLabel2", SubLabel2, false);
            map.Add("PanHand", PanHand, true);
            map.Add("CncSplinterFree", CncSplinterFree ? 1 : 0);
            map.Add("WidthExtra", this.WidthExtra, UnitType.Length);

            map.Add("Name", Name, false);
            map.Add("Grade", Grade, false);
            map.Add("BeamCode", this.BeamCode.ToString(), false);
            map.Add("bIsDummy", IsDummy ? 1 : 0);
            map.Add(nameof(HsbId), HsbId, false);
            map.Add("Module", Module, false);
            map.Add("PosNum", this.PosNum);
            map.Add("MaxLength", this.MaxLength, UnitType.Length);
            map.Add("Volume", Volume, UnitType.Volume);

            // Each tool map is stamped with the beam's unit system before it is added to the
            // "Tools" list.
            var toolsMap = new HsbMap(MapType.List) { UnitSystem = this.UnitSystem };
            foreach (Tool tool in tools)
            {
                var toolMap = tool.ToMap();
                toolMap.UnitSystem = this.UnitSystem;
                toolsMap.Add(toolMap);
            }
            map.Add("Tools", toolsMap);

            // The "3D" body is written only when the project is not null, IncludeBody is on, and
            // the real body is not exported instead. It is stored relative to CoordSys, and
            // loading places it back on the beam's coordinate system.
            bool export3d = !ParentProject.ExportConfiguration.ExportRealBodyInsteadOf3D;
            if (!ParentProject.IsNull && ParentProject.ExportConfiguration.IncludeBody && export3d)
            {
                var bodyMap = this.RealSimpleBody.ToMap(this.CoordSys);
                bodyMap.UnitSystem = this.UnitSystem;
                map.Add("3D", bodyMap);
            }

            // Map
            if (this.Map.Count > 0)
                map.Add("Map", this.Map.Clone() as HsbMap);

            // The key is set after the fields, and the base entity map is added as a child of this
            // map.
            map.Key = "GenBeam";
            map.Add(base.ToMap());

            // The analysed tools map is added only when at least one analysed tool exists.
            if (analysedTools.Count > 0)
            {
                var analysedToolsMap = AnalysedTool.ConvertToMap(analysedTools);
                analysedToolsMap.UnitSystem = this.UnitSystem;
                map.Add(analysedToolsMap);
            }

            return map;
        }

        /// <summary>
        /// Passing null does nothing. Geometry fields are assigned directly, while most text
        /// attributes go through their setters on the copy.
        /// </summary>
        protected void CopyMembersTo(GenBeam copy)
        {
            if (copy == null)
                return;
            base.CopyMembersTo(copy);

            copy.analysedTools = null;
            if (this.AnalysedTools != null)
            {
                // Each analysed tool is cloned and re-pointed at the copy, so the two beams never
                // share an analysed tool; null entries are dropped.
                copy.analysedTools = new AnalysedToolCollection(copy);
                foreach (var tool in analysedTools)
                {
                    if (tool != null)
                    {
                        var analysedToolClone = tool.Clone() as AnalysedTool;
                        analysedToolClone.GenBeam = copy;
                        copy.analysedTools.Add(analysedToolClone);
                    }
                }
            }

            copy.BeamCode = this.BeamCode;
            copy.CncSplinterFree = this.CncSplinterFree;
            // The coordinate system is cloned because TransformBy changes it in place. A shared
            // instance would move both beams.
            copy.coordSys = this.CoordSys == null ? null : this.CoordSys.Clone() as CoordSys;

            copy.ptRef = this.ptRef;
            copy.CenterOffset = this.CenterOffset;
            copy.solidCentre = this.solidCentre;
            copy.Grade = this.Grade;
            copy.HsbId = this.HsbId;
            copy.Information = this.Information;
            copy.IsDummy = this.IsDummy;
            copy.Label = this.Label;
            copy.Material = this.Material;
            copy.Module = this.Module;
            copy.name = this.Name;
            copy.PanHand = this.PanHand;
            copy.PosNum = this.PosNum;
            copy.solidHeight = this.SolidHeight;
            copy.solidLength = this.SolidLength;
            copy.solidWidth = this.SolidWidth;

            copy.length = this.length;
            copy.width = this.width;
            copy.height = this.height;

            copy.SubLabel = this.SubLabel;
            copy.SubLabel2 = this.SubLabel2;
            copy.Volume = this.Volume;

            copy.tools = null;
            if (this.tools != null)
            {
                // The new tool collection is created with the copy as its owner.
                copy.tools = new ToolCollection(copy);
                foreach (var tool in this.tools)
                {
                    // Tools are cloned into a collection owned by the copy, and null entries stay
                    // null in the same position.
                    copy.tools.Add(tool == null ? null : tool.Clone() as Tool);
                }
            }

            copy.Type = this.Type;
            copy.WidthExtra = this.WidthExtra;
        }

        /// <summary>
        /// Returns the most aligned axis vector on the element with a given direction
        /// </summary>
        /// <param name="direction">Target Direction</param>
        /// <param name="excludeVecX">Consider VecY and VecZ only if TRUE</param>
        /// <returns>Most alighned beam axis vector with the given direction</returns>
        public Vector3d GetMostAlignedVector(Vector3d direction, bool excludeVecX = true)
        {
            // The axis with the largest absolute dot product wins. Because the comparisons are
            // strict, a tie keeps the earlier axis, and starting at -1 means the first axis
            // checked always wins at least once. For direction (0,-1,0) with standard axes, VecY
            // wins and is then flipped to (0,-1,0). A zero direction returns VecY, or VecX when it
            // is included.
            Vector3d axis = this.VecX;
            Vector3d alignedVec = default(Vector3d);

            double maxValue = -1;

            if (excludeVecX == false)
            {
                double pfX = Math.Abs(direction.DotProduct(axis));
                if (pfX > maxValue)
                {
                    maxValue = pfX;
                    alignedVec = this.VecX;
                }
            }

            axis = this.VecY;

            double pfY = Math.Abs(direction.DotProduct(axis));
            if (pfY > maxValue)
            {
                maxValue = pfY;
                alignedVec = this.VecY;
            }

            axis = this.VecZ;

            double pfZ = Math.Abs(direction.DotProduct(axis));
            if (pfZ > maxValue)
            {
                alignedVec = this.VecZ;
            }

            // The chosen axis is flipped when it points away from direction; a dot product of
            // exactly zero leaves it as it is.
            if (direction.DotProduct(alignedVec) < 0)
                alignedVec = -alignedVec;

            return alignedVec;
        }
    }
}

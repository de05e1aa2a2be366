using System;
using System.IO;
using System.Globalization;
using System.Linq;
using lordaLio;
using lordaLio.Geometry;
using lordaLio.Collections;
using lordaLio.Formatters;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Denotes a StickFrame wall element in the framing model
    /// </summary>
    public class ElementWallStickFrame : ElementWall
    {
        internal ElementWallStickFrame(Handle handle) : base(handle) { }

        #region StickFrame constructors

        /// <summary>Creates a new StickFrame wall element. </summary>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="wallPoint1">Coordinate point 1 of the wall, bottom left corner</param>
        /// <param name="wallPoint2">Coordinate point 2 of the wall, bottom right corner</param>
        /// <param name="wallPoint3">Coordinate point 3 of the wall, top right corner</param>
        /// <param name="wallPoint4">Coordinate point 4 of the wall, top left corner</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="info">An object ProjectInfo with information about the project</param>
        public ElementWallStickFrame(string code, Point3d wallPoint1, Point3d wallPoint2, Point3d wallPoint3,
            Point3d wallPoint4, double baseHeight, ProjectInfo info)
            : this(Handle.NullHandle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, info)
        {
        }

        /// <summary>Creates a new StickFrame wall element with a handle of the drawing where the entity is placed in. </summary>
        /// <param name="handle">Handle of the drawing</param>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="wallPoint1">Coordinate point 1 of the wall, bottom left corner</param>
        /// <param name="wallPoint2">Coordinate point 2 of the wall, bottom right corner</param>
        /// <param name="wallPoint3">Coordinate point 3 of the wall, top right corner</param>
        /// <param name="wallPoint4">Coordinate point 4 of the wall, top left corner</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="info">An object ProjectInfo with information about the project</param>
        public ElementWallStickFrame(Handle handle, string code, Point3d wallPoint1, Point3d wallPoint2,
            Point3d wallPoint3, Point3d wallPoint4, double baseHeight, ProjectInfo info)
            : base(handle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, info)
        {
        }


        /// <summary>Creates a new StickFrame wall element. </summary>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="wallPoint1">Coordinate point 1 of the wall, bottom left corner</param>
        /// <param name="wallPoint2">Coordinate point 2 of the wall, bottom right corner</param>
        /// <param name="wallPoint3">Coordinate point 3 of the wall, top right corner</param>
        /// <param name="wallPoint4">Coordinate point 4 of the wall, top left corner</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="width">Width of the wall</param>
        public ElementWallStickFrame(string code, Point3d wallPoint1, Point3d wallPoint2, Point3d wallPoint3,
            Point3d wallPoint4, double baseHeight, double width)
            : this(Handle.NullHandle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, width)
        {
        }

        /// <summary>Creates a new StickFrame wall element with a handle of the drawing where the entity is placed in. </summary>
        /// <param name="handle">Handle of the drawing</param>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="wallPoint1">Coordinate point 1 of the wall, bottom left corner</param>
        /// <param name="wallPoint2">Coordinate point 2 of the wall, bottom right corner</param>
        /// <param name="wallPoint3">Coordinate point 3 of the wall, top right corner</param>
        /// <param name="wallPoint4">Coordinate point 4 of the wall, top left corner</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="width">Width of the wall</param>
        public ElementWallStickFrame(Handle handle, string code, Point3d wallPoint1, Point3d wallPoint2,
            Point3d wallPoint3, Point3d wallPoint4, double baseHeight, double width)
            : base(handle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, width)
        {
        }

        /// <summary>Creates a new StickFrame wall element. </summary>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="wallPoint1">Coordinate point 1 of the wall, bottom left corner</param>
        /// <param name="wallPoint2">Coordinate point 2 of the wall, bottom right corner</param>
        /// <param name="wallPoint3">Coordinate point 3 of the wall, top right corner</param>
        /// <param name="wallPoint4">Coordinate point 4 of the wall, top left corner</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        public ElementWallStickFrame(string code, Point3d wallPoint1, Point3d wallPoint2, Point3d wallPoint3,
            Point3d wallPoint4, double baseHeight)
            : this(Handle.NullHandle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight)
        {
        }

        /// <summary>Creates a new StickFrame wall element with a handle of the drawing where the entity is placed in. </summary>
        /// <param name="handle">Handle of the drawing</param>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="wallPoint1">Coordinate point 1 of the wall, bottom left corner</param>
        /// <param name="wallPoint2">Coordinate point 2 of the wall, bottom right corner</param>
        /// <param name="wallPoint3">Coordinate point 3 of the wall, top right corner</param>
        /// <param name="wallPoint4">Coordinate point 4 of the wall, top left corner</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        public ElementWallStickFrame(Handle handle, string code, Point3d wallPoint1, Point3d wallPoint2,
            Point3d wallPoint3, Point3d wallPoint4, double baseHeight)
            : base(handle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight)
        {
        }

        //justification types

        /// <summary>Creates a new StickFrame wall element. </summary>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="startPoint">Start point of the centre line of the wall</param>
        /// <param name="endPoint">End point of the centre line of the wall</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="justification">Denotes the WallJustification type for the wall</param>
        /// <param name="projectInfo">An object ProjectInfo with information about the project</param>
        public ElementWallStickFrame(string code, Point3d startPoint, Point3d endPoint, double baseHeight,
        WallJustificationType justification, ProjectInfo projectInfo)
        : this(Handle.NullHandle, code, startPoint, endPoint, baseHeight, justification, projectInfo)
        {
        }

        /// <summary>Creates a new StickFrame wall element with a handle of the drawing where the entity is placed in. </summary>
        /// <param name="handle">Handle of the drawing</param>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="startPoint">Start point of the centre line of the wall</param>
        /// <param name="endPoint">End point of the centre line of the wall</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="justification">Denotes the WallJustification type for the wall</param>
        /// <param name="projectInfo">An object ProjectInfo with information about the project</param>
        public ElementWallStickFrame(Handle handle, string code, Point3d startPoint, Point3d endPoint, double baseHeight,
            WallJustificationType justification, ProjectInfo projectInfo)
            : base(handle, code, startPoint, endPoint, baseHeight, justification, projectInfo)
        {
        }


        /// <summary>Creates a new StickFrame wall element. </summary>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="startPoint">Start point of the centre line of the wall</param>
        /// <param name="endPoint">End point of the centre line of the wall</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="width">Width of the wall</param>
        /// <param name="justification">Denotes the WallJustification type for the wall</param>
        public ElementWallStickFrame(string code, Point3d startPoint, Point3d endPoint, double baseHeight,
            double width, WallJustificationType justification)
            : this(Handle.NullHandle, code, startPoint, endPoint, baseHeight, width, justification)
        {
        }

        /// <summary>Creates a new StickFrame wall element with a handle of the drawing where the entity is placed in. </summary>
        /// <param name="handle">Handle of the drawing</param>
        /// <param name="code">Wall type code, corresponds with the code in the .wty file</param>
        /// <param name="startPoint">Start point of the centre line of the wall</param>
        /// <param name="endPoint">End point of the centre line of the wall</param>
        /// <param name="baseHeight">Height of the wall measured from the bottom of the wall element</param>
        /// <param name="width">Width of the wall</param>
        /// <param name="justification">Denotes the WallJustification type for the wall</param>
        public ElementWallStickFrame(Handle handle, string code, Point3d startPoint, Point3d endPoint,
            double baseHeight, double width, WallJustificationType justification)
            : base(handle, code, startPoint, endPoint, baseHeight, width, justification)
        {
        }


        /// <summary>Creates a new StickFrame wall element from a wall map. </summary>
        /// <param name="wallMap">Map that contains the information for a StickFrame wall</param>
        /// <param name="parentProject">The parent project of the wall</param>
        public ElementWallStickFrame(HsbMap wallMap, Project parentProject) : base(wallMap, parentProject) { }

        #endregion

        /// <summary>
        /// The base part is read from the nested "ElementWall" map, while the stick-frame keys
        /// below are read from this outer map.
        /// </summary>
        protected override void FromMap(HsbMap map)
        {
            base.FromMap(map.GetMap("ElementWall"));

            LoadElementWallStickFrameFromMap(map, this);
        }

        /// <summary>
        /// Every key falls back to a default when absent, so an older or partial map still loads:
        /// empty strings for details, 0 for numbers, false for flags.
        /// </summary>
        private static void LoadElementWallStickFrameFromMap(HsbMap wallSfMap, ElementWallStickFrame wall)
        {
            wall.ConstrDetailRight = wallSfMap.Get("CONSTRDETAILRIGHT", string.Empty);
            wall.ConstrDetailTopRight = wallSfMap.Get("CONSTRDETAILTOPRIGHT", string.Empty);
            wall.ConstrDetailTop = wallSfMap.Get("CONSTRDETAILTOP", string.Empty);
            wall.ConstrDetailTopLeft = wallSfMap.Get("CONSTRDETAILTOPLEFT", string.Empty);
            wall.ConstrDetailLeft = wallSfMap.Get("CONSTRDETAILLEFT", string.Empty);
            wall.ConstrDetailBottom = wallSfMap.Get("CONSTRDETAILBOTTOM", string.Empty);
            wall.SpacingBeam = wallSfMap.Get("SPACINGBEAM", 0d);
            wall.DistributionType = wallSfMap.Get("DISTRIBUTIONTYPE", 0);
            wall.DistributionZone = wallSfMap.Get("DISTRIBUTIONZONE", 0);
            // Stored as an integer, and only the value 1 counts as load-bearing; any other number
            // reads as false.
            wall.LoadBearing = wallSfMap.Get("LOADBEARING", 0) == 1;
            wall.ForceLevelDetail = wallSfMap.Get("FORCELEVELDETAIL", 0);
            wall.CuttingPlaneSheeting = wallSfMap.Get("CUTTINGPLANESHEETING", string.Empty);
            // The key case differs between entries ("Nogging1H" against "nogging2H"), and lookups
            // must use exactly the spelling that ToMap writes.
            wall.nogging1H = wallSfMap.Get("Nogging1H", 0d);
            wall.nogging2H = wallSfMap.Get("nogging2H", 0d);
            wall.nogging1S = wallSfMap.Get("nogging1S", false);
            wall.nogging2S = wallSfMap.Get("nogging2S", false);
            wall.noggingGap = wallSfMap.Get("noggingGap", 0d);
            wall.nogHeightPos1 = wallSfMap.Get("nogHeightPos1", 0d);
            wall.nogHeight1 = wallSfMap.Get("nogHeight1", 0d);
            wall.nogWidth1 = wallSfMap.Get("nogWidth1", 0d);
            wall.nogAmount1 = wallSfMap.Get("nogAmount1", 0);
            // A missing position key falls back to the integer 2, which is then cast to
            // BlockingPositionType.
            wall.nogFrontBackPos1 = (BlockingPositionType)wallSfMap.Get("nogFrontBackPos1", 2);

            wall.nogHeightPos2 = wallSfMap.Get("nogHeightPos2", 0d);
            wall.nogHeight2 = wallSfMap.Get("nogHeight2", 0d);
            wall.nogWidth2 = wallSfMap.Get("nogWidth2", 0d);
            wall.nogAmount2 = wallSfMap.Get("nogAmount2", 0);
            wall.nogFrontBackPos2 = (BlockingPositionType)wallSfMap.Get("nogFrontBackPos2", 2);

            wall.nogHeightPos3 = wallSfMap.Get("nogHeightPos3", 0d);
            wall.nogHeight3 = wallSfMap.Get("nogHeight3", 0d);
            wall.nogWidth3 = wallSfMap.Get("nogWidth3", 0d);
            wall.nogAmount3 = wallSfMap.Get("nogAmount3", 0);
            wall.nogFrontBackPos3 = (BlockingPositionType)wallSfMap.Get("nogFrontBackPos3", 2);

            wall.nogHeightPos4 = wallSfMap.Get("nogHeightPos4", 0d);
            wall.nogHeight4 = wallSfMap.Get("nogHeight4", 0d);
            wall.nogWidth4 = wallSfMap.Get("nogWidth4", 0d);
            wall.nogAmount4 = wallSfMap.Get("nogAmount4", 0);
            wall.nogFrontBackPos4 = (BlockingPositionType)wallSfMap.Get("nogFrontBackPos4", 2);
        }

        public string ConstrDetailRight { get; set; }
        public string ConstrDetailTopRight { get; set; }
        public string ConstrDetailTop { get; set; }
        public string ConstrDetailTopLeft { get; set; }
        public string ConstrDetailLeft { get; set; }
        public string ConstrDetailBottom { get; set; }
        public int ForceLevelDetail { get; set; }

        /// <summary>
        /// Distances marked UT_DISTANCE are held in the project length unit, which is the unit
        /// SetDefaultFromWallType converts into.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double SpacingBeam
        {
            get { return spacingBeam; }
            set { spacingBeam = value; }
        }

        public int DistributionType
        {
            get { return distributionType; }
            set { distributionType = value; }
        }

        public int DistributionZone
        {
            get { return distributionZone; }
            set { distributionZone = value; }
        }

        public string CuttingPlaneSheeting
        {
            get { return cuttingPlaneSheeting; }
            set { cuttingPlaneSheeting = value; }
        }

        #region Blocking properties
        [UnitType(UnitType.Length)]
        public double BlockingHeight1
        {
            get { return nogging1H; }
            set { nogging1H = value; }
        }

        [UnitType(UnitType.Length)]
        public double BlockingHeight2
        {
            get { return nogging2H; }
            set { nogging2H = value; }
        }

        public bool StaggeredBlocking1
        {
            get { return nogging1S; }
            set { nogging1S = value; }
        }

        public bool StaggeredBlocking2
        {
            get { return nogging2S; }
            set { nogging2S = value; }
        }

        [UnitType(UnitType.Length)]
        public double BlockingGap
        {
            get { return noggingGap; }
            set { noggingGap = value; }
        }

        // Blocking 1 Properties

        [UnitType(UnitType.Length)]
        public double Blocking1HeightPos
        {
            get { return nogHeightPos1; }
            set { nogHeightPos1 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking1Height
        {
            get { return nogHeight1; }
            set { nogHeight1 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking1Width
        {
            get { return nogWidth1; }
            set { nogWidth1 = value; }
        }

        public int Blocking1Amount
        {
            get { return nogAmount1; }
            set { nogAmount1 = value; }
        }

        public BlockingPositionType Blocking1Pos
        {
            get { return nogFrontBackPos1; }
            set { nogFrontBackPos1 = value; }
        }

        // Blocking 2 Properties

        [UnitType(UnitType.Length)]
        public double Blocking2HeightPos
        {
            get { return nogHeightPos2; }
            set { nogHeightPos2 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking2Height
        {
            get { return nogHeight2; }
            set { nogHeight2 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking2Width
        {
            get { return nogWidth2; }
            set { nogWidth2 = value; }
        }

        public int Blocking2Amount
        {
            get { return nogAmount2; }
            set { nogAmount2 = value; }
        }

        public BlockingPositionType Blocking2Pos
        {
            get { return nogFrontBackPos2; }
            set { nogFrontBackPos2 = value; }
        }

        // Blocking 3 Properties

        [UnitType(UnitType.Length)]
        public double Blocking3HeightPos
        {
            get { return nogHeightPos3; }
            set { nogHeightPos3 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking3Height
        {
            get { return nogHeight3; }
            set { nogHeight3 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking3Width
        {
            get { return nogWidth3; }
            set { nogWidth3 = value; }
        }

        public int Blocking3Amount
        {
            get { return nogAmount3; }
            set { nogAmount3 = value; }
        }

        public BlockingPositionType Blocking3Pos
        {
            get { return nogFrontBackPos3; }
            set { nogFrontBackPos3 = value; }
        }

        // Blocking 4 Properties

        [UnitType(UnitType.Length)]
        public double Blocking4HeightPos
        {
            get { return nogHeightPos4; }
            set { nogHeightPos4 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking4Height
        {
            get { return nogHeight4; }
            set { nogHeight4 = value; }
        }

        [UnitType(UnitType.Length)]
        public double Blocking4Width
        {
            get { return nogWidth4; }
            set { nogWidth4 = value; }
        }

        public int Blocking4Amount
        {
            get { return nogAmount4; }
            set { nogAmount4 = value; }
        }

        /// <summary>
        /// Despite this distance attribute, the value is an enum position, not a length.
        /// </summary>
        [UnitType(UnitType.Length)]
        public BlockingPositionType Blocking4Pos
        {
            get { return nogFrontBackPos4; }
            set { nogFrontBackPos4 = value; }
        }
        #endregion

        #region Member variables

        private double spacingBeam;
        private int distributionZone;
        private int distributionType;
        private bool nogging1S;
        private bool nogging2S;
        private double nogging2H;
        private double nogging1H;
        private double noggingGap;
        private string cuttingPlaneSheeting = String.Empty;
        private double nogHeightPos1;
        private double nogHeight1;
        private double nogWidth1;
        private int nogAmount1;
        /// <summary>
        /// Each of the four blocking rows defaults to Both until a map or a caller sets it.
        /// </summary>
        private BlockingPositionType nogFrontBackPos1 = BlockingPositionType.Both;

        private double nogHeightPos2;
        private double nogHeight2;
        private double nogWidth2;
        private int nogAmount2;
        private BlockingPositionType nogFrontBackPos2 = BlockingPositionType.Both;

        private double nogHeightPos3;
        private double nogHeight3;
        private double nogWidth3;
        private int nogAmount3;
        private BlockingPositionType nogFrontBackPos3 = BlockingPositionType.Both;

        private double nogHeightPos4;
        private double nogHeight4;
        private double nogWidth4;
        private int nogAmount4;
        private BlockingPositionType nogFrontBackPos4 = BlockingPositionType.Both;

        /// <summary>
        /// A fixed culture makes ".wty" decimals parse with a dot separator whatever the machine
        /// culture is, so "12.5" always reads as twelve and a half.
        /// </summary>
        private static readonly System.Globalization.NumberFormatInfo numberFormat = CultureInfo.GetCultureInfo("en-GB").NumberFormat;

        #endregion

        /// <summary>
        /// Reloads defaults for the current Code from its ".wty" file. A wall whose parent is the
        /// null project is left untouched.
        /// </summary>
        public void SetWallCodeDefaults(string stickFramePath = null)
        {
            if (ParentProject == Project.NullProject)
            {
                // It should not be possible to have a wall with a Nullproject as its parent
                return;
            }

            ProjectInfo projectInfo = ParentProject.ProjectInfo;
            // A given path replaces the whole ProjectInfo with a fresh one. Only WallDetailPath is
            // set on it, so LengthUnit and other settings come from a new ProjectInfo, not from
            // the parent project.
            if (stickFramePath != null)
            {
                projectInfo = new ProjectInfo();
                projectInfo.WallDetailPath = stickFramePath;
            }

            SetDefaultFromWallType(Code, projectInfo);
        }

        /// <summary>
        /// Reads "&lt;wallType&gt;.wty" from the wall detail folder. A missing file or a missing
        /// "WANDTYP" map returns without changes and keeps the current values.
        /// </summary>
        protected override void SetDefaultFromWallType(string wallType, ProjectInfo projectInfo)
        {
            string wallDetailDir = projectInfo.WallDetailPath;
            LengthUnit lengthUnit = projectInfo.LengthUnit;

            // filename to be loaded wty file
            string dir = System.IO.Path.Combine(wallDetailDir, wallType + ".wty");
            if (!File.Exists(dir))
            {
                // File does not exist
                return;
            }

            HsbMap wallMap = new HsbMap(dir, FormatterEngineType.Dxx);

            //  Find WallType.
            HsbMap mainMap = wallMap.GetMap("WANDTYP");
            if (mainMap == null)
            {
                return;
            }

            // Every value in the file is a string in millimetres. An empty or missing entry is
            // treated as "0" before parsing, and the result is converted to the project length
            // unit.
            string sNo = mainMap.Get("mo", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            spacingBeam = UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit, double.Parse(sNo, numberFormat));

            sNo = mainMap.Get("p0", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            // Integer entries are parsed without the fixed number format. A non-numeric entry
            // throws and stops the load partway, after earlier fields were already assigned.
            distributionType = int.Parse(sNo);
            sNo = mainMap.Get("p1", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            distributionZone = int.Parse(sNo);
            sNo = mainMap.Get("LoadBearing", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            LoadBearing = int.Parse(sNo) == 1;

            // Settings for where to find the zones
            sNo = mainMap.Get("bd", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            double beamWidth = UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit, double.Parse(sNo, numberFormat));
            this.BeamWidth = beamWidth;

            sNo = mainMap.Get("pov", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            double posZOutlineFront = UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit,
                double.Parse(sNo, numberFormat));
            sNo = mainMap.Get("poa", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            double posZOutlineBack = UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit,
                double.Parse(sNo, numberFormat));

            // The back outline lies behind the beam, so its position is negative. For example, bd
            // 89 and poa 12.5 in a millimetre project give -89 - 12.5 = -101.5.
            PositionZOutlineBack = -beamWidth - posZOutlineBack;
            PositionZOutlineFront = posZOutlineFront;

            sNo = mainMap.Get("bb1", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            BeamHeight = UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit, double.Parse(sNo, numberFormat));
            sNo = mainMap.Get("p2", "");
            sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
            // Unlike the length entries, this value is taken as a plain number with no unit
            // conversion.
            DeltaDistribution = double.Parse(sNo, numberFormat);

            // A roof code already on the wall is kept; the file only fills a blank one.
            if (string.IsNullOrWhiteSpace(RoofCode))
            {
                RoofCode = mainMap.Get("dh", "");
            }

            // Zone Variable
            foreach (HsbMap map in wallMap)
            {
                // Zone sections are matched by key regardless of case; other entries in the file
                // are ignored.
                if (map.Key.ToUpper().CompareTo("ZONE") == 0)
                {
                    sNo = map.Get("ZONENR", "");
                    sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
                    // The zone number from the file is translated to the model zone index before
                    // lookup.
                    int zoneIndex = HsbConvert.ToModelZone(int.Parse(sNo));

                    sNo = map.Get("DIKTE", "");
                    sNo = String.IsNullOrEmpty(sNo) ? "0" : sNo;
                    double thickness = UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit, double.Parse(sNo, numberFormat));

                    // A zone with zero thickness is skipped, as is one without a CODE. Neither
                    // changes the existing zone.
                    if (thickness != 0)
                    {
                        // only do something if zone has a thickness, might be a zone with generic stuff that is not relevant for framing model
                        string zoneCode = map.Get("CODE", "");

                        if (String.IsNullOrEmpty(zoneCode))
                        {
                            continue;
                        }

                        // Only zones the wall already has are updated; a file zone with no
                        // matching index is dropped.
                        ElementZone zone = GetZone(zoneIndex);
                        if (zone != null)
                        {
                            zone.Thickness = thickness;
                            zone.Code = zoneCode;

                            // Types must be loaded for the new code first, because HasVar and
                            // GetVarType below depend on them.
                            zone.SetZoneTypeVariables();
                            // Reading stops at the first missing "VARn" key, so a gap in the
                            // numbering hides every later variable. VAR1 maps to variable index 0.
                            for (int varIndex = 1; map.ContainsKey("VAR" + varIndex); varIndex++)
                            {
                                if (zone.HasVar(varIndex - 1))
                                {
                                    // Assumption that we get info in correct order of var.
                                    string valueAsString = map.GetString("VAR" + varIndex).Trim();

                                    // Double variables are taken as millimetre lengths and
                                    // converted, with blank as 0. Every other type is left to the
                                    // zone to parse from text.
                                    if (zone.GetVarType(varIndex - 1) == typeof(double))
                                    {
                                        if (valueAsString == String.Empty)
                                        {
                                            valueAsString = "0";
                                        }
                                        zone.SetDoubleVar(varIndex - 1, UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, lengthUnit, double.Parse(valueAsString, numberFormat)));
                                    }
                                    else
                                    {
                                        zone.ParseToVar(varIndex - 1, valueAsString);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool LoadBearing
        {
            get;
            set;
        }
        
        /// <summary>
        /// Writes the base wall map nested inside "ElementWallSF", along with format marker MAV 1.
        /// </summary>
        public override HsbMap ToMap()
        {
            HsbMap entityMap = new HsbMap("ElementWallSF", MapType.Object);

            entityMap.UnitSystem = this.UnitSystem;
            entityMap.Add(base.ToMap());
            entityMap.Add("MAV", 1);
            // When the export configuration excludes this type, the map is flagged with
            // IgnoreContent but still carries all values.
            if (ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(ElementWallStickFrame)))
            {
                entityMap.Add("IgnoreContent", true);
            }

            entityMap.Add("SpacingBeam", this.spacingBeam, UnitType.Length);
            entityMap.Add("DistributionType", this.distributionType);
            entityMap.Add("DistributionZone", this.distributionZone);

            entityMap.Add("LoadBearing", LoadBearing ? 1 : 0);
            entityMap.Add("ForceLevelDetail", ForceLevelDetail);
            entityMap.Add("CuttingPlaneSheeting", this.cuttingPlaneSheeting, false);

            entityMap.Add("Nogging1H", this.nogging1H, UnitType.Length);
            entityMap.Add("nogging2H", this.nogging2H, UnitType.Length);
            entityMap.Add("nogging1S", this.nogging1S);
            entityMap.Add("nogging2S", this.nogging2S);
            entityMap.Add("noggingGap", this.noggingGap, UnitType.Length);

            entityMap.Add("nogHeightPos1", this.nogHeightPos1, UnitType.Length);
            entityMap.Add("nogHeight1", this.nogHeight1, UnitType.Length);
            entityMap.Add("nogWidth1", this.nogWidth1, UnitType.Length);
            entityMap.Add("nogAmount1", this.nogAmount1);
            entityMap.Add("nogFrontBackPos1", (int)this.nogFrontBackPos1);

            entityMap.Add("nogHeightPos2", this.nogHeightPos2, UnitType.Length);
            entityMap.Add("nogHeight2", this.nogHeight2, UnitType.Length);
            entityMap.Add("nogWidth2", this.nogWidth2, UnitType.Length);
            entityMap.Add("nogAmount2", this.nogAmount2);
            entityMap.Add("nogFrontBackPos2", (int)this.nogFrontBackPos2);

            entityMap.Add("nogHeightPos3", this.nogHeightPos3, UnitType.Length);
            entityMap.Add("nogHeight3", this.nogHeight3, UnitType.Length);
            entityMap.Add("nogWidth3", this.nogWidth3, UnitType.Length);
            entityMap.Add("nogAmount3", this.nogAmount3);
            entityMap.Add("nogFrontBackPos3", (int)this.nogFrontBackPos3);

            entityMap.Add("nogHeightPos4", this.nogHeightPos4, UnitType.Length);
            entityMap.Add("nogHeight4", this.nogHeight4, UnitType.Length);
            entityMap.Add("nogWidth4", this.nogWidth4, UnitType.Length);
            entityMap.Add("nogAmount4", this.nogAmount4);
            entityMap.Add("nogFrontBackPos4", (int)this.nogFrontBackPos4);

            entityMap.Add("CONSTRDETAILRIGHT", this.ConstrDetailRight);
            entityMap.Add("CONSTRDETAILTOPRIGHT", this.ConstrDetailTopRight);
            entityMap.Add("CONSTRDETAILTOP", this.ConstrDetailTop);
            entityMap.Add("CONSTRDETAILTOPLEFT", this.ConstrDetailTopLeft);
            entityMap.Add("CONSTRDETAILLEFT", this.ConstrDetailLeft);
            entityMap.Add("CONSTRDETAILBOTTOM", this.ConstrDetailBottom);

            return entityMap;
        }

        /// <summary>
        /// The copy gets a null handle. Base members come from CopyMembersTo, and only the
        /// properties assigned below are copied on top.
        /// </summary>
        public override object Clone()
        {
            ElementWallStickFrame result = new ElementWallStickFrame(Handle.NullHandle);

            CopyMembersTo(result);

            result.CuttingPlaneSheeting = CuttingPlaneSheeting;
            result.CuttingType = CuttingType;
            result.DistributionType = DistributionType;
            result.DistributionZone = DistributionZone;
            result.ForceLevelDetail = ForceLevelDetail;
            result.LoadBearing = LoadBearing;
            result.SpacingBeam = SpacingBeam;
            result.ConstrDetailBottom = this.ConstrDetailBottom;
            result.ConstrDetailLeft = this.ConstrDetailLeft;
            result.ConstrDetailRight = this.ConstrDetailRight;
            result.ConstrDetailTop = this.ConstrDetailTop;
            result.ConstrDetailTopLeft = this.ConstrDetailTopLeft;
            result.ConstrDetailTopRight = this.ConstrDetailTopRight;

            result.nogging1H = this.nogging1H;
            result.nogging2H = this.nogging2H;
            result.nogging1S = this.nogging1S;
            result.nogging2S = this.nogging2S;
            result.noggingGap = this.noggingGap;
            result.nogHeightPos1 = this.nogHeightPos1;
            result.nogHeight1 = this.nogHeight1;
            result.nogWidth1 = this.nogWidth1;
            result.nogAmount1 = this.nogAmount1;
            result.nogFrontBackPos1 = this.nogFrontBackPos1;
            result.nogHeightPos2 = this.nogHeightPos2;
            result.nogHeight2 = this.nogHeight2;
            result.nogWidth2 = this.nogWidth2;
            result.nogAmount2 = this.nogAmount2;
            result.nogFrontBackPos2 = this.nogFrontBackPos2;
            result.nogHeightPos3 = this.nogHeightPos3;
            result.nogHeight3 = this.nogHeight3;
            result.nogWidth3 = this.nogWidth3;
            result.nogAmount3 = this.nogAmount3;
            result.nogFrontBackPos3 = this.nogFrontBackPos3;
            result.nogHeightPos4 = this.nogHeightPos4;
            result.nogHeight4 = this.nogHeight4;
            result.nogWidth4 = this.nogWidth4;
            result.nogAmount4 = this.nogAmount4;
            result.nogFrontBackPos4 = this.nogFrontBackPos4;

            return result;
        }
    }
}

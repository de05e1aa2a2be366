/*
 * Reads a house tool (a box called the Quader, plus end type, round type and side flags) from an
 * HsbMap, writes it back, and classifies how that box sits against a beam box. Analysis is lazy:
 * most property getters call Analyse when the analysed flag is false, and setting ToolSides,
 * either TransformBy, or NeedToReanalyse clears it. Analysis clears the engine and builds four
 * rotated candidates for each admitted beam side. It computes each candidate's Euler angles and
 * depth against that side's face, gives each the first matching type from a fixed order, and sorts
 * them. The first candidate becomes the current classification; Classifications yields all of them
 * in sorted order.
 */
namespace lordaLio.BraneFen
{
    // House classification
    using lordaLio.Collections;
    using lordaLio.Geometry;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Keeps one current classification in m_classification and the full sorted candidate list in
    /// m_engine; every getter that reads classification results goes through the lazy Analyse
    /// check.
    /// </summary>
    public class AnalysedHouse : AnalysedTool
    {
        // Constructor
            
        public AnalysedHouse(HsbMap map): base(map)
        {
            // The integer is cast unchecked, so a value with no matching RoundType member is still
            // stored.
            roundtype = (RoundType) map.GetInt("NRoundType");
            // Only exactly 1 turns milling around on; 0, any other number, or whatever GetInt
            // yields for a missing key gives false.
            millAround = (map.GetInt("BMillAround") == 1);
            // ToolType picks the branch in ClassificationHouse.Calculate and the type group in
            // IsA: 0 for tenon types, 1 for Simple to Axis5, 2 for head types; any other value
            // classifies as None.
            m_classification.ToolType = map.GetInt("NEndType");
            // The tool box is built from the stored coordinate system, with DX, DY and DZ as its
            // length, width and height.
            m_classification.Quader = new Quader(
                                            GarviNix.GetCoordSys(map), 
                                            map.GetDouble("DX"), 
                                            map.GetDouble("DY"), 
                                            map.GetDouble("DZ"));
            // The adjusted origin and sizes start as copies of the box; the map lookups further
            // down replace them only when their keys are present.
            m_classification.PtOrgAdjusted = m_classification.Quader.PtOrg;
            m_classification.DxAdjusted = m_classification.Quader.Length;
            m_classification.DyAdjusted = m_classification.Quader.Width;
            m_classification.DzAdjusted = m_classification.Quader.Height;

            // additional properties read from mapX
            CornerRadius = map.Get<double>("dCornerRadius", 0d);

            // Free-side flags default to 0 when absent except the positive Z side, which defaults
            // to 1.
            m_classification.Quader.FreeXP = map.Get<int>("bIsFreeXP", 0);
            m_classification.Quader.FreeXN = map.Get<int>("bIsFreeXN", 0);
            m_classification.Quader.FreeYP = map.Get<int>("bIsFreeYP", 0);
            m_classification.Quader.FreeYN = map.Get<int>("bIsFreeYN", 0);
            m_classification.Quader.FreeZP = map.Get<int>("bIsFreeZP", 1);
            m_classification.Quader.FreeZN = map.Get<int>("bIsFreeZN", 0);

            // Get with a default keeps the box-derived value when the key is missing, so a map
            // without adjusted entries yields adjusted values equal to the box.
            m_classification.PtOrgAdjusted = map.Get("ptOrgAdj", m_classification.PtOrgAdjusted);
            m_classification.DxAdjusted = map.Get("dXAdj", m_classification.DxAdjusted);
            m_classification.DyAdjusted = map.Get("dYAdj", m_classification.DyAdjusted);
            m_classification.DzAdjusted = map.Get("dZAdj", m_classification.DzAdjusted);
        }

        // convert to map 

        public override HsbMap ConvertToMap()
        {
            // Builds the map that the map constructor reads; Clone depends on this round trip, so
            // a field added here must also be read in the constructor.
            HsbMap map = new HsbMap("AnalysedHouse", MapType.Object);
            map.Add("MAV", 1);
            // Base class entries are added before the house entries.
            map.Add(base.ConvertToMap());
            map.Add("NEndType", m_classification.ToolType);
            // Writes the box coordinate system with the same helper family whose GetCoordSys call
            // the constructor uses to read it back.
            GarviNix.AddCoordSys(map, m_classification.Quader.CoordSys);

            // Lengths are tagged with UnitType.Length, angles are not stored, and the
            // classification itself is not written; it is rebuilt by analysis after loading.
            map.Add("DX", m_classification.Quader.Length, UnitType.Length);
            map.Add("DY", m_classification.Quader.Width, UnitType.Length);
            map.Add("DZ", m_classification.Quader.Height, UnitType.Length);
            map.Add("NRoundType", (int)roundtype);
            map.Add("BMillAround", (millAround ? 1 : 0));
            map.Add("BIsFreeXP", m_classification.Quader.FreeXP);
            map.Add("BIsFreeXN", m_classification.Quader.FreeXN);
            map.Add("BIsFreeYP", m_classification.Quader.FreeYP);
            map.Add("BIsFreeYN", m_classification.Quader.FreeYN);
            map.Add("BIsFreeZP", m_classification.Quader.FreeZP);
            map.Add("BIsFreeZN", m_classification.Quader.FreeZN);
            map.Add("PtOrgAdj", m_classification.PtOrgAdjusted);
            map.Add("DxAdj", m_classification.DxAdjusted, UnitType.Length);
            map.Add("DyAdj", m_classification.DyAdjusted, UnitType.Length);
            map.Add("DzAdj", m_classification.DzAdjusted, UnitType.Length);
            map.Add("dCornerRadius", CornerRadius, UnitType.Length);

            return map;
        }

        // force a new analysis
        public void NeedToReanalyse()
        {
            // The next getter that checks the flag reruns the whole analysis, including a fresh
            // candidate list.
            analysed = false;
        }

        // Get side used for house
        public Vector3d ToolSide
        {
            get
            {
                if (!analysed)
                    Analyse();
                // The vector of the beam face chosen by the best candidate, filled in by the
                // private Analyse.
                return toolSideVector;
            }
        }

        // Get sides used for house
        public QuaderSide[] ToolSides
        {
            set
            {
                // Changing the sides to try invalidates the result; the getter below returns the
                // array as is and does not trigger analysis.
                toolSides = value;
                analysed = false;
            }
            get
            {
                return toolSides;
            }
        }

        // Get adjusted quader
        public Quader Quader
        {
            get
            {
                if (!analysed)
                    Analyse();
                // After analysis this is the best candidate's box, which can be a rotated clone of
                // the box read from the map.
                return m_classification.Quader;
            }
        }

        // Get origin of quader
        public Point3d PtOrg
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.PtOrg;
            }
        }

        // Get vector X of quader
        public Vector3d VecX 
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.VecX;
            }
        }

        // Get vector Y of quader
        public Vector3d VecY
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.VecY;
            }
        }

        // Get vector Z of quader
        public Vector3d VecZ
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.VecZ;
            }
        }

        // Get length of quader
        [UnitType(UnitType.Length)]
        public double XLength
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.Length;
            }
        }

        // Get width of quader
        [UnitType(UnitType.Length)]
        public double YWidth
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.Width;
            }
        }

        // Get height of quader
        [UnitType(UnitType.Length)]
        public double ZHeight
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Quader.Height;
            }
        }

        // Get angle of adjusted quader
        [UnitType(UnitType.Angle)]
        public double Angle
        {
            get
            {
                if (!analysed)
                    Analyse();
                // Alpha, Beta and Gamma are the Euler angles from Calculate in radians; IsIt
                // converts them to degrees only for the type checks.
                return m_classification.Alpha;
            }
        }

        // Get bevel of adjusted quader
        [UnitType(UnitType.Angle)]
        public double Bevel
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Beta;
            }
        }

        // Get twist of adjusted quader
        [UnitType(UnitType.Angle)]
        public double Twist
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Gamma;
            }
        }

        // Get point on surface
        public Point3d PointOnSurface
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.PointOnSurface;
            }
        }

        // Get depth
        [UnitType(UnitType.Length)]
        public double Depth
        {
            get
            {
                if (!analysed)
                    Analyse();
                // Depth comes from Calculate; its meaning depends on ToolType, see the branches
                // there.
                return m_classification.Depth;
            }
        }

        // Get subtype of house
        public AnalysedHouseType SubType
        {
            get
            {
                if (!analysed)
                    Analyse();
                // Analysis always sets a type; it is None when no candidate could be built or none
                // matched.
                return m_classification.Type;
            }
        }

        // Get origin of adjusted quader
        public Point3d PtOrgAdjusted
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.PtOrgAdjusted;
            }
        }

        // Get length of adjusted quader 
        [UnitType(UnitType.Length)]
        public double XAdjusted
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.DxAdjusted;
            }
        }

        // Get width of adjusted quader
        [UnitType(UnitType.Length)]
        public double YAdjusted
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.DyAdjusted;
            }
        }

        // Get height of adjusted quader
        [UnitType(UnitType.Length)]
        public double ZAdjusted
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.DzAdjusted;
            }
        }

        /// <summary>
        /// Zugehöriger Kantenradius
        /// </summary>
        [UnitType(UnitType.Length)]
        public double CornerRadius
        {
            // Corner radius is read from dCornerRadius in the constructor and written back by
            // ConvertToMap; analysis does not touch it.
            get;
            set;
        }

        /// <summary>
        /// Only the five tenon types return false; None, the other listed types and any unlisted
        /// value return true.
        /// </summary>
        public static bool IsFemaleType(AnalysedHouseType type)
        {
            switch(type)
            {
                case AnalysedHouseType.None:
                case AnalysedHouseType.Perpendicular:
                case AnalysedHouseType.Rotated:
                case AnalysedHouseType.Tilted:
                case AnalysedHouseType.Axis5:
                case AnalysedHouseType.Simple:
                    return true;
                case AnalysedHouseType.HeadPerpendicular:
                case AnalysedHouseType.HeadSimpleAngled:
                case AnalysedHouseType.HeadSimpleBeveled:
                case AnalysedHouseType.HeadCompound:
                case AnalysedHouseType.HeadSimpleAngledTwisted:
                    return true;
                case AnalysedHouseType.TenonPerpendicular:
                case AnalysedHouseType.TenonSimpleAngled:
                case AnalysedHouseType.TenonSimpleBeveled:
                case AnalysedHouseType.TenonCompound:
                case AnalysedHouseType.TenonSimpleAngledTwisted:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only None, Perpendicular, Rotated, Tilted, Axis5 and Simple return false; head types,
        /// tenon types and any unlisted value return true.
        /// </summary>
        public static bool IsOnHeadType(AnalysedHouseType type)
        {
            switch(type)
            {
                case AnalysedHouseType.None:
                case AnalysedHouseType.Perpendicular:
                case AnalysedHouseType.Rotated:
                case AnalysedHouseType.Tilted:
                case AnalysedHouseType.Axis5:
                case AnalysedHouseType.Simple:
                    return false;
                case AnalysedHouseType.HeadPerpendicular:
                case AnalysedHouseType.HeadSimpleAngled:
                case AnalysedHouseType.HeadSimpleBeveled:
                case AnalysedHouseType.HeadCompound:
                case AnalysedHouseType.HeadSimpleAngledTwisted:
                    return true;
                case AnalysedHouseType.TenonPerpendicular:
                case AnalysedHouseType.TenonSimpleAngled:
                case AnalysedHouseType.TenonSimpleBeveled:
                case AnalysedHouseType.TenonCompound:
                case AnalysedHouseType.TenonSimpleAngledTwisted:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// True, if the house is for a female element.
        /// </summary>
        public bool IsFemale
        {
            get
            {
                if (!analysed)
                    Analyse();
                // Reads the type of the best candidate, so a type None result counts as female.
                return IsFemaleType(m_classification.Type);
            }
        }

        /// <summary>
        /// True, if the on a head, or false if it is not on a head.
        /// </summary>
        public bool IsOnHead
        {
            get
            {
                if (!analysed)
                    Analyse();
                return IsOnHeadType(m_classification.Type);
            }
        }

        /// <summary>
        /// Gets the RoundType of the house.
        /// </summary>
        public RoundType RoundType
        {
            // Setting the round type does not clear analysed; the value is only stored and written
            // by ConvertToMap.
            set { roundtype = value; }
            get { return roundtype; }
        }

        /// <summary>
        /// Being an iterator, the analysed check runs on the first MoveNext, not at the call;
        /// entries come out in the engine's sorted order, so the first one matches the current
        /// classification. Do not trigger a fresh analysis while enumerating, because that clears
        /// and refills the list being iterated.
        /// </summary>
        public IEnumerable<HouseClassification> Classifications()
        {
            if (!analysed)
                Analyse();
            lordaLio.Geometry.QuaderSide side;
            Quader adjustedQuader;
            AnalysedHouseType type;
            Point3d ptOrgAdjusted;
            double dXAdjusted;
            double dYAdjusted;
            double dZAdjusted;
            double depth;
            Point3d pointOnSurface;
            // Each yielded HouseClassification is built from the candidate's current values.
            foreach (var classification in m_engine.m_array)
            {
                side = classification.Side;
                adjustedQuader = classification.Quader;
                type = classification.Type;
                ptOrgAdjusted = classification.PtOrgAdjusted;
                dXAdjusted = classification.DxAdjusted;
                dYAdjusted = classification.DyAdjusted;
                dZAdjusted = classification.DzAdjusted;
                depth = classification.Depth;
                pointOnSurface = classification.PointOnSurface;
                yield return new HouseClassification
                    (
                    side,
                    adjustedQuader,
                    type,
                    ptOrgAdjusted,
                    dXAdjusted,
                    dYAdjusted,
                    dZAdjusted,
                    depth,
                    pointOnSurface
                    );
            }
        }

        /// 
        /// methods
        /// 

        // classify tool
        private void Analyse()
        {
            // Messages from the analysis are dropped here; callers that need them must call the
            // public Analyse overload.
            string[] messages;
            Analyse(BeamQuader, toolSides, out messages);
            // The flag is set only after the analysis returns, so an exception leaves it false and
            // the next getter tries again.
            analysed = true;
            // Converts the winning candidate's side into a vector on the beam box.
            toolSideVector = BeamQuader.SideToVector(m_classification.Side);
        }

        // perform analysis and store the results
        private bool AnalyzeForAllSides(Quader quader, lordaLio.Geometry.QuaderSide[] arSides, 
                                        List<AnalysedHouseType> typeOrder)
        {
            // Each admitted side adds four candidates; with the default toolSides and a ToolType
            // other than 1, the four Y and Z sides give sixteen.
            for (int i = 0; i < arSides.Length; i++)
            {
                lordaLio.Geometry.QuaderSide side = arSides[i];
                // Both X sides are skipped, so listing them in toolSides adds no candidates.
                if(side == lordaLio.Geometry.QuaderSide.NegativeX ||
                   side == lordaLio.Geometry.QuaderSide.PositiveX)
                {
                    continue;
                }

                Point3d pt;
                Vector3d vNormal, r1, r2;
                // The face vectors of the beam box are needed here only for r2, which the ToolType
                // 1 filter uses.
                quader.GetFaceVectors(side, out pt, out vNormal, out r1, out r2);
                lordaLio.Geometry.Vector3d ToolVec;
                // For ToolType 1 a side is skipped unless the tool's Z axis has a dot product with
                // r2 of at least the vector tolerance, so sides where that product is zero or
                // negative give no candidates.
                if(m_classification.ToolType == 1)
                {
                    ToolVec = m_classification.Quader.VecZ;
                    if (ToolVec.DotProduct(r2) < lordaLio.Geometry.Tolerance.TheGlobal.EqualVector) continue;
                }

                // c1 starts as a copy of the current classification placed on this side, with Type
                // reset to None.
                ClassificationHouse c1 = new ClassificationHouse(m_classification, side);
                // Copies are stored because c1 keeps changing; each copy takes its own
                // Quader.Clone(), and c1 itself is stored last after three rotations.
                m_engine.m_array.Add(new ClassificationHouse(c1, c1.Side));
                // Each Rotate replaces the box with Quader.Rotate() and swaps DxAdjusted and
                // DyAdjusted, so the four entries cover the four rotation steps.
                c1.Rotate();
                m_engine.m_array.Add(new ClassificationHouse(c1, c1.Side));
                c1.Rotate();
                m_engine.m_array.Add(new ClassificationHouse(c1, c1.Side));
                c1.Rotate();
                m_engine.m_array.Add(c1);
            }

            // Angles, depth and type are computed only here, after all candidates exist, and the
            // list is then sorted so index 0 is the best.
            m_engine.Analyze(quader, typeOrder);
            return true;
        }

        // analyse the tool on the given sides
        public override void Analyse(Quader quader, lordaLio.Geometry.QuaderSide[] sides, out string[] messages)
        {
            // Messages stay empty on success; only the no-candidate case fills one entry.
            messages = new string[0];
            List<AnalysedHouseType> typeorder = ClassificationHouse.StandardTypeOrder();

            // Clearing first keeps candidates from an earlier run out of this one.
            m_engine.Clear();
            // The current classification is calculated against the beam box on its own Side before
            // copies are made from it. After a first run it is the previous winner, so later runs
            // start from its rotated box and swapped adjusted sizes.
            m_classification.Calculate(quader);
            if(!AnalyzeForAllSides(quader, sides, typeorder))
                return;

            if (m_engine.m_array.Count > 0)
            {
                // The winner is the candidate object itself, shared with the engine list until the
                // next Clear.
                m_classification = m_engine.m_array[0];
            }
            else
            {
                // With no candidates, for example when every side was skipped or filtered, the
                // previous classification is kept with its type set to None.
                m_classification.Type = AnalysedHouseType.None;
                messages = new string[1];
                messages[0] = "Could not analyse house.";
            }
        }

        // transform by coordinate system
        public override void TransformBy(lordaLio.Geometry.CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            // Only the current classification is transformed; the engine's candidates are rebuilt
            // from it at the next analysis, which clearing the flag forces.
            m_classification.TransformBy(coordSys);
            analysed = false;
        }

        // transform by vector
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            m_classification.TransformBy(vector);
            analysed = false;
        }

        // Clone
        public override System.Object Clone()
        {
            // Cloning goes through ConvertToMap and the map constructor, so the copy starts
            // unanalysed and with the default toolSides rather than this object's array.
            AnalysedHouse house = new AnalysedHouse(ConvertToMap());
            // GenBeam is not part of the map, so it is assigned after construction.
            house.GenBeam = this.GenBeam;
            return house;
        }

        // IsEqualTo
        public override bool IsEqualTo(AnalysedTool tool)
        {
            // Only the base class comparison decides equality; box, flags and classification are
            // not compared.
            return base.IsEqualTo(tool);
        }
        
        /// 
        /// members
        /// 
        private ClassificationHouse m_classification = new ClassificationHouse();
        /// <summary>
        /// Holds every candidate of the latest analysis in sorted order.
        /// </summary>
        private ClassificationEngineHouse m_engine = new ClassificationEngineHouse();
        /// <summary>
        /// Side order matters: the sort only swaps on strict inequalities, so among equally ranked
        /// candidates the earlier side in this array stays first.
        /// </summary>
        private lordaLio.Geometry.QuaderSide[] toolSides = {
                        lordaLio.Geometry.QuaderSide.NegativeZ,
                        lordaLio.Geometry.QuaderSide.PositiveY,
                        lordaLio.Geometry.QuaderSide.PositiveZ,
                        lordaLio.Geometry.QuaderSide.NegativeY,
                        lordaLio.Geometry.QuaderSide.NegativeX,
                        lordaLio.Geometry.QuaderSide.PositiveX };
        /// <summary>
        /// Valid only after Analyse; ToolSide reads it through the lazy check.
        /// </summary>
        private lordaLio.Geometry.Vector3d toolSideVector;
        private bool analysed = false;
        private RoundType roundtype;
        /// <summary>
        /// Read from BMillAround and written back by ConvertToMap.
        /// </summary>
        private bool millAround;

        /// 
        /// Classification
        /// 
        private class ClassificationHouse : ClassificationTool, ITransformable
        {
            public AnalysedHouseType Type { set; get; }
            public Point3d PtOrgAdjusted { set; get; }
            public double DzAdjusted { set; get; }
            public double DyAdjusted { set; get; }
            public double DxAdjusted { set; get; }
            public lordaLio.Geometry.QuaderSide Side { set; get; }
            public int ToolType { set; get; }
            public Quader Quader { set; get; }
            public double Depth { private set; get; }
            public Point3d PointOnSurface { private set; get; }
            public double Alpha { private set; get; }
            public double Beta { private set; get; }
            public double Gamma { private set; get; }

            // initialize with undefined values
            public ClassificationHouse()
            {
                // Quader stays null here; the outer constructor assigns it right after creating
                // the instance.
                Type = AnalysedHouseType.None;
                PtOrgAdjusted = Point3d.WorldOrigin;
                DxAdjusted = 1.0;
                DyAdjusted = 1.0;
                DzAdjusted = 1.0;
            }

            // special constructor for copies with rotation
            public ClassificationHouse(ClassificationHouse ch,
                                       lordaLio.Geometry.QuaderSide eSide)
            {
                // Depth is copied but Alpha, Beta, Gamma and PointOnSurface are not; Calculate
                // recomputes them all before they are read.
                ToolType = ch.ToolType;
                Depth = ch.Depth;
                Quader = (ch.Quader.Clone() as Quader);
                PtOrgAdjusted = ch.PtOrgAdjusted;
                DxAdjusted = ch.DxAdjusted;
                DyAdjusted = ch.DyAdjusted;
                DzAdjusted = ch.DzAdjusted;
                Side = eSide;
                // Type is reset so Classify decides it afresh for each candidate.
                Type = AnalysedHouseType.None;
            }

            // further classification results
            public void Calculate(Quader quaderBeam)
            {
                // The Euler angles are measured from this face coordinate system to the tool's own
                // axes.
                CoordSys csRefface = quaderBeam.GetFaceCoordSys(Side);
                Point3d ptOrg;
                Vector3d vNormal, vVec1, vVec2;
                quaderBeam.GetFaceVectors(Side, out ptOrg, out vNormal, out vVec1, out vVec2);
                // The reference plane is built from the face point and vVec2 and is used only by
                // the ToolType 1 branch.
                Plane planeRef = new Plane(ptOrg, vVec2);

                CoordSys csTool;
                if (ToolType == 1)
                {
                    // For ToolType 1 the surface point is where the line through the box origin
                    // along VecZ meets the reference plane; the HasIntersection result is not
                    // checked.
                    Line lineZ = new Line(Quader.PtOrg, Quader.VecZ);
                    Point3d ptOut;
                    lineZ.HasIntersection(planeRef, out ptOut);
                    PointOnSurface = ptOut;
                    // With a unit VecZ this is the distance along VecZ from the plane at minus
                    // half the height to the surface point; example: surface 10 above the origin
                    // and height 20 gives 10 + 10 = 20.
                    Depth = Quader.VecZ.DotProduct(PointOnSurface - Quader.PtOrg + 0.5 * Quader.Height * Quader.VecZ);
                    csTool = new CoordSys(Quader.PtOrg, Quader.VecX, Quader.VecY, Quader.VecZ);
                }
                else if (ToolType == 2)
                {
                    // For ToolType 2 the surface point is half the height along +VecZ from the
                    // origin and depth is the full height.
                    PointOnSurface = Quader.PtOrg + 0.5 * Quader.Height * Quader.VecZ;
                    Depth = Quader.Height;
                    csTool = new CoordSys(Quader.PtOrg, Quader.VecX, Quader.VecY, Quader.VecZ);
                }
                else
                {
                    // For any other ToolType the surface point is half the height along −VecZ from
                    // the origin, and depth is again the full height.
                    PointOnSurface = Quader.PtOrg - 0.5 * Quader.Height * Quader.VecZ;
                    Depth = Quader.Height;
                    csTool = new CoordSys(Quader.PtOrg, Quader.VecX, Quader.VecY, Quader.VecZ);
                }
                double alpha; double beta; double gamma;
                // No restriction is passed, so the angles come out in whatever range
                // GetEulerAngles uses; the degree lists in IsA must match that range.
                CoordSys.GetEulerAngles(csRefface, csTool, CoordSys.EulerAngleRestriction.NoRestriction, out alpha, out beta, out gamma);
                Gamma = gamma;
                Beta = beta;
                Alpha = alpha;
            }

            // check the angles in degrees against the allowed values
            private bool IsIt(double[] dAlpha,
                              double[] dBeta,
                              double[] dGamma)
            {
                // Each angle is checked against its own list after conversion to degrees; all
                // three must pass. Angles and IsIn belong to the base class, so what an empty list
                // accepts is decided there.
                if (!IsIn(dAlpha, lordaLio.Collections.UnitSystem.RadianToDegree(Alpha))) return false;
                if (!IsIn(dBeta, lordaLio.Collections.UnitSystem.RadianToDegree(Beta))) return false;
                if (!IsIn(dGamma, lordaLio.Collections.UnitSystem.RadianToDegree(Gamma))) return false;
                return true;
            }

            // check whether the tool matches the given type
            private bool IsA(AnalysedHouseType eType)
            {
                // Each ToolType tests only its own group of types; None returns true for ToolType
                // 0, 1 and 2, and any other pairing or ToolType falls through to false.
                switch(ToolType)
                {
                    case 0:
                        switch(eType)
                        {
                            case AnalysedHouseType.TenonPerpendicular:
                                return IsIt(Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { 0, 90, 180, 270 }));
                            case AnalysedHouseType.TenonSimpleAngled:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { 0, 90, 180, 270 }));
                            case AnalysedHouseType.TenonSimpleBeveled:
                                return IsIt(Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { 0, 90, 180, 270 }));
                            case AnalysedHouseType.TenonSimpleAngledTwisted:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.TenonCompound:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.None:
                                return true;
                            default:
                                break;
                        }
                        break;
                    case 1:
                        switch(eType)
                        {
                            case AnalysedHouseType.Simple:
                                // Simple needs Alpha in the four right-angle values and Beta at 0
                                // degrees, while Gamma gets an empty list.
                                return IsIt(Angles(new double[] { 0, 90, 180, 270 }), 
                                            Angles(new double[] { 0 }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.Perpendicular:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { 0 }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.Rotated:
                                return IsIt(Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.Tilted:
                                return IsIt(Angles(new double[] { 0, 180 }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.Axis5:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.None:
                                return true;
                            default:
                                break;
                        }
                        break;
                    case 2:
                        switch(eType)
                        {
                            case AnalysedHouseType.HeadPerpendicular:
                                return IsIt(Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { 0, 90, 180, 270 }));
                            case AnalysedHouseType.HeadSimpleAngled:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { 0, 90, 180, 270 }));
                            case AnalysedHouseType.HeadSimpleBeveled:
                                return IsIt(Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { 0, 90, 180, 270 }));
                            case AnalysedHouseType.HeadSimpleAngledTwisted:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { -90, 90 }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.HeadCompound:
                                return IsIt(Angles(new double[] { }),
                                            Angles(new double[] { }),
                                            Angles(new double[] { }));
                            case AnalysedHouseType.None:
                                return true;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                return false;
            }

            // classification types
            public static List<AnalysedHouseType> StandardTypeOrder()
            {
                // Groups run ToolType 1 types, then head types, then tenon types, with None last;
                // within each group the number of non-empty angle lists never rises, so Axis5 and
                // the two Compound types come last in their groups.
                List<AnalysedHouseType> typeOrder = new List<AnalysedHouseType>();
                typeOrder.Add(AnalysedHouseType.Simple);
                typeOrder.Add(AnalysedHouseType.Perpendicular);
                typeOrder.Add(AnalysedHouseType.Rotated);
                typeOrder.Add(AnalysedHouseType.Tilted);
                typeOrder.Add(AnalysedHouseType.Axis5);
                typeOrder.Add(AnalysedHouseType.HeadPerpendicular);
                typeOrder.Add(AnalysedHouseType.HeadSimpleAngled);
                typeOrder.Add(AnalysedHouseType.HeadSimpleBeveled);
                typeOrder.Add(AnalysedHouseType.HeadSimpleAngledTwisted);
                typeOrder.Add(AnalysedHouseType.HeadCompound);
                typeOrder.Add(AnalysedHouseType.TenonPerpendicular);
                typeOrder.Add(AnalysedHouseType.TenonSimpleAngled);
                typeOrder.Add(AnalysedHouseType.TenonSimpleBeveled);
                typeOrder.Add(AnalysedHouseType.TenonSimpleAngledTwisted);
                typeOrder.Add(AnalysedHouseType.TenonCompound);
                // None is last so that, for ToolType 0 to 2, Classify reaches it only when no
                // earlier type matched.
                typeOrder.Add(AnalysedHouseType.None);
                return typeOrder;
            }

            // get type for tool
            public void Classify(List<AnalysedHouseType> typeOrder)
            {
                // The first type in the order that IsA accepts wins; for ToolType 0, for example,
                // Simple through HeadCompound all return false and the first matching tenon type
                // is taken.
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (IsA(typeOrder[i]))
                    {
                        Type = typeOrder[i];
                        return;
                    }
                }
                // Reached only when nothing matched, which for ToolType 0 to 2 cannot happen
                // because None is in the standard order and always matches.
                Type = AnalysedHouseType.None;
            }
        
            // rotate quader by angle 90 degree
            public void Rotate()
            {
                Quader = Quader.Rotate();
                // Swapping the adjusted length and width follows the box rotation; example: 100 by
                // 40 becomes 40 by 100, and four calls restore 100 by 40.
                double temp = DxAdjusted;
                DxAdjusted = DyAdjusted;
                DyAdjusted = temp;
            }

            // Transform by vector
            public void TransformBy(Vector3d vecTranslate)
            {
                // Angles and Depth are not touched; they are recomputed by Calculate at the next
                // analysis, which the outer TransformBy forces by clearing analysed.
                Quader.TransformBy(vecTranslate);
                PtOrgAdjusted.TransformBy(vecTranslate);
                PointOnSurface.TransformBy(vecTranslate);
            }

            // Transform by coordinate system
            public void TransformBy(CoordSys csTrans)
            {
                Quader.TransformBy(csTrans);
                PtOrgAdjusted.TransformBy(csTrans);
                PointOnSurface.TransformBy(csTrans);
            }
        }

        /// 
        /// ClassificationEngineHouse
        /// 
        private class ClassificationEngineHouse 
        {
            // perform final setting of classification object
            private void Sort(List<AnalysedHouseType> typeOrder)
            {
                // bubble sort for list order
                bool change = true;
                // Repeats passes until one makes no swap; swaps happen only on strict comparisons,
                // so equally ranked entries keep their insertion order.
                while(change)
                {
                    change = false;
                    for (int i = 0; i < m_array.Count - 1; i++)
                    {
                        int iOrderPos1 = OrderPosition(m_array[i].Type, typeOrder);
                        int iOrderPos2 = OrderPosition(m_array[i + 1].Type, typeOrder);
                        // Primary key is the type's position in typeOrder, lower first; ties are
                        // broken by depth, then Gamma, then Alpha.
                        if (iOrderPos1 == iOrderPos2)
                        {
                            // Depths within the point tolerance count as equal and fall through to
                            // the angle comparisons; Gamma and Alpha are in radians and compared
                            // with the vector tolerance.
                            if(Math.Abs(m_array[i].Depth - m_array[i+1].Depth) < lordaLio.Geometry.Tolerance.TheGlobal.EqualPoint)
                            {
                                if (Math.Abs(m_array[i].Gamma - m_array[i+1].Gamma) < lordaLio.Geometry.Tolerance.TheGlobal.EqualVector)
                                {
                                    // With equal depth and Gamma, the entry with the smaller
                                    // absolute Alpha goes first; example: Alpha of 90 degrees
                                    // against 0 swaps so the 0 entry leads.
                                    if(Math.Abs(m_array[i].Alpha) > Math.Abs(m_array[i+1].Alpha) &&
                                        Math.Abs(m_array[i].Alpha - m_array[i+1].Alpha) > lordaLio.Geometry.Tolerance.TheGlobal.EqualVector)
                                    {
                                        Swap(m_array, i, i + 1);
                                        change = true;
                                    }
                                }
                                else
                                {
                                    // With equal depth but different Gamma, the smaller absolute
                                    // Gamma goes first.
                                    if(Math.Abs(m_array[i].Gamma) > Math.Abs(m_array[i+1].Gamma))
                                    {
                                        Swap(m_array, i, i + 1);
                                        change = true;
                                    }
                                }
                            }
                            else
                            {
                                // With different depths, the shallower entry goes first; example:
                                // two Simple entries with depths 30 and 20 swap so 20 leads.
                                if(m_array[i].Depth > m_array[i+1].Depth &&
                                    Math.Abs(m_array[i].Depth - m_array[i + 1].Depth) > lordaLio.Geometry.Tolerance.TheGlobal.EqualPoint)
                                {
                                    Swap(m_array, i, i + 1);
                                    change = true;
                                }
                            }
                        }
                        else if (OrderPosition(m_array[i].Type, typeOrder) > OrderPosition(m_array[i + 1].Type, typeOrder))
                        {
                            Swap(m_array, i, i + 1);
                            change = true;
                        }
                    }
                }
            }

            // analyse current classification entries
            public void Analyze(lordaLio.Geometry.Quader quaderBeam, List<AnalysedHouseType> typeOrder)
            {
                for (int i = 0; i < m_array.Count; i++)
                {
                    // Calculate must come before Classify, because IsA reads the angles that
                    // Calculate sets.
                    m_array[i].Calculate(quaderBeam);
                    m_array[i].Classify(typeOrder);
                }
                // Sorting last puts the best candidate at index 0, which Analyse then takes as the
                // current classification.
                Sort(typeOrder);
            }

            // clear array
            public void Clear()
            {
                m_array.Clear();
            }

            // reset
            public ClassificationEngineHouse()
            {
            }

            // get position of group in order list
            private int OrderPosition(AnalysedHouseType eType, List<AnalysedHouseType> typeOrder)
            {
                // Returns the index in typeOrder, or −1 for a type not listed, which sorts ahead
                // of every listed type.
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType) return i;
                }
                return -1;
            }

            // swap two double group entries
            private void Swap(List<ClassificationHouse> d, int i1, int i2)
            {
                ClassificationHouse temp = d[i1];
                d[i1] = d[i2];
                d[i2] = temp;
            }
            /// <summary>
            /// Filled directly by AnalyzeForAllSides and read by Classifications and Analyse, so it
            /// must stay a list that those callers can index.
            /// </summary>
            public List<ClassificationHouse> m_array = new List<ClassificationHouse>();
        }
    }
}

/*
 * Classifies a drilling in a beam's Quader and derives its machining values: type, angle, bevel,
 * depth, entry point and the face it is drilled from. The input points and the two free-end flags
 * come from an HsbMap or a constructor and are kept unchanged. The first read of a derived
 * property runs Analyse. Analyse calculates a base ClassificationDrill, builds one candidate per
 * face reachable from each free end, and lets ClassificationEngine calculate, classify and sort
 * them. The first sorted candidate replaces the classification. Transforms and a new ToolSides
 * array clear the cache, so the next read recomputes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;
using lordaLio.Collections;
using lordaLio.BraneFen;

namespace lordaLio.BraneFen
{
    public class AnalysedDrill : AnalysedTool
    {
        /// <summary>
        /// True once Analyse has run for the current points and sides. Each lazy getter checks it.
        /// </summary>
        private bool analysed;
        /// <summary>
        /// Null until the first analysis. Afterwards it holds the winning candidate, whose points
        /// and flags may be swapped relative to the inputs.
        /// </summary>
        private ClassificationDrill classification;
      

        /// <summary>
        /// Input points exactly as given and never swapped, so ConvertToMap, TransformBy and each
        /// new analysis start from the same order.
        /// </summary>
        private Point3d startPointReadFromMap;
        private Point3d endPointReadFromMap;

        /// <summary>
        /// Input free-end flags. freeZP allows candidates entered from the start point, and freeZN
        /// allows those entered from the end point.
        /// </summary>
        private bool freeZN;
        private bool freeZP;

        public bool FreeZP
        {
            get { return freeZP; }
            set { freeZP = value; }
        }

        public bool FreeZN
        {
            get { return freeZN; }
            set { freeZN = value; }
        }

        private Vector3d toolSideVector;

        /// <summary>
        /// All six faces are offered by default.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.NegativeZ, QuaderSide.PositiveZ, QuaderSide.PositiveY, QuaderSide.NegativeY, QuaderSide.NegativeX, QuaderSide.PositiveX };

        public Vector3d ToolSide
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                return toolSideVector;
            }
        }

        public QuaderSide[] ToolSides
        {
            get
            {
                return toolSides;
            }
            set
            {
                toolSides = value;
                analysed = false;
            }
        }

        /// <summary>
        /// Builds candidates in two passes over the sides. The first pass drills from the start
        /// point on faces whose normal does not point against VecFree. The second pass, unless
        /// UseThisDirection is set, drills from the end point on faces whose normal does not point
        /// along VecFree. VecFree must already be calculated on the base classification.
        /// </summary>
        bool AnalyzeForAllSides(Quader quader, QuaderSide[] sides, IEnumerable<SortTableEntry<AnalysedDrillType>> typeOrder, ClassificationEngine engine)
        {
            Point3d ptOrgSide;
            Vector3d vecXSide;
            Vector3d vecYSide;
            Vector3d vecZSide;
            
            foreach (QuaderSide side in sides)
            {
                quader.GetFaceVectors(side, out ptOrgSide, out vecXSide, out vecYSide, out vecZSide);
                Double dot = classification.VecFree.DotProduct(vecZSide);
                // A dot within zero tolerance counts as usable, so faces parallel to the drill
                // axis are still tried. Example: VecFree (0,0,1) against normal (0,0,-1) gives -1
                // and the face is skipped; against (1,0,0) it gives 0 and the face is kept.
                if(!Tolerance.IsValueZeroDouble(dot) && dot <= 0.0)
                    continue;
                if (classification.FreeZP)
                {
                    // Candidates take the input points and flags, not the base classification's,
                    // so their direction stays tied to the input order.
                    ClassificationDrill c = new ClassificationDrill(freeZP, freeZN, startPointReadFromMap, endPointReadFromMap, side);
                    engine.m_array.Add(c);
                }
            }

            // With UseThisDirection set, only the start-point direction is offered.
            if (!this.UseThisDirection)
            {
                foreach (QuaderSide side in sides)
                {
                    quader.GetFaceVectors(side, out ptOrgSide, out vecXSide, out vecYSide, out vecZSide);
                    Double dot = classification.VecFree.DotProduct(vecZSide);
                    if (!Tolerance.IsValueZeroDouble(dot) && dot >= 0.0)
                        continue;
                    if (classification.FreeZN)
                    {
                        // Reversed candidate: points and flags are swapped, so its start extreme
                        // is the input end point and its VecFree points the other way. Its FreeZP
                        // then carries the input freeZN, which the zFree check in IsA relies on.
                        ClassificationDrill c = new ClassificationDrill(freeZN, freeZP, endPointReadFromMap, startPointReadFromMap, side);
                        engine.m_array.Add(c);
                    }
                }
            }
            // Calculation, classification and sorting of every candidate happen in this one call,
            // which fills the order that Analyse picks from.
            engine.Analyze(quader, typeOrder,0.0);

            return true;
        }

        [UnitType(UnitType.Angle)]
        public Double Angle
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                // Alpha Euler angle of the chosen candidate, in radians as Calculate produced it.
                return classification.Angle;
            }
        }

        public AnalysedDrillType SubType
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                return classification.Type;
            }
        }

        /// <summary>
        /// Discards the messages. The chosen candidate's Side gives the tool side vector.
        /// </summary>
        void Analyse()
        {
            string[] messages;
            Analyse(BeamQuader, this.toolSides, out messages);
            analysed = true;
            toolSideVector = BeamQuader.SideToVector(classification.Side);
        }

        [UnitType(UnitType.Angle)]
        public Double Bevel
        {
            get
            {
                
                if (!analysed)
                {
                    Analyse();
                }
                // Beta Euler angle of the chosen candidate, in radians.
                return classification.Bevel;
            }
        }

        [UnitType(UnitType.Length)]
        public Double Depth
        {
            get
            {

                if (!analysed)
                {
                    Analyse();
                }
                // Measured along VecFree from the end extreme to the entry point on the chosen
                // face.
                return classification.Depth;
            }
        }

        public Point3d StartPoint
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                // Entry point on the chosen face, or the start extreme when the drill axis never
                // meets that face's plane.
                return classification.StartPoint;
            }
        }

        public Point3d StartPointExtreme
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                // Extremes of the chosen candidate. For a reversed candidate these are the input
                // points in swapped order.
                return classification.StartExtreme;
            }
        }

        public Point3d EndPointExtreme
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                return classification.EndExtreme;
            }
        }

        [UnitType(UnitType.Length)]
        public Double Diameter { get; set; }

        public AnalysedDrill(HsbMap map)
            : base(map)
        {
            Diameter = map.GetDouble("dDiameter");
            startPointReadFromMap = map.GetPoint3d("ptStart");
            endPointReadFromMap = map.GetPoint3d("ptEnd");
            // Flags are stored as integers, and only the value 1 means free.
            freeZN = map.GetInt("bZNFree") == 1;
            freeZP = map.GetInt("bZPFree") == 1;
            UseThisDirection = map.GetInt("bUseThisDirection") == 1;
            // An absent inner cylinder diameter reads as 0.
            InnerCylinderDiameter = map.Get("dInnerCylinderDiameter", 0.0);
        }

        public AnalysedDrill(GenBeam gb, Point3d point1, Point3d point2, Double radius) : base(gb)
        {
            startPointReadFromMap = point1;
            endPointReadFromMap = point2;
            // The radius argument is doubled into the stored diameter; for example, radius 6 gives
            // 12.
            Diameter = radius * 2.0;
            UseThisDirection = false;
            InnerCylinderDiameter = 0.0;
        }

        public AnalysedDrill(GenBeam gb, Point3d point1, Point3d point2, Double radius, Boolean useThisDirection) : base(gb)
        {
            startPointReadFromMap = point1;
            endPointReadFromMap = point2;
            Diameter = radius * 2.0;
            UseThisDirection = useThisDirection;
            InnerCylinderDiameter = 0.0;
        }

        [Obsolete("Use the constructor with the GenBeam as first parameter")]
        public AnalysedDrill(Point3d point1, Point3d point2, Double radius)
        {
            startPointReadFromMap = point1;
            endPointReadFromMap = point2;
            Diameter = radius * 2.0;
            UseThisDirection = false;
            InnerCylinderDiameter = 0.0;
        }

        /// <summary>
        /// When true, only candidates entered from the start point are built.
        /// </summary>
        public Boolean UseThisDirection { get; private set; }
          
        public Double InnerCylinderDiameter { get; set; }  

        /// <summary>
        /// The stored points are the input points, in their original order, so they match the
        /// stored free flags.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            HsbMap map = new HsbMap();
            map.Key = "AnalysedDrill";
            map.Add("MAV", 1);
            map.Add(base.ConvertToMap());
            map.Add("dDiameter", Diameter);
            map.Add("ptStart", startPointReadFromMap);
            map.Add("ptEnd", endPointReadFromMap);
            map.Add("bZNFree", freeZN ? 1 : 0);
            map.Add("bZPFree", freeZP ? 1 : 0);
            map.Add("bUseThisDirection", UseThisDirection ? 1 : 0);
            map.Add("dInnerCylinderDiameter", InnerCylinderDiameter);
            return map;
        }

        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            // Only the input points are moved. The cached classification is dropped and rebuilt
            // from them on the next read.
            startPointReadFromMap.TransformBy(coordSys);
            endPointReadFromMap.TransformBy(coordSys);
            analysed = false;
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            startPointReadFromMap.TransformBy(vector);
            endPointReadFromMap.TransformBy(vector);
            analysed = false;
        }

        public override object Clone()
        {
            // The copy is rebuilt through the map, so ToolSides and the analysis cache start at
            // their defaults in it. GenBeam is set afterwards.
            AnalysedDrill t = new AnalysedDrill(this.ConvertToMap());
            t.GenBeam = this.GenBeam;
            return t;
        }

        public override void Analyse(Quader quader, QuaderSide[] sides, out String[] messages)
        {
            messages = new string[] { };
            if (classification == null)
            {
                // The first run builds the base classification from the inputs, on PositiveZ.
                classification = new ClassificationDrill(freeZP, freeZN, startPointReadFromMap, endPointReadFromMap, QuaderSide.PositiveZ);
            }
            else
            {
                // The classification kept from an earlier run may carry swapped points and flags,
                // so the current input points and flags are written back.
                classification.StartExtreme = startPointReadFromMap;
                classification.EndExtreme = endPointReadFromMap;
                classification.FreeZP = freeZP;
                classification.FreeZN = freeZN;
            }
            var typeOrder = ClassificationDrill.StandardTypeOrder();
            var engine = new ClassificationEngine();
            // Must run before AnalyzeForAllSides, because that method reads VecFree from the base
            // classification.
            classification.Calculate(quader);
            if (!AnalyzeForAllSides(quader, sides, typeOrder, engine))
            {
                return;
            }
            if (engine.m_array.Count > 0)
            {
                // The engine leaves its list sorted, so index 0 is the preferred candidate.
                classification = engine.m_array[0];
            }
            else
            {
                // Without any candidate, the base classification stays, marked None.
                classification.Type = AnalysedDrillType.None;
                messages = new[] { "Could not analyse drill." };
            }
        }

        #region Classification

        /// <summary>
        /// Classification class.
        /// </summary>
        class ClassificationDrill : ClassificationTool
        {


            public Point3d StartPoint
            {
                get { return ptStart; }
            }

            private AnalysedDrillType type;

            public Double Angle
            {
                get { return m_dAlfa; }
            }
            public Double Bevel
            {
                get { return m_dBeta; }
            }
            public Double Depth
            {
                get { return m_dDepth; }
            }

            /// <summary>
            /// Set by Calculate: true when the drill axis meets the face plane, and false when the
            /// start extreme had to be used.
            /// </summary>
            public Boolean IsReachableFromSide
            {
                get { return bIsReachableFromSide; }
            }

            private Boolean freeZP;
            private Boolean freeZN;

            /// <summary>
            /// Set by Calculate to the unit vector from the end extreme toward the start extreme.
            /// </summary>
            public Vector3d VecFree
            {
                get { return vecFree; }
            }

            public Boolean FreeZP
            {
                get { return freeZP; }
                set { freeZP = value; }
            }

            public Boolean FreeZN
            {
                get { return freeZN; }
                set { freeZN = value; }
            }

            private Point3d startExtreme;

            public Point3d StartExtreme
            {
                get { return startExtreme; }
                set { startExtreme = value; }
            }

            private Point3d endExtreme;

            public Point3d EndExtreme
            {
                get { return endExtreme; }
                set { endExtreme = value; }
            }

            public AnalysedDrillType Type
            {
                get { return type; }
                set { type = value; }
            }

            private QuaderSide side;

            public QuaderSide Side
            {
                get { return side; }
            }

            private Vector3d vecFree;
            public Int32 zFree;
            private Double m_dAlfa;
            private Double m_dBeta;
            private Double m_dDepth;
            private Boolean bIsReachableFromSide;
            private Point3d ptStart;
            private Point3d ptEnd;

            public ClassificationDrill()
            {
                type = AnalysedDrillType.None;

                freeZP = false;
                freeZN = false;
                startExtreme = Point3d.WorldOrigin;
                endExtreme = Point3d.WorldOrigin;
                side = QuaderSide.PositiveZ; // this should not be important
                bIsReachableFromSide = false;
            }

            public ClassificationDrill(Boolean freeZP, Boolean freeZN, Point3d startExtreme, Point3d endExtreme, QuaderSide side)
            {
                type = AnalysedDrillType.None;
                this.freeZP = freeZP;
                this.freeZN = freeZN;
                this.startExtreme = startExtreme;
                this.endExtreme = endExtreme;
                this.side = side;
                bIsReachableFromSide = false;
            }

            public Boolean Calculate(Quader quaderBeam)
            {
                //Vector into tool:
                vecFree = startExtreme - endExtreme;
                // Example: start (0,0,10) and end (0,0,0) give VecFree (0,0,1).
                vecFree.Normalize();

                // Worked values: FreeZP only gives 1-0+0=1, FreeZN only gives 0-1+0=-1, both give
                // 1-1+2=2, and neither gives 0. Every type except None in IsA accepts only 1 or 2,
                // which requires FreeZP.
                zFree = (freeZP ? 1 : 0) - (freeZN ? 1 : 0) + 2 * (freeZP && freeZN ? 1 : 0);
                CoordSys toolSide = quaderBeam.GetFaceCoordSys(side);

                Point3d ptOrgFace;
                Vector3d vecXFace, vecYFace, vecZFace;

                // Fails when the face vectors are unavailable, and the engine then removes this
                // candidate.
                if (!quaderBeam.GetFaceVectors(side, out ptOrgFace, out vecXFace, out vecYFace, out vecZFace))
                {
                    return false;
                }

                Plane toolSidePlane = new Plane(ptOrgFace, vecZFace);
                Line drillingLine = new Line(startExtreme, vecFree);

                // The entry point is where the axis through the start extreme meets the face
                // plane. Example: start (0,0,10), end (0,0,0) and face plane z=20 give ptStart
                // (0,0,20) and depth 20.
                if(drillingLine.HasIntersection(toolSidePlane))
                {
                    ptStart = drillingLine.Intersect(toolSidePlane, 0);
                    m_dDepth = vecFree.DotProduct(ptStart - endExtreme);
                    this.bIsReachableFromSide = true;
                }
                else
                {
                    // When the axis misses the plane, the start extreme serves as entry and the
                    // candidate is marked unreachable. That weights its sort key 1000 times
                    // heavier.
                    ptStart = startExtreme;
                    m_dDepth = vecFree.DotProduct(ptStart - endExtreme);
                    this.bIsReachableFromSide = false;                  
                }               

                ptEnd = endExtreme;            


                //common getEulerAngles
                Vector3d vecX, vecY, vecZ;
                // Builds a frame with VecFree as Z. Its Euler angles relative to the face frame
                // give the angle and bevel; the third angle is discarded.
                vecX = vecFree.APerpendicularOne();
                vecY = vecFree.CrossProduct(vecX);
                var eulerAngleSystem = new CoordSys(startExtreme, vecX, vecY, vecFree);
                Double dBeta;
                CoordSys.GetEulerAngles(toolSide, eulerAngleSystem, CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa, out m_dBeta, out dBeta);
                // A bevel below 0.001 rad zeroes the angle as well, so a drill nearly along the
                // face normal reports 0 and 0 and can match Perpendicular.
                if (Math.Abs(m_dBeta) < 0.001)
                    m_dAlfa = 0.0;

                return true;
            }

            private Boolean IsIt(int[] iZ, double[] dAlfa, double[] dBeta)
            {
                // All three checks must pass: zFree in iZ, then angle and bevel, converted to
                // degrees, in their lists.
                if (!IsIn(iZ, zFree))
                {
                    return false;
                }
                if (!IsIn(dAlfa, UnitSystem.RadianToDegree(m_dAlfa)))
                {
                    return false;
                }
                if (!IsIn(dBeta, UnitSystem.RadianToDegree(m_dBeta)))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Determine if the tool defined by this classification is of a certain type
            /// </summary>
            /// <param name="eType">Type to test for</param>
            /// <returns>True if the type matches, False otherwise.</returns>
            private Boolean IsA(AnalysedDrillType eType)
            {
                switch (eType)
                {
                    case AnalysedDrillType.Perpendicular:
                        return IsIt(Numbers(1, 2), Angles(0.0), Angles(0.0));
                    case AnalysedDrillType.Rotated:
                        return IsIt(Numbers(1, 2), Angles(-90.0, 90.0), Angles());
                    case AnalysedDrillType.Tilted:
                        return IsIt(Numbers(1, 2), Angles(0.0, 180.0), Angles());
                    case AnalysedDrillType.Head:
                        return IsIt(Numbers(1, 2), Angles(-90.0, 90.0), Angles(-90.0, 90.0));
                    case AnalysedDrillType.Axis5:
                        return IsIt(Numbers(1, 2), Angles(), Angles());
                    // None matches unconditionally, so a type list containing None always ends
                    // classification at that entry.
                    case AnalysedDrillType.None:
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Default order of size.
            /// </summary>
            /// <returns>Order type list.</returns>
            public static List<SortTableEntry<AnalysedDrillType>> StandardTypeOrder()
            {
                // Group numbers, not list positions, weight the sort, and Rotated and Tilted share
                // group 3. Classify tests the entries in this list order.
                return new List<SortTableEntry<AnalysedDrillType>>
                {
                    new SortTableEntry<AnalysedDrillType>(AnalysedDrillType.Perpendicular, 1),
                    new SortTableEntry<AnalysedDrillType>(AnalysedDrillType.Head, 2),
                    new SortTableEntry<AnalysedDrillType>(AnalysedDrillType.Rotated, 3),
                    new SortTableEntry<AnalysedDrillType>(AnalysedDrillType.Tilted, 3),
                    new SortTableEntry<AnalysedDrillType>(AnalysedDrillType.Axis5, 4),
                    new SortTableEntry<AnalysedDrillType>(AnalysedDrillType.None, 5)
                };
            }

            /// <summary>
            /// Classify the type of the tool defined by this classification
            /// </summary>
            /// <param name="typeOrder">An order list to determine if a type is important
            ///             (for example, if standard AND axis 5 might apply, standard is preferred),
            ///             which need not be consecutive, and in fact in case of many types
            ///             would not be.</param>
            public void Classify(IEnumerable<SortTableEntry<AnalysedDrillType>> typeOrder)
            {
                // A depth below minus the point tolerance means the entry point lies behind the
                // end extreme along VecFree. The candidate is then None regardless of its angles.
                if (m_dDepth < -Tolerance.TheGlobal.EqualPoint)
                {
                    this.Type = AnalysedDrillType.None;
                    return;
                }

                // The first matching entry wins, so list order decides between types that match at
                // once.
                foreach (var entry in typeOrder)
                {
                    if (IsA(entry.Type))
                    {
                        this.Type = entry.Type;
                        return;
                    }
                }
                // Reached only when typeOrder has no matching entry, for example a table without
                // None.
                this.Type = AnalysedDrillType.None;
            }
        }

        class ClassificationEngine
        {
            /// <summary>
            /// Candidates are calculated, classified and sorted in place, leaving the preferred one
            /// at index 0.
            /// </summary>
            public List<ClassificationDrill> m_array = new List<ClassificationDrill>();

            #region Sorting

            /// <summary>
            /// An ordered table of tool types to search for in arbitrary order. The purpose of
            /// the ordering is so that if a tool is more than one type, the better one to apply
            /// comes before the worse one. Types need not appear, and duplicate entries in the
            /// order table are ignored.
            /// </summary>
            /// <param name="typeOrder"></param>
            private void Sort(IEnumerable<SortTableEntry<AnalysedDrillType>> typeOrder, Double dCriteria)
            {
                // Passes repeat until a whole pass makes no swap.
                bool bSwapped = true;
                while (bSwapped)
                {
                    bSwapped = false;

                    //Bubblesort
                    for (int i = 0; i < m_array.Count() - 1; i++)
                    {
                        // Sort key = reachability weight (1 reachable, 1000 not) × type group ×
                        // absolute depth. Example: reachable Perpendicular at depth 40 gives 40,
                        // reachable Axis5 at depth 40 gives 4×40=160, and unreachable
                        // Perpendicular at depth 10 gives 10000. They end up in that order.
                        double sortKey = m_array[i].IsReachableFromSide ? 1 : 1000;
                        double nextSortKey = m_array[i + 1].IsReachableFromSide ? 1 : 1000;

                        sortKey = sortKey * OrderPosition(m_array[i].Type, typeOrder) * Math.Abs(m_array[i].Depth);
                        nextSortKey = nextSortKey * OrderPosition(m_array[i + 1].Type, typeOrder) * Math.Abs(m_array[i + 1].Depth);

                        // A None candidate is pushed behind a typed neighbour before keys are
                        // compared, and a typed one ahead of None stays put.
                        if (m_array[i].Type == AnalysedDrillType.None && m_array[i + 1].Type != AnalysedDrillType.None)
                        {
                            Swap(m_array, i, i + 1);
                            bSwapped = true;
                            continue;
                        }
                        if (m_array[i].Type != AnalysedDrillType.None && m_array[i + 1].Type == AnalysedDrillType.None)
                        {
                            continue;
                        }

                        // On equal keys the shallower candidate goes first. The 0.001 margin keeps
                        // near-equal depths in their current order.
                        if (Tolerance.AreValuesEqual(sortKey, nextSortKey))
                        {
                            Double dTol = (m_array[i].Side == QuaderSide.NegativeX || m_array[i].Side == QuaderSide.PositiveX) ? dCriteria : 0.0;
                            if ((m_array[i].Depth + dTol) > (m_array[i + 1].Depth + dTol) + 0.001)
                            {
                                Swap(m_array, i, i + 1);
                                bSwapped = true;
                                continue;
                            }
                            continue;
                        }

                        if (sortKey > nextSortKey)
                        {
                            Swap(m_array, i, i + 1);
                            bSwapped = true;
                        }
                    }
                }
            }
            void Swap(List<ClassificationDrill> d, Int32 i1, Int32 i2)
            {
                ClassificationDrill h = d[i1];
                d[i1] = d[i2];
                d[i2] = h;
            }

            #endregion

            /// <summary>
            /// Performs the Analysis
            /// </summary>
            /// <param name="quaderBeam">Quader of the beam; All information required.</param>
            /// <param name="typeOrder">Type specific ordering.</param>
            /// <param name="dCriteria">A tolerance used when Ordering the results.</param>
            public void Analyze(Quader quaderBeam, IEnumerable<SortTableEntry<AnalysedDrillType>> typeOrder, Double dCriteria)
            {
                // Iterates backwards so RemoveAt does not skip the following candidate. Failed
                // calculations are removed before classification and sorting.
                for (int i = m_array.Count() - 1; i >= 0; i--)
                {
                    Boolean isCalculated = m_array[i].Calculate(quaderBeam);
                    if (!isCalculated)
                    {
                        m_array.RemoveAt(i);
                        continue;
                    }
                    m_array[i].Classify(typeOrder);
                }

                Sort(typeOrder, dCriteria);


            }

            /// <summary>
            /// Determines the position in the analysis table of a type
            /// </summary>
            /// <param name="type">Type to seek for the position of.</param>
            /// <param name="typeOrder">typeOrder to seek in</param>
            /// <returns>Position in the analysis table</returns>
            int OrderPosition(AnalysedDrillType type, IEnumerable<SortTableEntry<AnalysedDrillType>> typeOrder)
            {
                // Returns the Group of the first entry with this type, or -1 when no entry
                // matches.
                foreach(var entry in typeOrder)
                {
                    if(entry.Type == type)
                    {
                        return entry.Group;
                    }
                }
                return -1;
            }
        }

        #endregion

        /// <summary>
        /// Defers entirely to the base comparison.
        /// </summary>
        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }
    }
}

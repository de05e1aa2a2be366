/*
 * Holds a free-profile machining tool on a beam and round-trips it through an HsbMap: a defining
 * polyline, cut polylines, close points, a depth along a Z vector, a mill side, a mill diameter
 * and path flags. On demand it classifies the tool against the beam box. For each configured side,
 * a nested classification checks whether that face's height direction lines up with the Z vector
 * (Perpendicular) or not (Axis5). A small engine then sorts those results so the preferred type
 * comes first. SubType and ToolSide run this analysis lazily and cache it behind the analysed
 * flag, which ToolSides and both TransformBy overloads clear.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen {
    public class AnalysedFreeProfile : AnalysedTool {
        /// <summary>
        /// Until Analyse runs, this holds the default classification with type None; afterwards it
        /// is replaced by the engine's first sorted entry.
        /// </summary>
        private ClassificationFreeProfile m_classification = new ClassificationFreeProfile();

        /// <summary>
        /// The location is the origin of the defining polyline's coordinate system, so it moves
        /// whenever plDefining is transformed or replaced.
        /// </summary>
        public Point3d getLocation() {
            return plDefining.MyCoordSys().PtOrg;
        }

        private Vector3d vecZ = Vector3d.WorldZ;

        public Vector3d VecZ {
            get { return vecZ; }
            set { vecZ = value; }
        }

        /// <summary>
        /// The sign of the depth matters in classification: a face whose height points along VecZ
        /// is accepted only for depth &gt;= 0, and one pointing against it only for depth &lt;= 0.
        /// </summary>
        private double zDepth = 0;
        [UnitType(UnitType.Length)]
        public double ZDepth {
            get { return zDepth; }
            set { zDepth = value; }
        }

        /// <summary>
        /// When true, a zero depth passes both sign checks in Calculate, so a face facing either
        /// way along VecZ counts as Perpendicular.
        /// </summary>
        private bool bZeroMeansThrough = true;
        public bool ZeroMeansThrough {
            get { return bZeroMeansThrough; }
            set { bZeroMeansThrough = value; }
        }

        private AnalysedFreeProfileSide millSide;
        public AnalysedFreeProfileSide MillSide {
            get { return millSide; }
            set { millSide = value; }
        }

        private int cncMode = -1;
        public int CncMode {
            get { return cncMode; }
            set { cncMode = value; }
        }


        public Point3dCollection ClosePoints { get; set; } = new Point3dCollection();
        private PLine plDefining = new PLine();

        private PLineCollection plCuts = new PLineCollection();

        private double millDiameter = 0;
        [UnitType(UnitType.Length)]
        public double MillDiameter {
            get { return millDiameter; }
            set { millDiameter = value; }
        }

        private bool solidPathOnly;
        public bool SolidPathOnly {
            get { return solidPathOnly; }
            set { solidPathOnly = value; }
        }

        private bool cutDefiningAsOne;
        public bool CutDefiningAsOne {
            get { return cutDefiningAsOne; }
            set { cutDefiningAsOne = value; }
        }

        private bool machinePathOnly = true;
        public bool MachinePathOnly {
            get { return machinePathOnly; }
            set { machinePathOnly = value; }
        }

        public PLine PlDefining {
            get { return plDefining; }
            set { plDefining = value; }
        }

        public PLineCollection PlCuts {
            get { return plCuts; }
            set { plCuts = value; }
        }

        public AnalysedFreeProfile() {
            bZeroMeansThrough = true;
        }
        /// <summary>
        /// Scalar fields are read first; the two list fields are cleared and then filled only when
        /// their array sub-map key exists, so a map without them leaves them empty.
        /// </summary>
        public AnalysedFreeProfile(HsbMap map)
            : base(map) {
            vecZ = map.GetVector3d("vecZ");
            zDepth = map.GetDouble("dDepth");
            millSide = (AnalysedFreeProfileSide)map.GetInt("nMillSide");
            cncMode = map.GetInt("nCncMode");
            plDefining = map.GetPLine("plDefining");
            ClosePoints.Clear();

            if (map.ContainsKey("ptClose[]")) {
                HsbMap ptMap = map.GetMap("ptClose[]");
                for (int i = 0; i < ptMap.Count; i++) {
                    // Entries in the point sub-map that are not Point3d are skipped, so
                    // ClosePoints can end up shorter than ptMap.Count.
                    if (ptMap.Contains(i, ValidTypes.Point3d)) {
                        Point3d pt = ptMap.GetPoint3d(i);
                        ClosePoints.Add(pt);
                    }
                }
            }

            plCuts.Clear();
            if (map.ContainsKey("plCut[]")) {
                HsbMap plMap = map.GetMap("plCut[]");
                for (int i = 0; i < plMap.Count; i++) {
                    PLine pline = plMap.GetPLine(i);
                    plCuts.Add(pline);
                }
            }
            // These defaults match the values ConvertToMap leaves out, so a flag that was never
            // written reads back as its default.
            bZeroMeansThrough = map.Get<bool>("bZeroMeansThrough", true);
            machinePathOnly = map.Get<bool>("machinePathOnly", true);
            solidPathOnly = map.Get<bool>("solidPathOnly", false);
            cutDefiningAsOne = map.Get<bool>("cutDefiningAsOne", false);
            millDiameter = map.Get<double>("millDiam", 0);
        }
        /// <summary>
        /// Writes the version, the base map, and then this tool's fields; Clone relies on the
        /// constructor reading this same map back.
        /// </summary>
        public override HsbMap ConvertToMap() {
            string name = "AnalysedFreeProfile";
            HsbMap map = new HsbMap(name, MapType.Object);
            map.Add("MAV", Version.Major);
            map.Add("MIV", Version.Minor);
            map.Add(base.ConvertToMap());
            map.SetAddVector3d("VecZ", vecZ);
            map.SetAddDouble("dDepth", zDepth);

            map.SetAddInt("nMillSide", (int)millSide);
            map.SetAddInt("nCncMode", cncMode);
            map.SetAddBool("bZeroMeansThrough", bZeroMeansThrough);

            // machinePathOnly defaults to true and is written only when false; solidPathOnly,
            // cutDefiningAsOne and a non-zero mill diameter are written only when they differ from
            // their false or zero defaults.
            if (!machinePathOnly)
                map.SetAddBool("machinePathOnly", machinePathOnly);
            if (solidPathOnly)
                map.SetAddBool("solidPathOnly", solidPathOnly);
            if (cutDefiningAsOne)
                map.SetAddBool("cutDefiningAsOne", cutDefiningAsOne);
            if (!Tolerance.IsValueZero(millDiameter))
                map.SetAddDouble("millDiam", millDiameter);

            // Clones of the polylines are passed to the map instead of the live instances this
            // object keeps transforming.
            map.SetAddPLine("plDefining", plDefining?.Clone() as PLine);

            // The close-point array is written only when points exist, while the plCut[] array is
            // always added, even when empty.
            if (ClosePoints.Count > 0) {
                HsbMap ptMap = new HsbMap(MapType.Object);
                for (int j = 0; j < ClosePoints.Count; j++) {
                    ptMap.Add("ptClose", ClosePoints[j], TransformationType.Fixed);
                }
                map.Add("ptClose[]", ptMap);
            }
            HsbMap plMap = new HsbMap(MapType.Object);
            for (int i = 0; i < plCuts.Count; i++) {
                plMap.Add("plCut", plCuts[i]?.Clone() as PLine, TransformationType.Fixed);
            }
            map.Add("plCut[]", plMap);
            return map;
        }

        /// <summary>
        /// Reading the type triggers Analyse on first access, or after a transform or a ToolSides
        /// change, against the base BeamQuader.
        /// </summary>
        public AnalysedGenericSimpleType SubType {
            get {
                if (!analysed) {
                    Analyse();
                }
                return m_classification.m_eType;
            }
        }

        /// <summary>
        /// The order of this array is the order in which classifications enter the engine, and it
        /// breaks ties: among sides of equal type, the earlier side stays first.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.NegativeY, QuaderSide.PositiveX, QuaderSide.PositiveY, QuaderSide.NegativeX, QuaderSide.NegativeZ, QuaderSide.PositiveZ };

        private Vector3d toolSideVector = Vector3d.WorldZ;
        public Vector3d ToolSide {
            get {
                if (!analysed) {
                    Analyse();
                }
                return toolSideVector;
            }
        }
        /// <summary>
        /// Assigning new sides clears the cache so the next SubType or ToolSide read reclassifies.
        /// </summary>
        public QuaderSide[] ToolSides {
            get { return toolSides; }
            set {
                toolSides = value;
                analysed = false;
            }
        }

        private bool analysed;
        /// <summary>
        /// The side of the winning classification is turned into a vector on the beam box and
        /// cached for ToolSide.
        /// </summary>
        private void Analyse() {
            Analyse(BeamQuader, toolSides, out string[] _);
            analysed = true;
            toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
        }

        /// <summary>
        /// Every classification carries the same VecZ, depth and zero-means-through setting; only
        /// the side differs.
        /// </summary>
        private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides, List<AnalysedGenericSimpleType> typeOrder, ClassificationEngineFreeProfile engine) {
            for (int i = 0; i < arSides.Length; i++) {
                QuaderSide side = arSides[i];
                ClassificationFreeProfile c = new ClassificationFreeProfile(VecZ, ZDepth, side, bZeroMeansThrough);
                engine.m_array.Add(c);
            }
            engine.Analyze(qdrBeam, typeOrder);
            return true;
        }
        /// <summary>
        /// Builds one classification per tool side and keeps the one that sorts first.
        /// </summary>
        public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages) {
            arMessages = new string[] { };
            var typeOrder = ClassificationFreeProfile.StandardTypeOrder();
            var engine = new ClassificationEngineFreeProfile();
            // Calculate on the current classification runs first, but the engine result replaces
            // it whenever at least one side was supplied.
            m_classification.Calculate(qdrBeam);
            if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
                return;
            if (engine.m_array.Count > 0) {
                m_classification = engine.m_array[0];
            } else {
                // With an empty side array the previous classification object is kept, but its
                // type is forced to None.
                m_classification.m_eType = AnalysedGenericSimpleType.None;
            }
        }


        #region ClassificationEngine

        private class ClassificationEngineFreeProfile {
            public List<ClassificationFreeProfile> m_array = new List<ClassificationFreeProfile>();
            /// <summary>
            /// This is a bubble sort keyed on each entry's index in typeOrder, repeated until a
            /// full pass makes no swap. Example: types [Axis5, Perpendicular, Axis5] give positions
            /// [1, 0, 1] and end as [Perpendicular, Axis5, Axis5].
            /// </summary>
            public void Sort(List<AnalysedGenericSimpleType> typeOrder) {
                bool bChanged = true;
                while (bChanged) {
                    bChanged = false;

                    for (int i = 0; i < m_array.Count - 1; i++) {
                        int position = OrderPosition(m_array[i].m_eType, typeOrder);
                        int nextPosition = OrderPosition(m_array[i + 1].m_eType, typeOrder);

                        // The comparison is strict, so equal positions never swap and the side
                        // order from toolSides is preserved within each type.
                        if (position > nextPosition) {
                            Swap(m_array, i, i + 1);
                            bChanged = true;
                        }
                    }
                }
            }

            void Swap(List<ClassificationFreeProfile> d, int i1, int i2) {
                ClassificationFreeProfile c = d[i1];
                d[i1] = d[i2];
                d[i2] = c;
            }

            /// <summary>
            /// Every entry is classified before sorting, because Sort reads m_eType.
            /// </summary>
            public void Analyze(Quader quaderBeam, List<AnalysedGenericSimpleType> typeOrder) {
                for (int i = 0; i < m_array.Count; i++)
                    m_array[i].Calculate(quaderBeam);
                Sort(typeOrder);
            }

            /// <summary>
            /// Returns the index of the type in typeOrder whenever the type appears in the list.
            /// An unlisted type gets -1 and sorts first.
            /// </summary>
            int OrderPosition(AnalysedGenericSimpleType eType, List<AnalysedGenericSimpleType> typeOrder) {
                for (int i = 0; i < typeOrder.Count; i++) {
                    if (typeOrder[i] == eType)
                        return i;
                }
                return -1;
            }
        }

        private class ClassificationFreeProfile : ClassificationTool {
            public AnalysedGenericSimpleType m_eType = AnalysedGenericSimpleType.None;
            public QuaderSide m_eSide;

            private Vector3d m_vecZ;
            private double m_dDepth;
            private bool m_bZeroMeansThrough;
            public ClassificationFreeProfile() {
                m_eType = AnalysedGenericSimpleType.None;
                m_bZeroMeansThrough = true;
            }

            public ClassificationFreeProfile(Vector3d vecZ, double dDepth, QuaderSide eSide, bool bZeroMeansThrough) {
                m_eType = AnalysedGenericSimpleType.None;
                m_eSide = eSide;
                m_vecZ = vecZ;
                m_dDepth = dDepth;
                m_bZeroMeansThrough = bZeroMeansThrough;
            }
            /// <summary>
            /// The type is decided from the face's height vector, the Z vector and the depth sign.
            /// </summary>
            public void Calculate(Quader quaderBeam) {
                // A side without a face coordinate system keeps type None, which sorts last in the
                // standard order.
                if (quaderBeam.GetFaceCoordSys(m_eSide) == null) return;
                quaderBeam.GetFaceVectors(m_eSide, out _, out _, out _, out Vector3d vecHeight);
                // A zero depth that does not mean through allows only the exact Z direction: for
                // example, with VecZ = WorldZ, a face whose height is -WorldZ becomes Axis5.
                if (!m_bZeroMeansThrough && Tolerance.IsValueZero(m_dDepth)) {
                    if (vecHeight.IsCoDirectionalTo(m_vecZ)) {
                        m_eType = AnalysedGenericSimpleType.Perpendicular;
                        return;
                    } else {
                        m_eType = AnalysedGenericSimpleType.Axis5;
                        return;
                    }
                }
                if (vecHeight.IsCoDirectionalTo(m_vecZ) && m_dDepth >= 0) {
                    m_eType = AnalysedGenericSimpleType.Perpendicular;
                    return;
                }
                // Example: with VecZ = WorldZ and a face height of -WorldZ, a depth of -10 gives
                // Perpendicular, while a depth of 10 falls through to Axis5.
                if (vecHeight.IsCoDirectionalTo(-m_vecZ) && m_dDepth <= 0) {
                    m_eType = AnalysedGenericSimpleType.Perpendicular;
                    return;
                }
                m_eType = AnalysedGenericSimpleType.Axis5;
            }
            /// <summary>
            /// Perpendicular ranks ahead of Axis5, and None ranks last.
            /// </summary>
            public static List<AnalysedGenericSimpleType> StandardTypeOrder() {
                return new List<AnalysedGenericSimpleType>() { AnalysedGenericSimpleType.Perpendicular, AnalysedGenericSimpleType.Axis5, AnalysedGenericSimpleType.None };
            }
        }

        #endregion


        /// <summary>
        /// Besides moving the geometry, a transform with a negative determinant mirrors the tool,
        /// so a non-centre mill side is flipped by negating its integer value.
        /// </summary>
        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys);
            vecZ = coordSys.TransformVector(vecZ);

            plDefining.TransformBy(coordSys);
            ClosePoints.TransformBy(coordSys);
            for (int i = 0; i < plCuts.Count; i++)
                plCuts[i].TransformBy(coordSys);
            if (millSide != AnalysedFreeProfileSide.Centre && coordSys.Determinant() < 0) {
                int nMode = (int)millSide;
                millSide = (AnalysedFreeProfileSide)(-nMode);
            }
            // Geometry has changed, so the cached type and tool side are recalculated on next
            // access.
            analysed = false;
        }

        /// <summary>
        /// A translation moves the geometry but never flips the mill side.
        /// </summary>
        public override void TransformBy(Vector3d vector) {
            base.TransformBy(vector);
            vecZ.TransformBy(vector);

            plDefining.TransformBy(vector);
            ClosePoints.TransformBy(vector);
            for (int i = 0; i < plCuts.Count; i++)
                plCuts[i].TransformBy(vector);
            analysed = false;
        }

        /// <summary>
        /// The copy is made through a ConvertToMap round trip, and GenBeam is set explicitly on the
        /// new instance.
        /// </summary>
        public override object Clone() {
            return new AnalysedFreeProfile(ConvertToMap()) { GenBeam = this.GenBeam };
        }

        public override bool IsEqualTo(AnalysedTool tool) {
            return base.IsEqualTo(tool);
        }
    }
}

/*
 * Classifies a joint tool against the faces of a beam's bounding box and caches the result, in the
 * same way as the other analysed tools. The geometry and size values come from a map and go back
 * out to one through ConvertToMap. When SubType or ToolSide is first read, the private Analyse
 * runs the public one over ToolSides. That run makes one classification per allowed face and sets
 * its type from how the face axes line up with the tool axes. An engine then sorts the candidates,
 * and the first one is kept. Changing ToolSides clears the analysed flag.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// The type and side are not stored in the map; they are worked out from the beam's box when
    /// first read.
    /// </summary>
    public class AnalysedTirolerSchloss : AnalysedTool
    {
        private Vector3d toolSideVector;
        private bool analysed;

        /// <summary>
        /// Every field is read with no fallback value; the classification's type and side stay at
        /// their defaults until the tool is analysed.
        /// </summary>
        public AnalysedTirolerSchloss(HsbMap map) : base(map)
        {
            classification.Location = map.GetPoint3d("ptOrg");
            classification.VecX = map.GetVector3d("vecX");
            classification.VecY = map.GetVector3d("vecY");
            classification.VecZ = map.GetVector3d("vecZ");
            MyBeamHeight = map.GetDouble("dMyBeamHeight");
            MyBeamWidth = map.GetDouble("dMyBeamWidth");
            Angle = map.GetDouble("dAngle");
            OtherBeamWidth = map.GetDouble("dOtherBeamWidth");
            ExtraLength = map.GetDouble("dExtraLength");
            MyOffset = map.GetDouble("dMyOffset");
            DovetailHeight = map.GetDouble("dDovetailHeight");
            DovetailAngle = map.GetDouble("dDovetailAngle");
            ConfigurationType = (AnalysedTirolerSchlossConfigurationType)map.GetInt("eConfigurationType");
        }

        /// <summary>
        /// Rebuilds the tool from its map, so the copy starts unanalysed and works out its type
        /// again on first use.
        /// </summary>
        public override object Clone()
        {
            return new AnalysedTirolerSchloss(ConvertToMap()) { GenBeam = GenBeam };
        }

        /// <summary>
        /// A new engine is used on each call, so no candidates carry over from earlier runs.
        /// </summary>
        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            messages = new string[0];
            List<AnalysedTirolerSchlossType> typeOrder = ClassificationTirolerSchloss.StandardTypeOrder();
            ClassificationEngineTirolerSchloss engine = new ClassificationEngineTirolerSchloss();

            // Calculates a type for the tool's own classification; it is replaced whenever at
            // least one candidate side is found.
            classification.Calculate(quader);

            // analyze for all sides of the beam
            AnalyzeForAllSides(quader, sides, typeOrder, engine);

            // Candidates come out of the engine already sorted, so index 0 is taken as the result.
            if (engine.Classifications.Count > 0)
                classification = engine.Classifications[0];
            else
            {
                classification.Type = AnalysedTirolerSchlossType.None;
                messages = new[] { "Could not analyse TirolerSchloss." };
            }
        }

        /// <summary>
        /// Makes a candidate copy of the current classification for each allowed side, then
        /// calculates and sorts them all in the given engine.
        /// </summary>
        private void AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedTirolerSchlossType> typeOrder, ClassificationEngineTirolerSchloss engine)
        {
            // make a copy for each side to get all classifications
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];
                // Positive Z and positive X faces never become candidates, so a side list holding
                // only those gives the None result.
                if (eSide == QuaderSide.PositiveZ || eSide == QuaderSide.PositiveX)
                    continue;

                quader.GetFaceVectors(eSide, out _, out _, out _, out var vecN);

                // The copy carries the tool's location and axes, with the type reset to None.
                ClassificationTirolerSchloss ch = new ClassificationTirolerSchloss(classification, eSide);
                engine.Classifications.Add(ch);
            }

            // analyze for all these sides
            engine.Analyze(quader, typeOrder);
        }

        /// <summary>
        /// Also writes the version numbers; the origin is marked transformable and the axes as
        /// fixed size, the tags that go with transforming the map.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            return new HsbMap("AnalysedTirolerSchloss", MapType.Object)
            {
                { "MAV", Version.Major },
                { "MIV", Version.Minor },
                base.ConvertToMap(),
                { "ptOrg", classification.Location, TransformationType.Transformable },
                { "vecX", classification.VecX, ScaleType.FixedSize },
                { "vecY", classification.VecY, ScaleType.FixedSize },
                { "vecZ", classification.VecZ, ScaleType.FixedSize },
                { "dMyBeamHeight", MyBeamHeight, UnitType.Length },
                { "dMyBeamWidth", MyBeamWidth, UnitType.Length },
                { "dAngle", Angle, UnitType.Angle },
                { "dOtherBeamWidth", OtherBeamWidth, UnitType.Length },
                { "dExtraLength", ExtraLength, UnitType.Length },
                { "dMyOffset", MyOffset, UnitType.Length },
                { "dDovetailHeight", DovetailHeight, UnitType.Length },
                { "dDovetailAngle", DovetailAngle, UnitType.Angle },
                { "eConfigurationType", (int)ConfigurationType },
            };
        }

        /// <summary>
        /// Holds the per-side candidates and orders them by type.
        /// </summary>
        class ClassificationEngineTirolerSchloss
        {
            /// <summary>
            /// Bubble sort that repeats passes until nothing moves. It only swaps on a strictly
            /// greater value, so equal entries keep their side order.
            /// </summary>
            public void Sort(List<AnalysedTirolerSchlossType> typeOrder)
            {
                bool bSwapped = true;
                while (bSwapped)
                {
                    bSwapped = false;
                    for (int i = 0; i < Classifications.Count - 1; i++)
                    {
                        int iPos = OrderPosition(Classifications[i].Type, typeOrder);
                        int iPosNext = OrderPosition(Classifications[i + 1].Type, typeOrder);
                        if (iPos > iPosNext)
                        { 
                            Swap(Classifications, i, i + 1);
                            bSwapped = true;
                        }
                    }
                }
            }

            private void Swap(List<ClassificationTirolerSchloss> d, int i1, int i2)
            {
                ClassificationTirolerSchloss cTmp = d[i1];
                d[i1] = d[i2];
                d[i2] = cTmp;
            }

            /// <summary>
            /// Unlike the special mill engine, this only calls Calculate, which sets the type
            /// directly; nothing here looks at the order list until Sort.
            /// </summary>
            public void Analyze(Quader quaderBeam, List<AnalysedTirolerSchlossType> typeOrder)
            {
                for (int i = 0; i < Classifications.Count; i++)
                {
                    Classifications[i].Calculate(quaderBeam);
                }
                Sort(typeOrder);
            }

            /// <summary>
            /// Gives -1 for a type that is not in typeOrder.
            /// </summary>
            private int OrderPosition(AnalysedTirolerSchlossType eType, List<AnalysedTirolerSchlossType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                        return (int)eType;
                }

                return -1;
            }

            public List<ClassificationTirolerSchloss> Classifications = new List<ClassificationTirolerSchloss>();
        }

        /// <summary>
        /// The tool's location and axes paired with one face of the beam, together with the type
        /// that pairing gives.
        /// </summary>
        class ClassificationTirolerSchloss : ClassificationTool
        {
            public Point3d Location { get; set; }
            public Vector3d VecZ { get; set; }
            public Vector3d VecY { get; set; }
            public Vector3d VecX { get; set; }
            public AnalysedTirolerSchlossType Type { get; set; }
            public QuaderSide Side { get; set; }
            public ClassificationTirolerSchloss()
            {
            }

            /// <summary>
            /// Copies the axes and location from the source and starts again with type None for the
            /// given side.
            /// </summary>
            public ClassificationTirolerSchloss(ClassificationTirolerSchloss ch, QuaderSide side)
            {
                Type = AnalysedTirolerSchlossType.None;
                Side = side;
                VecX = ch.VecX;
                VecY = ch.VecY;
                VecZ = ch.VecZ;
                Location = ch.Location;
            }

            /// <summary>
            /// Compares the face axes with the tool axes using the global tolerance. The first test
            /// that passes sets the type, and Calculate never sets None.
            /// </summary>
            public void Calculate(Quader quaderBeam)
            {
                CoordSys csBeamFace = quaderBeam.GetFaceCoordSys(Side);
                Vector3d vecZEnd = csBeamFace.VecZ;
                Vector3d vecXEnd = csBeamFace.VecX;
                Tolerance tol = Tolerance.TheGlobal;

                // Perpendicular needs the face Z axis to point against the tool Z axis and the
                // face X axis to lie parallel to the tool X axis; for example, tool Z (0,0,1) and
                // face Z (0,0,-1) with matching X axes.
                if (vecZEnd.IsCoDirectionalTo(-VecZ, tol) && vecXEnd.IsParallelTo(VecX, tol))
                {
                    Type = AnalysedTirolerSchlossType.Perpendicular;
                    return;
                }

                // The Z axes still point against each other, but the X axes differ.
                if (vecZEnd.IsCoDirectionalTo(-VecZ, tol))
                {
                    Type = AnalysedTirolerSchlossType.Rotated;
                    return;
                }

                // Any other face alignment falls back to the general five-axis type.
                Type = AnalysedTirolerSchlossType.Axis5;
            }

            /// <summary>
            /// Lists the types from most specific to most general, for use in sorting.
            /// </summary>
            public static List<AnalysedTirolerSchlossType> StandardTypeOrder()
            {
                return new List<AnalysedTirolerSchlossType>
                {
                    AnalysedTirolerSchlossType.Perpendicular,
                    AnalysedTirolerSchlossType.Rotated,
                    AnalysedTirolerSchlossType.Axis5,
                    AnalysedTirolerSchlossType.None
                };
            }
        }

        public Point3d PtOrg
        {
            get { return classification.Location; }
        }

        public Vector3d VecX
        {
            get { return classification.VecX; }
        }

        public Vector3d VecY
        {
            get { return classification.VecY; }
        }

        public Vector3d VecZ
        {
            get { return classification.VecZ; }
        }

        [UnitType(UnitType.Length)]
        public double MyBeamHeight { get; set; }
        [UnitType(UnitType.Length)]
        public double MyBeamWidth { get; set; }
        [UnitType(UnitType.Angle)]
        public double Angle { get; set; }
        [UnitType(UnitType.Length)]
        public double OtherBeamWidth { get; set; }
        [UnitType(UnitType.Length)]
        public double ExtraLength { get; set; }
        [UnitType(UnitType.Length)]
        public double MyOffset { get; set; }
        [UnitType(UnitType.Length)]
        public double DovetailHeight { get; set; }
        [UnitType(UnitType.Angle)]
        public double DovetailAngle { get; set; }
        public AnalysedTirolerSchlossConfigurationType ConfigurationType { get; set; }

        /// <summary>
        /// Holds the tool's own axes before analysis and the winning candidate after it.
        /// </summary>
        private ClassificationTirolerSchloss classification = new ClassificationTirolerSchloss();

        public AnalysedTirolerSchlossType SubType
        {
            get
            {
                if (!analysed)
                    Analyse();

                return classification.Type;
            }
        }

        /// <summary>
        /// Runs the full analysis once and records the chosen side as a vector for ToolSide.
        /// </summary>
        private void Analyse()
        {
            Analyse(BeamQuader, toolSides, out _);
            analysed = true;
            toolSideVector = BeamQuader.SideToVector(classification.Side);
        }

        public Vector3d ToolSide
        {
            get
            {
                if (!analysed)
                    Analyse();

                return toolSideVector;
            }
        }

        /// <summary>
        /// Setting new sides discards the cached type and side vector.
        /// </summary>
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
        /// Positive Z and positive X are left in the default list, but AnalyzeForAllSides always
        /// skips them.
        /// </summary>
        private QuaderSide[] toolSides = {
            QuaderSide.NegativeZ, QuaderSide.NegativeY, QuaderSide.NegativeX, QuaderSide.PositiveY, QuaderSide.PositiveX, QuaderSide.PositiveZ
        };
    }
}

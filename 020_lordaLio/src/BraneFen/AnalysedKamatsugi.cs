/*
 * Classifies a Kamatsugi tool against the faces of a beam's box and keeps its settings in an
 * HsbMap. The constructor and ConvertToMap move the tool frame and dimensions between the map and
 * the properties, and Clone copies by going through that map. Analyse makes one candidate for each
 * non-X side whose face normal points along the tool vector. Each candidate computes its type, the
 * candidates are sorted by a fixed preference, and the first becomes the shared classification.
 * SubType and ToolSide run that analysis lazily, once, and setting ToolSides forces it to run
 * again.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public class AnalysedKamatsugi : AnalysedTool
    {
        /// <summary>
        /// Holds the tool frame, end type and chosen beam side, plus the type derived from how that
        /// side's face lines up with the frame.
        /// </summary>
        private class ClassificationKamatsugi : ClassificationTool
        {
            /************************************************************/
            // properties

            public int ToolType { get; set; }
            public Point3d Location { get; set; }
            public Vector3d VecZ { get; set; }
            public Vector3d VecY { get; set; }
            public Vector3d VecX { get; set; }
            public AnalysedKamatsugiType Type { get; set; }
            public QuaderSide Side { get; set; }

            /************************************************************/
            // constructors

            public ClassificationKamatsugi()
            {

            }

            /// <summary>
            /// Copies the frame and end type from a template but starts with type None, so
            /// Calculate must run before Type means anything.
            /// </summary>
            public ClassificationKamatsugi(ClassificationKamatsugi ch, QuaderSide side)
            {
                Type = AnalysedKamatsugiType.None;
                Side = side;
                ToolType = ch.ToolType;
                VecX = ch.VecX;
                VecY = ch.VecY;
                VecZ = ch.VecZ;
                Location = ch.Location;
            }

            /************************************************************/
            // methods

            public void Calculate(Quader quaderBeam)
            {
                // Face frame of the candidate side; only its Z and X axes decide the type.
                CoordSys csSawFace = quaderBeam.GetFaceCoordSys(Side);
                Vector3d vecZFace = csSawFace.VecZ;
                Vector3d vecXFace = csSawFace.VecX;
                Tolerance tol = Tolerance.TheGlobal;

                // A perpendicular cut needs the face normal pointing the same way as tool Y and
                // the face X axis lying along tool Z in either direction. Any other alignment
                // counts as a five-axis cut.
                if (
                    vecZFace.IsCoDirectionalTo(VecY, tol) &&
                    vecXFace.IsParallelTo(VecZ, tol))
                {
                    // End type 2 gives the female variants; every other value, including 1, gives
                    // the male ones.
                    if (ToolType == 2)
                    {
                        Type = AnalysedKamatsugiType.FemalePerpendicular;
                    }
                    else
                    {
                        Type = AnalysedKamatsugiType.MalePerpendicular;
                    }
                }
                else
                {
                    if (ToolType == 2)
                    {
                        Type = AnalysedKamatsugiType.FemaleAxis5;
                    }
                    else
                    {
                        Type = AnalysedKamatsugiType.MaleAxis5;
                    }
                }
            }

            /// <summary>
            /// Preference used when picking among candidate sides, where earlier entries win. Every
            /// candidate of one analysis shares the end type, so in practice this ranks
            /// perpendicular above five-axis.
            /// </summary>
            public static List<AnalysedKamatsugiType> StandardTypeOrder()
            {
                return new List<AnalysedKamatsugiType>
                {
                    AnalysedKamatsugiType.MalePerpendicular,
                    AnalysedKamatsugiType.MaleAxis5,
                    AnalysedKamatsugiType.FemalePerpendicular,
                    AnalysedKamatsugiType.FemaleAxis5,
                    AnalysedKamatsugiType.None,
                };
            }
        }

        /// <summary>
        /// Holds the candidate classifications of one analysis and puts them in preference order.
        /// </summary>
        private class ClassificationEngineKamatsugi
        {
            /************************************************************/
            // fields

            public List<ClassificationKamatsugi> Classifications = new List<ClassificationKamatsugi>();

            /************************************************************/
            // constructors

            public ClassificationEngineKamatsugi()
            {

            }

            /************************************************************/
            // methods

            public void Sort(List<AnalysedKamatsugiType> typeOrder)
            {
                // Bubble sort by position in typeOrder: passes repeat until one makes no swap.
                // Only a strictly greater position swaps, so equal types keep their side order.
                // Example: positions [3, 0, 0] become [0, 0, 3] in one pass, and a second pass
                // with no swaps ends the loop.
                bool repeat = true;
                while (repeat)
                {
                    repeat = false;
                    for (int i = 0; i < Classifications.Count - 1; i++)
                    {
                        int index = OrderPosition(Classifications[i].Type, typeOrder);
                        int indexNext = OrderPosition(Classifications[i + 1].Type, typeOrder);

                        if (index > indexNext)
                        {
                            Swap(Classifications, i, i + 1);
                            repeat = true;
                        }
                    }
                }
            }

            private void Swap(List<ClassificationKamatsugi> array, int i1, int i2)
            {
                ClassificationKamatsugi f = array[i1];
                array[i1] = array[i2];
                array[i2] = f;
            }

            /// <summary>
            /// Types must be computed before sorting, because Sort reads each candidate's Type.
            /// </summary>
            public void Analyze(Quader quaderBeam, List<AnalysedKamatsugiType> typeOrder)
            {
                for (int i = 0; i < Classifications.Count; i++)
                {
                    Classifications[i].Calculate(quaderBeam);
                }

                Sort(typeOrder);
            }

            /// <summary>
            /// Returns the index of the type in the order list, or -1 for an unlisted type, which
            /// then sorts ahead of every listed type.
            /// </summary>
            private int OrderPosition(AnalysedKamatsugiType eType, List<AnalysedKamatsugiType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Reads the end type, tool frame and dimensions from the map after the base constructor
        /// has read its part.
        /// </summary>
        public AnalysedKamatsugi(HsbMap map) : base(map)
        {
            classification.ToolType = map.GetInt("nEndType");
            classification.Location = map.GetPoint3d("ptOrg");
            classification.VecX = map.GetVector3d("vecX");
            classification.VecY = map.GetVector3d("vecY");
            classification.VecZ = map.GetVector3d("vecZ");

            SeatHeight = map.GetDouble("dSeatHeight");
            TopToBackstep = map.GetDouble("dTopToBackstep");
            SeatLength = map.GetDouble("dSeatLength");
            TenonZDepth = map.GetDouble("dTenonZDepth");
            TenonStep = map.GetDouble("dTenonStep");
            TenonXWidth = map.GetDouble("dTenonXWidth");
            TenonYHeight = map.GetDouble("dTenonYHeight");
            ExtraTopNeckWidth = map.GetDouble("dExtraTopNeckWidth");
            ReducedTipWidth = map.GetDouble("dReducedTipWidth");
            FlatWidth = map.GetDouble("dFlatWidth");
        }

        /// <summary>
        /// Copies by writing this tool to a map, reading it back and assigning the same GenBeam.
        /// </summary>
        public override object Clone()
        {
            return new AnalysedKamatsugi(ConvertToMap())
            {
                GenBeam = GenBeam
            };
        }

        /// <summary>
        /// The result replaces the classification field. Messages stay empty on success and hold
        /// one line when no side qualifies.
        /// </summary>
        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            messages = new string[0];

            List<AnalysedKamatsugiType> typeOrder = ClassificationKamatsugi.StandardTypeOrder();
            ClassificationEngineKamatsugi engine = new ClassificationEngineKamatsugi();
            // Computes the type for the classification's current side. If no candidate is found
            // below, this object is kept, but its type is forced to None.
            classification.Calculate(quader);

            AnalyzeForAllSides(quader, sides, typeOrder, engine);

            if (engine.Classifications.Count > 0)
            {
                // The best-ranked side sorts first, and its copy becomes the classification, so
                // Side and Type now describe that face.
                classification = engine.Classifications[0];
            }
            else
            {
                classification.Type = AnalysedKamatsugiType.None;
                messages = new string[] { "Could not analyse Kamatsugi." };
            }
        }

        /// <summary>
        /// Faces ±X are never candidates. For every other requested side, the face normal is
        /// compared with the tool vector, which is VecZ for end type 1 and VecY otherwise.
        /// </summary>
        private void AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedKamatsugiType> typeOrder, ClassificationEngineKamatsugi engine)
        {
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide side = arSides[i];
                if (side == QuaderSide.NegativeX ||
                    side == QuaderSide.PositiveX)
                    continue;

                Point3d ptOrg;
                Vector3d vecFaceX, vecFaceY, vecFaceZ;
                quader.GetFaceVectors(side, out ptOrg, out vecFaceX, out vecFaceY, out vecFaceZ);

                double dotBeamX;
                if (classification.ToolType == 1)
                {
                    dotBeamX = classification.VecZ.DotProduct(vecFaceZ);
                }
                else
                {
                    dotBeamX = classification.VecY.DotProduct(vecFaceZ);
                }

                // Skips a face whose normal points away from, or nearly across, the tool vector,
                // because the dot product must reach the global vector tolerance. With unit
                // vectors, a normal equal to the tool vector gives 1 and is kept, while the
                // opposite face gives -1 and is skipped.
                if (dotBeamX < Tolerance.TheGlobal.EqualVector)
                    continue;

                ClassificationKamatsugi ch = new ClassificationKamatsugi(classification, side);
                engine.Classifications.Add(ch);
            }

            engine.Analyze(quader, typeOrder);
        }

        /// <summary>
        /// Writes a type tag, the version pair and the base map, followed by the frame and
        /// dimensions.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            return new HsbMap("AnalysedKamatsugi", MapType.Object)
            {
                { "MAV", Version.Major },
                { "MIV", Version.Minor },

                base.ConvertToMap(),

                { "NEndType", classification.ToolType },
                { "ptOrg", classification.Location },
                { "vecX", classification.VecX },
                { "vecY", classification.VecY },
                { "vecZ", classification.VecZ },

                { "dSeatHeight", SeatHeight },
                { "dTopToBackstep", TopToBackstep },
                { "dSeatLength", SeatLength },
                { "dTenonZDepth", TenonZDepth },
                { "dTenonStep", TenonStep },
                { "dTenonXWidth", TenonXWidth },
                { "dTenonYHeight", TenonYHeight },
                { "dExtraTopNeckWidth", ExtraTopNeckWidth },
                { "dReducedTipWidth", ReducedTipWidth },
                { "dFlatWidth", FlatWidth },

            };
        }

        /// <summary>
        /// The frame accessors read through to the current classification, so after analysis they
        /// return the values copied into the chosen candidate.
        /// </summary>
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
        public double SeatHeight
        {
            get ; set;
        }

        [UnitType(UnitType.Length)]
        public double TopToBackstep
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double SeatLength
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double TenonZDepth
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double TenonStep
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double TenonXWidth
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double TenonYHeight
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double ExtraTopNeckWidth
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double ReducedTipWidth
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double FlatWidth
        {
            get; set;
        }

        /// <summary>
        /// Shared state that Analyse replaces with the winning candidate.
        /// </summary>
        private ClassificationKamatsugi classification = new ClassificationKamatsugi();

        private Vector3d toolSideVector;
        /// <summary>
        /// Lazy-analysis flag, set by the private Analyse and cleared when ToolSides changes.
        /// </summary>
        private bool analysed = false;
        /// <summary>
        /// Default sides to test; ±X are listed but always skipped by AnalyzeForAllSides.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.PositiveZ, QuaderSide.NegativeZ, QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.PositiveX, QuaderSide.NegativeX };

        /// <summary>
        /// The first read analyses BeamQuader against ToolSides and caches the result.
        /// </summary>
        public AnalysedKamatsugiType SubType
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
        /// Discards the messages. When no side qualified, ToolSide falls back to the vector of the
        /// side the classification already held.
        /// </summary>
        private void Analyse()
        {
            string[] msg;
            Analyse(BeamQuader, toolSides, out msg);
            analysed = true;

            toolSideVector = BeamQuader.SideToVector(classification.Side);
        }

        /// <summary>
        /// Direction of the chosen face, computed together with SubType on first use.
        /// </summary>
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

        /// <summary>
        /// Assigning a new list clears the cache, so the next SubType or ToolSide read analyses
        /// again.
        /// </summary>
        public QuaderSide[] ToolSides
        {
            get { return toolSides; }
            set
            {
                toolSides = value;
                analysed = false;
            }
        }
    }
}

/*
 * Classifies a Klingschrot tool against the faces of a beam's box and keeps its settings in an
 * HsbMap. The constructor and ConvertToMap move the tool frame, arc dimensions, speed and mill
 * head between the map and the properties, and Clone copies by going through that map. Analyse
 * turns every requested side except the X ends into a candidate. Each candidate computes its type,
 * the candidates are sorted, and the first becomes the shared classification. SubType and ToolSide
 * run that analysis lazily, and setting ToolSides makes it run again.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public class AnalysedKlingschrot : AnalysedTool
    {
        /// <summary>
        /// Holds the tool frame and chosen beam side, plus the type derived from their alignment.
        /// The constructor below does not fill ToolType, so it keeps its default.
        /// </summary>
        private class ClassificationKlingschrot : ClassificationTool
        {
            /************************************************************/
            // properties

            public int ToolType { get; set; }
            public Point3d Location { get; set; }
            public Vector3d VecZ { get; set; }
            public Vector3d VecY { get; set; }
            public Vector3d VecX { get; set; }
            public AnalysedKlingschrotType Type { get; set; }
            public QuaderSide Side { get; set; }

            /************************************************************/
            // constructors

            public ClassificationKlingschrot()
            {

            }

            /// <summary>
            /// Copies the frame and end type from a template, resetting the type to None until
            /// Calculate runs.
            /// </summary>
            public ClassificationKlingschrot(ClassificationKlingschrot ch, QuaderSide side)
            {
                Type = AnalysedKlingschrotType.None;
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
                CoordSys csSawFace = quaderBeam.GetFaceCoordSys(Side);
                Vector3d vecZFace = csSawFace.VecZ;
                Vector3d vecXFace = csSawFace.VecX;
                Tolerance tol = Tolerance.TheGlobal;

                // A perpendicular cut needs the face normal pointing opposite to tool Z and the
                // face X axis lying along tool Y in either direction. Anything else is a five-axis
                // cut.
                if (
                    vecZFace.IsCoDirectionalTo(-VecZ, tol) &&
                    vecXFace.IsParallelTo(VecY, tol))
                {
                    Type = AnalysedKlingschrotType.Perpendicular;
                }
                else
                {
                    Type = AnalysedKlingschrotType.Axis5;
                }
            }

            /// <summary>
            /// Preference list that puts perpendicular ahead of five-axis, and five-axis ahead of
            /// None.
            /// </summary>
            public static List<AnalysedKlingschrotType> StandardTypeOrder()
            {
                return new List<AnalysedKlingschrotType>
                {
                    AnalysedKlingschrotType.Perpendicular,
                    AnalysedKlingschrotType.Axis5,
                    AnalysedKlingschrotType.None,
                };
            }
        }

        /// <summary>
        /// Holds the candidates of one analysis and orders them.
        /// </summary>
        private class ClassificationEngineKlingschrot
        {
            /************************************************************/
            // fields

            public List<ClassificationKlingschrot> Classifications = new List<ClassificationKlingschrot>();

            /************************************************************/
            // constructors

            public ClassificationEngineKlingschrot()
            {

            }

            /************************************************************/
            // methods

            public void Sort(List<AnalysedKlingschrotType> typeOrder)
            {
                // Bubble sort: passes repeat until one makes no swap. Equal ranks never swap, so
                // ties keep their side order.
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

            private void Swap(List<ClassificationKlingschrot> array, int i1, int i2)
            {
                ClassificationKlingschrot f = array[i1];
                array[i1] = array[i2];
                array[i2] = f;
            }

            public void Analyze(Quader quaderBeam, List<AnalysedKlingschrotType> typeOrder)
            {
                for (int i = 0; i < Classifications.Count; i++)
                {
                    Classifications[i].Calculate(quaderBeam);
                }

                Sort(typeOrder);
            }

            /// <summary>
            /// Gives the rank used by Sort. When the type appears in typeOrder, the rank is the
            /// type's own numeric enum value, not its index in the list; otherwise it is -1. The
            /// list therefore decides only membership, and the order follows the enum values.
            /// </summary>
            private int OrderPosition(AnalysedKlingschrotType eType, List<AnalysedKlingschrotType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                    {
                        return (int)eType;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Reads the tool frame and the milling values from the map after the base constructor has
        /// read its part.
        /// </summary>
        public AnalysedKlingschrot(HsbMap map) : base(map)
        {
            classification.Location = map.GetPoint3d("ptOrg");
            classification.VecX = map.GetVector3d("vecX");
            classification.VecY = map.GetVector3d("vecY");
            classification.VecZ = map.GetVector3d("vecZ");

            Radius = map.GetDouble("dRadius");
            ArcWidth = map.GetDouble("dArcWidth");
            LeadWidth = map.GetDouble("dLeadWidth");
            Speed = map.GetDouble("dSpeed");
            MillHead = map.GetInt("iMillHead");
        }

        /// <summary>
        /// Copies by writing to a map, reading it back and assigning the same GenBeam.
        /// </summary>
        public override object Clone()
        {
            return new AnalysedKlingschrot(ConvertToMap())
            {
                GenBeam = GenBeam
            };
        }

        /// <summary>
        /// The result replaces the classification field. The message array stays empty unless no
        /// side became a candidate.
        /// </summary>
        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            messages = new string[0];

            List<AnalysedKlingschrotType> typeOrder = ClassificationKlingschrot.StandardTypeOrder();
            ClassificationEngineKlingschrot engine = new ClassificationEngineKlingschrot();
            // Types the current classification for its current side. That object survives only
            // when no candidate is found, and its type is then forced to None.
            classification.Calculate(quader);

            AnalyzeForAllSides(quader, sides, typeOrder, engine);

            if (engine.Classifications.Count > 0)
            {
                // The best-ranked candidate is first after sorting, and its Side and Type become
                // the tool's result.
                classification = engine.Classifications[0];
            }
            else
            {
                classification.Type = AnalysedKlingschrotType.None;
                messages = new string[] { "Could not analyse Klingschrot." };
            }
        }

        /// <summary>
        /// Every side other than the X ends is accepted without a further test. The engine is
        /// therefore empty only when sides holds nothing but X faces, or nothing at all.
        /// </summary>
        private void AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedKlingschrotType> typeOrder, ClassificationEngineKlingschrot engine)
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

                ClassificationKlingschrot ch = new ClassificationKlingschrot(classification, side);
                engine.Classifications.Add(ch);
            }

            engine.Analyze(quader, typeOrder);
        }

        /// <summary>
        /// Writes a type tag, the version pair and the base map, then the frame and milling values
        /// under the same keys the constructor reads.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            return new HsbMap("AnalysedKlingschrot", MapType.Object)
            {
                { "MAV", Version.Major },
                { "MIV", Version.Minor },

                base.ConvertToMap(),

                { "ptOrg", classification.Location },
                { "vecX", classification.VecX },
                { "vecY", classification.VecY },
                { "vecZ", classification.VecZ },

                { "dRadius", Radius },
                { "dArcWidth", ArcWidth },
                { "dLeadWidth", LeadWidth },
                { "dSpeed", Speed },
                { "iMillHead", MillHead },
            };
        }

        /// <summary>
        /// The frame accessors read the current classification, so after analysis they reflect the
        /// chosen candidate's copy.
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
        public double Radius
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double ArcWidth
        {
            get; set;
        }

        [UnitType(UnitType.Length)]
        public double LeadWidth
        {
            get; set;
        }

        /// <summary>
        /// Speed and MillHead carry no UnitType attribute, unlike the length values above.
        /// </summary>
        public double Speed
        {
            get; set;
        }

        public int MillHead
        {
            get; set;
        }

        /// <summary>
        /// Shared state that Analyse replaces with the winning candidate.
        /// </summary>
        private ClassificationKlingschrot classification = new ClassificationKlingschrot();

        private Vector3d toolSideVector;
        /// <summary>
        /// Lazy-analysis flag, set by the private Analyse and cleared by the ToolSides setter.
        /// </summary>
        private bool analysed = false;
        /// <summary>
        /// Default sides; the X ends are listed, but AnalyzeForAllSides skips them.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.PositiveZ, QuaderSide.NegativeZ, QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.PositiveX, QuaderSide.NegativeX };

        /// <summary>
        /// The first read analyses BeamQuader against ToolSides and caches the result.
        /// </summary>
        public AnalysedKlingschrotType SubType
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
        /// Messages are dropped. When no candidate exists, ToolSide uses whatever side the
        /// classification already held.
        /// </summary>
        private void Analyse()
        {
            string[] msg;
            Analyse(BeamQuader, toolSides, out msg);
            analysed = true;

            toolSideVector = BeamQuader.SideToVector(classification.Side);
        }

        /// <summary>
        /// Direction of the chosen face, computed along with SubType on first access.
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

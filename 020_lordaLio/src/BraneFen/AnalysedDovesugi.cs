/*
 * Turns a stored Dovesugi tool description into a classified type and a tool side on a beam's
 * Quader. The constructor reads the tool frame, tool type and dimensions from an HsbMap into a
 * ClassificationDovesugi, and ConvertToMap writes them out again. Analysis is lazy: the first read
 * of SubType or ToolSide calls Analyse. Analyse builds one candidate classification per eligible
 * face, lets ClassificationEngineDovesugi calculate and sort the candidates, and keeps the first
 * one. Setting ToolSides clears the cached result, so the next read analyses again.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public class AnalysedDovesugi : AnalysedTool
    {
        /// <summary>
        /// Holds the tool frame and tool type read from the map. After Analyse it is replaced by
        /// the preferred candidate, which also carries the chosen Side and Type.
        /// </summary>
        ClassificationDovesugi classification = new ClassificationDovesugi();
        /// <summary>
        /// Normal of the chosen face. The private Analyse fills it, so it only means something
        /// while analysed is true.
        /// </summary>
        Vector3d toolSideVector;
        /// <summary>
        /// Cache flag for the lazy getters. The ToolSides setter clears it.
        /// </summary>
        bool analysed = false;

        /// <summary>
        /// Faces offered for analysis by default. The two X faces are listed, but
        /// AnalyzeForAllSides skips them.
        /// </summary>
        QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.NegativeZ, QuaderSide.PositiveZ, QuaderSide.PositiveY, QuaderSide.NegativeY, QuaderSide.NegativeX, QuaderSide.PositiveX };

        public AnalysedDovesugi(HsbMap map)
            : base(map)
        {
            // The tool type drives two choices. In Calculate, 2 gives a female type and any other
            // value a male one. In AnalyzeForAllSides, 1 tests VecZ against face normals and any
            // other value tests VecY.
            Int32 iType = map.GetInt("nEndType");
            Point3d location = map.GetPoint3d("ptOrg");
            Vector3d vecX = map.GetVector3d("vecX");
            Vector3d vecY = map.GetVector3d("vecY");
            Vector3d vecZ = map.GetVector3d("vecZ");
            SeatHeight = map.GetDouble("dSeatHeight");
            SeatLength = map.GetDouble("dSeatLength");
            DoveZDepth = map.GetDouble("dDoveZDepth");
            DoveXWidth = map.GetDouble("dDoveXWidth");
            DoveYHeight = map.GetDouble("dDoveYHeight");
            DoveAngle = map.GetDouble("dDoveAngle");
            // When the map has no flank angle, 15 degrees is used, stored in radians.
            FlankAngle = map.Get("dFlankAngle", UnitSystem.DegreeToRadian(15.0));
            classification.ToolType = iType;
            classification.Location = location;
            classification.VecX = vecX;
            classification.VecY = vecY;
            classification.VecZ = vecZ;
        }

        public override object Clone()
        {
            // The copy is rebuilt from the map, so anything ConvertToMap does not write starts at
            // its default in the copy. That includes a custom ToolSides array and the analysis
            // cache. GenBeam is assigned afterwards.
            AnalysedDovesugi t = new AnalysedDovesugi(ConvertToMap());
            t.GenBeam = this.GenBeam;
            return t;
        }

        public override void Analyse(Quader quader, QuaderSide[] sides, out String[] messages)
        {
            messages = new string[] { };
            var typeOrder = ClassificationDovesugi.StandardTypeOrder();
            var engine = new ClassificationEngineDovesugi();
            // Gives the base classification a type from its current Side before candidates are
            // copied from it. The copies take only its frame and tool type and get their own type
            // inside the engine.
            classification.Calculate(quader);
            AnalyzeForAllSides(quader, sides, typeOrder, engine);
            if (engine.Classifications.Count > 0)
            {             
                // The engine has sorted its list, so element 0 is the preferred candidate, and its
                // Side becomes the tool side.
                classification = engine.Classifications[0];
            }
            else
            {             
                // With no eligible face, the previous classification stays with its Side, marked
                // None, and a single message is returned.
                classification.Type = AnalysedDovesugiType.None;
                messages = new[] { "Could not analyse Dovesugi." };
            }
        }

        private void AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedDovesugiType> typeOrder, ClassificationEngineDovesugi engine)
        {
            foreach (QuaderSide side in arSides)
            {
                // Faces along X are never candidates, whatever the caller passes in.
                if (side != QuaderSide.PositiveX && side != QuaderSide.NegativeX)
                {
                    Point3d ptOrgSide;
                    Vector3d vecXSide;
                    Vector3d vecYSide;
                    Vector3d vecZSide;
                    quader.GetFaceVectors(side, out ptOrgSide, out vecXSide, out vecYSide, out vecZSide);

                    Double dot;
                    // Example: with tool type 0 and VecY (0,0,1), a face with normal (0,0,1) gives
                    // dot 1 and is kept. A face with normal (0,0,-1) gives -1, and a side face
                    // with normal (0,1,0) gives 0; both are skipped.
                    if (classification.ToolType == 1)
                    {
                        dot = classification.VecZ.DotProduct(vecZSide);
                    }
                    else
                    {
                        dot = classification.VecY.DotProduct(vecZSide);
                    }
                    // A face qualifies only when the dot product reaches the global EqualVector
                    // tolerance, so faces perpendicular to the chosen axis drop out.
                    if (dot >= Tolerance.TheGlobal.EqualVector)
                    {
                        var c = new ClassificationDovesugi(classification, side);
                        engine.Classifications.Add(c);
                    }
                }
            }
            // Candidates are calculated and sorted only after every face has been examined.
            engine.Analyze(quader, typeOrder);
        }

        public override HsbMap ConvertToMap()
        {
            return new HsbMap("AnalysedDovesugi")
            {
                { "MAV", Version.Major},
                { "MIV", Version.Minor},
                base.ConvertToMap(),
                { "NEndType", classification.ToolType },
                { "ptOrg", classification.Location},
                { "vecX", classification.VecX},
                { "vecY", classification.VecY},
                { "vecZ", classification.VecZ},
                { "dSeatHeight", SeatHeight},
                { "dSeatLength", SeatLength},
                { "dDoveZDepth", DoveZDepth},
                { "dDoveXWidth", DoveXWidth},
                { "dDoveYHeight", DoveYHeight},
                { "dDoveAngle", DoveAngle, UnitType.Angle},
                { "dFlankAngle", FlankAngle, UnitType.Angle}
            };
        }

        #region Classification

        /// <summary>
        /// Classification class.
        /// </summary>
        class ClassificationEngineDovesugi
        {
            /// <summary>
            /// Candidate classifications, one per eligible face, kept in insertion order until Sort
            /// reorders them.
            /// </summary>
            public List<ClassificationDovesugi> Classifications = new List<ClassificationDovesugi>();

            #region Sorting

            /// <summary>
            /// Bubble sort: passes repeat until one makes no swap. Neighbours swap only when the
            /// first has the larger OrderPosition, so candidates with equal positions keep their
            /// face order.
            /// </summary>
            public void Sort(List<AnalysedDovesugiType> typeOrder)
            {
                bool sorted = true;
                while (sorted)
                {
                    sorted = false;
                    //Bubblesort
                    for (int i = 0; i < Classifications.Count - 1; i++)
                    {
                        int pos1 = OrderPosition(this.Classifications[i].Type, typeOrder);
                        int pos2 = OrderPosition(this.Classifications[i + 1].Type, typeOrder);
                        if (pos1 > pos2)
                        {
                            Swap(this.Classifications, i, i + 1);
                            sorted = true;
                        }
                    }
                }
            }
            void Swap(List<ClassificationDovesugi> d, Int32 i1, Int32 i2)
            {
                ClassificationDovesugi h = d[i1];
                d[i1] = d[i2];
                d[i2] = h;
            }

            #endregion

            /// <summary>
            /// Performs the Analysis
            /// </summary>
            /// <param name="quaderBeam"></param>
            /// <param name="typeOrder"></param>
            public void Analyze(Quader quaderBeam, List<AnalysedDovesugiType> typeOrder)
            {
                // Each candidate's Type is set from its own Side here, because Sort compares
                // types.
                for (Int32 i = 0; i < Classifications.Count; i++)
                {
                    Classifications[i].Calculate(quaderBeam);
                }
                Sort(typeOrder);
            }

            /// <summary>
            /// Determines the position in the analysis table.
            /// </summary>
            /// <param name="eType">The type.</param>
            /// <param name="typeOrder">The type order.</param>
            /// <returns></returns>
            Int32 OrderPosition(AnalysedDovesugiType eType, List<AnalysedDovesugiType> typeOrder)
            {
                // Returns the numeric value of eType when it appears anywhere in typeOrder, and -1
                // when it does not.
                for (Int32 i = 0; i < typeOrder.Count; i++)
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
        /// Per-face candidate: the shared tool frame and tool type, plus one face and the type
        /// derived for that face.
        /// </summary>
        class ClassificationDovesugi : ClassificationTool
        {
            public Int32 ToolType { get; set; }      

            public Point3d Location { get; set; }
            public Vector3d VecZ { get; set; }
            public Vector3d VecY { get; set; }
            public Vector3d VecX { get; set; }

            public AnalysedDovesugiType Type { get; set; }
            public QuaderSide Side { get; set; }

            public ClassificationDovesugi()
            {
            }

            /// <summary>
            /// Copies the frame and tool type from the base classification, but starts with Type
            /// None for the given side.
            /// </summary>
            public ClassificationDovesugi(ClassificationDovesugi ch, QuaderSide side)
            {
                Type = AnalysedDovesugiType.None;
                Side = side;
                ToolType = ch.ToolType;
                VecX = ch.VecX;
                VecY = ch.VecY;
                VecZ = ch.VecZ;
                Location = ch.Location;
            }

            /// <summary>
            /// Performs the calculation.
            /// </summary>
            /// <param name="quaderBeam"></param>
            /// <returns></returns>
            public void Calculate(Quader quaderBeam)
            {
                CoordSys toolSide = quaderBeam.GetFaceCoordSys(Side);
                Vector3d tsSideVector = toolSide.VecZ;
                Vector3d tsSideXVec = toolSide.VecX;
                Tolerance tol = Tolerance.TheGlobal;

                // The result is perpendicular only when the face normal points the same way as
                // VecY and the face X axis lies along VecZ in either sense. Every other
                // orientation is a 5-axis case.
                if (tsSideVector.IsCoDirectionalTo(VecY, tol) && tsSideXVec.IsParallelTo(VecZ, tol))
                {
                    // Tool type 2 maps to the female variant; every other value maps to the male
                    // one.
                    if(ToolType == 2)
                    {
                        this.Type = AnalysedDovesugiType.FemalePerpendicular;
                    }
                    else
                    {
                        this.Type = AnalysedDovesugiType.MalePerpendicular;
                    }
                }
                else
                {
                    if(ToolType == 2)
                    {
                        this.Type = AnalysedDovesugiType.FemaleAxis5;
                    }
                    else
                    {
                        this.Type = AnalysedDovesugiType.MaleAxis5;
                    }
                }
            }

            /// <summary>
            /// Default type list passed to Sort by Analyse.
            /// </summary>
            public static List<AnalysedDovesugiType> StandardTypeOrder()
            {
                return new List<AnalysedDovesugiType>()
                {
                   AnalysedDovesugiType.MalePerpendicular,
                   AnalysedDovesugiType.MaleAxis5, 
                   AnalysedDovesugiType.FemalePerpendicular, 
                   AnalysedDovesugiType.FemaleAxis5,
                   AnalysedDovesugiType.None,
                };
            }
        }

        #endregion


        #region Properties

        public Point3d PtOrg => classification.Location;

        public Vector3d VecX => classification.VecX;

        public Vector3d VecY => classification.VecY;

        public Vector3d VecZ => classification.VecZ;

        [UnitType(UnitType.Length)]
        public Double SeatHeight { get; set; }

        [UnitType(UnitType.Length)]
        public Double SeatLength { get; set; }

        [UnitType(UnitType.Length)]
        public Double DoveZDepth { get; set; }

        [UnitType(UnitType.Length)]
        public Double DoveXWidth { get; set; }

        [UnitType(UnitType.Length)]
        public Double DoveYHeight { get; set; }

        [UnitType(UnitType.Angle)]
        public Double FlankAngle { get; set; }

        [UnitType(UnitType.Angle)]
        public Double DoveAngle { get; set; }

        /// <summary>
        /// The first read runs the full analysis against BeamQuader with the current ToolSides.
        /// </summary>
        public AnalysedDovesugiType SubType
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
        /// Analyses against the current ToolSides and discards the messages. The chosen
        /// classification's Side is then turned into the tool side vector.
        /// </summary>
        void Analyse()
        {
            string[] messages;
            Analyse(BeamQuader, this.toolSides, out messages);
            analysed = true;
            toolSideVector = BeamQuader.SideToVector(classification.Side);
        }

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
                // Assigning a new side list invalidates the cached analysis.
                toolSides = value;
                analysed = false;
            }
        }

        #endregion
    }
}

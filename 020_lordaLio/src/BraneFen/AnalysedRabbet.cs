using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This class represents an analysed rabbet tool.
    /// </summary>
    public class AnalysedRabbet : AnalysedTool
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="map">The HsbMap to use for construction.</param>
        public AnalysedRabbet(HsbMap map) : base(map)
        {
            // Missing sizes default to 1.0, and a missing radius to 0.
            m_classification.CoordSys = new CoordSys(GarviNix.GetCoordSys(map));
            DX = map.Get<double>("dX", 1.0);
            DY = map.Get<double>("dY", 1.0);
            DZ = map.Get<double>("dZ", 1.0);
            Radius = map.Get<double>("dRadius", 0.0);
            OverShoot = map.Get("nOverShoot", 0);
            IsRabbet = map.Get("nRabbetType", 0);
        }

        /// <summary>
        /// Convert object into HsbMap
        /// </summary>
        /// <returns>The analysed rabbet as a HsbMap.</returns>
        public override HsbMap ConvertToMap()
        {
            var map = new HsbMap("AnalysedRabbet")
            {
                { "MAV", 1 }, // Map version
                base.ConvertToMap(),
            };
            // The coordinate system is written with the same helper used to read it in the
            // constructor, so the two stay symmetric.
            GarviNix.AddCoordSys(map, m_classification.CoordSys);
            map.Add("dX", DX);
            map.Add("dY", DY);
            map.Add("dZ", DZ);
            map.Add("dRadius", Radius);
            map.Add("nOverShoot", OverShoot);
            // IsRabbet is stored under "nRabbetType". The key and the property name differ on
            // purpose, and both must be kept.
            map.Add("nRabbetType", IsRabbet);

            return map;
        }

        private Vector3d toolSideVector;
        private ClassificationRabbet m_classification = new ClassificationRabbet();
        private ClassificationEngineRabbet m_engine = new ClassificationEngineRabbet();

        /// <summary>
        /// Get tool side.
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
        /// Get/Set tool sides to process. Default order: Front, Right, Back, Left, Top, Bottom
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
                // Changing the side list forces a fresh analysis on the next read of SubType or
                // ToolSide.
                analysed = false;
            }
        }

        /// <summary>
        /// Ties in the stable sort are resolved by this order, so Front wins when several sides
        /// rank the same.
        /// </summary>
        private QuaderSide[] toolSides = { QuaderSide.NegativeY
                                          , QuaderSide.PositiveX
                                          , QuaderSide.PositiveY
                                          , QuaderSide.NegativeX
                                          , QuaderSide.PositiveZ
                                          , QuaderSide.NegativeZ};

        /// <summary>
        /// Get/set DX
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DX { get; set; }
        /// <summary>
        /// Get/set DY
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DY { get; set; }
        /// <summary>
        /// Get/set DZ
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DZ { get; set; }
        /// <summary>
        /// Get/set radius
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Radius { get; set; }
        /// <summary>
        /// Get/set overshoot. Default value is 0.
        /// </summary>
        public int OverShoot { get; set; }
        /// <summary>
        /// Get/set rabbet type
        /// </summary>
        public int IsRabbet { get; set; }

        /// <summary>
        /// Get CoordSys.
        /// </summary>
        public CoordSys CoordSys => m_classification.CoordSys;

        /// <summary>
        /// Get subtype. This is the classification of the analysed tool.
        /// </summary>
        public AnalysedRabbetType SubType
        {
            get
            {
                if (!analysed)
                {
                    Analyse();
                }
                return m_classification.Type;
            }
        }

        private bool analysed = false;

        private void Analyse()
        {
            string[] messages;
            Analyse(BeamQuader, toolSides, out messages);
            analysed = true;
            // Because Analyse swaps in an engine entry, Side here is the side that won the sort.
            toolSideVector = BeamQuader.SideToVector(m_classification.Side);
        }

        #region Analysis functions

        private class ClassificationRabbet : ClassificationTool, ITransformable
        {
            /// <summary>
            /// The analysed type.
            /// </summary>
            public AnalysedRabbetType Type { get; set; }

            /// <summary>
            /// The side we are working with.
            /// </summary>
            public QuaderSide Side { get; set; }

            /// <summary>
            /// CoordSys
            /// </summary>
            public CoordSys CoordSys { get; set; }

            /// <summary>
            /// Constructor.
            /// </summary>
            public ClassificationRabbet()
            {
                Type = AnalysedRabbetType.None;
                Side = QuaderSide.None;
            }

            /// <summary>
            /// Constructor with parameters. Sets the values.
            /// </summary>
            /// <param name="ch">Main object</param>
            /// <param name="eSide">Side of the quader we test the milling on.</param>
            public ClassificationRabbet(ClassificationRabbet ch, QuaderSide eSide)
            {
                // Each per-side entry carries the tool's coordinate system, so the winner that
                // replaces m_classification keeps the CoordSys property working.
                CoordSys = ch.CoordSys;
                Side = eSide;
                Type = AnalysedRabbetType.None;
            }

            /// <summary>
            /// Classifies the rabbet against the given side of the quader.
            /// </summary>
            /// <param name="quaderBeam">Quader to classify with.</param>
            public void Calculate(Quader quaderBeam)
            {
                // Unlike the other tools, there is no null check on the face coordinate system
                // here.
                CoordSys csDrilling = quaderBeam.GetFaceCoordSys(Side);


                Point3d ptDrilling;
                Vector3d vecX, vecY, vecZ;
                quaderBeam.GetFaceVectors(Side, out ptDrilling, out vecX, out vecY, out vecZ);

                // Perpendicular requires the face normal to point the same way as the tool Z, and
                // the face X to lie along the tool X in either sign. A rotated rabbet on a
                // matching face is therefore Axis5.
                if (vecZ.IsCoDirectionalTo(CoordSys.VecZ) && vecX.IsParallelTo(CoordSys.VecX))
                {
                    Type = AnalysedRabbetType.Perpendicular;
                }
                else
                {
                    Type = AnalysedRabbetType.Axis5;
                }
            }

            /// <summary>
            /// The standard order of the analysed types.
            /// </summary>
            /// <returns>The types in order of preference.</returns>
            public static List<AnalysedRabbetType> StandardTypeOrder()
            {
                // The list order is the preference used by the sort: Perpendicular, then Axis5,
                // then None.
                List<AnalysedRabbetType> a = new List<AnalysedRabbetType>();
                a.Add(AnalysedRabbetType.Perpendicular);
                a.Add(AnalysedRabbetType.Axis5);
                a.Add(AnalysedRabbetType.None);

                return a;
            }

            public void TransformBy(Vector3d vecTranslate)
            {
                CoordSys.TransformBy(vecTranslate);
            }

            
            public void TransformBy(CoordSys csTrans)
            {
                CoordSys.TransformBy(csTrans);
            }
        }

        private class ClassificationEngineRabbet
        {
            public List<ClassificationRabbet> m_array = new List<ClassificationRabbet>();

            public void Clear()
            {
                m_array.Clear();
            }

            /// <summary>
            /// This is a stable bubble sort by index in typeOrder. A type that is not in the list
            /// gets -1 and moves to the front.
            /// </summary>
            private void Sort(List<AnalysedRabbetType> typeOrder)
            {
                bool noswap = true;

                while (noswap)
                {
                    noswap = false;

                    for (int i = 0; i < m_array.Count - 1; i++)
                    {
                        if (OrderPosition(m_array[i].Type, typeOrder) > OrderPosition(m_array[i + 1].Type, typeOrder))
                        {
                            Swap(m_array, i, i + 1);
                            noswap = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Analyzes the rabbet on the given quader beam using the given type order.
            /// </summary>
            /// <param name="quaderBeam">Quader beam to analyze the rabbet with.</param>
            /// <param name="typeOrder">Order to analyse by.</param>
            public void Analyze(Quader quaderBeam, List<AnalysedRabbetType> typeOrder)
            {
                for (int i = 0; i < m_array.Count; i++)
                {
                    m_array[i].Calculate(quaderBeam);
                }

                Sort(typeOrder);
            }

            private int OrderPosition(AnalysedRabbetType eType, List<AnalysedRabbetType> typeOrder)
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

            /// <summary>
            /// Swaps two elements of the array.
            /// </summary>
            /// <param name="d">Array.</param>
            /// <param name="i1">Index 1.</param>
            /// <param name="i2">Index 2.</param>
            private void Swap(List<ClassificationRabbet> d, int i1, int i2)
            {
                ClassificationRabbet t = d[i1];
                d[i1] = d[i2];
                d[i2] = t;
            }
        }

        #endregion

        #region Analysed tool functions

        /// <summary>
        /// Analyses rabbet tool with respect to given beam quader.
        /// Refreshes internal properties.
        /// </summary>
        /// <param name="quader">Quader to analyse with.</param>
        /// <param name="sides">Sides to process.</param>
        /// <param name="messages">Messages from the analysis.</param>
        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            messages = new string[0];

            List<AnalysedRabbetType> typeOrder = ClassificationRabbet.StandardTypeOrder();

            // The engine is kept between calls, so it must be emptied here. Otherwise entries from
            // earlier analyses would stay in the list and could win.
            m_engine.Clear();
            // Note that Calculate runs on the entry that is about to be replaced, and only its
            // CoordSys is carried into the new entries.
            m_classification.Calculate(quader);
            if (!AnalyzeForAllSides(sides, typeOrder, quader))
            {
                return;
            }

            // The first entry after sorting is the preferred side. With no sides given, the type
            // is None and a message is returned.
            if (m_engine.m_array.Count > 0)
            {
                m_classification = m_engine.m_array[0];
            }
            else
            {
                m_classification.Type = AnalysedRabbetType.None;
                messages = new string[] { @"Could not analyse rabbet." };
            }
        }

        private bool AnalyzeForAllSides(QuaderSide[] arSides, List<AnalysedRabbetType> typeOrder, Quader quader)
        {
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];
                ClassificationRabbet ch = new ClassificationRabbet(m_classification, eSide);
                m_engine.m_array.Add(ch);
            }

            m_engine.Analyze(quader, typeOrder);

            return true;
        }

        #endregion

        #region Overridden functions

        /// <inheritdoc/>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            // The classification owns the coordinate system, so transforming it moves the CoordSys
            // that is saved by ConvertToMap.
            m_classification.TransformBy(coordSys);

            analysed = false;
        }

        /// <inheritdoc/>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            m_classification.TransformBy(vector);

            analysed = false;
        }

        /// <inheritdoc/>
        public override Object Clone()
        {
            // The map round trip carries sizes and the coordinate system. GenBeam is assigned
            // afterwards by reference.
            AnalysedRabbet that = new AnalysedRabbet(this.ConvertToMap());
            that.GenBeam = this.GenBeam;
            return that;
        }

        /// <inheritdoc/>
        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }

        #endregion
    }
}

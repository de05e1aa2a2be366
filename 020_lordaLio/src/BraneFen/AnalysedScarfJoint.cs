/*
 * Classifies a scarf joint, given by a coordinate system and three lengths, against the faces of a
 * beam's bounding quader, and writes it to and reads it from an HsbMap. SubType and ToolSide run
 * Analyse on their first read and cache the result until setting ToolSides or a transform clears
 * the analysed flag. Analyse first fills an engine with one candidate per requested side, each
 * holding the joint's Z axis. The engine then marks every candidate Perpendicular or Axis5, sorts
 * them, and the first is kept. The three lengths are only stored and serialized; the
 * classification uses just the Z axis of the coordinate system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This class represents an analysed scarf joint tool.
    /// </summary>
    public class AnalysedScarfJoint : AnalysedTool
    {
        /// <summary>
        /// This is the placement of the joint: its VecZ is the reference each face is compared
        /// with, and transforms change it in place.
        /// </summary>
        private CoordSys coordSys;

        /// <summary>
        /// These lengths are read from and written to the map under dXLength, dStepHeight and
        /// dZHeight, and they stay 0 when the object is built from a CoordSys.
        /// </summary>
        private double dX;
        private double dStepHeight;
        private double dZ;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AnalysedScarfJoint(CoordSys coordSys)
        {
            // This constructor goes through the base class's parameterless constructor and leaves
            // the three lengths at 0.
            this.coordSys = coordSys;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="map">The HsbMap to use for construction.</param>
        public AnalysedScarfJoint(HsbMap map)
            : base(map)
        {
            // The origin and the three axes come from separate keys and are assembled into the
            // coordinate system here.
            var ptOrg = map.GetPoint3d("ptOrg");
            var vecX = map.GetVector3d("vecX");
            var vecY = map.GetVector3d("vecY");
            var vecZ = map.GetVector3d("vecZ");
            coordSys = new CoordSys(ptOrg, vecX, vecY, vecZ);
            dX = map.GetDouble("dXLength");
            dStepHeight = map.GetDouble("dStepHeight");
            dZ = map.GetDouble("dZHeight");
        }

        /// <summary>
        /// Converts the analysed scarf joint tool to a HsbMap.
        /// </summary>
        /// <returns>The analysed scarf joint tool as a HsbMap.</returns>
        public override HsbMap ConvertToMap()
        {
            // The version entry comes first, then the base class's map is passed to Add through
            // the collection initializer.
            var map = new HsbMap("AnalysedScarfJoint")
            {
                { "MAV", 1 }, // Map version
                    base.ConvertToMap(),
            };
            // The coordinate system is written by GarviNix.AddCoordSys, while the map constructor
            // reads ptOrg, vecX, vecY and vecZ itself. Clone keeps the placement only while both
            // sides use the same keys.
            GarviNix.AddCoordSys(map, coordSys);
            map.SetAddDouble("dXLength", this.dX);
            map.SetAddDouble("dStepHeight", this.dStepHeight);
            map.SetAddDouble("dZHeight", this.dZ);

            return map;
        }

        /// <summary>
        /// Get Coord Sys
        /// </summary>
        public CoordSys CoordSys => coordSys;

        /// <summary>
        ///  X Length.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DX
        {
            get { return dX; }
            set { dX = value; }
        }

        /// <summary>
        ///  StepHeight.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double StepHeight
        {
            get { return dStepHeight; }
            set { dStepHeight = value; }
        }

        /// <summary>
        ///  ZHeight.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DZ
        {
            get { return dZ; }
            set { dZ = value; }
        }

        /// <summary>
        /// Starts with type None and is replaced by the best candidate whenever Analyse runs with
        /// at least one side.
        /// </summary>
        private ClassificationScarfJoint m_classification = new ClassificationScarfJoint();

        /// <summary>
        /// Get subtype. This is the classification of the analysed tool.
        /// </summary>
        public AnalysedGenericSimpleType SubType
        {
            get
            {
                // The first read runs Analyse against BeamQuader; later reads return the cached
                // type until analysed is reset.
                if (!analysed)
                {
                    Analyse();
                }
                return m_classification.m_eType;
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
                // Clearing the flag makes the next SubType or ToolSide read rerun Analyse with the
                // new sides.
                analysed = false;
            }
        }

        /// <summary>
        /// For ties this order decides: candidates of equal rank keep it after sorting, so the
        /// earliest listed side among the best-ranked ones is chosen.
        /// </summary>
        private QuaderSide[] toolSides = {QuaderSide.NegativeY
                                          , QuaderSide.PositiveX
                                          , QuaderSide.PositiveY
                                          , QuaderSide.NegativeX
                                          , QuaderSide.PositiveZ
                                          , QuaderSide.NegativeZ};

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

        private bool analysed = false;

        private Vector3d toolSideVector;

        /// <summary>
        /// Serves the lazy properties by analysing against the inherited BeamQuader with the
        /// current toolSides and discarding the messages. It sets analysed itself, because the
        /// public overload leaves the flag alone.
        /// </summary>
        private void Analyse()
        {
            string[] messages;
            Analyse(BeamQuader, toolSides, out messages);
            analysed = true;
            // If no sides were given, the classification keeps its previous side, so the vector
            // comes from that side even though the type is None.
            toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
        }

        #region Analysis functions

        /// <summary>
        /// Holds one candidate per side. AnalyzeForAllSides only adds them, and Analyze then
        /// classifies and orders them so that element 0 is preferred.
        /// </summary>
        private class ClassificationEngineScarfJoint
        {
            public List<ClassificationScarfJoint> m_array = new List<ClassificationScarfJoint>();

            /// <summary>
            /// Bubble sort: passes repeat while the previous pass swapped, and noswap is true
            /// exactly when a swap happened. Only strictly greater ranks swap, so ties keep their
            /// order. Example: ranks [1, 0] swap once to [0, 1], and the next pass swaps nothing
            /// and ends the loop.
            /// </summary>
            public void Sort(List<AnalysedGenericSimpleType> typeOrder)
            {
                bool noswap = true;

                while (noswap)
                {
                    noswap = false;

                    for (int i = 0; i < m_array.Count - 1; i++)
                    {
                        int p1 = OrderPosition(m_array[i].m_eType, typeOrder);
                        int p2 = OrderPosition(m_array[i + 1].m_eType, typeOrder);
                        if (p1 > p2)
                        {
                            Swap(m_array, i, i + 1);
                            noswap = true;
                        }
                    }
                }
            }

            private void Swap(List<ClassificationScarfJoint> d, int i1, int i2)
            {
                ClassificationScarfJoint t = d[i1];
                d[i1] = d[i2];
                d[i2] = t;
            }

            public void Analyze(Quader quaderBeam, List<AnalysedGenericSimpleType> typeOrder)
            {
                for (int i = 0; i < m_array.Count; i++)
                {
                    m_array[i].Calculate(quaderBeam);
                }

                Sort(typeOrder);
            }

            /// <summary>
            /// Returns the underlying integer value of eType when it appears in typeOrder and -1
            /// otherwise; the sort ranks candidates by that value.
            /// </summary>
            private int OrderPosition(AnalysedGenericSimpleType eType, List<AnalysedGenericSimpleType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                    {
                        return (int) eType;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// One candidate holds a side, the reference Z axis and the resulting type, which stays
        /// None until Calculate sets it.
        /// </summary>
        private class ClassificationScarfJoint : ClassificationTool
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public ClassificationScarfJoint()
            {
                this.m_eType = AnalysedGenericSimpleType.None;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            public ClassificationScarfJoint(Vector3d vecZ, QuaderSide eSide)
            {
                this.m_eType = AnalysedGenericSimpleType.None;
                this.m_eSide = eSide;
                this.m_vecZ = vecZ;
            }

            public AnalysedGenericSimpleType m_eType;
            public QuaderSide m_eSide;

            private Vector3d m_vecZ;

            public void Calculate(Quader quaderBeam)
            {
                CoordSys csDrilling = quaderBeam.GetFaceCoordSys(m_eSide);
                // If the quader gives no coordinate system for this side, the type stays None.
                if (csDrilling == null)
                {
                    return;
                }

                Point3d ptDrilling;
                Vector3d vecX, vecY, vecZ;
                quaderBeam.GetFaceVectors(m_eSide, out ptDrilling, out vecX, out vecY, out vecZ);

                // Only the face's Z vector decides the type; the face point and the X and Y
                // vectors are not used.
                if (vecZ.IsCoDirectionalTo(m_vecZ))
                {
                    m_eType = AnalysedGenericSimpleType.Perpendicular;
                }
                else
                {
                    m_eType = AnalysedGenericSimpleType.Axis5;
                }
            }

            /// <summary>
            /// All three types are listed, so OrderPosition never returns -1 for a classified
            /// candidate.
            /// </summary>
            public static List<AnalysedGenericSimpleType> StandardTypeOrder()
            {
                List<AnalysedGenericSimpleType> a = new List<AnalysedGenericSimpleType>();
                a.Add(AnalysedGenericSimpleType.Perpendicular);
                a.Add(AnalysedGenericSimpleType.Axis5);
                a.Add(AnalysedGenericSimpleType.None);

                return a;
            }
        }

        #endregion Analysis functions

        #region Analysed tool functions

        /// <summary>
        /// Analyses scarf joint tool with respect to given beam quader.
        /// Refreshes internal properties.
        /// </summary>
        /// <param name="qdrBeam">Quader to analyse with.</param>
        /// <param name="arSides">Sides to process.</param>
        /// <param name="arMessages">Messages from the analysis.</param>
        public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
        {
            // The messages stay empty; no path in this overload adds one.
            arMessages = new string[0];

            List<AnalysedGenericSimpleType> typeOrder = ClassificationScarfJoint.StandardTypeOrder();

            ClassificationEngineScarfJoint engine = new ClassificationEngineScarfJoint();
            // This runs on the current classification before the candidates, and its result is
            // replaced whenever at least one side is given.
            m_classification.Calculate(qdrBeam);
            if (!AnalyzeForAllSides(arSides, typeOrder, engine))
            {
                return;
            }
            // Classification and sorting happen here, because AnalyzeForAllSides only adds
            // candidates; without this call every candidate would keep type None.
            engine.Analyze(qdrBeam, typeOrder);

            // Element 0 is taken over by reference, so m_classification now carries that
            // candidate's side and type.
            if (engine.m_array.Count > 0)
            {
                m_classification = engine.m_array[0];
            }
            else
            {
                // With no sides, only the type is reset and the previous side is kept.
                m_classification.m_eType = AnalysedGenericSimpleType.None;
            }
        }

        /// <summary>
        /// Adds one unclassified candidate per entry of arSides and does not run the engine. It
        /// returns true on every path.
        /// </summary>
        private bool AnalyzeForAllSides(QuaderSide[] arSides, List<AnalysedGenericSimpleType> typeOrder, ClassificationEngineScarfJoint engine)
        {
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];
                // Every candidate gets the same reference, the joint's current Z axis.
                ClassificationScarfJoint ch = new ClassificationScarfJoint(coordSys.VecZ, eSide);
                engine.m_array.Add(ch);
            }

            return true;
        }
        #endregion Analysed tool functions

        #region Overridden functions
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            // The "this." prefix is needed because the parameter shares the field's name; without
            // it the parameter would be transformed by itself and the joint would not move.
            this.coordSys.TransformBy(coordSys);

            analysed = false;
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            this.coordSys.TransformBy(vector);

            analysed = false;
        }

        public override Object Clone()
        {
            // The copy is rebuilt from the map and then given this instance's GenBeam. ToolSides
            // is not serialized, so the copy starts with the default side order and with no
            // analysis cached.
            AnalysedScarfJoint that = new AnalysedScarfJoint(this.ConvertToMap());
            that.GenBeam = this.GenBeam;
            return that;
        }

        public override bool IsEqualTo(AnalysedTool tool)
        {
            // Only the base comparison decides equality; the coordinate system and the three
            // lengths are not compared.
            return base.IsEqualTo(tool);
        }
        #endregion Overridden functions
    }
}

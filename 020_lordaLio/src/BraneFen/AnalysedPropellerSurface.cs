/*
 * Classifies a propeller-surface tool, defined by a defining polyline and a bevel polyline,
 * against the faces of a beam's bounding quader. It also stores and restores its settings through
 * an HsbMap. The first read of SubType or ToolSide runs Analyse, and the result stays cached in
 * m_classification and toolSideVector until setting ToolSides or a transform clears the analysed
 * flag. Analyse takes a reference normal from the polylines and builds one candidate per requested
 * side, marking each Perpendicular or Axis5 by comparing that face's Z vector with the normal. It
 * then sorts the candidates and keeps the first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// This class represents an analysed propeller surface tool.
    /// </summary>
    public class AnalysedPropellerSurface : AnalysedTool
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AnalysedPropellerSurface()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="map">The HsbMap to use for construction.</param>
        public AnalysedPropellerSurface(HsbMap map)
            : base(map)
        {
            // The stored integer is cast to AnalysedFreeProfileSide with no range check, so
            // whatever ConvertToMap wrote comes back unchanged.
            millSide = (AnalysedFreeProfileSide) map.GetInt("nMillSide");
            cncMode = map.GetInt("nCncMode");
            plDefining = map.GetPLine("plDefining");
            plBevel = map.GetPLine("plBevel");
        }

        /// <summary>
        /// Converts the analysed propeller surface tool to a HsbMap.
        /// </summary>
        /// <returns>The analysed propeller surface tool as a HsbMap.</returns>
        public override HsbMap ConvertToMap()
        {
            // The version entry is added first, then the base class's map is passed to Add through
            // the collection initializer, and the subclass values follow.
            var map = new HsbMap("AnalysedPropellerSurface")
            {
                {"MAV", 1}, // Map version
                base.ConvertToMap(),
            };

            map.SetAddInt("nMillSide", (int) millSide);
            map.SetAddInt("nCncMode", cncMode);

            // Clones of the polylines are stored rather than the fields themselves; through the
            // null-conditional, a null polyline stores null.
            map.SetAddPLine("plDefining", plDefining?.Clone() as PLine);
            map.SetAddPLine("plBevel", plBevel?.Clone() as PLine);

            return map;
        }

        /// <summary>
        /// Holds the winning candidate after Analyse; before any analysis it is a default instance
        /// with type None.
        /// </summary>
        private ClassificationPropellerSurface m_classification = new ClassificationPropellerSurface();
        /// <summary>
        /// These are the defaults for a tool built with the parameterless constructor: left mill
        /// side and a CNC mode of -1.
        /// </summary>
        private AnalysedFreeProfileSide millSide = AnalysedFreeProfileSide.Left;
        private int cncMode = -1;
        private PLine plDefining = new PLine();
        private PLine plBevel = new PLine();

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

        private bool analysed = false;

        private Vector3d toolSideVector = Vector3d.WorldZ;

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
        /// Setting this, CncMode, PlDefining or PlBevel leaves analysed unchanged, so these setters
        /// do not cause SubType and ToolSide to be recomputed.
        /// </summary>
        public AnalysedFreeProfileSide MillSide
        {
            get
            {
                return millSide;
            }
            set
            {
                millSide = value;
            }
        }

        public int CncMode
        {
            get
            {
                return cncMode;
            }
            set
            {
                cncMode = value;
            }
        }

        public PLine PlDefining
        {
            get
            {
                return plDefining;
            }
            set
            {
                plDefining = value;
            }
        }

        public PLine PlBevel
        {
            get
            {
                return plBevel;
            }
            set
            {
                plBevel = value;
            }
        }

        /// <summary>
        /// Get location, the origin of the defining polyline.
        /// </summary>
        public Point3d getLocation()
        {
            // Returns the origin of the coordinate system that MyCoordSys builds for the defining
            // polyline.
            return plDefining.MyCoordSys().PtOrg;
        }

        /// <summary>
        /// Get the normal of the defining polyline, oriented away from the bevel polyline.
        /// </summary>
        public Vector3d VecZ()
        {
            Point3dCollection definingPoints = this.plDefining.GetVertexPoints;
            Point3dCollection bevelPoints = this.plBevel.GetVertexPoints;
            // If either polyline has no vertices there is no direction to compare, so world Z is
            // returned without calling Normal.
            if (definingPoints.Count == 0 || bevelPoints.Count == 0) return Vector3d.WorldZ;
            // bevelToDefining adds two vectors: bevel start to defining start, and bevel end to defining end.
            // Example: defining at z=0 and bevel at z=-10 gives bevelToDefining = (0,0,20). A normal of
            // (0,0,-1) is then flipped to (0,0,1).
            Vector3d bevelToDefining = ((Vector3d)(definingPoints[0] - (Vector3d)bevelPoints[0]) +
                           (Vector3d)(definingPoints[(definingPoints.Count - 1)] - (Vector3d)bevelPoints[(bevelPoints.Count - 1)]));
            Vector3d vz = this.plDefining.Normal();
            // When bevelToDefining is perpendicular to the normal, the dot product is 0 and the normal keeps
            // the sign Normal() returned.
            if (vz.DotProduct(bevelToDefining) < 0.0) vz = -vz;
            return vz;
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
        /// The order matters for ties: candidates of equal rank keep this order after sorting, so
        /// the earliest listed side among the best-ranked ones wins.
        /// </summary>
        private QuaderSide[] toolSides = {QuaderSide.NegativeY
                                          , QuaderSide.PositiveX
                                          , QuaderSide.PositiveY
                                          , QuaderSide.NegativeX
                                          , QuaderSide.PositiveZ
                                          , QuaderSide.NegativeZ};

        /// <summary>
        /// Serves the lazy properties by analysing against the inherited BeamQuader with the
        /// current toolSides, discarding the messages and turning the chosen side into a vector. It
        /// sets analysed itself, because the public overload does not touch the flag.
        /// </summary>
        private void Analyse()
        {
            string[] messages;
            Analyse(BeamQuader, toolSides, out messages);
            analysed = true;
            // If no sides were given, m_classification keeps its previous side while its type
            // becomes None, so this vector comes from that earlier side.
            toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
        }

        #region Analysis functions

        /// <summary>
        /// Holds one candidate per side, classifies each against the quader and orders them so that
        /// element 0 is the preferred result.
        /// </summary>
        private class ClassificationEnginePropellerSurface
        {
            public List<ClassificationPropellerSurface> m_array = new List<ClassificationPropellerSurface>();

            /// <summary>
            /// Bubble sort: passes repeat while the previous pass swapped something, and the flag
            /// named noswap is true exactly when a swap happened. Only strictly greater ranks are
            /// swapped, so equal ranks keep their order. Example: ranks [2, 1, 1] become [1, 1, 2]
            /// in one pass with two swaps, and a second pass with no swaps ends the loop.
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

            private void Swap(List<ClassificationPropellerSurface> d, int i1, int i2)
            {
                ClassificationPropellerSurface t = d[i1];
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
            /// when it does not; the sort ranks candidates by that value.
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
        /// One candidate holds a quader side, the reference normal it is tested against, and the
        /// resulting type, which stays None until Calculate assigns it.
        /// </summary>
        private class ClassificationPropellerSurface : ClassificationTool
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public ClassificationPropellerSurface()
            {
                this.m_eType = AnalysedGenericSimpleType.None;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            public ClassificationPropellerSurface(Vector3d vecZ, QuaderSide eSide)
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
                // If the quader gives no coordinate system for this side, the candidate keeps type
                // None.
                if (csDrilling == null)
                {
                    return;
                }

                Point3d ptDrilling;
                Vector3d vecX, vecY, vecZ;
                quaderBeam.GetFaceVectors(m_eSide, out ptDrilling, out vecX, out vecY, out vecZ);

                // Only the face's Z vector decides the type; the face point and the X and Y
                // vectors returned with it are not used.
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
            /// All three types are listed, so OrderPosition never returns -1 for a candidate
            /// classified here.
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
        /// Analyses propeller surface tool with respect to given beam quader.
        /// Refreshes internal properties.
        /// </summary>
        /// <param name="qdrBeam">Quader to analyse with.</param>
        /// <param name="arSides">Sides to process.</param>
        /// <param name="arMessages">Messages from the analysis.</param>
        public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
        {
            // The messages stay empty; no path in this overload adds one.
            arMessages = new string[0];

            List<AnalysedGenericSimpleType> typeOrder = ClassificationPropellerSurface.StandardTypeOrder();

            ClassificationEnginePropellerSurface engine = new ClassificationEnginePropellerSurface();
            // This runs on the current classification before the per-side candidates, and its
            // result is replaced whenever at least one side is given.
            m_classification.Calculate(qdrBeam);
            if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
            {
                return;
            }

            // Element 0 is the first candidate after sorting. It is taken over by reference, so
            // m_classification now carries that candidate's side and type.
            if (engine.m_array.Count > 0)
            {
                m_classification = engine.m_array[0];
            }
            else
            {
                // With no sides to test, only the type is reset and the side from the previous
                // classification is kept.
                m_classification.m_eType = AnalysedGenericSimpleType.None;
            }
        }

        /// <summary>
        /// Builds one candidate per entry of arSides, all sharing the normal from VecZ, then lets
        /// the engine classify and sort them. It returns true on every path.
        /// </summary>
        private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides, List<AnalysedGenericSimpleType> typeOrder, ClassificationEnginePropellerSurface engine)
        {
            // Computed once before the loop so that every side is tested against the same normal.
            Vector3d vecZ = this.VecZ();
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];
                ClassificationPropellerSurface ch = new ClassificationPropellerSurface(vecZ, eSide);
                engine.m_array.Add(ch);
            }

            engine.Analyze(qdrBeam, typeOrder);

            return true;
        }
        #endregion Analysed tool functions

        #region Overridden functions
        /// <summary>
        /// Moves the base data and both polylines, then clears analysed so that the face comparison
        /// reruns with the moved geometry.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);

            plDefining.TransformBy(coordSys);
            plBevel.TransformBy(coordSys);

            analysed = false;
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);

            plDefining.TransformBy(vector);
            plBevel.TransformBy(vector);

            analysed = false;
        }

        /// <summary>
        /// The copy is rebuilt from the map and then given this instance's GenBeam. ToolSides is
        /// not written to the map, so the copy starts with the default side order and with no
        /// analysis cached.
        /// </summary>
        public override Object Clone()
        {
            AnalysedPropellerSurface that = new AnalysedPropellerSurface(this.ConvertToMap());
            that.GenBeam = this.GenBeam;
            return that;
        }

        /// <summary>
        /// Only the base comparison decides equality; the polylines, mill side and CNC mode are not
        /// compared.
        /// </summary>
        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }
        #endregion Overridden functions
    }
}

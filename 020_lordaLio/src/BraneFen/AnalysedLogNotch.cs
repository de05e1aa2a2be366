using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Analysed representation of a notch for a log beam.
    /// </summary>
    public class AnalysedLogNotch : AnalysedTool
    {
        #region Fields
        /// <summary>
        /// Stored as given by the constructor or read from the map keys ptOrg, vecX, vecY and vecZ;
        /// TransformBy moves it in place.
        /// </summary>
        private CoordSys coordSys; //pt0=beam.pt0, vecX=... points to the log center, vecZ points to beam.vecZ
        private double zHeightBeam;
        private double yWidthBeam;
        private double yDepthHouse;
        private double xWidthInterior;
        private double xWidthSide;
        private double zDepthTop;
        private double zDepthBottom;
        private double xAxisOffSetOtherBeam;
        private AnalysedLogNotchShoulderType shoulderType;
        /// <summary>
        /// Holds the winning classification after Analyse; until then it is a default instance with
        /// type None.
        /// </summary>
        ClassificationLogNotch m_classification = new ClassificationLogNotch();
        /// <summary>
        /// False until the lazy Analyse has run; ToolSides and both TransformBy overloads reset it
        /// so SubType and ToolSide recompute.
        /// </summary>
        private bool analysed;
        /// <summary>
        /// Candidate faces in this order; when several classify with the same type, the earliest
        /// listed one stays first after the sort and wins.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[]
           {
              QuaderSide.PositiveZ,
              QuaderSide.NegativeZ,
              QuaderSide.PositiveY,
              QuaderSide.NegativeY,
              QuaderSide.NegativeX,
              QuaderSide.PositiveX
           };
        /// <summary>
        /// Normal of the winning face, filled only by the lazy Analyse.
        /// </summary>
        private Vector3d toolSideVector;
        #endregion

        /// <summary>
        /// This is the origin of the notch tool.
        /// (see key dOffSetFrom)
        /// The point 0 of this coordinate system is on the outer boundary of the log.
        /// The x-axis is pointing to the (log-)center.
        /// The z-axis is the opposite of the beam Z-direction.
        /// </summary>
        public CoordSys CoordSys => coordSys;

        /// <summary>
        /// The width of the beam bading against the notch (y'-direction).
        /// (see key dWidthBeam, [dDepthBeam])
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double YWidthBeam {
            get {
                return yWidthBeam;
            }
            set {
                yWidthBeam = value;
            }
        }

        /// <summary>
        /// The height of the beam bading against the notch (z-direction).
        /// (see key dHeightBeam, [dWidthBeam])
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double ZHeightBeam {
            get {
                return zHeightBeam;
            }
            set {
                zHeightBeam = value;
            }
        }

        /// <summary>
        /// The depth of the notch to butt against the log.
        /// (see key dDepthHead, [dWidthLog])
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double YDepthHouse {
            get {
                return yDepthHouse;
            }
            set {
                yDepthHouse = value;
            }
        }

        /// <summary>
        /// The width of the notch sidewards. equal values will result in symmetry
        /// (see key dWidthSide, [dDepthSide])
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double XWidthSide {
            get {
                return xWidthSide;
            }
            set {
                xWidthSide = value;
            }
        }

        /// <summary>
        /// More precisely: the depth along the log of the notch (inside TenonSide) 
        /// (see key dHeadPenetration, [dPenetrationLog])
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double XWidthInterior {
            get {
                return xWidthInterior;
            }
            set {
                xWidthInterior = value;
            }
        }

        /// <summary>
        /// See dDepthTop
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double ZDepthBottom
        {
            get
            {
                return zDepthBottom;
            }
            set
            {
                zDepthBottom = value;
            }
        }

        /// <summary>
        /// See dDepthBottom.
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double ZDepthTop
        {
            get
            {
                return zDepthTop;
            }
            set
            {
                zDepthTop = value;
            }
        }

        /// <summary>
        /// An optional Y-Offset for the x-axis.
		/// While orthogonal beam joints butt against each other by definition, this value can overrule the y-axis positioning. But handle with care for structural integrity.
		/// (see key dXAxisOffSetOtherBeam)
        /// </summary>
        [UnitTypeAttribute(lordaLio.Collections.UnitType.Length)]
        public double XAxisOffSetOtherBeam
        {
            get
            {
                return xAxisOffSetOtherBeam;
            }
            set
            {
                xAxisOffSetOtherBeam = value;
            }
        }

        /// <summary>
        /// Specifies whether one or two shoulders reduce the interior side and whether it is on the XNeg or XPos
        /// (see key nShoulderType)
        /// </summary>
        public AnalysedLogNotchShoulderType ShoulderType
        {
            get
            {
                return shoulderType;
            }
            set
            {
                shoulderType = value;
            }
        }

        #region Standard Overrides
        /// <summary>
        /// Default constructor.
        /// </summary>
        public AnalysedLogNotch(CoordSys coordSys)
        {
            this.coordSys = coordSys;
        }

        /// <summary>
        /// Constructor from HsbMap.
        /// </summary>
        /// <param name="map">An HsbMap containing beam information.</param>
        public AnalysedLogNotch(lordaLio.Collections.HsbMap map)
            : base(map)
        {
            // The map keys here must match those written by ConvertToMap, since Clone round-trips
            // through the map.
            Point3d ptOrg = map.GetPoint3d("ptOrg");
            Vector3d vecX = map.GetVector3d("vecX");
            Vector3d vecY = map.GetVector3d("vecY");
            Vector3d vecZ = map.GetVector3d("vecZ");

            this.coordSys = new CoordSys(ptOrg, vecX, vecY, vecZ);
            this.zHeightBeam = map.GetDouble("dZHeightBeam");
            this.yWidthBeam = map.GetDouble("dYWidthBeam");
            this.yDepthHouse = map.GetDouble("dYDepthHouse");
            this.xWidthSide = map.GetDouble("dXWidthSide");
            this.xWidthInterior = map.GetDouble("dXWidthInterior");
            this.zDepthTop = map.GetDouble("dZDepthTop");
            this.zDepthBottom = map.GetDouble("dZDepthBottom");
            // The key is spelled "Offset" with a lower-case s, unlike the field name, and
            // ConvertToMap writes it the same way.
            this.xAxisOffSetOtherBeam = map.GetDouble("dXAxisOffsetOtherBeam");
            // Stored as the enum's integer value; a missing entry gives whatever GetInt returns
            // for an absent key.
            this.shoulderType = (AnalysedLogNotchShoulderType)map.GetInt("nShoulderType");
        }

        /// <summary>
        /// Converts the object to an HsbMap.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            // The base map is nested as one entry of this map, next to the version entry MAV.
            HsbMap map = new lordaLio.Collections.HsbMap("AnalysedLogNotch", lordaLio.Collections.MapType.List) 
        {
                { "MAV", 1 },
                (HsbMapEntry)base.ConvertToMap()};

            // Writes the coordinate system with the helper, so its key names must match the
            // ptOrg/vecX/vecY/vecZ keys read in the map constructor.
            GarviNix.AddCoordSys(map, coordSys);
            map.SetAddDouble("dZHeightBeam", this.zHeightBeam);
            map.SetAddDouble("dYWidthBeam", this.yWidthBeam);
            map.SetAddDouble("dYDepthHouse", this.yDepthHouse);
            map.SetAddDouble("dXWidthSide", this.xWidthSide);
            map.SetAddDouble("dXWidthInterior", this.xWidthInterior);
            map.SetAddDouble("dZDepthTop", this.zDepthTop);
            map.SetAddDouble("dZDepthBottom", this.zDepthBottom);
            map.SetAddDouble("dXAxisOffsetOtherBeam", this.xAxisOffSetOtherBeam);
            map.SetAddInt("nShoulderType", (int)this.shoulderType);
            return map;
        }
        #endregion

        /// <summary>
        /// Subtype.
        /// </summary>
        public AnalysedLogNotchType SubType
        {
            get
            {
                // Classification is lazy: the first read runs the analysis against the current
                // BeamQuader, later reads reuse the cached result.
                if (!analysed) Analyse();
                return m_classification.m_eType;
            }
        }

        /// <summary>
        /// Normal vector of the face chosen by the analysis; reading it triggers the analysis if it
        /// has not run yet.
        /// </summary>
        public Vector3d ToolSide
        {
            get
            {
                if (!analysed) Analyse();
                return toolSideVector;
            }
        }

        /// <summary>
        /// The faces tried by the analysis; setting a new array marks the analysis as stale.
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
                // The next SubType or ToolSide read re-runs the analysis with the new sides.
                analysed = false;
            }
        }

        /// <summary>
        /// Runs the analysis on the beam quader and caches the chosen face's vector; the messages
        /// are discarded.
        /// </summary>
        private void Analyse()
        {
            string[] messages;
            Analyse(this.BeamQuader, toolSides, out messages);
            analysed = true;
            // Converts the winning face to a vector; when no face was added, the default
            // classification's side is used.
            toolSideVector = BeamQuader.SideToVector(this.m_classification.m_eSide);
        }

        /// <summary>
        /// Analyzes the beam for many or a single side.
        /// </summary>
        /// <param name="arSides"></param>
        /// <param name="typeOrder"></param>
        /// <param name="engine"></param>
        /// <returns></returns>
        bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides, List<AnalysedLogNotchType> typeOrder, ClassificationEngineLogNotch engine)
        {
            //try all sides
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i]; 
                // Each candidate carries the notch x and z axes, so Calculate can compare them
                // with that face's orientation.
                var  classification = new ClassificationLogNotch(coordSys.VecX, coordSys.VecZ, eSide);
                engine.m_array.Add(classification);
            }

            //check the gap
            engine.Analyze(qdrBeam, typeOrder);
            // Always true, so the early return in Analyse never runs.
            return true;
        }

        /// <summary>
        /// Executes the analyzing procedure for the beam.
        /// </summary>
        public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
        {
            // No messages are produced; callers always get an empty array.
            arMessages = new String[0];
            var typeOrder = ClassificationLogNotch.StandardTypeOrder();
            // Create new calculation Engine and fill in the types and data.
            ClassificationEngineLogNotch engine = new ClassificationEngineLogNotch();
            // The result of this call is replaced below whenever at least one side was tried.
            m_classification.Calculate(qdrBeam);
            bool sameDir = AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine);
            if (!sameDir)
            {
                return;
            }

            // Get classification and sort out non void ones
            if (engine.m_array.Count > 0)
            {
                // After the engine's sort, index 0 holds the candidate whose type comes first in
                // the type order, such as Perpendicular before Axis5.
                m_classification = (ClassificationLogNotch)engine.m_array[0];
            }
            else
            {
                // Reached only when arSides is empty.
                m_classification.m_eType = AnalysedLogNotchType.None;
            }
        }

        /// <summary>
        /// This function just returns 2 points on the boundaries of the log depending on the tool orientation.
        /// </summary>
        /// <param name="vecDir">The tool orientation. It is compared to the coordSystem of the beam to find out the closest edge.</param>
        /// <param name="ptXMin">Point at one end of the closest edge.</param>
        /// <param name="ptXMax">Point at the other end of the closest edge.</param>
        public void GetBeamCutEdgePoints(Vector3d vecDir, out Point3d ptXMin, out Point3d ptXMax)
        {
            // All eight edge points are computed, but only one pair is returned.
            Point3d ptYNegF, ptYNegB, ptYPosF, ptYPosB, ptZNegF, ptZNegB, ptZPosF, ptZPosB;
            GetBeamCutEdgePointsAll(out ptYNegF, out ptYNegB, out ptYPosF, out ptYPosB, out ptZNegF, out ptZNegB, out ptZPosF, out ptZPosB);

            // Beam
            Vector3d vecBmY = this.CoordSys.VecY;
            Vector3d vecBmZ = this.CoordSys.VecZ;
            Vector3d vecBmX = this.CoordSys.VecX;


            //Defining the direction of the tool.
            if (Math.Abs(vecDir.DotProduct(vecBmY)) > Math.Abs(vecDir.DotProduct(vecBmZ)))
            {
                //Log is mostly vertical.
                if (vecDir.DotProduct(vecBmY) > 0.0)
                {
                    //Upper Face.
                    ptXMin = ptYPosB;
                    ptXMax = ptYPosF;
                }
                else
                {
                    //Lower Face.
                    ptXMin = ptYNegB;
                    ptXMax = ptYNegF;
                }
            }
            else
            {
                //Log is mostly horizontal.
                if (vecDir.DotProduct(vecBmZ) > 0.0)
                {
                    //Upper Face.
                    ptXMin = ptZPosB;
                    ptXMax = ptZPosF;
                }
                else
                {
                    //Lower Face.
                    ptXMin = ptZNegB;
                    ptXMax = ptZNegF;
                }
            }
        }

        /// <summary>
        /// This function just returns the 8 points on the boundaries of the log
        /// </summary>
        /// <param name="ptYNegF">Point at Y negative, front.</param>
        /// <param name="ptYNegB">Point at Y negative, back.</param>
        /// <param name="ptYPosF">Point at Y positive, front.</param>
        /// <param name="ptYPosB">Point at Y positive, back.</param>
        /// <param name="ptZNegF">Point at Z negative, front.</param>
        /// <param name="ptZNegB">Point at Z negative, back.</param>
        /// <param name="ptZPosF">Point at Z positive, front.</param>
        /// <param name="ptZPosB">Point at Z positive, back.</param>
        public void GetBeamCutEdgePointsAll(out Point3d ptYNegF, out Point3d ptYNegB, out Point3d ptYPosF, out Point3d ptYPosB, out Point3d ptZNegF, out Point3d ptZNegB, out Point3d ptZPosF, out Point3d ptZPosB)
        {
            // Beam
            double dWidthBeam = this.yWidthBeam;
            double dHeightBeam = this.zHeightBeam;
            double dDepthHouse = this.yDepthHouse;
            double dWidthSide = this.xWidthSide;
            double dDepthBottom = this.zDepthBottom;
            double dDepthTop = this.zDepthTop;
            double dWidthInterior = this.xWidthInterior;
            double dXAxisOffsetOtherBeam = this.xAxisOffSetOtherBeam;
            AnalysedLogNotchShoulderType eShoulderType = this.shoulderType;
            Point3d ptOrg = this.CoordSys.PtOrg;
            Vector3d vecBmY = this.CoordSys.VecY;
            Vector3d vecBmZ = this.CoordSys.VecZ;
            Vector3d vecBmX = this.CoordSys.VecX;

            // Set up length vars
            double dMax = dWidthBeam - 2.0 * dDepthHouse;

            /// All squared
            if (eShoulderType == AnalysedLogNotchShoulderType.Centred)
            {
                // Only this branch shifts the origin by the offset; the shoulder branch applies it
                // inside the Y formulas instead.
                ptOrg -= dXAxisOffsetOtherBeam * vecBmX;

                // Define intermediate points
                Point3d ptYNeg = ptOrg - .5 * dMax * vecBmY;
                ptYNegF = ptYNeg + .5 * dWidthSide * vecBmX;
                ptYNegB = ptYNeg - .5 * dWidthSide * vecBmX;

                Point3d ptYPos = ptOrg + .5 * dMax * vecBmY;
                ptYPosF = ptYPos + .5 * dWidthSide * vecBmX;
                ptYPosB = ptYPos - .5 * dWidthSide * vecBmX;


                // The Z edges sit half the beam height from the origin, pulled inward by the
                // bottom and top depths. For example, a height of 240 with a bottom depth of 30
                // puts ZNeg at -120 + 30 = -90 along VecZ.
                Point3d ptZNeg = ptOrg - .5 * dHeightBeam * vecBmZ + dDepthBottom * vecBmZ;
                ptZNegF = ptZNeg + .5 * dWidthInterior * vecBmX;
                ptZNegB = ptZNeg - .5 * dWidthInterior * vecBmX;

                Point3d ptZPos = ptOrg + .5 * dHeightBeam * vecBmZ - dDepthTop * vecBmZ;
                ptZPosF = ptZPos + .5 * dWidthInterior * vecBmX;
                ptZPosB = ptZPos - .5 * dWidthInterior * vecBmX;
            }
            else
            {
                // Exactly one of these two flags is 1 for Forward or Backward; any other non-None
                // value leaves both at 0.
                int bForw = (eShoulderType == AnalysedLogNotchShoulderType.Forward) ? 1 : 0;
                int bBackw = (eShoulderType == AnalysedLogNotchShoulderType.Backward) ? 1 : 0;

                Point3d ptYPos = ptOrg + .5 * dMax * vecBmY;
                // With bForw = 1 and zero offset, YPosF ends at -0.5*interior + side along X. For
                // example, an interior width of 100 and a side width of 40 give -50 + 40 = -10.
                ptYPosF = ptYPos - .5 * dWidthInterior * vecBmX + (dWidthSide - .5 * dXAxisOffsetOtherBeam * (1 + (int)shoulderType)) * bForw * vecBmX + dWidthInterior * bBackw * vecBmX;
                // The (1 ± (int)shoulderType) factor depends on the enum's integer values, so
                // reordering AnalysedLogNotchShoulderType changes these points.
                ptYPosB = ptYPos + .5 * dWidthInterior * vecBmX - (dWidthSide + .5 * dXAxisOffsetOtherBeam * (1 - (int)shoulderType)) * bBackw * vecBmX - dWidthInterior * bForw * vecBmX;

                Point3d ptYNeg = ptOrg - .5 * dMax * vecBmY;
                // On YNeg the roles of the two flags swap relative to YPos, so the shoulder lies
                // on the opposite X end for each Y side.
                ptYNegF = ptYNeg - .5 * dWidthInterior * vecBmX + (dWidthSide - .5 * dXAxisOffsetOtherBeam * (1 - (int)shoulderType)) * bBackw * vecBmX + dWidthInterior * bForw * vecBmX;
                ptYNegB = ptYNeg + .5 * dWidthInterior * vecBmX - (dWidthSide + .5 * dXAxisOffsetOtherBeam * (1 + (int)shoulderType)) * bForw * vecBmX - dWidthInterior * bBackw * vecBmX;


                // The Z edges are the same as in the squared branch; shoulders affect only the Y
                // sides.
                Point3d ptZNeg = ptOrg - .5 * dHeightBeam * vecBmZ + dDepthBottom * vecBmZ;
                ptZNegF = ptZNeg + .5 * dWidthInterior * vecBmX;
                ptZNegB = ptZNeg - .5 * dWidthInterior * vecBmX;

                Point3d ptZPos = ptOrg + .5 * dHeightBeam * vecBmZ - dDepthTop * vecBmZ;
                ptZPosF = ptZPos + .5 * dWidthInterior * vecBmX;
                ptZPosB = ptZPos - .5 * dWidthInterior * vecBmX;
            }
        }

        /// <summary>
        /// Transforms this notch by a specified coordinate system.
        /// </summary>
        /// <param name="coordSys">Coordinatesystem to transform this notch by.</param>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            this.coordSys.TransformBy(coordSys);
            // The coordinate system changed, so the cached face classification is no longer valid.
            this.analysed = false;
        }

        /// <summary>
        /// Transforms this notch by a specified vector.
        /// </summary>
        /// <param name="vector">Vector to move this notch by.</param>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            this.coordSys.TransformBy(vector);
            this.analysed = false;  //There is nothing implemented yet to determine if the transformation result in an analysis change.
        }

        /// <summary>
        /// Creates a copy of this notch.
        /// </summary>
        public override object Clone()
        {
            // Copies by writing to a map and reading it back; the GenBeam reference is shared, not
            // duplicated, and the cached analysis is not carried over.
            AnalysedLogNotch notch = new AnalysedLogNotch(this.ConvertToMap());
            notch.GenBeam = this.GenBeam;
            return notch;
        }

        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
            
        }

        #region ClassificationLogNotch

        /// <summary>
        /// Collects one candidate per face, classifies each one and orders them by type.
        /// </summary>
        private class ClassificationEngineLogNotch
        {
            /// <summary>
            /// Array of searchclass for notches
            /// </summary>
            public List<ClassificationLogNotch> m_array = new List<ClassificationLogNotch>();

            /// <summary>
            /// Sort the array of classification.
            /// </summary>
            /// <param name="typeOrder"></param>
            public void Sort(List<AnalysedLogNotchType> typeOrder)
            {
                // Bubble sort; swaps happen only on a strict greater-than, so candidates of equal
                // rank keep their insertion order.
                bool bChanged = true;
                while (bChanged)
                {
                    bChanged = false;
                    for (int iLoc = 0; iLoc < m_array.Count - 1; iLoc++)
                    {
                        int iPos1 = OrderPosition(((ClassificationLogNotch)m_array[iLoc]).m_eType, typeOrder);
                        int iPos2 = OrderPosition(((ClassificationLogNotch)m_array[iLoc + 1]).m_eType, typeOrder);
                        if (iPos1 > iPos2)
                        {
                            Swap(this.m_array, iLoc, iLoc + 1);
                            bChanged = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Swap two items in the classification array
            /// </summary>
            /// <param name="d"></param>
            /// <param name="i1"></param>
            /// <param name="i2"></param>
            void Swap(List<ClassificationLogNotch> d, int i1, int i2)
            {
                ClassificationLogNotch h = d[i1];
                d[i1] = d[i2];
                d[i2] = h;
            }

            /// <summary>
            /// Analyze the Qader by all types.
            /// </summary>
            /// <param name="quaderBeam"></param>
            /// <param name="typeOrder"></param>
            public void Analyze(Quader quaderBeam, List<AnalysedLogNotchType> typeOrder)
            {
                // Calculate
                for (int iLoc = 0; iLoc < m_array.Count; iLoc++)
                    ((ClassificationLogNotch)m_array[iLoc]).Calculate(quaderBeam);
                Sort(typeOrder);
            }

            /// <summary>
            /// OrderPosition of Classification.
            /// </summary>
            /// <param name="eType"></param>
            /// <param name="typeOrder"></param>
            /// <returns></returns>
            int OrderPosition(AnalysedLogNotchType eType, List<AnalysedLogNotchType> typeOrder)
            {
                for (int iLoc = 0; iLoc < typeOrder.Count; iLoc++)
                {
                    if ((AnalysedLogNotchType)typeOrder[iLoc] == eType)
                    {
                        // Returns the enum's integer value as the rank, not the list index, so
                        // only membership in typeOrder matters and the order of that list has no
                        // effect.
                        return (int)eType;
                    }
                }
                // Types missing from typeOrder get -1 and sort ahead of every listed type.
                return -1;
            }
        }

        /// <summary>
        /// Classes of types for Log Notches
        /// </summary>
        private class ClassificationLogNotch : ClassificationTool
        {
            // Properties
            public AnalysedLogNotchType m_eType = AnalysedLogNotchType.None;
            public QuaderSide m_eSide;
            private Vector3d m_vecX;
            private Vector3d m_vecZ;

            /// <summary>
            /// Constructor
            /// </summary>
            public ClassificationLogNotch()
            {
                m_eType = AnalysedLogNotchType.None;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="vecX">The x-Vector of the notch.</param>
            /// <param name="vecZ">The z-Vector of the notch.</param>
            public ClassificationLogNotch(Vector3d vecX, Vector3d vecZ, QuaderSide eSide)
            {
                m_eType = AnalysedLogNotchType.None;
                m_eSide = eSide;
                m_vecX = vecX;
                m_vecZ = vecZ;
            }

            /// <summary>
            /// Method for calculation.
            /// </summary>
            /// <param name="quaderBeam"></param>
            public void Calculate(Quader quaderBeam)
            {
                // An unusable face leaves the type at None.
                if (quaderBeam.GetFaceCoordSys(m_eSide) == null)
                {
                    return;
                }
                Point3d p0;
                Vector3d vx, vy,
                    vecToolSide;
                quaderBeam.GetFaceVectors(m_eSide, out p0, out vx, out vy, out vecToolSide);

                // Perpendicular only when the face normal points the same way as the notch z and
                // the face x-axis is parallel to the notch x; every other face is Axis5.
                if (vecToolSide.IsCoDirectionalTo(m_vecZ) && vx.IsParallelTo(m_vecX))
                {
                    m_eType = AnalysedLogNotchType.Perpendicular;
                    return;
                }

                m_eType = AnalysedLogNotchType.Axis5;
            }

            /// <summary>
            /// Intended priority: Perpendicular, then Axis5, then None.
            /// </summary>
            public static List<AnalysedLogNotchType> StandardTypeOrder()
            {
                List<AnalysedLogNotchType> list = new List<AnalysedLogNotchType>();
                list.Add(AnalysedLogNotchType.Perpendicular);
                list.Add(AnalysedLogNotchType.Axis5);
                list.Add(AnalysedLogNotchType.None);
                return list;
            }
        }

        #endregion
    }
}

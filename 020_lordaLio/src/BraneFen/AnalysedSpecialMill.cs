/*
 * Works out which kind of special mill a tool is by comparing its coordinate system with the faces
 * of the beam's bounding box (the Quader), and keeps the result for lazy lookup. The public
 * getters call the private Analyse once, which runs the public Analyse over the current ToolSides.
 * That run makes one ClassificationSpecialMill per candidate face, computes its Euler angles to
 * the tool, and tags it with the first matching type from StandardTypeOrder. The engine then sorts
 * the candidates by that order, and the first one becomes the tool's classification. Changing
 * ToolSides or transforming the tool clears the analysed flag, so the next getter analyses again.
 */
using System;
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Only the values read in the constructor are kept in the map; the classification type, angles
    /// and tool side are worked out again from the beam on first use.
    /// </summary>
    public class AnalysedSpecialMill : AnalysedTool
    {
        /// <summary>
        /// Direction of the chosen face, filled by the private Analyse and only valid while
        /// analysed is true.
        /// </summary>
        private Vector3d toolSideVector;
        /// <summary>
        /// Cache flag for the lazy getters; set by the private Analyse and cleared by the ToolSides
        /// setter and both TransformBy overloads.
        /// </summary>
        private bool analysed;

        /// <summary>
        /// Reads the tool type and coordinate system straight into the classification; the type and
        /// angles are not read from the map, so they are only filled once the tool is analysed.
        /// </summary>
        public AnalysedSpecialMill(HsbMap map) : base (map)
        {
            m_classification.ToolType = map.GetInt("NEndType");
            m_classification.CoordSys = new CoordSys(GarviNix.GetCoordSys(map));
            ToolIndex = map.GetInt("nToolIndex");
            ZDepth = map.GetDouble("dZDepth");
            // Unlike the other keys, dYWidth falls back to 0.0 when the map lacks it.
            YWidth = map.Get("dYWidth", 0.0);
        }

        /// <summary>
        /// Writes the same keys the constructor reads, so Clone can rebuild the tool from this map.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            HsbMap retValue = new HsbMap("AnalysedSpecialMill", MapType.Object)
            {
                { "MAV", 1 },
                base.ConvertToMap(),
                { "NEndType", m_classification.ToolType },
            };
            CoordSys coordSys = m_classification.CoordSys;
            GarviNix.AddCoordSys(retValue, coordSys);
            retValue.Add("nToolIndex", ToolIndex);
            retValue.Add("dZDepth", ZDepth, UnitType.Length);
            retValue.Add("dYWidth", YWidth, UnitType.Length);
            return retValue;
        }

        /// <summary>
        /// Like the other analysed getters, this runs the analysis on first access after a change,
        /// so a read can be costly.
        /// </summary>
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
        /// Sides to try, in order of preference when two faces give the same type; setting them
        /// throws away the cached result.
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

        public CoordSys CoordSys
        {
            get { return m_classification.CoordSys; }
        }

        public Point3d PtOrg
        {
            get { return m_classification.CoordSys.PtOrg; }
        }

        public Vector3d VecX
        {
            get { return m_classification.CoordSys.VecX; }
        }

        public Vector3d VecY
        {
            get { return m_classification.CoordSys.VecY; }
        }

        public Vector3d VecZ
        {
            get { return m_classification.CoordSys.VecZ; }
        }

        [UnitType(UnitType.Length)]
        public double YWidth { get; }
        [UnitType(UnitType.Length)]
        public double ZDepth { get; }
        /// <summary>
        /// Alpha from the chosen face's Euler angles, as stored by Calculate; IsIt converts it from
        /// radians to degrees before testing it.
        /// </summary>
        [UnitType(UnitType.Angle)]
        public double Angle
        {
            get
            {
                if (!analysed)
                    Analyse();

                return m_classification.Alpha;
            }
        }

        [UnitType(UnitType.Angle)]
        public double Bevel
        {
            get
            {
                if (!analysed)
                    Analyse();

                return m_classification.Beta;
            }
        }

        [UnitType(UnitType.Angle)]
        public double Twist
        {
            get
            {
                if (!analysed)
                    Analyse();

                return m_classification.Gamma;
            }
        }

        public Point3d PointOnSurface
        {
            get
            {
                if (!analysed)
                    Analyse();

                return m_classification.PointOnSurface;
            }
        }

        /// <summary>
        /// Resolves to None when no face was accepted as a candidate.
        /// </summary>
        public AnalysedSpecialMillType SubType
        {
            get
            {
                if (!analysed)
                    Analyse();

                return m_classification.Type;
            }
        }

        public int ToolIndex { get; set; }
        public static bool IsFemaleType(AnalysedSpecialMillType type)
        {
            return true;
        }

        /// <summary>
        /// Gives false for Simple, Perpendicular, Rotated, Tilted, Axis5 and None, and true for the
        /// head types and for any value not listed.
        /// </summary>
        public static bool IsOnHeadType(AnalysedSpecialMillType type)
        {
            switch (type)
            {
                case AnalysedSpecialMillType.Simple:
                case AnalysedSpecialMillType.Perpendicular:
                case AnalysedSpecialMillType.Rotated:
                case AnalysedSpecialMillType.Tilted:
                case AnalysedSpecialMillType.Axis5:
                case AnalysedSpecialMillType.None: break;
                case AnalysedSpecialMillType.HeadPerpendicular:
                case AnalysedSpecialMillType.HeadSimpleAngled:
                case AnalysedSpecialMillType.HeadSimpleBeveled:
                case AnalysedSpecialMillType.HeadSimpleAngledTwisted:
                case AnalysedSpecialMillType.HeadCompound:
                    return true;
                default: return true;
            }

            return false;
        }

        public bool IsFemale
        {
            get
            {
                if (!analysed)
                    Analyse();

                return IsFemaleType(m_classification.Type);
            }
        }

        public bool IsOnHead
        {
            get
            {
                if (!analysed)
                    Analyse();

                return IsOnHeadType(m_classification.Type);
            }
        }

        /// <summary>
        /// Fills the cache: it classifies against the current beam box and sides, then turns the
        /// winning face's side into a vector.
        /// </summary>
        private void Analyse()
        {
            Analyse(BeamQuader, toolSides, out _);
            analysed = true;
            // Reads Side after the public Analyse has swapped in the winning classification.
            toolSideVector = BeamQuader.SideToVector(m_classification.Side);
        }

        /// <summary>
        /// One candidate reading of the tool against a single face: it holds that face, the tool's
        /// coordinate system, the angles between them and the type they match.
        /// </summary>
        class ClassificationSpecialMill : ClassificationTool, ITransformable
        {
            public ClassificationSpecialMill()
            {
                Type = AnalysedSpecialMillType.None;
            }

            /// <summary>
            /// Copies only the tool type and coordinate system; the angles and the point on the
            /// surface stay unset until Calculate runs for the new side.
            /// </summary>
            public ClassificationSpecialMill(ClassificationSpecialMill ch, QuaderSide eSide)
            {
                ToolType = ch.ToolType;
                CoordSys = ch.CoordSys;
                Side = eSide;
                Type = AnalysedSpecialMillType.None;
            }

            /// <summary>
            /// Builds the plane of the face Side and derives the Euler angles that turn the face's
            /// coordinate system into the tool's.
            /// </summary>
            public void Calculate(Quader quaderBeam)
            {
                CoordSys csBeamFace = quaderBeam.GetFaceCoordSys(Side);
                quaderBeam.GetFaceVectors(Side, out var ptP, out _, out _, out var vecN);
                Plane planeEnt = new Plane(ptP, vecN);
                CoordSys csRot;

                // For tool type 1, the point on the surface is where the line from the tool origin
                // along its Z axis meets the face plane; for other types it is just the tool
                // origin.
                if (ToolType == 1)
                {
                    new Line(CoordSys.PtOrg, CoordSys.VecZ).HasIntersection(planeEnt, out var ptRet);
                    PointOnSurface = ptRet;
                    csRot = new CoordSys(CoordSys.PtOrg, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ);
                }
                else
                {
                    PointOnSurface = CoordSys.PtOrg;
                    csRot = new CoordSys(CoordSys.PtOrg, CoordSys.VecX, CoordSys.VecY, CoordSys.VecZ);
                }

                // Alpha, Beta and Gamma are stored as this call returns them; IsIt later converts
                // each one to degrees.
                CoordSys.GetEulerAngles(csBeamFace, csRot, CoordSys.EulerAngleRestriction.NoRestriction, out var dAlpha, out var dBeta, out var dGamma);
                Gamma = dGamma;
                Beta = dBeta;
                Alpha = dAlpha;
            }

            /// <summary>
            /// A match requires all three angles, in degrees, to pass IsIn against their own list;
            /// the first angle that fails stops the test.
            /// </summary>
            bool IsIt(double[] dAlpha, double[] dBeta, double[] dGamma)
            {
                if (!IsIn(dAlpha, UnitSystem.RadianToDegree(Alpha)))
                    return false;
                if (!IsIn(dBeta, UnitSystem.RadianToDegree(Beta)))
                    return false;
                if (!IsIn(dGamma, UnitSystem.RadianToDegree(Gamma)))
                    return false;
                return true;
            }

            /// <summary>
            /// Tool type 0 can only match the head types and None, and tool type 1 only the
            /// non-head types and None. Any other pairing, or any other tool type, falls through to
            /// false. For example, a type 1 candidate whose Beta is not 0 degrees fails Simple and
            /// Perpendicular and is tested next as Rotated.
            /// </summary>
            bool IsA(AnalysedSpecialMillType eType)
            {
                int toolType = ToolType;
                if (toolType == 0)
                {
                    switch (eType)
                    {
                        case AnalysedSpecialMillType.HeadPerpendicular:
                            return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0));
                        case AnalysedSpecialMillType.HeadSimpleAngled:
                            return IsIt(Angles(), Angles(-90, 90), Angles(0));
                        case AnalysedSpecialMillType.HeadSimpleBeveled:
                            return IsIt(Angles(-90, 90), Angles(), Angles(0));
                        case AnalysedSpecialMillType.HeadSimpleAngledTwisted:
                            return IsIt(Angles(), Angles(-90, 90), Angles());
                        case AnalysedSpecialMillType.HeadCompound:
                            return IsIt(Angles(), Angles(), Angles());
                        case AnalysedSpecialMillType.None:
                            return true;
                    }
                }
                else if (toolType == 1)
                {
                    switch (eType)
                    {
                        case AnalysedSpecialMillType.Simple:
                            return IsIt(Angles(-270, -180, -90, 0, 90, 180, 270), Angles(0), Angles());
                        case AnalysedSpecialMillType.Perpendicular:
                            return IsIt(Angles(), Angles(0), Angles());
                        case AnalysedSpecialMillType.Rotated:
                            return IsIt(Angles(-90, 90), Angles(), Angles());
                        case AnalysedSpecialMillType.Tilted:
                            return IsIt(Angles(0, 180), Angles(), Angles());
                        case AnalysedSpecialMillType.Axis5:
                            return IsIt(Angles(), Angles(), Angles());
                        case AnalysedSpecialMillType.None:
                            return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Lists the stricter types before the more general ones, so Classify keeps the most
            /// specific match; None comes last and, for tool types 0 and 1, always matches.
            /// </summary>
            public static List<AnalysedSpecialMillType> StandardTypeOrder()
            {
                return new List<AnalysedSpecialMillType>
                {
                    AnalysedSpecialMillType.Simple,
                    AnalysedSpecialMillType.Perpendicular,
                    AnalysedSpecialMillType.Rotated,
                    AnalysedSpecialMillType.Tilted,
                    AnalysedSpecialMillType.Axis5,
                    AnalysedSpecialMillType.HeadPerpendicular,
                    AnalysedSpecialMillType.HeadSimpleAngled,
                    AnalysedSpecialMillType.HeadSimpleBeveled,
                    AnalysedSpecialMillType.HeadSimpleAngledTwisted,
                    AnalysedSpecialMillType.HeadCompound,
                    AnalysedSpecialMillType.None
                };
            }

            /// <summary>
            /// Takes the first type in the order that IsA accepts.
            /// </summary>
            public void Classify(List<AnalysedSpecialMillType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (IsA(typeOrder[i]))
                    {
                        Type = typeOrder[i];
                        return;
                    }
                }

                // Only reached when no entry matches, such as an order list without None.
                Type = AnalysedSpecialMillType.None;
            }

            public QuaderSide Side { get; set; }
            public AnalysedSpecialMillType Type { get; set; }
            public int ToolType { get; set; }
            public CoordSys CoordSys { get; set; }
            public Point3d PointOnSurface { get; private set; }
            public double Alpha { get; private set; }
            public double Beta { get; private set; }
            public double Gamma { get; private set; }

            /// <summary>
            /// Moves the coordinate system and the surface point but leaves the angles alone; the
            /// outer class clears its analysed flag so they are worked out again.
            /// </summary>
            public void TransformBy(Vector3d vecTranslate)
            {
                CoordSys.TransformBy(vecTranslate);
                PointOnSurface += vecTranslate;
            }

            public void TransformBy(CoordSys csTrans)
            {
                CoordSys.TransformBy(csTrans);
                PointOnSurface = csTrans.TransformPoint(PointOnSurface);
            }
        }

        /// <summary>
        /// Holds the tool's own data before analysis and the winning face's classification after
        /// it.
        /// </summary>
        private ClassificationSpecialMill m_classification = new ClassificationSpecialMill();
        /// <summary>
        /// The default order tries the negative Z face first, which gives it priority when several
        /// faces reach the same type.
        /// </summary>
        private QuaderSide[] toolSides = {
            QuaderSide.NegativeZ, QuaderSide.NegativeY, QuaderSide.NegativeX, QuaderSide.PositiveY, QuaderSide.PositiveX, QuaderSide.PositiveZ
        };

        /// <summary>
        /// Collects one candidate per face, classifies each, and orders them so the best candidate
        /// ends up at index 0.
        /// </summary>
        class ClassificationEngineSpecialMill
        {
            public void Clear()
            {
                m_array.Clear();
            }

            /// <summary>
            /// Bubble sort that keeps running until a full pass makes no swap. It only swaps on a
            /// strictly greater position, so candidates of the same type keep the order of their
            /// sides. A type not found in typeOrder gets -1 and sorts ahead of every listed type.
            /// </summary>
            private void Sort(List<AnalysedSpecialMillType> typeOrder)
            {
                bool bSwapped = true;
                while (bSwapped)
                {
                    bSwapped = false;
                    for (int i = 0; i < m_array.Count - 1; i++)
                    {
                        if (OrderPosition(m_array[i].Type, typeOrder) > OrderPosition(m_array[i + 1].Type, typeOrder))
                        { Swap(m_array, i, i + 1);
                            bSwapped = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Each candidate must have Calculate run before Classify, because Classify tests the
            /// angles that Calculate stores.
            /// </summary>
            public void Analyze(Quader quaderBeam, List<AnalysedSpecialMillType> typeOrder)
            {
                for (int i = 0; i < m_array.Count; i++)
                {
                    m_array[i].Calculate(quaderBeam);
                    m_array[i].Classify(typeOrder);
                }

                Sort(typeOrder);
            }

            /// <summary>
            /// Returns the index of the type in the order list, or -1 when it is absent.
            /// </summary>
            private int OrderPosition(AnalysedSpecialMillType eType, List<AnalysedSpecialMillType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                        return i;
                }

                return -1;
            }

            private void Swap(List<ClassificationSpecialMill> d, int i1, int i2)
            {
                ClassificationSpecialMill cTmp = d[i1];
                d[i1] = d[i2];
                d[i2] = cTmp;
            }

            public List<ClassificationSpecialMill> m_array = new List<ClassificationSpecialMill>();
        }

        /// <summary>
        /// Adds a candidate for each side that passes the filter, then has the engine classify and
        /// sort them all.
        /// </summary>
        bool AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedSpecialMillType> typeOrder)
        {
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];
                quader.GetFaceVectors(eSide, out _, out _, out _, out var vecN);

                if (m_classification.ToolType == 1)
                {
                    // For tool type 1, a side is dropped unless its normal points along the tool's
                    // Z axis by more than the vector tolerance; other tool types keep every side.
                    if (m_classification.CoordSys.VecZ.DotProduct(vecN) < Tolerance.TheGlobal.EqualVector)
                        continue;
                }

                // The candidate takes the tool type and coordinate system from the current
                // classification.
                ClassificationSpecialMill ch = new ClassificationSpecialMill(m_classification, eSide);
                m_engine.m_array.Add(ch);
            }

            // analyze for all these sides
            m_engine.Analyze(quader, typeOrder);

            return true;
        }

        /// <summary>
        /// Reused on every Analyse call, which is why Analyse clears it first.
        /// </summary>
        ClassificationEngineSpecialMill m_engine = new ClassificationEngineSpecialMill();

        /// <summary>
        /// With no candidate sides the type becomes None and a message is returned.
        /// </summary>
        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            messages = new string[0];
            List<AnalysedSpecialMillType> typeOrder = ClassificationSpecialMill.StandardTypeOrder();

            // Removes the candidates from any earlier run before new ones are added.
            m_engine.Clear();
            // Gives the tool's own classification angles against its default side; these are kept
            // only when no candidate side is found.
            m_classification.Calculate(quader);

            // analyze for all sides of the beam
            if (!AnalyzeForAllSides(quader, sides, typeOrder))
                return;

            // After sorting, the first candidate has the best type, and among equal types the
            // earliest side.
            if (m_engine.m_array.Count > 0)
                m_classification = m_engine.m_array[0];
            else
            {
                m_classification.Type = AnalysedSpecialMillType.None;
                messages = new[] {"Could not analyse SpecialMill."};
            }
        }

        /// <summary>
        /// Moves the base tool and the classification, then marks the cached analysis as stale.
        /// </summary>
        public override void TransformBy(CoordSys coordSys)
        {
            base.TransformBy(coordSys);
            m_classification.TransformBy(coordSys);
            analysed = false;
        }

        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            m_classification.TransformBy(vector);
            analysed = false;
        }

        /// <summary>
        /// Rebuilds the tool from its map and copies GenBeam, so the copy works out its type again
        /// on first use.
        /// </summary>
        public override object Clone()
        {
            return new AnalysedSpecialMill(ConvertToMap()) { GenBeam = GenBeam};
        }

        /// <summary>
        /// Compares only what the base class compares.
        /// </summary>
        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }
    }
}

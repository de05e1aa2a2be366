/*
 * Analyses an arc-shaped tool against a beam's box body. The tool's origin, three axes and three
 * sizes come from a map, and each candidate face of the box gets its own classification: the
 * tool's Z line is cut with the face plane to get a surface point and a depth, and Euler angles
 * are taken relative to the face. Candidates are classified by angle ranges against an ordered
 * type list and sorted by type position, then by depth, and the first one replaces the tool's own
 * classification. Read-only properties run this lazily through the analysed flag, which transforms
 * and ToolSides assignments reset.
 */
#region using
using System;
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio;
using System.Linq;
#endregion

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Arc tool whose derived values (angles, depth, surface point, subtype, tool side) are
    /// produced on demand by Analyse and cached until geometry or candidate sides change.
    /// </summary>
    public class AnalysedArc : AnalysedTool
    {
        /// <summary>
        /// One arc placement evaluated against one face of the box; holds both the input geometry
        /// and the results of Calculate and Classify.
        /// </summary>
        private class ClassificationArc : ClassificationTool, ITransformable
        {
            private AnalysedArcType m_eType;
            private double m_dLength;
            private double m_dWidth;
            private double m_dHeight;
            /// <summary>
            /// Filled by Calculate; measured along the tool's Z axis, it is also the tie-breaker
            /// when Sort compares two candidates of the same type.
            /// </summary>
            private double m_dDepth;
            /// <summary>
            /// Alfa, Beta and Gamma hold the Euler angles from Calculate in radians; IsIt converts
            /// them to degrees before checking ranges.
            /// </summary>
            private double m_dAlfa;
            private double m_dBeta;
            private double m_dGamma;
            private Point3d m_ptOrg;
            /// <summary>
            /// Only valid after a successful Calculate; TransformBy does not move it.
            /// </summary>
            private Point3d m_ptOnSurface;
            private Vector3d m_vecX;
            private Vector3d m_vecY;
            private Vector3d m_vecZ;
            private QuaderSide m_eSide;

            #region Properties
            public AnalysedArcType Type
            {
                get { return m_eType; }
                set { m_eType = value; }
            }
            public double Gamma
            {
                get { return m_dGamma; }
                set { m_dGamma = value; }
            }
            public double Beta
            {
                get { return m_dBeta; }
                set { m_dBeta = value; }
            }
            public double Alfa
            {
                get { return m_dAlfa; }
                set { m_dAlfa = value; }
            }
            public double Height
            {
                get { return m_dHeight; }
                set { m_dHeight = value; }
            }
            public double Width
            {
                get { return m_dWidth; }
                set { m_dWidth = value; }
            }
            public double Length
            {
                get { return m_dLength; }
                set { m_dLength = value; }
            }
            public double Depth
            {
                get { return m_dDepth; }
                set { m_dDepth = value; }
            }
            public Point3d PtOnSurface
            {
                get { return m_ptOnSurface; }
                set { m_ptOnSurface = value; }
            }

            public Point3d PtOrg
            {
                get { return m_ptOrg; }
                set { m_ptOrg = value; }
            }
            public Vector3d VecZ
            {
                get { return m_vecZ; }
                set { m_vecZ = value; }
            }
            public Vector3d VecY
            {
                get { return m_vecY; }
                set { m_vecY = value; }
            }
            public Vector3d VecX
            {
                get { return m_vecX; }
                set { m_vecX = value; }
            }
            public QuaderSide Side
            {
                get { return m_eSide; }
                set { m_eSide = value; }
            }
            #endregion

            #region Constructors
            public ClassificationArc()
            {
                m_eType = AnalysedArcType.None;
            }

            public ClassificationArc(double dLength, double dWidth, double dHeight, Point3d ptOrg, 
                Vector3d vecX, Vector3d vecY, Vector3d vecZ, QuaderSide eSide)
            {
                m_dLength = dLength;
                m_dWidth = dWidth;
                m_dHeight = dHeight;
                m_ptOrg = ptOrg;
                m_vecX = vecX;
                m_vecY = vecY;
                m_vecZ = vecZ;
                m_eSide = eSide;
                m_eType = AnalysedArcType.None;
            }
            /// <summary>
            /// Creates a candidate for another face: geometry and depth are copied, but angles,
            /// surface point and type are not, so Calculate and Classify must run on the copy
            /// before its results mean anything.
            /// </summary>
            public ClassificationArc(ClassificationArc ch, QuaderSide eSide)
            {
                m_dLength = ch.m_dLength;
                m_dWidth = ch.m_dWidth;
                m_dHeight = ch.m_dHeight;
                m_dDepth = ch.m_dDepth;
                m_ptOrg = ch.m_ptOrg;
                m_vecX = ch.m_vecX;
                m_vecY = ch.m_vecY;
                m_vecZ = ch.m_vecZ;
                m_eSide = eSide;
                m_eType = AnalysedArcType.None;
            }
            #endregion

            #region Methods
            /// <summary>
            /// Builds a plane through the face centre with the face normal and intersects the line
            /// from the tool origin along the tool Z axis with it. The depth is the Z component of
            /// (surface point - origin + Z * Height). For example, with a unit Z, a surface point
            /// 10 along Z from the origin and Height 5, the depth is 15. Returns false when no
            /// intersection is reported, leaving the depth and angles unchanged; otherwise it
            /// stores the Euler angles of the tool frame relative to the face frame.
            /// </summary>
            public bool Calculate(Quader quaderBeam)
            {
                CoordSys csSide = quaderBeam.GetFaceCoordSys(m_eSide);
                Point3d ptCen;
                Vector3d vecX, vecY, vecZ;
                quaderBeam.GetFaceVectors(m_eSide, out ptCen, out vecX, out vecY, out vecZ);
                Plane pl = new Plane(ptCen, vecZ);
                Line line = new Line(m_ptOrg, m_vecZ);

                if (line.HasIntersection(pl, out m_ptOnSurface))
                    m_dDepth = m_vecZ.DotProduct((Vector3d)(m_ptOnSurface - (Vector3d)m_ptOrg + m_vecZ * m_dHeight));
                else
                    return false;

                CoordSys csThis = new CoordSys(m_ptOrg, m_vecX, m_vecY, m_vecZ);
                CoordSys.GetEulerAngles(csSide, csThis, 
                    CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa, out m_dBeta, out m_dGamma);

                return true;
            }

            /// <summary>
            /// A candidate matches only if each of the three angles, in degrees, passes IsIn
            /// against its own list.
            /// </summary>
            private bool IsIt(double[] dAlfa, double[] dBeta, double[] dGamma)
            {
                if (!IsIn(dAlfa, UnitSystem.RadianToDegree(m_dAlfa)))
                    return false;
                if (!IsIn(dBeta, UnitSystem.RadianToDegree(m_dBeta)))
                    return false;
                if (!IsIn(dGamma, UnitSystem.RadianToDegree(m_dGamma)))
                    return false;
                return true;
            }

            /// <summary>
            /// Each type is a set of angle lists for IsIt; None always matches, and any type not
            /// listed here never matches.
            /// </summary>
            private bool IsA(AnalysedArcType eType)
            {
                switch (eType)
                {
                    case AnalysedArcType.Perpendicular:
                        return IsIt(Angles(),
                            Angles(0d),
                            Angles());
                    case AnalysedArcType.Rotated:
                        return IsIt(
                            Angles(-90, 90),
                            Angles(),
                            Angles());
                    case AnalysedArcType.Tilted:
                        return IsIt(
                            Angles(0, 180),
                            Angles(),
                            Angles());
                    case AnalysedArcType.Axis5:
                        return IsIt(Angles(),
                            Angles(),
                            Angles());
                    case AnalysedArcType.None:
                        return true;
                }
                return false;
            }

            /// <summary>
            /// None comes last and always matches in IsA, so Classify with this order always ends
            /// on a listed type.
            /// </summary>
            public static List<AnalysedArcType> StandardTypeOrder()
            {
                return new List<AnalysedArcType>(
                    new AnalysedArcType[] {
                        AnalysedArcType.Perpendicular,
                        AnalysedArcType.Rotated,
                        AnalysedArcType.Tilted,
                        AnalysedArcType.Axis5,
                        AnalysedArcType.None
                    });
            }

            /// <summary>
            /// The first entry of typeOrder that matches wins, so the order in the list sets
            /// priority; if nothing matches, for example in a list without None, the type becomes
            /// None.
            /// </summary>
            public void Classify(List<AnalysedArcType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count(); i++)
                    if (IsA(typeOrder[i]))
                    {
                        m_eType = typeOrder[i];
                        return;
                    }
                m_eType = AnalysedArcType.None;
            }
            #endregion

            #region ITransformable Members
            /// <summary>
            /// Only the origin and the axes are moved; the surface point and the angles keep their
            /// old values until Calculate runs again, which is why the outer class clears its
            /// analysed flag.
            /// </summary>
            public void TransformBy(Vector3d vecTranslate)
            {
                m_ptOrg.TransformBy(vecTranslate);
                m_vecX.TransformBy(vecTranslate);
                m_vecY.TransformBy(vecTranslate);
                m_vecZ.TransformBy(vecTranslate);
            }
            public void TransformBy(CoordSys csTrans)
            {
                m_ptOrg.TransformBy(csTrans);
                m_vecX.TransformBy(csTrans);
                m_vecY.TransformBy(csTrans);
                m_vecZ.TransformBy(csTrans);
            }
            #endregion
        }

        /// <summary>
        /// Collects one candidate per admissible face, drops those that fail, classifies the rest
        /// and orders them so the preferred candidate is at index 0.
        /// </summary>
        private class ClassificationEngineArc
        {
            public List<ClassificationArc> Classifications = new List<ClassificationArc>();

            #region Methods
            /// <summary>
            /// Bubble sort keyed first on the type's position in typeOrder, then on ascending
            /// depth; passes repeat until one makes no swap. For example, [Tilted 3, Perpendicular
            /// 8, Perpendicular 2] ends as [Perpendicular 2, Perpendicular 8, Tilted 3]. Only
            /// strictly greater keys swap, so equal candidates keep the order in which the faces
            /// were added.
            /// </summary>
            private void Sort(List<AnalysedArcType> typeOrder)
            {
                // Sort the Bubbles
                bool bReordered = true;
                while (bReordered)
                {
                    bReordered = false;
                    for (int i = 0; i < Classifications.Count - 1; i++)
                    {
                        if (OrderPosition(Classifications[i].Type, typeOrder) == OrderPosition(Classifications[i + 1].Type, typeOrder))
                        {
                            if (Classifications[i].Depth > Classifications[i + 1].Depth)
                            {
                                Swap(Classifications, i, i + 1);
                                bReordered = true;
                            }

                        }else if(OrderPosition(Classifications[i].Type, typeOrder) > OrderPosition(Classifications[i + 1].Type, typeOrder))
                        {
                            Swap(Classifications, i, i + 1);
                            bReordered = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Types missing from typeOrder get -1 and therefore sort ahead of every listed type.
            /// </summary>
            private int OrderPosition(AnalysedArcType eType, List<AnalysedArcType> typeOrder)
            {
                for (int i = 0; i < typeOrder.Count; i++)
                    if (typeOrder[i] == eType)
                        return i;
                return -1;
            }

            private void Swap(List<ClassificationArc> d, int i1, int i2)
            {
                ClassificationArc h = d[i1];
                d[i1] = d[i2];
                d[i2] = h;
            }
            
            public void Analyse(Quader quaderBeam, List<AnalysedArcType> typeOrder)
            {
                // Walks backwards so RemoveAt does not shift entries that have not been visited
                // yet.
                for (int i = Classifications.Count - 1; i >= 0; i--)
                {
                    if (!Classifications[i].Calculate(quaderBeam))
                        Classifications.RemoveAt(i);
                    else
                        Classifications[i].Classify(typeOrder);
                }
                // Sorting runs after every candidate has its type, since the sort key depends on
                // it.
                Sort(typeOrder);
            }
            #endregion
        }

        /// <summary>
        /// The tool's own geometry; after a successful analysis it is replaced by the winning
        /// candidate, which also carries the chosen Side.
        /// </summary>
        ClassificationArc m_classification = new ClassificationArc();

        /// <summary>
        /// Faces tested by the parameterless Analyse, in this order; since the sort keeps ties in
        /// order, an earlier face wins when type and depth are equal.
        /// </summary>
        QuaderSide[] toolSides = new QuaderSide[] {
            QuaderSide.PositiveZ,
            QuaderSide.NegativeY,
            QuaderSide.NegativeZ,
            QuaderSide.PositiveY,
            QuaderSide.PositiveX,
            QuaderSide.NegativeX }; 


        Vector3d toolSideVector;
        bool analysed = false;

        #region Constructors
        /// <summary>
        /// Map keys are paired crosswise with the sizes: dXWidth feeds Length, dYHeight feeds Width
        /// and dZDepth feeds Height. Side, depth and angles are not read, so they exist only after
        /// analysis.
        /// </summary>
        public AnalysedArc(HsbMap map) :
            base(map)
        {
            m_classification.PtOrg = map.GetPoint3d("ptOrg");
            m_classification.VecX = map.GetVector3d("vecX");
            m_classification.VecY = map.GetVector3d("vecY");
            m_classification.VecZ = map.GetVector3d("vecZ");
            m_classification.Length = map.GetDouble("dXWidth");
            m_classification.Width = map.GetDouble("dYHeight");
            m_classification.Height = map.GetDouble("dZDepth");
        }
        #endregion

        #region ConvertToMap
        /// <summary>
        /// Konvertiert das Objekt in seine Bestandteile für den Transport
        /// </summary>
        /// <returns> die Konvertierten Daten </returns>
        public override HsbMap ConvertToMap()
        {
            // Writes the same keys the constructor reads, so the result can rebuild an equal tool;
            // analysis results are not written.
            HsbMap map = new HsbMap("AnalysedArc");
            map.SetAddInt("MAV", 1);
            // BaseClass
            map.Add((HsbMapEntry)base.ConvertToMap());
            map.SetAddPoint3d("ptOrg", m_classification.PtOrg);
            map.SetAddVector3d("vecX", m_classification.VecX);
            map.SetAddVector3d("vecY", m_classification.VecY);
            map.SetAddVector3d("vecZ", m_classification.VecZ);
            map.SetAddDouble("dXWidth", m_classification.Length);
            map.SetAddDouble("dYHeight", m_classification.Width);
            map.SetAddDouble("dZDepth", m_classification.Height);
            return map;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reading it runs the analysis if needed and converts the chosen face into a direction
        /// vector of the box.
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
        public QuaderSide[] ToolSides
        {
            get
            {
                return toolSides;
            }
            // A new side list can change the winning candidate, so the cached analysis is
            // discarded.
            set
            {
                toolSides = value;
                analysed = false;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Both overloads move the base data and the stored geometry, then force a new analysis on
        /// the next property read.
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
        /// Kopiert das Objekt.
        /// </summary>
        /// <returns>das Kopierte Objekt</returns>
        public override object Clone()
        {
            // The clone is rebuilt from the map, so its analysed flag starts false and it re-runs
            // analysis on first access; GenBeam is set afterwards.
            AnalysedArc clone = new AnalysedArc(ConvertToMap());
            clone.GenBeam = GenBeam;
            return clone;
        }

        /// <summary>
        /// Analyses against the beam's own box using toolSides and ignores the messages; the tool
        /// side vector is taken from whatever Side the classification holds afterwards.
        /// </summary>
        void Analyse()
        {
            string[] mess;
            Analyse(BeamQuader, toolSides, out mess);
            analysed = true;
            toolSideVector = BeamQuader.SideToVector(m_classification.Side);
        }

        /// <summary>
        /// A face becomes a candidate only when the dot product of the tool's Z axis with the face
        /// Z vector exceeds the global vector tolerance, so faces at right angles to the tool or
        /// turned away from it are skipped.
        /// </summary>
        void AnalyseForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedArcType> typeOrder, ClassificationEngineArc engine)
        {
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide side = arSides[i];
                Point3d ptCen;
                Vector3d vecX, vecY, vecZ;
                quader.GetFaceVectors(side, out ptCen, out vecX, out vecY, out vecZ);
                if (m_classification.VecZ.DotProduct(vecZ) > Tolerance.TheGlobal.EqualVector)
                {
                    ClassificationArc ch = new ClassificationArc(m_classification, side);
                    engine.Classifications.Add(ch);
                }
            }
            engine.Analyse(quader, typeOrder);
        }

        public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
        {
            List<AnalysedArcType> typeOrder = ClassificationArc.StandardTypeOrder();
            ClassificationEngineArc engine = new ClassificationEngineArc();            

            // Computes depth, surface point and angles on the tool's own classification; these
            // values are what remains if no candidate survives.
            m_classification.Calculate(quader);
            AnalyseForAllSides(quader, sides, typeOrder, engine);

            messages = new string[] { };
            // Index 0 is the best candidate after the engine's sort, so it becomes the tool's
            // classification.
            if (engine.Classifications.Count > 0)
            {
                m_classification = engine.Classifications[0];
            }
            else
            {
                // With no candidate the tool keeps its own geometry and results, is marked None,
                // and gets a single message.
                m_classification.Type = AnalysedArcType.None;
                messages = new string[] { "Could not analyze arc." };
            }
        }
        #endregion

        #region Read-Only Behaviour
        /// <summary>
        /// Like the other read-only values, this triggers the analysis on first read; the angle is
        /// in radians, as stored by Calculate.
        /// </summary>
        [UnitTypeAttribute(UnitType.Angle)]
        public double Angle
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Alfa;
            }
        }

        [UnitTypeAttribute(UnitType.Angle)]
        public double Bevel
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Beta;
            }
        }

        [UnitTypeAttribute(UnitType.Angle)]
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
                return m_classification.PtOnSurface;
            }
        }
        [UnitTypeAttribute(UnitType.Length)]
        public double Depth
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Depth;
            }
        }
        #endregion

        /// <summary>
        /// The type chosen by Classify, or None when no face gave a usable candidate.
        /// </summary>
        public AnalysedArcType SubType
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Type;
            }
        }

        #region MapProperties
       
        /// <summary>
        /// PtOrg and the axes return the stored geometry without triggering an analysis.
        /// </summary>
        public Point3d PtOrg
        {
            get
            {
                return m_classification.PtOrg;
            }
        }

        public Vector3d VecX
        {
            get
            {
                return m_classification.VecX;
            }
        }

        public Vector3d VecY
        {
            get
            {
                return m_classification.VecY;
            }
        }

        public Vector3d VecZ
        {
            get
            {
                return m_classification.VecZ;
            }
        }

        /// <summary>
        /// Length, Width and Height trigger the analysis even though they come from the map and
        /// candidates copy them unchanged.
        /// </summary>
        [UnitTypeAttribute(UnitType.Length)]
        public double Length
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Length;
            }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double Width
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Width;
            }
        }

        [UnitTypeAttribute(UnitType.Length)]
        public double Height
        {
            get
            {
                if (!analysed)
                    Analyse();
                return m_classification.Height;
            }
        }
        #endregion

    }
}

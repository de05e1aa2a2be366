/*
 * Holds one double cut, given by an origin point and two plane normals, and works out lazily which
 * beam face it is best read from. Its data is loaded from and saved to an HsbMap. The first read
 * of any result property runs Analyse. Analyse classifies the cut against the beam box, builds one
 * candidate for each tool side that is not an X side, and scores each candidate. The engine keeps
 * the candidates ordered by score, and the best one replaces the stored classification. ToolSides
 * changes and transforms clear the analysed flag, so the next read recomputes everything.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class AnalysedDoubleCut
        : AnalysedTool
    {
        /// <summary>
        /// Reads only the defining data: origin, both normals and the optional pair of points on
        /// the line. Type, line, angles and reference point are not stored in the map; they stay at
        /// their defaults until Analyse recomputes them from this data.
        /// </summary>
        public AnalysedDoubleCut(HsbMap map)
            : base(map)
        {
            m_classification.PtOrg = map.GetPoint3d("ptOrg");
            m_classification.Vec1 = map.GetVector3d("vecN1");
            m_classification.Vec2 = map.GetVector3d("vecN2");

            // The two points on the line are read only when the flag is set, matching the way
            // ConvertToMap writes them.
            m_classification.HasSegOnLine = map.GetBool("bHasSegOnLine");
            if (m_classification.HasSegOnLine)
            {
                m_classification.PtOnLine1 = map.GetPoint3d("ptOnLine1");
                m_classification.PtOnLine2 = map.GetPoint3d("ptOnLine2");
            }
        }

        /// <summary>
        /// Writes the same keys the map constructor reads, with the base tool's map nested inside.
        /// Clone depends on this round trip, so any key added here must also be read in the
        /// constructor.
        /// </summary>
        public override HsbMap ConvertToMap()
        {
            HsbMap retVal = new HsbMap("AnalysedDoubleCut");
            retVal.Add("MAV", 1);
            retVal.Add(base.ConvertToMap());

            retVal.Add("ptOrg", m_classification.PtOrg);
            retVal.Add("vecN1", m_classification.Vec1);
            retVal.Add("vecN2", m_classification.Vec2);

            retVal.Add("bHasSegOnLine", m_classification.HasSegOnLine);
            // Points on the line are written only with the flag set, so a map without the segment
            // has no such keys.
            if (m_classification.HasSegOnLine)
            {
                retVal.Add("ptOnLine1", m_classification.PtOnLine1);
                retVal.Add("ptOnLine2", m_classification.PtOnLine2);
            }

            return retVal;
        }


        /// <summary>
        /// Each result getter follows the same lazy pattern: read before any analysis and it
        /// triggers Analyse first, so the returned value comes from the best-scoring side.
        /// </summary>
        [UnitType(UnitType.Angle)]
        public double Bevel1
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}			
                return m_classification.Bevel1;
            }
        }

        [UnitType(UnitType.Angle)]
        public double Angle1
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Angle1;
            }
        }

        [UnitType(UnitType.Angle)]
        public double Bevel2
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Bevel2;
            }
        }

        [UnitType(UnitType.Angle)]
        public double Angle2
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Angle2;
            }
        }

        /// <summary>
        /// Direction of the line where the two cut planes intersect; Classify sets it, and
        /// SimpleCut or None classifications never reach that step.
        /// </summary>
        public Vector3d LineVector
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Line.VecX; 
            }
        }

        public Vector3d Normal1
        {
            get 
			{
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Vec1;
			}
        }

        public Vector3d Normal2
        {
            get 
			{				
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Vec2;     
			}
        }

        public Point3d PtOrg
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.PtOrg;
            }
        }

        public AnalysedDoubleCutType SubType
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return m_classification.Type;  
            }        
        }

        /// <summary>
        /// Outward vector of the face the winning classification was assigned to, cached by
        /// Analyse.
        /// </summary>
        public Vector3d ToolSide
        {
            get
            {
				if(!analysed)
				{
					Analyse();
				}
                return toolSideVector;
            }
        }

        /// <summary>
        /// Runs the full analysis against the base tool's beam box using the current ToolSides. Any
        /// messages are dropped. The side vector must be read after Analyse, because Analyse may
        /// have replaced m_classification with the winning per-side copy.
        /// </summary>
        private void Analyse()
        {
            string[] messages;
            Analyse(BeamQuader, ToolSides, out messages);
            analysed = true;

            toolSideVector = BeamQuader.SideToVector(m_classification.Side);
        }

        /// <summary>
        /// Order in which faces are tried. Both X sides are listed but AnalyzePrivate skips them.
        /// Ties in quality keep this order, because the engine's sort swaps only strictly lower
        /// neighbours.
        /// </summary>
        private QuaderSide[] toolSides = new QuaderSide[] {
                                                       QuaderSide.NegativeZ,
                                                       QuaderSide.PositiveY,
                                                       QuaderSide.PositiveZ,
                                                       QuaderSide.NegativeY,    
                                                       QuaderSide.NegativeX, 
                                                       QuaderSide.PositiveX
                                                          };
        /// <summary>
        /// Setting a new side list forces re-analysis on the next property read.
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
        /// Until the first analysis this holds only the data from the map; afterwards it is the
        /// best per-side candidate, normals possibly swapped by SortCuts.
        /// </summary>
        private ClassificationDoubleCut m_classification = new ClassificationDoubleCut();

        private bool analysed = false;

        private Vector3d toolSideVector = new Vector3d();

        /// <summary>
        /// Classifies the stored cut once; None (opposite normals) stops here with an empty engine.
        /// Otherwise each non-X side gets its own copy, which is reclassified so that its Line is
        /// computed, since the copy constructor does not copy the line. The copy is then checked
        /// and scored for that face. A continue inside the switch skips the face entirely, so only
        /// faces passing their geometric test become candidates. A SimpleCut matches no case and is
        /// added with quality 0.
        /// </summary>
        private bool AnalyzePrivate(Quader qdrBeam, QuaderSide[] arSides, ClassificationEngineDoubleCut engine)
        {
            m_classification.Classify(qdrBeam);
            if (m_classification.Type == AnalysedDoubleCutType.None)
                return false;

            for (int i = 0; i < arSides.Length; ++i)
            {
                QuaderSide eSide = arSides[i];
                if (eSide == QuaderSide.PositiveX || eSide == QuaderSide.NegativeX)
                    continue;

                ClassificationDoubleCut cl = new ClassificationDoubleCut(m_classification, eSide);
                cl.Classify(qdrBeam);

                CoordSys csQdrSide = qdrBeam.GetFaceCoordSys(eSide);
                Point3d ptFrom;
                Vector3d vecX, vecY, vecZ;
                qdrBeam.GetFaceVectors(eSide, out ptFrom, out vecX, out vecY, out vecZ);

                // Bisector of the two normals; for Valley and Side it must not point into the
                // face, i.e. its dot with the face normal must be at least 0.
                Vector3d vecAv = cl.Vec1 + cl.Vec2;
                vecAv.Normalize();
                switch (cl.Type)
                {
                    case AnalysedDoubleCutType.Head:
                        {
                            // Head cut: intersect the cut line with the face plane at the face
                            // origin.
                            Plane plane = new Plane(ptFrom, vecZ);
                            Point3d ptIntersection;
                            if (!plane.HasIntersection(cl.Line, out ptIntersection))
                                continue;

                            // kontrollieren, daß der Schnittpunkt nicht außerhalb der Seite liegt
                            Point3d ptRelFace;
                            // Face-local Y of the hit point must lie in [0, face width]. For
                            // example, on NegativeZ with width 120, Y = 130 rejects the face.
                            GetFacePosition(qdrBeam, eSide, ptIntersection, out ptRelFace);
                            if (ptRelFace.Y < 0 || ptRelFace.Y > GetFaceWidth(qdrBeam, eSide))
                                continue;

                            cl.PtRef = ptIntersection;
                            // Scores how closely the cut line follows the face Y axis; a line
                            // along vecY gives 1, one across it gives 0.
                            cl.Quality = System.Math.Abs(vecY.DotProduct(cl.Line.VecX));
                            cl.SortCuts(vecY);
                            cl.SortOnLinePt(vecZ);
                            cl.CalculateAngles(qdrBeam);
                        }
                        break;
                    case AnalysedDoubleCutType.Valley:
                        {
                            if (vecAv.DotProduct(vecZ) < 0)
                                continue;

                            // Calculate ptRef
                            cl.PtRef = cl.Line.ClosestPointTo(qdrBeam.PtOrg);
                            // Score is the bisector's alignment with the face normal, from 0
                            // (lying in the face) to 1 (straight out of it).
                            cl.Quality = vecZ.DotProduct(vecAv);
                            cl.SortCuts(vecY);
                            cl.SortOnLinePt(vecX);
                            cl.CalculateAngles(qdrBeam);
                        }
                        break;
                    case AnalysedDoubleCutType.Side:
                        {
                            if (vecAv.DotProduct(vecZ) < 0)
                                continue;

                            // Side cut: reference point is where the line crosses the plane
                            // through the beam origin normal to the face Y axis; a line parallel
                            // to that plane drops the face.
                            Plane plane = new Plane(qdrBeam.PtOrg, vecY);
                            Point3d ptIntersection;
                            if (!plane.HasIntersection(cl.Line, out ptIntersection))
                                continue;

                            cl.PtRef = ptIntersection;
                            cl.Quality = vecZ.DotProduct(vecAv);
                            cl.SortCuts(vecX);
                            cl.SortOnLinePt(vecY);
                            cl.CalculateAngles(qdrBeam);
                        }
                        break;
                }

                // The engine is re-sorted after every addition, so its first entry is always the
                // best candidate so far.
                engine.m_array.Add(cl);
                engine.Analyze();
            }
            return true;
        }

        /// <summary>
        /// Expresses a point in the face frame as three dot products against the face axes measured
        /// from the face origin. The Z value gives distance above the face. Returns false, leaving
        /// the invalid point, when the face vectors are not available.
        /// </summary>
        private bool GetFacePosition(Quader quader, QuaderSide eSide, Point3d ptIn, out Point3d ptRelFace)
        {
            ptRelFace = Point3d.Invalid;
            Point3d ptFrom;
            Vector3d vecX, vecY, vecZ;
            if (!quader.GetFaceVectors(eSide, out ptFrom, out vecX, out vecY, out vecZ))
                return false;

            Vector3d vecPoint = ptIn - ptFrom;
            ptRelFace = new Point3d(vecX.DotProduct(vecPoint), vecY.DotProduct(vecPoint), vecZ.DotProduct(vecPoint));
            return true;
        }

        /// <summary>
        /// Span of a face across the beam: Width for the Z faces, Height for every other side.
        /// Returns 0 only for a side value outside the six listed.
        /// </summary>
        private double GetFaceWidth(Quader quader, QuaderSide eSide)
        {
            switch (eSide)
            {
                case QuaderSide.NegativeZ:
                    return quader.Width;
                case QuaderSide.PositiveY:
                    return quader.Height;
                case QuaderSide.PositiveZ:
                    return quader.Width;
                case QuaderSide.NegativeY:
                    return quader.Height;
                case QuaderSide.NegativeX:
                    return quader.Height;
                case QuaderSide.PositiveX:
                    return quader.Height;
            }
            return 0;
        }

        /// <summary>
        /// Working copy of a double cut tied to one face. It carries the defining data plus
        /// everything the analysis derives: type, intersection line, reference point, angles and
        /// quality.
        /// </summary>
        private class ClassificationDoubleCut : ClassificationTool, ITransformable
        {
            public Point3d PtRef
            {
                get { return m_ptRef; }
                set { m_ptRef = value; }
            }

            public AnalysedDoubleCutType Type
            {
                get { return m_eType; }
                set { m_eType = value; }
            }

            public Point3d PtOnLine2
            {
                get { return m_ptOnLine2; }
                set { m_ptOnLine2 = value; }
            }

            public Point3d PtOnLine1
            {
                get { return m_ptOnLine1; }
                set { m_ptOnLine1 = value; }
            }

            public Point3d PtOrg
            {
                get { return m_ptOrg; }
                set { m_ptOrg = value; }
            }

            public Vector3d Vec2
            {
                get { return m_vec2; }
                set { m_vec2 = value; }
            }

            public Vector3d Vec1
            {
                get { return m_vec1; }
                set { m_vec1 = value; }
            }

            public QuaderSide Side
            {
                get { return m_eSide; }
                set { m_eSide = value; }
            }

            public Line Line
            {
                get { return m_line; }
                set { m_line = value; }
            }

            public bool HasSegOnLine
            {
                get { return m_bHasSegOnLine; }
                set { m_bHasSegOnLine = value; }
            }

            public double Bevel2
            {
                get { return m_dBevel2; }
                set { m_dBevel2 = value; }
            }

            public double Bevel1
            {
                get { return m_dBevel1; }
                set { m_dBevel1 = value; }
            }

            public double Angle2
            {
                get { return m_dAngle2; }
                set { m_dAngle2 = value; }
            }

            public double Angle1
            {
                get { return m_dAngle1; }
                set { m_dAngle1 = value; }
            }

            /// <summary>
            /// Score used by the engine to order candidates; higher is better. It stays 0 unless a
            /// case in AnalyzePrivate sets it.
            /// </summary>
            public double Quality
            {
                get { return m_dQuality; }
                set { m_dQuality = value; }
            }
            
            public ClassificationDoubleCut()
            {
                m_eType = AnalysedDoubleCutType.None;   
            }

            public ClassificationDoubleCut(Point3d ptOrg, Vector3d vec1, Vector3d vec2, QuaderSide eSide)
            {
                m_ptOrg = ptOrg;
                m_vec1 = vec1;
                m_vec2 = vec2;
                m_eSide = eSide;
                m_eType = AnalysedDoubleCutType.None;

                HasSegOnLine = false;
            }

            /// <summary>
            /// Copies the defining data and type for another face; Line, PtRef, angles and quality
            /// are left to be recomputed by Classify and AnalyzePrivate.
            /// </summary>
            public ClassificationDoubleCut(ClassificationDoubleCut ch, QuaderSide side)
            {
                m_ptOrg = ch.m_ptOrg;
                m_vec1 = ch.m_vec1;
                m_vec2 = ch.m_vec2;
                m_eSide = side;
                m_eType = ch.m_eType;

                HasSegOnLine = ch.HasSegOnLine;
                PtOnLine1 = ch.PtOnLine1;
                PtOnLine2 = ch.PtOnLine2;
            }




            private Point3d m_ptRef;
            private AnalysedDoubleCutType m_eType;
            private Point3d m_ptOrg;
            private Point3d m_ptOnLine1;
            private Point3d m_ptOnLine2;

            private Vector3d m_vec1;
            private Vector3d m_vec2;

            private QuaderSide m_eSide;

            private Line m_line;
            private bool m_bHasSegOnLine;

            private double m_dAngle1;
            private double m_dBevel1;
            private double m_dAngle2;
            private double m_dBevel2;
            private double m_dQuality;

            private bool IsA(AnalysedDoubleCutType eType)
            {
                bool retVal = false;

                return retVal;
            }

            /// <summary>
            /// Chooses the type from the normals and the beam X axis, then intersects the two cut
            /// planes through the origin to get the line. The early returns leave the line unset.
            /// Example with beam X = (1,0,0): normals (0,0,1) and (0,1,0) are both perpendicular,
            /// giving Valley. Normals (1,0,1) and (1,0,-1) both have positive X, giving Head.
            /// Normals (1,0,1) and (-1,0,1) differ in sign, giving Side.
            /// </summary>
            public void Classify(Quader quaderBeam)
            {
                // SimpleCut == zwei parallele Normaler
                if (m_vec1.IsCoDirectionalTo(m_vec2))
                {
                    m_eType = AnalysedDoubleCutType.SimpleCut;
                    return;
                }

                // Eliminieren von Fehlversuchen. Vorsicht Fehlerquelle => derzeit nicht bei den Fehlversuchen
                // da noch nicht klar ist, ob es sich um einen Doppelschnitt oder einen Einfachschnitt der Hilfslinien handelt.
                // und alle anderen Zuweisungen die auf invalide setzen auch von den Aufrufern korrekt verarbeitet werden
                // Daher die Abfrage ganz oben verschoben
                if (m_vec1.IsCoDirectionalTo(-m_vec2))
                {
                    m_eType = AnalysedDoubleCutType.None;
                    return;
                }

                if (m_vec1.IsPerpendicularTo(quaderBeam.VecX) && m_vec2.IsPerpendicularTo(quaderBeam.VecX))
                {
                    m_eType = AnalysedDoubleCutType.Valley;
                }
                else if (m_vec1.IsPerpendicularTo(quaderBeam.VecX) || m_vec2.IsPerpendicularTo(quaderBeam.VecX))
                {
                    m_eType = AnalysedDoubleCutType.Side;
                }
                else
                {
                    if (m_vec1.DotProduct(quaderBeam.VecX) > 0 && m_vec2.DotProduct(quaderBeam.VecX) > 0)
                        m_eType = AnalysedDoubleCutType.Head;
                    else if (m_vec1.DotProduct(quaderBeam.VecX) < 0 && m_vec2.DotProduct(quaderBeam.VecX) < 0)
                        m_eType = AnalysedDoubleCutType.Head;
                    else
                        m_eType = AnalysedDoubleCutType.Side;
                }
                Plane P1 = new Plane(m_ptOrg, m_vec1);
                Plane P2 = new Plane(m_ptOrg, m_vec2);

                // Both planes pass through the same origin and their normals are not parallel
                // here, so the planes meet in a line.
                m_line = P1.Intersect(P2);
            }

            /// <summary>
            /// Swaps so that m_vec1 has the larger component along vecSort. With vecSort (0,1,0),
            /// normals (0,0,1) and (0,1,0) are swapped, and m_vec1 becomes (0,1,0).
            /// </summary>
            public void SortCuts(Vector3d vecSort)
            {
                // Die zwei Normalen derart sortieren, daß der erste immer in
                // die Richtung des letzten Punktes zeigt.
                if (vecSort.DotProduct(m_vec1) < vecSort.DotProduct(m_vec2))
                {
                    Vector3d vecTemp = m_vec1;
                    m_vec1 = m_vec2;
                    m_vec2 = vecTemp;
                }
            }

            /// <summary>
            /// Orders the two line points so that the step from point 1 to point 2 does not run
            /// against vecSort; does nothing without a segment.
            /// </summary>
            public void SortOnLinePt(Vector3d vecSort)
            {
                if (!m_bHasSegOnLine)
                    return;

                if (vecSort.DotProduct(m_ptOnLine2 - m_ptOnLine1) < 0)
                {
                    Point3d pt = m_ptOnLine1;
                    m_ptOnLine1 = m_ptOnLine2;
                    m_ptOnLine2 = pt;
                }
            }

            /// <summary>
            /// Angles depend only on directions, so the face frame is rebuilt at the world origin
            /// with the face axes. Each normal then gets its own angle and bevel relative to that
            /// face.
            /// </summary>
            public void CalculateAngles(Quader quaderBeam)
            {
                Point3d ptFrom;
                Vector3d vecX, vecY, vecZ;
                quaderBeam.GetFaceVectors(m_eSide, out ptFrom, out vecX, out vecY, out vecZ);

                CoordSys csFace = new CoordSys(Point3d.WorldOrigin, vecX, vecY, vecZ);
                CoordSys.CalculateAngleAndBevel(csFace, m_vec1, out m_dAngle1, out m_dBevel1);
                CoordSys.CalculateAngleAndBevel(csFace, m_vec2, out m_dAngle2, out m_dBevel2);
            }

            /// <summary>
            /// Moves origin, line points and normals by the same vector. Line and reference point
            /// are not touched; the outer class clears its analysed flag so that they are rebuilt.
            /// </summary>
            public void TransformBy(Vector3d vecTranslate)
            {
                m_ptOrg.TransformBy(vecTranslate);
                m_ptOnLine1.TransformBy(vecTranslate);
                m_ptOnLine2.TransformBy(vecTranslate);
                m_vec1.TransformBy(vecTranslate);
                m_vec2.TransformBy(vecTranslate);
            }

            public void TransformBy(CoordSys csTrans)
            {
                m_ptOrg.TransformBy(csTrans);
                m_ptOnLine1.TransformBy(csTrans);
                m_ptOnLine2.TransformBy(csTrans);
                m_vec1.TransformBy(csTrans);
                m_vec2.TransformBy(csTrans);
            }
        }

        /// <summary>
        /// Holds the scored candidates and keeps them ordered by descending quality.
        /// </summary>
        private class ClassificationEngineDoubleCut
        {
            public List<ClassificationDoubleCut> m_array = new List<ClassificationDoubleCut>();

            /// <summary>
            /// Bubble sort that repeats passes until one makes no swap. Qualities 0.2, 0.9, 0.5 end
            /// as 0.9, 0.5, 0.2. Equal qualities are never swapped, so candidates of equal score
            /// keep the order in which they were added.
            /// </summary>
            public void Analyze()
            {
                bool bChange = true;
                while (bChange)
                {
                    bChange = false;
                    for (int i = 0; i < m_array.Count - 1; ++i)
                    {
                        if (m_array[i].Quality < m_array[i + 1].Quality)
                        {
                            Swap(m_array, i, i+1);
                            bChange = true;
                        }
                    }
                }
            }

            private void Swap(List<ClassificationDoubleCut> d, int i1, int i2)
            {
                ClassificationDoubleCut temp = d[i1];
                d[i1] = d[i2];
                d[i2] = temp;
            }
        }

        /// <summary>
        /// Both transforms move the base data and the stored classification, then force
        /// re-analysis, because the line, angles and chosen side depend on the geometry.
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
        /// Copies through the map round trip, so the clone starts unanalysed and recomputes its
        /// results on first read; GenBeam is carried over separately because the map does not hold
        /// it.
        /// </summary>
        public override object Clone()
        {
            return new AnalysedDoubleCut(ConvertToMap())
                       {
                           GenBeam = GenBeam
                       };
        }

        /// <summary>
        /// Replaces the stored classification with the top candidate. With no candidate, it keeps
        /// the old data but sets Type to None and reports one message. The private Analyse still
        /// marks the tool as analysed in that case.
        /// </summary>
        public override void Analyse(Quader quader, QuaderSide[] sides,
                                     out string[] messages)
        {
            messages = new string[] { };
            ClassificationEngineDoubleCut engine = new ClassificationEngineDoubleCut();
            AnalyzePrivate(quader, sides, engine);
            if (engine.m_array.Count > 0)
            {
                m_classification = engine.m_array[0];
            }
            else
            {
                m_classification.Type = AnalysedDoubleCutType.None;
                messages = new string[] { "Could not analyse doublecut." };
            }
        }

        /// <summary>
        /// Equality is whatever the base class compares; none of the cut geometry or classification
        /// is taken into account.
        /// </summary>
        public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }
    }
}

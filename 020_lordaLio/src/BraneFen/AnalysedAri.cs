/*
 * Holds an Ari tool read from an HsbMap (tool type, origin, three axes and its dimensions) and
 * classifies it against a beam quader the first time a result is needed. Any getter that needs a
 * result calls Analyse. Analyse builds one ClassificationAri per eligible face and lets
 * ClassificationEngineAri work out Euler angles for each, pick the first matching AnalysedAriType
 * from a fixed order and rank the candidates, then keeps the front one. The analysed flag is the
 * shared state: setting ToolSides or transforming the tool clears it, so the next getter
 * recomputes, while ConvertToMap writes the inputs back to a map that Clone feeds into a new
 * instance.
 */
using System;
using System.Collections.Generic;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    //------------------------------------------------------------------------
    public class AnalysedAri : AnalysedTool
    {
        // member
        Vector3d toolSideVector;
        /// <summary>
        /// Lazy-analysis flag; false on construction and cleared by the ToolSides setter and both
        /// TransformBy overloads, so the next getter that reads a result re-runs Analyse first.
        /// </summary>
        bool analysed;
        /// <summary>
        /// Starts as an unclassified holder of the tool's inputs; Analyse replaces it with the
        /// winning per-face candidate, which carries the same point, axes and tool type plus the
        /// chosen side, type and angles.
        /// </summary>
        ClassificationAri classification = new ClassificationAri();
        /// <summary>
        /// Candidate faces passed to Analyse by default. Both X sides are listed but
        /// AnalyzeForAllSides skips them, so at most four faces (±Z and ±Y) can become candidates.
        /// </summary>
        QuaderSide[] toolSides = new QuaderSide[] {
            QuaderSide.PositiveZ,       // Gegenst
            QuaderSide.NegativeZ,    // Gegenst
            QuaderSide.PositiveY,      // Gegenst
            QuaderSide.NegativeY,     // Gegenst
            QuaderSide.NegativeX,      // Beam q
            QuaderSide.PositiveX      // Beam q
        };

        /// <summary>
        /// These dimensions and angles are stored, exposed and written back by ConvertToMap, but
        /// the classification below does not read them.
        /// </summary>
        double m_dZDepth;
        double m_dTopXWidth;
        double m_dYHeight;
        double m_dTopRadius;
        double m_dBottomRadius;
        double m_dAriAngle;
        int m_nToolIndex;
        double m_dFlankAngle;

        //-------------------------------------------------
        // initalize the AriArticulated with the values passed in the HsbMap
        public AnalysedAri(Collections.HsbMap map) : base(map)
        {
            // The tool type selects the rule set in ClassificationAri.IsA: 0 for tenon types, 1
            // for the Perpendicular/Rotated/Tilted/Axis5 family, and 2 or 3 for head types; any
            // other value ends up classified as None.
            classification.ToolType = map.GetInt("nEndType");
            classification.Location = map.GetPoint3d("ptOrg");
            classification.VecX = map.GetVector3d("vecX");
            classification.VecY = map.GetVector3d("vecY");
            classification.VecZ = map.GetVector3d("vecZ");

            m_dZDepth = map.GetDouble("dZDepth");
            m_dTopXWidth = map.GetDouble("dTopXWidth");
            m_dYHeight = map.GetDouble("dYHeight");

            // Both radii are optional in the map and fall back to 0 when their key is absent.
            if (map.ContainsKey("dTopRadius"))
                m_dTopRadius = map.GetDouble("dTopRadius");
            else
                m_dTopRadius = 0;

            if (map.ContainsKey("dBottomRadius"))
                m_dBottomRadius = map.GetDouble("dBottomRadius");
            else
                m_dBottomRadius = 0;

            // Angles are held in radians; when the key is missing the default is 15 degrees
            // converted, about 0.2618 rad.
            m_dAriAngle = map.Get<double>("dAriAngle", Collections.UnitSystem.DegreeToRadian(15));

            // not all implementations will contain this value.
            // if tool was not yet created then it may not be available
            if (map.ContainsKey("nToolIndex"))
                m_nToolIndex = map.GetInt("nToolIndex");
            else
                m_nToolIndex = 0;

            // The flank angle uses the same 15-degree default as the Ari angle when its key is
            // missing.
            m_dFlankAngle = map.Get<double>("dFlankAngle", Collections.UnitSystem.DegreeToRadian(15));
        }
        //-------------------------------------------------
        // returns the ToolSide which is the Vector3d of best alignment to the beam's axis as found from the toolSides
        public Vector3d ToolSide
        {
            // calculates if not yet done
            get { if (!analysed) Analyse(); return toolSideVector; }
        }
        //-------------------------------------------------
        // member function to calculate the toolSide vector out of the quader, the tool-points and the given possible sides
        // used in constructor or on external change of toolSides before ToolSide has been retrieved 
        void Analyse()
        {
            // Runs the full analysis on the beam's own quader with the current candidate sides;
            // the returned messages, including the failure text, are discarded here.
            string[] messages;

            // just call Analyze
            this.Analyse(this.BeamQuader, this.toolSides, out messages);

            // if we are here then the Analyse has been called previously
            this.analysed = true;

            // If no face qualified, classification keeps the side it had before the call, so the
            // vector comes from that side rather than from a newly chosen one.
            toolSideVector = this.BeamQuader.SideToVector(classification.Side);
        }
        //------------------------------------------------------------------------
        void AnalyzeForAllSides(Quader quader, QuaderSide[] arSides,
                                List<AnalysedAriType> typeOrder,
                                ClassificationEngineAri engine)
        {
            // Builds one candidate per eligible face, then hands them all to the engine, which
            // calculates, classifies and sorts them in place.
            for (int i = 0; i < arSides.Length; i++)
            {
                QuaderSide eSide = arSides[i];

                // We only allow Top, Bottom, Front, Back but no Left, Right
                if (eSide == QuaderSide.PositiveX || eSide == QuaderSide.NegativeX)
                    continue; 

                quader.GetFaceVectors(eSide, out Point3d ptFaceCenter, out Vector3d vecU, out Vector3d vecV, out Vector3d vecPerp);

                double dPerpComponent;

                // Tool type 1 takes VecZ as the reference vector, every other type VecY. A face
                // qualifies only if its vecPerp has a component of at least the global vector
                // tolerance along that vector. For unit vectors, a parallel normal gives 1 and is
                // kept, while a normal at right angles gives 0 and an opposite one gives -1, and
                // both of those are dropped.
                if (this.classification.ToolType == 1)	// distant tool
                    dPerpComponent = this.classification.VecZ.DotProduct(vecPerp);   // VecZ = male tool vector of distant tool 
                else
                    dPerpComponent = this.classification.VecY.DotProduct(vecPerp);   // VecY = male tool vector of cut tool 

                // If the face is not too perpendicular to out male tool vector
                if (!(dPerpComponent < Tolerance.TheGlobal.EqualVector))
                {
                    // Copies tool type, origin and axes from the current classification and binds
                    // this face; the type starts as None until the engine classifies it.
                    ClassificationAri ch = new ClassificationAri(classification, eSide);
                    engine.Classifications.Add(ch);
                }
            }

            // Runs even with an empty list; the caller then sees a count of 0 and reports the
            // failure.
            engine.Analyze(quader, typeOrder);
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the ToolSides this Ari is eligible for
        /// </summary>
        public QuaderSide[] ToolSides
        {
            get { return toolSides; }
            set
            {
                // Keeps the caller's array reference. Replacing the array resets the flag, but
                // editing its elements afterwards does not trigger a re-analysis.
                toolSides = value;
                this.analysed = false;
            }
        }
        //-------------------------------------------------
        [UnitType(Collections.UnitType.Angle)]
        public double Angle
        {
            // Alfa, Beta and Gamma are the Euler angles, in radians, of the tool's coordinate
            // system relative to the chosen face's system, as computed by
            // ClassificationAri.Calculate.
            get { if (!analysed) Analyse(); return classification.Alfa; }
        }
        //-------------------------------------------------
        [UnitType(Collections.UnitType.Angle)]
        public double Bevel
        {
            get { if (!analysed) Analyse(); return classification.Beta; }
        }
        //-------------------------------------------------
        [UnitType(Collections.UnitType.Angle)]
        public double Twist
        {
            get { if (!analysed) Analyse(); return classification.Gamma; }
        }
        //-------------------------------------------------
        public bool IsFemale
        {
            // True for None, for the tool-type-1 family and for all head types; false only for the
            // tenon types.
            get { if (!analysed) Analyse(); return classification.IsFemale(); }
        }
        //-------------------------------------------------
        public bool IsOnHead
        {
            // True for head and tenon types; false for None and for the tool-type-1 family.
            get { if (!analysed) Analyse(); return classification.IsOnHead(); }
        }
        //-------------------------------------------------
        public Point3d PtOrg
        {
            // Needs no analysis: the winning candidate is copied from these same inputs, so the
            // point and axes read the same before and after Analyse.
            get { return classification.Location; }
        }
        //-------------------------------------------------
        public Vector3d VecX
        {
            get { return classification.VecX; }
        }
        //-------------------------------------------------
        public Vector3d VecY
        {
            get { return classification.VecY; }
        }
        //-------------------------------------------------
        public Vector3d VecZ
        {
            get { return classification.VecZ; }
        }
        //-------------------------------------------------
        /// <summary>
        /// Diese Funktion liefert die Breite des Schwanzes<br></br>
        /// Diese Funktion liefert die Breite des Schwalbenschwanzes
        /// </summary>
        [UnitType(Collections.UnitType.Length)]
        public double TopXWidth
        {
            get { return m_dTopXWidth; }
        }
        //----------------------
        /// <summary>
        /// Diese Funktion liefert den oeffnungswinkel an der Schwanzflanke<br></br>
        /// Diese Funktion liefert den oeffnungswinkel an der Schwalbenschwanzflanke
        /// </summary>
        [UnitType(Collections.UnitType.Angle)]
        public double FlankAngle
        {
            get { return m_dFlankAngle; }
        }
        //----------------------
		/// <summary>
		/// Diese Funktion liefert die Hoehe des Schwanzes
		/// </summary>
		[UnitType(Collections.UnitType.Length)]
        public double YHeight
        {
            get { return m_dYHeight; }
        }
        //----------------------
		/// <summary>
		/// Diese Funktion liefert die Tiefe des Schwanzes
		/// </summary>
		[UnitType(Collections.UnitType.Length)]
        public double ZDepth
        {
            get { return m_dZDepth; }
        }
        //----------------------
		/// <summary>
		/// Diese Funktion liefert den Keilwinkel
		/// </summary>
		[UnitType(Collections.UnitType.Angle)]
        public double AriAngle
        {
            get { return m_dAriAngle; }
        }
        //----------------------
		/// <summary>
		/// Diese Funktion liefert den Abrundungsradius des Schwanzes
		/// </summary>
		[UnitType(Collections.UnitType.Length)]
        public double TopRadius
        {
            get { return m_dTopRadius; }
        }
        //----------------------
		/// <summary>
		/// Diese Funktion liefert den Abrundungsradius des Sachwanzes am Formstueck
		/// </summary>
		[UnitType(Collections.UnitType.Length)]
        public double BottomRadius
        {
            get { return m_dBottomRadius; }
        }
        //----------------------
        public int ToolIndex
        {
            // Zero when the map had no nToolIndex entry.
            get { return m_nToolIndex; }
        }
        //----------------------
        public AnalysedAriType SubType
        {
            // Reports None either when the tool type has no rule set or when no face qualified in
            // Analyse.
            get { if (!analysed) Analyse(); return classification.Type; }
        }

        //-------------------------------------------------
        public override void TransformBy(CoordSys coordSys)
        {
            // Moves the base geometry and the classification's point and axes, then clears the
            // flag because the stored side and angles belong to the old placement.
            base.TransformBy(coordSys);
            classification.TransformBy(coordSys);
            this.analysed = false;
        }
        //-------------------------------------------------
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            classification.TransformBy(vector);
            this.analysed = false;
        }
        //-------------------------------------------------
        public override object Clone()
        {
            // Round-trips through ConvertToMap, so the clone starts unanalysed and with the
            // default toolSides array; GenBeam is not in the map and is assigned separately.
            AnalysedAri clone = new AnalysedAri(ConvertToMap());
            clone.GenBeam = this.GenBeam;
            return clone;

        }
        //-------------------------------------------------
        public override Collections.HsbMap ConvertToMap()
        {
            Collections.HsbMap map = new Collections.HsbMap("AnalysedAri", Collections.MapType.Object);

            map.Add("MAV", 1);
            // The base-class entries are added first, and the tool's own values follow.
            map.Add(base.ConvertToMap());
            map.Add("NEndType", classification.ToolType);
            // The origin is tagged as transformable and the axes as scalable, while the dimensions
            // and angles carry their length or angle unit.
            map.Add("ptOrg", classification.Location, Collections.TransformationType.Transformable);
            map.Add("vecX", classification.VecX, Collections.ScaleType.Scalable);
            map.Add("vecY", classification.VecY, Collections.ScaleType.Scalable);
            map.Add("vecZ", classification.VecZ, Collections.ScaleType.Scalable);
            map.Add("dZDepth", this.ZDepth, Collections.UnitType.Length);
            map.Add("dTopXWidth", this.TopXWidth, Collections.UnitType.Length);
            map.Add("dYHeight", this.YHeight, Collections.UnitType.Length);
            map.Add("dTopRadius", m_dTopRadius, Collections.UnitType.Length);
            map.Add("dBottomRadius", m_dBottomRadius, Collections.UnitType.Length);
            map.Add("dAriAngle", m_dAriAngle, Collections.UnitType.Angle);
            map.Add("nToolIndex", m_nToolIndex);
            map.Add("dFlankAngle", m_dFlankAngle, Collections.UnitType.Angle);

            return map;
        }
        //-------------------------------------------------
        // analyse a specified quader
        public override void Analyse(
            Quader quader, QuaderSide[] sides,
            out string[] messages)
        {
            // Starts with no messages; only the no-candidate branch below adds one.
            messages = new string[] { };

            // get a standard order
            List<AnalysedAriType> typeOrder = ClassificationAri.StandardTypeOrder();

            // A fresh engine on each call, so candidates from earlier runs never mix into the
            // ranking.
            ClassificationEngineAri engine = new ClassificationEngineAri();

            // first calculate the current classification
            classification.Calculate(quader);

            // now classify each side of the giving vector list sides
            AnalyzeForAllSides(quader, sides, typeOrder, engine);

            // After sorting, index 0 holds the candidate whose type comes earliest in the order;
            // among equal types it is the one with the largest cosine of Gamma.
            if (engine.Classifications.Count > 0)
            {
                // best classification will be at first position in list then
                classification = engine.Classifications[0];
            }
            else
            {
                // The previous side and the angles from the Calculate call above are kept; only
                // the type is reset.
                classification.Type = AnalysedAriType.None;
                messages = new string[] { "Could not analyse Ari." };
            }
        }
        //-------------------------------------------------
        public override bool IsEqualTo(AnalysedTool tool)
        {
            // Equality rests on the base class alone; the Ari dimensions and the classification
            // are not compared.
            return base.IsEqualTo(tool);
        }

        //-------------------------------------------------
        //
        // class to perform an analysis for a classification
        // ( contains params and result)
        // 
        //-------------------------------------------------
        private class ClassificationAri : ClassificationTool, ITransformable
        {
            /// <summary>
            /// Read from the map's nEndType; it picks the rule set in IsA and whether Calculate
            /// intersects along VecZ.
            /// </summary>
            int m_toolType;

            // underlying values by the alignment
            Point3d m_ptOrg;      // in case of distant tool used as VecZ plane	
            Point3d m_ptOnSurface;     // if distant tool the VecZ plane intersected with the side plane	
            Vector3d m_vecX, m_vecY, m_vecZ;

            // Initalized with given values
            QuaderSide m_eSide;

            // results
            AnalysedAriType m_type;
            /// <summary>
            /// Euler angles in radians, written by Calculate and tested in degrees by IsIt.
            /// </summary>
            double m_dAlfa;
            double m_dBeta;
            double m_dGamma;

            public int ToolType { get => m_toolType; set => m_toolType = value; }
            public Point3d Location { get => m_ptOrg; set => m_ptOrg = value; }
            public Vector3d VecZ { get => m_vecZ; set => m_vecZ = value; }
            public Vector3d VecY { get => m_vecY; set => m_vecY = value; }
            public Vector3d VecX { get => m_vecX; set => m_vecX = value; }
            public QuaderSide Side { get => m_eSide; set => m_eSide = value; }
            public AnalysedAriType Type { get => m_type; set => m_type = value; }
            public double Gamma { get => m_dGamma; set => m_dGamma = value; }
            public double Beta { get => m_dBeta; set => m_dBeta = value; }
            public double Alfa { get => m_dAlfa; set => m_dAlfa = value; }

            //------------------------
            // initialize undefined Classification
            public ClassificationAri()
            {
                // Unclassified until Classify runs; the side keeps its enum default value.
                m_type = AnalysedAriType.None;
            }
            //----------------------------
            public ClassificationAri(
                int toolType,
                Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ,
                QuaderSide side)
            {
                m_toolType = toolType;
                m_ptOrg = ptOrg;
                m_vecX = vecX;
                m_vecY = vecY;
                m_vecZ = vecZ;
                m_eSide = side;
                m_type = AnalysedAriType.None;
            }
            //----------------------------
            public ClassificationAri(ClassificationAri ch, QuaderSide side)
            {
                // Per-face candidate built from another classification: it copies only the inputs,
                // so the type is None and the angles stay zero until Calculate runs.
                m_toolType = ch.m_toolType;
                m_ptOrg = ch.m_ptOrg;
                m_vecX = ch.m_vecX;
                m_vecY = ch.m_vecY;
                m_vecZ = ch.m_vecZ;
                m_eSide = side;
                m_type = AnalysedAriType.None;
            }
            //----------------
            public void Calculate(Quader quaderBeam)
            {
                // plane which will be analyzed
                CoordSys csSide = quaderBeam.GetFaceCoordSys(m_eSide);

                // create plane to intersect on
                quaderBeam.GetFaceVectors(m_eSide, out Point3d ptFaceCenter, out Vector3d vecU, out Vector3d vecV, out Vector3d vecPerp);
                // Face plane through the face centre with vecPerp as its normal; only the
                // tool-type-1 branch intersects with it.
                Plane plnSurface = new Plane(ptFaceCenter, vecPerp);

                if (m_toolType == 1)	// distant tool
                {
                    // Line from the tool origin along VecZ, intersected with the face plane to get
                    // the surface point.
                    Line lnZDir = new Line(m_ptOrg, m_vecZ);

                    m_ptOnSurface = lnZDir.Intersect(plnSurface, 0);
                    CoordSys csTool = new CoordSys(m_ptOrg, m_vecX, m_vecY, m_vecZ);
                    // Both branches compute the same Euler angles of the tool system against the
                    // face system without range restriction; they differ only in the surface point
                    // they store.
                    CoordSys.GetEulerAngles(csSide, csTool, CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa, out m_dBeta, out m_dGamma);
                }
                else
                {
                    // Tool types other than 1 use the origin itself as the surface point.
                    m_ptOnSurface = m_ptOrg;
                    CoordSys csTool = new CoordSys(m_ptOrg, m_vecX, m_vecY, m_vecZ);
                    CoordSys.GetEulerAngles(csSide, csTool, CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa, out m_dBeta, out m_dGamma);
                }
            }
            //------------------
            // checks angle ranges in degree
            private bool IsIt(double[] dAlfa, double[] dBeta, double[] dGamma)
            {
                // Each stored radian angle is converted to degrees before being checked against
                // its range set, and the first angle that fails ends the test.
                if (!IsIn(dAlfa, Collections.UnitSystem.RadianToDegree(m_dAlfa))) return false;
                if (!IsIn(dBeta, Collections.UnitSystem.RadianToDegree(m_dBeta))) return false;
                if (!IsIn(dGamma, Collections.UnitSystem.RadianToDegree(m_dGamma))) return false;

                return true;
            }
            //------------------
            bool IsA(AnalysedAriType eType)
            {
                // Each tool type recognises only its own family plus None, which always matches
                // inside a known type; for example, tool type 0 asked about HeadPerpendicular
                // returns false. An unknown tool type returns false even for None.
                switch (m_toolType)
                {
                    case 0:
                        switch (eType)
                        {
                            case AnalysedAriType.TenonPerpendicular: return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0));
                            case AnalysedAriType.TenonSimpleAngled: return IsIt(Angles(), Angles(-90, 90), Angles(0));
                            case AnalysedAriType.TenonSimpleBeveled: return IsIt(Angles(-90, 90), Angles(), Angles(0));
                            case AnalysedAriType.TenonSimpleAngledTwisted: return IsIt(Angles(), Angles(-90, 90), Angles());
                            case AnalysedAriType.TenonCompound: return IsIt(Angles(), Angles(), Angles());
                            case AnalysedAriType.None: return true;        // always true
                            default: return false;
                        }
                    case 2:
                    case 3:
                        switch (eType)
                        {
                            case AnalysedAriType.HeadPerpendicular: return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0)); ;
                            case AnalysedAriType.HeadSimpleAngled: return IsIt(Angles(), Angles(-90, 90), Angles(0));
                            case AnalysedAriType.HeadSimpleBeveled: return IsIt(Angles(-90, 90), Angles(), Angles(0));
                            case AnalysedAriType.HeadSimpleAngledTwisted: return IsIt(Angles(), Angles(-90, 90), Angles());
                            case AnalysedAriType.HeadCompound: return IsIt(Angles(), Angles(), Angles());
                            case AnalysedAriType.None: return true;
                            default: return false;
                        }
                    case 1:
                        switch (eType)
                        {
                            case AnalysedAriType.Perpendicular: return IsIt(Angles(), Angles(0), Angles());
                            case AnalysedAriType.Rotated: return IsIt(Angles(-90, 90), Angles(), Angles());
                            case AnalysedAriType.Tilted: return IsIt(Angles(0, 180), Angles(), Angles());
                            case AnalysedAriType.Axis5: return IsIt(Angles(), Angles(), Angles());
                            case AnalysedAriType.None: return true;
                            default: return false;
                        }
                    default: return false;
                }

            }
            //-------------------
            public void Classify(IEnumerable<AnalysedAriType> typeOrder)
            {
                // The first match in typeOrder wins and stops the loop. Each miss resets the type
                // to None, so an order with no match leaves None; since StandardTypeOrder ends
                // with None, tool types 0 to 3 settle on None at worst.
                foreach (AnalysedAriType t in typeOrder)
                {
                    if (IsA(t))
                    {
                        m_type = t;
                        break;
                    }
                    else
                        m_type = AnalysedAriType.None;
                }
            }
            //-----------------
            public bool IsFemale()
            {
                switch (m_type)
                {
                    case AnalysedAriType.None : return true;

                    case AnalysedAriType.Perpendicular: return true;
                    case AnalysedAriType.Rotated: return true;
                    case AnalysedAriType.Tilted: return true;
                    case AnalysedAriType.Axis5: return true;

                    case AnalysedAriType.HeadPerpendicular: return true;
                    case AnalysedAriType.HeadSimpleAngled: return true;
                    case AnalysedAriType.HeadSimpleAngledTwisted: return true;
                    case AnalysedAriType.HeadSimpleBeveled: return true;
                    case AnalysedAriType.HeadCompound: return true;

                    case AnalysedAriType.TenonPerpendicular: return false;
                    case AnalysedAriType.TenonSimpleAngled: return false;
                    case AnalysedAriType.TenonSimpleAngledTwisted: return false;
                    case AnalysedAriType.TenonSimpleBeveled: return false;
                    case AnalysedAriType.TenonCompound: return false;
                    default:
                        return true;
                }
            }
            //-----------------
            public bool IsOnHead()
            {
                switch (m_type)
                {
                    case AnalysedAriType.None : return false;

                    case AnalysedAriType.Perpendicular: return false;
                    case AnalysedAriType.Rotated: return false;
                    case AnalysedAriType.Tilted: return false;
                    case AnalysedAriType.Axis5: return false;

                    case AnalysedAriType.HeadPerpendicular: return true;
                    case AnalysedAriType.HeadSimpleAngled: return true;
                    case AnalysedAriType.HeadSimpleAngledTwisted: return true;
                    case AnalysedAriType.HeadSimpleBeveled: return true;
                    case AnalysedAriType.HeadCompound: return true;

                    case AnalysedAriType.TenonPerpendicular: return true;
                    case AnalysedAriType.TenonSimpleAngled: return true;
                    case AnalysedAriType.TenonSimpleAngledTwisted: return true;
                    case AnalysedAriType.TenonSimpleBeveled: return true;
                    case AnalysedAriType.TenonCompound: return true;
                    default: return true;
                }
            }
            /// <summary>
            /// The order the engine ranks by: the tool-type-1 family, then head types, then tenon
            /// types, with None last as a catch-all. Within each family an earlier type wins
            /// whenever its ranges match, and each call returns a new list.
            /// </summary>
            public static List<AnalysedAriType> StandardTypeOrder()
            {
                return new List<AnalysedAriType>(new AnalysedAriType[] {
                    AnalysedAriType.Perpendicular,
                    AnalysedAriType.Rotated,
                    AnalysedAriType.Tilted,
                    AnalysedAriType.Axis5,
                    AnalysedAriType.HeadPerpendicular,
                    AnalysedAriType.HeadSimpleAngled,
                    AnalysedAriType.HeadSimpleBeveled,
                    AnalysedAriType.HeadSimpleAngledTwisted,
                    AnalysedAriType.HeadCompound,
                    AnalysedAriType.TenonPerpendicular,
                    AnalysedAriType.TenonSimpleAngled,
                    AnalysedAriType.TenonSimpleBeveled,
                    AnalysedAriType.TenonSimpleAngledTwisted,
                    AnalysedAriType.TenonCompound,
                    AnalysedAriType.None
                });
            }

            #region ITransformable Members

            /// <summary>
            /// Only the inputs move; side, type and angles are left as they are, and AnalysedAri
            /// clears its analysed flag so they get recomputed.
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
        //-------------------------------------------------
        //
        // Class to identify to classifications
        // analyzes a static tool to be evaluated against all its sides
        // a static Tool might be the one currently analyzed. For analysing we only have to compare as the
        // surfaces are not to be calculated again
        //
        //-------------------------------------------------
        private class ClassificationEngineAri
        {
            /// <summary>
            /// Bubble sort repeated until a full pass swaps nothing. Candidates of different types
            /// go in ascending position in typeOrder, and candidates of the same type go by
            /// descending cosine of Gamma.
            /// </summary>
            void Sort(List<AnalysedAriType> typeOrder)
            {
                bool bRepeat = true;

                // until sorting is done
                while (bRepeat)
                {
                    bRepeat = false;	// we assume to be done (nothing to change)

                    // for all elemnets
                    for (int i = 0; i < Classifications.Count - 1; i++)
                    {
                        // if same type we determine the best possible angle
                        if (OrderPosition(Classifications[i].Type, typeOrder) == OrderPosition(Classifications[i + 1].Type, typeOrder))
                        {
                            // Cosine is even, so twists of +30° and -30° rank equally, while a 0°
                            // twist (cos 1) moves ahead of a 30° one (cos 0.866).
                            if (Math.Cos(Classifications[i].Gamma) < Math.Cos(Classifications[i + 1].Gamma))
                            {
                                Swap(Classifications, i, i + 1);
                                bRepeat = true;
                            }
                        }
                        else
                        {
                            if (OrderPosition(Classifications[i].Type, typeOrder) > OrderPosition(Classifications[i + 1].Type, typeOrder))
                            {
                                Swap(Classifications, i, i + 1);
                                bRepeat = true;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Exchanges two list entries in place; used only by Sort.
            /// </summary>
            private void Swap(List<ClassificationAri> d, int i1, int i2)
            {
                ClassificationAri t = d[i1];

                d[i1] = d[i2];
                d[i2] = t;
            }
            //-------------
            int OrderPosition(AnalysedAriType eType, List<AnalysedAriType> typeOrder)
            {
                // Linear search giving a type's index in typeOrder.
                for (int i = 0; i < typeOrder.Count; i++)
                {
                    if (typeOrder[i] == eType)
                        return i;
                }
                // A type missing from typeOrder gets -1, which Sort places ahead of every listed
                // type.
                return -1;	// should not happen
            }
            //---------------------
            // analyse all classifications for a static tool
            // and then sort classifications by order
            public void Analyze(Quader quaderBeam, List<AnalysedAriType> typeOrder)
            {
                // Each candidate must be calculated before it is classified, and all must be
                // classified before sorting, because Sort reads Type and Gamma.
                for (int i = 0; i < Classifications.Count; i++)
                {
                    Classifications[i].Calculate(quaderBeam);
                    Classifications[i].Classify(typeOrder);
                }
                Sort(typeOrder);
            }
            /// <summary>
            /// Filled by AnalysedAri.AnalyzeForAllSides before Analyze runs; afterwards it is in
            /// ranked order with the best candidate first.
            /// </summary>
            public List<ClassificationAri> Classifications = new List<ClassificationAri>();
        }
    }
}

/*
 * Models a drilled hole with a conical entry and works out, on demand, which face of the beam's
 * quader the drill enters from. Changing the center, direction, radius, cone angle or candidate
 * sides clears the analysed flag. The next read of a derived property (ToolSide, Angle, Bevel,
 * Depth, StartPoint, SubType) reruns the analysis. The analysis builds one ClassificationConeDrill
 * candidate per side in toolSides. ClassificationEngine computes, classifies and sorts these
 * candidates, and the first one becomes the result. The geometry round-trips through an HsbMap,
 * which Clone also relies on.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using lordaLio.Geometry;
using lordaLio.Collections;


namespace lordaLio.BraneFen
{
    /// <summary>
    /// ToolType to define holes with conical entries.
    /// </summary><ToSeeAlso>
    ///  AnalysedTool</ToSeeAlso>
    public class AnalysedConeDrill
        : AnalysedTool
    {
        /// <summary>
        /// False after any change to geometry or candidate sides; every lazy getter calls Analyse
        /// while it is false.
        /// </summary>
        bool analysed;
        /// <summary>
        /// Holds the winning candidate after analysis; it is null until the first Analyse call, so
        /// the getters must analyse before dereferencing it.
        /// </summary>
        ClassificationConeDrill classification;
        /// <summary>
        /// Stays Invalid until Analyse converts the chosen side into a vector.
        /// </summary>
        Vector3d toolSideVector = Vector3d.Invalid;

        /// <summary>
        /// Tool direction -&gt; the opposite one along the normal of side.
        /// </summary><ToSeeAlso>
        /// AnalysedTool</ToSeeAlso>
        public Vector3d ToolSide
        {
            get
            {
                if (analysed == false)
                    this.Analyse();
                return toolSideVector;
            }
        }

        /// <summary>
        /// Determines on which side(s) the tool may be analysed. Changes there are applied when analysing.
        /// </summary><ToSeeAlso>
        /// AnalysedTool</ToSeeAlso>
        public QuaderSide[] ToolSides
        {
            get { return toolSides; }
            set 
            { 
                toolSides = value;
                // Invalidates the result so the new side set is used on the next read.
                analysed = false;
            }
        }

        /// <summary>
        /// Candidate faces in this order; because the engine's bubble sort swaps only on strict
        /// inequality, this order decides between equally ranked candidates.
        /// </summary>
        QuaderSide[] toolSides = new QuaderSide[] { QuaderSide.PositiveZ, QuaderSide.NegativeY, QuaderSide.NegativeZ, QuaderSide.PositiveY, QuaderSide.NegativeX, QuaderSide.PositiveX };
        
        private class ClassificationConeDrill
            : ClassificationTool
        {
            AnalysedConeDrillType type;							//vorklassifiziert
            QuaderSide side;

            Point3d Center;
            Vector3d Direction;
            double Radius;
            double ConeAngle;

            /// <summary>
            /// Euler angles in radians relative to the face coordinate system, and the signed
            /// depth, all filled by Calculate.
            /// </summary>
            double m_dAlfa;
            double m_dBeta;
            double m_dDepth;
            Point3d ptStart;

            public Point3d StartPoint
            {
                get { return ptStart; }
            }

            public double Angle
            {
                get { return m_dAlfa; }
            }

            public double Bevel
            {
                get { return m_dBeta; }
            }

            public double Depth
            {
                get { return m_dDepth; }
            }

            public AnalysedConeDrillType Type
            {
                get { return type; }
                set { type = value; }
            }

            public QuaderSide Side
            {
                get { return side; }
            }

            public ClassificationConeDrill()
            {
                type = AnalysedConeDrillType.None;
                Center = Point3d.WorldOrigin;
                ptStart = Point3d.WorldOrigin;
                Direction = Vector3d.WorldX;
                side = QuaderSide.NegativeY;
            }

            /// <summary>
            /// The side is fixed per candidate; Set can later refresh the geometry but never the
            /// side.
            /// </summary>
            public ClassificationConeDrill(Point3d center, Vector3d dir, double radius, double coneAngle, QuaderSide side)
            {
                type = AnalysedConeDrillType.None;

                this.side = side;
                Set(center, dir, radius, coneAngle);
            }

            public void Set(Point3d center, Vector3d dir, double radius, double coneAngle)
            {
                Center = center;
                Direction = dir;
                Radius = radius;
                ConeAngle = coneAngle;
            }

            /// <summary>
            /// Compares the absolute value against 0, PI/2, PI and 3*PI/2 only, so -PI/2 counts as
            /// Cartesian while 2*PI does not.
            /// </summary>
            static private bool IsACartesianAngle(double val)
            {
                const double dTolerance = 0.00017453292519943294;

                double dVal = Math.Abs(val);
                if (dVal < dTolerance)
                    return true;
                if (Math.Abs(dVal - Math.PI / 2.0) < dTolerance)
                    return true;
                if (Math.Abs(dVal - Math.PI) < dTolerance)
                    return true;
                if (Math.Abs(dVal - Math.PI * 3.0 / 2.0) < dTolerance)
                    return true;
                return false;
            }

            /// <summary>
            /// Returns false when the face vectors are unavailable or the reversed drill axis
            /// misses the face plane; in both cases the start point, depth and angles keep their
            /// previous values.
            /// </summary>
            public bool Calculate(Quader quaderBeam)
            {

                // Depth and angles are measured along the reversed drill direction, i.e. from the
                // hole center back toward the entry face.
                Vector3d vecToolSide = -Direction;
                vecToolSide.Normalize();

                // The face frame is fetched before the success check because it is needed later
                // for the Euler angles.
                CoordSys csFace = quaderBeam.GetFaceCoordSys(side);

                if (!quaderBeam.GetFaceVectors(side, out Point3d ptFace, out Vector3d _, out Vector3d _, out Vector3d vecNormal))
                    return false;
                Plane plFace = new Plane(ptFace, vecNormal);

                Line ln = new Line(this.Center, vecToolSide);

                if (!ln.HasIntersection(plFace))
                    return false;

                ptStart = ln.Intersect(plFace, 0.0);

                // Signed projection of center-to-start onto the reversed axis; it is negative when
                // the face lies ahead of the drill rather than behind it.
                m_dDepth = vecToolSide.DotProduct((Vector3d)(ptStart - (Vector3d)Center));
                // For non-Cartesian cone angles the conical part is added, e.g. radius 5 and cone
                // angle PI/4 gives 5 / tan(PI/4) = 5 extra depth; Cartesian angles are skipped,
                // where tan is zero or undefined.
                if (!IsACartesianAngle(ConeAngle))
                    m_dDepth += Radius / Math.Tan(ConeAngle);

                // Vec to Angles
                Vector3d vecX = vecToolSide.APerpendicularOne();
                // The Z axis is the reversed drill direction, and Y = Z x X completes the frame
                // from the chosen perpendicular X.
                Vector3d vecY = vecToolSide.CrossProduct(vecX);
                CoordSys csCyl = new CoordSys(Center, vecX, vecY, vecToolSide);
                // Only the first two angles of the face-to-drill rotation are kept; the third is
                // discarded.
                CoordSys.GetEulerAngles(csFace, csCyl, CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa, out m_dBeta, out _);

                // Zeroing alfa for near-zero beta lets the Perpendicular test in IsA, which
                // demands both angles at 0, match a hole square to the face.
                if (Math.Abs(m_dBeta) < 1e-3)		// if it's almost perpendicular ==> it's perpendicular
                    m_dAlfa = 0;

                return true;
            }

            /// <summary>
            /// Converts both stored radian angles to degrees and requires each to pass its own
            /// allowed set.
            /// </summary>
            bool IsIt(double[] dAlfa, double[] dBeta)
            {		// Angles achten auf Vorzeichenkonvention!!!
                if (!IsIn(dAlfa, UnitSystem.RadianToDegree(m_dAlfa)))
                    return false;
                if (!IsIn(dBeta, UnitSystem.RadianToDegree(m_dBeta)))
                    return false;
                return true;
            }

            /// <summary>
            /// Each type lists the alfa and beta sets it accepts; None accepts every candidate, and
            /// an unlisted enum value returns false.
            /// </summary>
            bool IsA(AnalysedConeDrillType eType)
            {
                switch (eType)
                {
                    case AnalysedConeDrillType.Perpendicular:
                        return (IsIt(Angles(0.0), Angles(0.0)));
                    case AnalysedConeDrillType.Rotated:
                        return (IsIt(Angles(-90.0, 90.0), Angles()));
                    case AnalysedConeDrillType.Tilted:
                        return (IsIt(Angles(0.0, 180.0), Angles()));
                    case AnalysedConeDrillType.Head:
                        return (IsIt(Angles(-90.0, 90.0), Angles(-90.0, 90.0)));
                    case AnalysedConeDrillType.Axis5:
                        return (IsIt(Angles(), Angles()));
                    case AnalysedConeDrillType.None:
                        return true;
                    default:
                        break;
                }
                return false;
            }

            /// <summary>
            /// The list order is the test order in Classify, and the second number is the group
            /// used as a sort weight; Rotated and Tilted share group 3, so they rank alike.
            /// </summary>
            static public List<SortTableEntry<AnalysedConeDrillType>> StandardTypeOrder()
            {
                return new List<SortTableEntry<AnalysedConeDrillType>>
                    (new SortTableEntry<AnalysedConeDrillType>[] {
					    new SortTableEntry<AnalysedConeDrillType>(AnalysedConeDrillType.Perpendicular,1),
					    new SortTableEntry<AnalysedConeDrillType>(AnalysedConeDrillType.Head,2),
					    new SortTableEntry<AnalysedConeDrillType>(AnalysedConeDrillType.Rotated,3),
					    new SortTableEntry<AnalysedConeDrillType>(AnalysedConeDrillType.Tilted,3),
					    new SortTableEntry<AnalysedConeDrillType>(AnalysedConeDrillType.Axis5,4),
					    new SortTableEntry<AnalysedConeDrillType>(AnalysedConeDrillType.None,5) });
            }

            /// <summary>
            /// A depth below minus the point tolerance marks the face as lying in front of the
            /// drill, so that side cannot be an entry and becomes None.
            /// </summary>
            public void Classify(IEnumerable<SortTableEntry<AnalysedConeDrillType>> typeOrder)
            {
                if (m_dDepth < -Tolerance.TheGlobal.EqualPoint)
                    type = AnalysedConeDrillType.None;
                else
                {
                    // The first type in typeOrder that matches wins, so the order turns
                    // overlapping acceptance sets into one answer.
                    foreach (var entry in typeOrder)
                    {
                        if (IsA(entry.Type))
                        {
                            type = entry.Type;
                            return;
                        }
                    }
                    // Reached only if the order lacks None, since None always matches.
                    type = AnalysedConeDrillType.None;
                }
            }
        }

        private class ClassificationEngine
        {
            /// <summary>
            /// Filled by AnalyzeForAllSides; after Analyze it holds only sides that produced an
            /// intersection, best first.
            /// </summary>
            public List<ClassificationConeDrill> m_array = new List<ClassificationConeDrill>();

            /// <summary>
            /// Bubble sort that repeats passes until none swaps; it ranks by group times absolute
            /// depth.
            /// </summary>
            private void Sort(IList<SortTableEntry<AnalysedConeDrillType>> typeOrder,
                             double dCriteria)
            {
                bool bSwapped = true;

                while (bSwapped)
                {
		            bSwapped = false;

                    for (int i = 0; i < m_array.Count()-1; i++)
			        {
				        // Lower keys rank first, e.g. Perpendicular (group 1) at depth 20 gives
				        // 20, while Head (group 2) at depth 8 gives 16, so the Head side wins.
				        double sortKey = OrderPosition(m_array[i].Type,typeOrder) * Math.Abs(m_array[i].Depth);
				        double nextSortKey = OrderPosition(m_array[i+1].Type,typeOrder) * Math.Abs(m_array[i+1].Depth);

				        // None candidates move behind any classified one regardless of key, which
				        // keeps all None entries at the end.
				        if (	m_array[i].Type == AnalysedConeDrillType.None &&
					        m_array[i+1].Type != AnalysedConeDrillType.None)
				        {
					        Swap(m_array,i,i+1);
					        bSwapped = true;
				        }
				        else
				        {
					        if (	m_array[i].Type != AnalysedConeDrillType.None &&
						        m_array[i+1].Type == AnalysedConeDrillType.None)
						        continue;

					        // Ties within tolerance fall back to the plain depth, and the
					        // shallower candidate goes first.
					        if (Tolerance.AreValuesEqual(sortKey, nextSortKey))
					        {
						        double sideCriteria = (m_array[i].Side == QuaderSide.PositiveX || m_array[i].Side == QuaderSide.NegativeX)
										        ? dCriteria : 0.0;

						        // The 0.001 margin keeps near-equal depths in their existing side
						        // order.
						        if (m_array[i].Depth + sideCriteria > m_array[i+1].Depth + sideCriteria + 0.001)
						        {
							        Swap(m_array,i,i+1);
							        bSwapped = true;
						        }
					        }
					        else
					        {
						        if (sortKey > nextSortKey)
						        {
							        Swap(m_array,i,i+1);
							        bSwapped = true;
						        }
					        }
				        }
			        }
		        }
            }

            /// <summary>
            /// Exchanges the two list entries in place.
            /// </summary>
            private void Swap(List<ClassificationConeDrill> d, int i1, int i2)
            {
                ClassificationConeDrill ct1 = d[i2];
                ClassificationConeDrill ct2 = d[i1];

                d[i1] = ct1;
                d[i2] = ct2;
            }

            /// <summary>
            /// Iterates backward so that RemoveAt does not shift entries not yet visited; failing
            /// sides are dropped, the rest are classified, and the whole list is then sorted.
            /// </summary>
            public void Analyze(Quader quaderBeam, IList<SortTableEntry<AnalysedConeDrillType>> typeOrder, double dCriteria)
            {
                for (int i = m_array.Count() - 1; i >= 0; i--)
                {
                    if (!m_array[i].Calculate(quaderBeam))
                        m_array.RemoveAt(i);
                    else
                        m_array[i].Classify(typeOrder);
                }

                this.Sort(typeOrder, dCriteria);
            }

            /// <summary>
            /// Returns the group number of the first entry for the type, or -1 if the type is
            /// absent.
            /// </summary>
            int OrderPosition(AnalysedConeDrillType type, IList<SortTableEntry<AnalysedConeDrillType>> typeOrder)
            {
                foreach (var entry in typeOrder)
                {
                    if (entry.Type == type)
                        return entry.Group;
                }
                return -1;
            }
        }

        /// <summary>
        /// Creates one candidate per listed side from the current geometry; duplicate sides yield
        /// duplicate candidates, and the method always returns true.
        /// </summary>
        private bool AnalyzeForAllSides(Quader quader, QuaderSide[] sides, IList<SortTableEntry<AnalysedConeDrillType>> typeOrder, ClassificationEngine engine)
        {
            foreach (var side in sides)
            {
                ClassificationConeDrill class1 = new ClassificationConeDrill(Center, Direction, Radius, ConeAngle, side);
                engine.m_array.Add(class1);
            }
            engine.Analyze(quader, typeOrder, 0.0);

            return true;
        }

        /// <summary>
        /// Gets the angle of rotion (cardanic angle) around the tool axis after having rotated the tool to its final position.
        /// </summary><ToSeeAlso>
        /// AnalysedTool</ToSeeAlso>
        [UnitType(UnitType.Angle)]
        public double Angle
        {
            // Returns alfa in radians from the winning candidate.
            get
            {
                if (analysed == false)
                    this.Analyse();
                return classification.Angle;
            }
        }

        /// <summary>
        /// Gets the type of the tool refining the tool type by analysing how it approaches its target
        /// </summary>
        /// <ToSeeAlso>AnalysedTool</ToSeeAlso>
        public AnalysedConeDrillType SubType
        {
            get 
            {
                if (analysed == false)
                    this.Analyse();
                return classification.Type;
            }
        }

        /// <summary>
        /// Analyzes the tool on all valid quader sides
        /// </summary><ToSeeAlso>AnalysedTool</ToSeeAlso>
        private void Analyse()
        {
            // Uses the base class quader and the current candidate sides; messages are discarded
            // here.
            string[] messages;
            this.Analyse(BeamQuader, toolSides, out messages);
            analysed = true;
            // Converted after analysis so the vector matches the final classification, including
            // the fallback side if no candidate survived.
            toolSideVector = BeamQuader.SideToVector(classification.Side);
        }
        
        /// <summary>
        /// Gets the rotion of the tool (parallel to beam X-Axis) around the local Y-Axis
        /// </summary><ToSeeAlso>AnalysedTool</ToSeeAlso>
        [UnitType(UnitType.Angle)]
        public double Bevel
        {
            get 
            {
                if (analysed == false)
                    this.Analyse();
                return classification.Bevel;
            }
        }

        /// <summary>
        /// Gets the distance of the start of the tool to the surface 
        /// </summary><ToSeeAlso>AnalysedTool</ToSeeAlso>
        [UnitType(UnitType.Length)]
        public double Depth
        {
            get 
            {
                if (analysed == false)
                    this.Analyse();
                return classification.Depth;
            }
        }

        /// <summary>
        /// Gets the point defining the exact beginning of the tool (Start point = point of first contact of the tool with the surface.)
        /// </summary><ToSeeAlso>AnalysedTool</ToSeeAlso>
        public Point3d StartPoint
        {
            get 
            {
                if (analysed == false)
                    this.Analyse();
                return classification.StartPoint;
            }
        }

        /// <summary>
        /// Current Hole Radius
        /// </summary>
        [UnitType(UnitType.Length)]
        public double Radius
        {
            get { return radius; }
            // Each geometry setter clears the flag so derived values are recomputed.
            set { radius = value; analysed = false; }
        }
        double radius;

        /// <summary>
        /// Cone Angle of the hole in radians. Cartesian angles (multiples of PI/2) do not add a conical entry to the depth.
        /// </summary>
        [UnitType(UnitType.Angle)]
        public double ConeAngle
        {
            get { return coneAngle; }
            set { coneAngle = value; analysed = false; }
        }
        double coneAngle;

        /// <summary>
        /// Current Center Point of Hole.
        /// </summary>
        public Point3d Center
        {
            get { return center; }
            set { center = value; analysed = false; }
        }
        Point3d center;
        /// <summary>
        /// Direction of the hole.
        /// </summary>
        public Vector3d Direction
        {
            get { return direction; }
            set { direction = value; analysed = false; }
        }
        Vector3d direction;

        /// <summary>
        /// Initializes a new instance of AnalysedConeDrill.
        /// </summary><ToSeeAlso>
        ///  AnalysedConeDrill AnalysedConeDrill#ConeAngle AnalysedConeDrill#Center AnalysedConeDrill#Radius AnalysedConeDrill#Direction</ToSeeAlso>
        public AnalysedConeDrill(HsbMap map)
			: base(map)
		{
            // The keys must match those written in ConvertToMap, or Clone loses data.
            Point3d ptCenter = map.GetPoint3d("ptCenter");
            Vector3d vecDir = map.GetVector3d("vecDir");
            double dRadius = map.GetDouble("dRadius");
            double dConeAngle = map.GetDouble("dConeAngle");

            // Assigned through the properties, which also clear the analysed flag.
            this.Center = ptCenter;
			this.Direction = vecDir;
			this.Radius = dRadius;
			this.ConeAngle = dConeAngle;
		}

		/// <summary>
        /// Initializes a new instance of the AnalysedConeDrill class for the specified beam.
        /// </summary><ToSeeAlso>AnalysedConeDrill</ToSeeAlso>
        public AnalysedConeDrill(
			GenBeam gb, 
			Point3d center, 
			Vector3d dir, 
			double radius,
			double coneAngle
		)
			: base(gb)
		{
			this.Center = center;
			this.Direction = dir;
			this.Radius = radius;
			this.ConeAngle = coneAngle;
		}

		/// <summary>
		/// Converts the tool to a corresponding HsbMap.
		/// </summary>
		public override HsbMap ConvertToMap()
		{
			// Stores a MAV entry, merges the base map, and then adds the hole geometry with unit
			// types for length and angle.
			HsbMap map = new HsbMap(MapType.Object) { 
				{ "MAV", 1 },
				base.ConvertToMap(),
				{ "ptCenter", Center },
				{ "vecDir", Direction },
				{ "dRadius", Radius, UnitType.Length },
				{ "dConeAngle", ConeAngle, UnitType.Angle }
			};
			map.Key = "AnalysedConeDrill";

			return map;
		}

		/// <summary>
		/// Transforms the tool by the specified coordinate system
		/// </summary><ToSeeAlso>
		/// AnalysedConeDrill</ToSeeAlso>
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			Center = coordSys.TransformPoint(Center);
            // Keeps Direction at unit length after the transform.
            Direction = coordSys.TransformVector(Direction).Normalized();
            analysed = false;
        }

		/// <summary>
		/// Transforms the tool along the specified vector.
		/// </summary><ToSeeAlso>
		/// AnalysedConeDrill</ToSeeAlso>
		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			// A translation moves only the center, since the direction is unaffected.
			Center += vector;
            analysed = false;
        }

		/// <summary>
		/// Creates a clone of the tool
		/// </summary>
		public override object Clone()
		{
			// Copies through the map round trip, then assigns GenBeam on the new instance.
			return new AnalysedConeDrill(this.ConvertToMap()) { GenBeam = this.GenBeam };
		}

		/// <summary>
		/// Analyzes the tool on the specified quader.
		/// </summary>
		/// <param name="quader">The tool quader.</param>
		/// <param name="sides">The tool's applicable quader sides.</param>
		/// <param name="messages">Error messages may will be listed in this.</param>
		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
		{
			messages = new string[0];

			// The first call creates a fallback classification on NegativeY; later calls refresh
			// the existing one with the current geometry.
			if (this.classification == null)
				classification = new ClassificationConeDrill(Center, Direction, Radius, ConeAngle, QuaderSide.NegativeY);
			else
				classification.Set(Center, Direction, Radius, ConeAngle);

            List<SortTableEntry<AnalysedConeDrillType>> typeOrder = AnalysedConeDrill.ClassificationConeDrill.StandardTypeOrder();
			ClassificationEngine engine = new ClassificationEngine();
			// Its result is ignored; this only refreshes the fallback's values in case no side
			// candidate survives.
			classification.Calculate(quader);

			// This never returns early, since AnalyzeForAllSides always returns true.
			if (!AnalyzeForAllSides(quader, sides, typeOrder, engine))
				return;

			// The sort put the preferred candidate first.
			if (engine.m_array.Count > 0)
				classification = engine.m_array[0];
			else
			{
				// No side intersected, so the fallback stays, typed None, and one message reports
				// the failure.
				classification.Type = AnalysedConeDrillType.None;
				messages = new string[1] { "Could not analyse drill." };
			}
		}

		/// <summary>
		/// Determines whether two instaces of the class are equal.
		/// </summary>
		public override bool IsEqualTo(AnalysedTool tool)
		{
			// Compares only what the base class compares; center, direction, radius and cone angle
			// are not checked here.
			return base.IsEqualTo(tool);
		}
	}
}

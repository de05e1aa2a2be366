namespace lordaLio.BraneFen
{
    #region Usings
    using System.Collections.Generic;
	using System.Linq;
	using lordaLio.Collections;
	using lordaLio.Geometry;
	#endregion

	/// <summary>
	/// Define a chamfer that will be/was cutted.
	/// <para>
	/// The AnalysisType will determine the subtype of this chamfer.
	/// </para>
	/// </summary>
	public class AnalysedChamfer : AnalysedTool
	{
		// sides to be calculated 
		private QuaderSide[] toolSides =
			new QuaderSide[] { QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.PositiveZ, QuaderSide.NegativeZ };

		#region Private Fields

		/// <summary>
		/// Private classification structure
		/// </summary>
		private ClassificationChamfer m_classification = new ClassificationChamfer();

		/// <summary>
		/// Helper field for the classification processe
		/// </summary>
		private bool analysed;
		/// <summary>
		/// Cached result of Analyse; only valid while analysed is true, so every mutator that can
		/// change the outcome resets that flag.
		/// </summary>
		private Vector3d toolSideVector;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="AnalysedChamfer"/> object.
		/// </summary>
		public AnalysedChamfer()
		{
			analysed = false;
			Pt1 = new Point3d(0.0, 0.0, 0.0);
			Pt2 = new Point3d(0.0, 0.0, 0.0);
			Depth = 0.0;
			Feed = AnalysedChamferFeedType.ChamferRound;
			ChamferEdges = new List<Vector3d>();
		}

		/// <summary>
		/// Creates a new <see cref="AnalysedChamfer"/> from a map.
		/// </summary>
		/// <param name="map">The mapped entry.</param>
		public AnalysedChamfer(HsbMap map) : base(map)
		{
			analysed = false;
			Pt1 = map.GetPoint3d("pt1");
			Pt2 = map.GetPoint3d("pt2");
			Depth = map.Get("dDepth", 0.0);
			// The feed is stored as its integer enum value, so a missing key gives the enum member
			// with value 0.
			Feed = (AnalysedChamferFeedType)map.Get("nFeed", 0);
			ChamferEdges = new List<Vector3d>();
			// Edges are stored under keys vecEdge1 to vecEdge4; missing keys are skipped, so the
			// list may hold fewer than four entries.
			for (var i = 1; i <= 4; i++)
			{
				var key = "vecEdge" + i;
				if (map.ContainsKey(key))
					ChamferEdges.Add(map.GetVector3d(key));
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the subtype of the AnalysedChamfer.
		/// </summary>
		/// <value>The subtype.</value>
		/// <remarks>The result will depend on the list of surveyed sides.</remarks>
		public AnalysedChamferType SubType
		{
			get
			{
				// Analysis is lazy: the first read after construction, a transform or a ToolSides
				// change reruns it; later reads reuse the cached classification.
				if (analysed == false) Analyse();
				return m_classification.m_eType;
			}
		}

		/// <summary>
		/// The beam face side onto which the tool lies or surrounds.
		/// </summary>
		public  Vector3d ToolSide {
			get {
				if (analysed == false) Analyse();
				return toolSideVector;
			}
		}

		/// <summary>
		/// Gets or sets the tool sides to be checked.
		/// </summary>
		/// <value>The tool sides.</value>
		public QuaderSide[] ToolSides
		{
			get => toolSides;
            set {
				// Changing the candidate sides invalidates the cached subtype and tool side.
				toolSides = value;
				analysed = false;
			}
		}


		/// <summary>
		/// The point 1
		/// </summary>
		public Point3d Pt1 { get; set; }

		/// <summary>
		/// The point 2
		/// </summary>
		public Point3d Pt2 { get; set; }

		/// <summary>
		/// The depth of the chamfer.
		/// <para>If the depth is zero, the depth is infinite</para>
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Depth { get; set; }

		/// <summary>
		/// The feed of the chamfer.
		/// </summary>
		public AnalysedChamferFeedType Feed { get; set; }

		/// <summary>
		/// The chamfer edges.
		/// </summary>
		public List<Vector3d> ChamferEdges { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Convert this AnalysedChamfer to a HsbMap.
		/// </summary>
		/// <returns>The converted <see cref="HsbMap"/> object.</returns>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedChamfer")
			{
				{"MAV", 1},
				base.ConvertToMap()
			};

			map.SetAddPoint3d("pt1", Pt1);
			map.SetAddPoint3d("pt2", Pt2);
			map.Add("dDepth", Depth, UnitType.Length);
			map.Add("nFeed", (int)Feed);
			// Always writes four edge keys, padding with Vector3d.Zero; on reload those zero
			// vectors come back as edges, and Calculate skips them because their squared length is
			// below 0.01.
			for (var i = 0; i < 4; i++)
			{
				var edge = ChamferEdges.Count() > i ? ChamferEdges[i] : Vector3d.Zero;
				map.SetAddVector3d("vecEdge" + (i + 1), edge);
			}
			return map;
		}

		/// <summary>
		/// Function to start the analyzing process.
		/// </summary>
		public void Analyse()
		{
			Analyse(BeamQuader, toolSides, out var arMessages);
			analysed = true;
			// Sets the flag before deriving the vector; m_eSide of the winning classification
			// decides which face vector is reported.
			toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
		}

		/// <summary>
		/// Private function that loops on the param list with 
		/// tool sides and creates a different 
		/// classification parameter for each option.
		/// </summary>
		/// <param name="arSides"></param>
		/// <param name="typeOrder"></param>
		/// <param name="engine"></param>
		/// <returns></returns>
		private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides,
			List<AnalysedChamferType> typeOrder,
			ClassificationEngineChamfer engine)
		{
			for (var i = 0; i < arSides.Length; i++)
			{
				var eSide = arSides[i];
				// Every candidate shares the same edge list instance, so no copy is made per side.
				var classification = new ClassificationChamfer(m_classification.m_vecChamferEdges, eSide);
				engine.m_array.Add(classification);
			}
			engine.Analyze(qdrBeam, typeOrder);
			return true;
		}

		/// <summary>
		/// The main function to analyse a tool and to give back the sub type.
		/// </summary>
		/// <param name="qdrBeam">The quader beam to determine the 
		/// correspond subtype with the given beam.</param>
		/// <param name="arSides">List with quader sides 
		/// to consider while analyzing.</param>
		/// <param name="arMessages">List with occurred error 
		/// messages while analyzing.</param>
		public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
		{
			arMessages = new string[0];

			// Handing over the live ChamferEdges list means later edits to it are seen by this
			// classification.
			m_classification.m_vecChamferEdges = ChamferEdges;
			var typeOrder = ClassificationChamfer.StandardTypeOrder();
			var engine = new ClassificationEngineChamfer();
			m_classification.Calculate(qdrBeam);
			if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
				return;
			// After sorting, index 0 holds the candidate whose type ranks first; with an empty
			// side list the type falls back to None.
			if (engine.m_array.Count > 0)
				m_classification = engine.m_array[0];
            else
            {
				m_classification.m_eType = AnalysedChamferType.None;
			}
		}

		/// <summary>
		/// Transform the beam by a coord sys to the new beam position.
		/// </summary>
		/// <param name="coordSys">The coordinate system.</param>
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);


			Pt1.TransformBy(coordSys);
			Pt2.TransformBy(coordSys);
			for (var i = 0; i < ChamferEdges.Count(); i++)
            {
				ChamferEdges[i].TransformBy(coordSys);
			}

			// Geometry changed, so the cached classification must be recomputed on next access.
			analysed = false;
		}

		/// <summary>
		/// Transform the beam by a vector to the new beam position.
		/// </summary>
		/// <param name="vector">The vector to move.</param>
		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);


			Pt1.TransformBy(vector);
			Pt2.TransformBy(vector);
			for (var i = 0; i < ChamferEdges.Count(); i++)
			{
				ChamferEdges[i].TransformBy(vector);
			}

			analysed = false;
		}

		/// <summary>
		/// Clone this AnalysedChamfer.
		/// </summary>
		/// <returns>A clone of the AnalysedChamfer object.</returns>
		public override object Clone()
		{
			// Cloning goes through the map, so only what ConvertToMap writes survives; GenBeam is
			// copied over explicitly.
			var tool = new AnalysedChamfer(ConvertToMap())
			{
				GenBeam = GenBeam
			};
			return tool;
		}

		/// <summary>
		/// Determine whether the specified AnalysedTool is equal to this tool.
		/// </summary>
		/// <param name="tool">The AnalysedTool to compare with this tool.</param>
		/// <returns><c>true</c> if the specified AnalysedTool is equal to this tool
		/// otherwise, <c>false</c>.</returns>
		public override bool IsEqualTo(AnalysedTool tool)
        {
            return base.IsEqualTo(tool);
        }

		#endregion

		#region Klassifizierung

		/// <summary>
		/// Help class
		/// </summary>
		private class ClassificationEngineChamfer
		{
			/// <summary>
			/// List with classification classes
			/// </summary>
			public List<ClassificationChamfer> m_array =
				new List<ClassificationChamfer>();

			/// <summary>
			/// Sort the classification classes
			/// </summary>
			/// <param name="typeOrder"> The classification type order
			/// e.g., AnalysedChamferType.ExposedSide, AnalysedChamferType.OtherSide, AnalysedChamferType.None
			/// </param>
			public void Sort(List<AnalysedChamferType> typeOrder)
			{
				var bDie = true;
				// Bubble sort: repeats passes until one pass makes no swap, so equal ranks keep
				// their side order and the first listed side wins ties.
				while (bDie)
				{
					bDie = false;
					for (var i = 0; i < m_array.Count - 1; i++)
					{
						var iOrderInd1 = OrderPosition(m_array[i].m_eType, typeOrder);
						var iOrderInd2 = OrderPosition(m_array[i + 1].m_eType, typeOrder);
						if (iOrderInd1 > iOrderInd2)
						{
							Swap(m_array, i, i + 1);
							bDie = true;
						}
					}
				}
			}

			/// <summary>
			/// Swap the classification classes
			/// </summary>
			/// <param name="d">The classification class alias</param>
			/// <param name="i1">Index 1</param>
			/// <param name="i2">Index 2</param>
			private void Swap(List<ClassificationChamfer> d, int i1, int i2)
			{
				var w = d[i1];
				d[i1] = d[i2];
				d[i2] = w;
			}

			/// <summary>
			/// Check wich classification match the type 
			/// </summary>
			/// <param name="quaderBeam"> The border form beam</param>
			/// <param name="typeOrder"> The order how the 
			/// classifications should be made.
			/// </param>
			public void Analyze(Quader quaderBeam, List<AnalysedChamferType> typeOrder)
			{
				for (var i = 0; i < m_array.Count; i++)
				{
					m_array[i].Calculate(quaderBeam);
				}
				Sort(typeOrder);
			}

			/// <summary>
			/// Order position
			/// </summary>
			/// <param name="eType">chamfer type</param>
			/// <param name="typeOrder">order list</param>
			/// <returns></returns>
			private int OrderPosition(AnalysedChamferType eType, List<AnalysedChamferType> typeOrder)
			{
				for (var i = 0; i < typeOrder.Count; i++)
				{
					// The rank is the index in typeOrder, not the enum's own numeric value; types
					// absent from the list rank -1 and sort first.
					if (typeOrder[i] == eType)
						return i;
				}
				return -1;
			}
		}

		/// <summary>
		/// Classifying the AnalyzedBeam for tools
		/// </summary>
		private class ClassificationChamfer : ClassificationTool
		{
			#region Fields

			/// <summary>
			/// Classifing type: exposed side, other side
			/// </summary>
			public AnalysedChamferType m_eType;

			/// <summary>
			/// Beam side
			/// </summary>
			public QuaderSide m_eSide;

			/// <summary>
			/// Edges
			/// </summary>
			public List<Vector3d> m_vecChamferEdges;

			#endregion


			#region Constructors

			/// <summary>
			/// Standard constructor
			/// </summary>
			public ClassificationChamfer()
			{
				m_eType = AnalysedChamferType.None;
				m_eSide = QuaderSide.None;
				m_vecChamferEdges = new List<Vector3d>();
			}

			/// <summary>
			/// User constructor
			/// </summary>
			/// <param name="vecChamferEdges">The chamfer edges vector.</param>
			/// <param name="eSide">beam side</param>
			public ClassificationChamfer(List<Vector3d> vecChamferEdges, QuaderSide eSide)
			{
				m_eType = AnalysedChamferType.None;
				m_eSide = eSide;
				m_vecChamferEdges = vecChamferEdges;
			}

			#endregion


			#region Methods

			/// <summary>
			/// Classifing function for AnalysedChamfer.
			/// </summary>
			/// <param name="quaderBeam">Beam Quader.</param>
			public void Calculate(Quader quaderBeam)
			{
				// Reset first so a missing face or a non-diagonal edge leaves the type at None.
				m_eType = AnalysedChamferType.None;
				if (m_eSide == QuaderSide.None)
					return;

				var f = quaderBeam.GetFaceCoordSys(m_eSide);

				// beam direction vector
				if (f == null)
					return;

				quaderBeam.GetFaceVectors(m_eSide, out _, out _, out _, out var vecDir);

				// A chamfer edge must lie along one of the two 45-degree diagonals of the cross
				// section, that is along VecY+VecZ or VecY-VecZ.
				var vecParallel1 = quaderBeam.VecY + quaderBeam.VecZ;
				var vecParallel2 = quaderBeam.VecY - quaderBeam.VecZ;

				for (var i = 0; i < m_vecChamferEdges.Count(); i++)
				{
					// Near-zero vectors, such as the padding written by ConvertToMap, are ignored
					// rather than rejecting the chamfer.
					if (m_vecChamferEdges[i].LengthSquared() < 0.01)
						continue;
					// One edge off both diagonals makes the whole chamfer None, even if earlier
					// edges matched.
					if (!m_vecChamferEdges[i].IsParallelTo(vecParallel1) &&
					    !m_vecChamferEdges[i].IsParallelTo(vecParallel2))
					{
						m_eType = AnalysedChamferType.None;
						return;
					}

					// A positive dot product with the face normal means the edge points toward
					// this face; ExposedSide wins once set and is never downgraded to OtherSide.
					var dp = vecDir.DotProduct(m_vecChamferEdges[i]);
					if (dp > 0)
						m_eType = AnalysedChamferType.ExposedSide;
					else if (m_eType != AnalysedChamferType.ExposedSide)
						m_eType = AnalysedChamferType.OtherSide;
				}
			}

			/// <summary>
            /// Standard Order type
			/// </summary>
            /// <remarks>All types are listed 
			/// with exposed side type with higher priority </remarks>
            /// <returns> Sorted type list</returns>
			public static List<AnalysedChamferType> StandardTypeOrder()
			{
				return new List<AnalysedChamferType>(
					new AnalysedChamferType[] {
						AnalysedChamferType.ExposedSide,
						AnalysedChamferType.OtherSide,
						AnalysedChamferType.None});
			}

			#endregion
		}

		#endregion
	}
}

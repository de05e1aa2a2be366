namespace lordaLio.BraneFen
{
    #region Usings
    using System.Collections.Generic;
	using System.Linq;
	using lordaLio.Collections;
	using lordaLio.Geometry;
	#endregion
	/// <summary>
	/// Define a ComplexProfile.
	/// </summary>
	public class AnalysedComplexProfile : AnalysedTool
	{
		// sides to be calculated 
		private QuaderSide[] toolSides =
			new[] { QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.PositiveZ, QuaderSide.NegativeZ, QuaderSide.NegativeX, QuaderSide.PositiveX };

		#region Private Fields

		/// <summary>
		/// Private classification structure
		/// </summary>
		ClassificationComplexProfile m_classification = new ClassificationComplexProfile();

		/// <summary>
		/// Helper field for the classification processe
		/// </summary>
		private bool analysed;
		private Vector3d toolSideVector;

		/// <summary>
		/// Gets the CoordSys.
		/// </summary>
		public CoordSys CoordSys => coordSys;


		/// <summary>
		/// Gets the complexProfile angle.
		/// </summary>
		/// <value>The angle.</value>
		[UnitType(UnitType.Angle)]
		public double Angle { get; set; }
		/// <summary>
		/// Gets the complexProfile length.
		/// </summary>
		/// <value>The length.</value>
		[UnitType(UnitType.Length)]
		public double Length { get; set; }
		/// <summary>
		/// Gets the complexProfile min depth.
		/// </summary>
		/// <value>The min.</value>
		[UnitType(UnitType.Length)]
		public double MinDepth { get; set; }
		/// <summary>
		/// Gets the complexProfile max depth.
		/// </summary>
		/// <value>The max.</value>
		[UnitType(UnitType.Length)]
		public double MaxDepth { get; set; }
		/// <summary>
        /// Gets the complexProfile initial depth
		/// </summary>
		[UnitType(UnitType.Length)]
		public double StartDepth { get; set; }
		/// <summary>
        /// Gets the complexProfile End depth
		/// </summary>
		[UnitType(UnitType.Length)]
		public double EndDepth { get; set; }
		/// <summary>
        /// Pre mill type
		/// </summary>
		public int PreMillType { get; set; }

		#endregion

		/// <summary>
		/// Creates a new <see cref="AnalysedComplexProfile"/> object.
		/// </summary>
		/// <param name="coordSys">The coordinate system.</param>
		public AnalysedComplexProfile(CoordSys coordSys)
		{
			this.coordSys = coordSys;
			Angle = 0.0;
			// The constructor defaults Length, MaxDepth and EndDepth to 1.0, while the map
			// constructor defaults MaxDepth and EndDepth to 0.0 when the key is missing.
			Length = 1.0;
			MinDepth = 0.0;
			MaxDepth = 1.0;
			StartDepth = 0.0;
			EndDepth = 1.0;
			PreMillType = 0;
		}

		/// <summary>
		/// Creates a new <see cref="AnalysedComplexProfile"/> from a map.
		/// </summary>
		/// <param name="map">The mapped entry.</param>
		public AnalysedComplexProfile(HsbMap map) : base(map)
		{
			// Reads the coordinate system through the same helper that ConvertToMap uses to write
			// it.
			coordSys = GarviNix.GetCoordSys(map);
			Angle = map.Get("dAngle", 0.0);
			Length = map.Get("dLength", 1.0);
			MinDepth = map.Get("dMinDepth", 0.0);
			MaxDepth = map.Get("dMaxDepth", 0.0);
			StartDepth = map.Get("dStartDepth", 0.0);
			EndDepth = map.Get("dEndDepth", 0.0);
			PreMillType = map.Get("nPreMillType", 0);
		}

		/// <summary>
		/// Convert this AnalysedComplexProfile to a HsbMap.
		/// </summary>
		/// <returns>The converted <see cref="HsbMap"/> object.</returns>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedComplexProfile")
			{
				{"MAV", 1},
				base.ConvertToMap()
			};

			// The key names must match the defaults read in the map constructor, or the values
			// fall back on reload.
			GarviNix.AddCoordSys(map, coordSys);
			map.Add("dAngle", Angle, UnitType.Angle);
			map.Add("dLength", Length, UnitType.Length);
			map.Add("dMinDepth", MinDepth, UnitType.Length);
			map.Add("dMaxDepth", MaxDepth, UnitType.Length);
			map.Add("dStartDepth", StartDepth, UnitType.Length);
			map.Add("dEndDepth", EndDepth, UnitType.Length);
			map.Add("nPreMillType", PreMillType);
			return map;
		}

		/// <summary>
		/// Gets the subtype of the AnalysedComplexProfile.
		/// </summary>
		/// <value>The subtype.</value>
		/// <remarks>The result will depend on the list of surveyed sides.</remarks>
		public AnalysedGenericSimpleType SubType
		{
			get
			{
				// Analysis is lazy and cached until a transform or a ToolSides change clears the
				// flag.
				if (analysed == false) Analyse();
				return m_classification.m_eType;
			}
		}

		/// <summary>
		/// The beam face side onto which the tool lies or surrounds.
		/// </summary>
		public Vector3d ToolSide
		{
			get
			{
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
			get { return toolSides; }
			set
			{
				toolSides = value;
				analysed = false;
			}
		}

		/// <summary>
		/// Private function to start the analyzing process.
		/// </summary>
        private void Analyse()
		{
			string[] arMessages;
			Analyse(BeamQuader, toolSides, out arMessages);
			analysed = true;
			toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
		}

		/// <summary>
		/// Private function that loops on the list with 
		/// tool sides and creates a different classification 
		/// parameter for each option.
		/// </summary>
		/// <param name="arSides"></param>
		/// <param name="typeOrder"></param>
		/// <param name="engine"></param>
		/// <returns></returns>
		private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides,
			List<AnalysedGenericSimpleType> typeOrder,
			ClassificationEngineComplexProfile engine)
		{
			for (var i = 0; i < arSides.Length; i++)
			{
				var eSide = arSides[i];
				var classification =
					new ClassificationComplexProfile(coordSys.VecX, coordSys.VecZ, eSide);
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
		public override void Analyse(Quader qdrBeam,
			QuaderSide[] arSides, out string[] arMessages)
		{
			arMessages = new string[0];

			var typeOrder = ClassificationComplexProfile.StandardTypeOrder();
			var engine = new ClassificationEngineComplexProfile();
			m_classification.Calculate(qdrBeam);
			if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
				return;
			// Index 0 is the best ranked candidate after sorting; an empty side list gives None.
			if (engine.m_array.Count > 0)
				m_classification = engine.m_array[0];
			else
			{
				m_classification.m_eType = AnalysedGenericSimpleType.None;
			}
		}

		/// <summary>
		/// Transform the beam by a coord sys to the new beam position.
		/// </summary>
		/// <param name="coordSys">The coordinate system.</param>
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);

			// The field shares its name with the parameter, so this. is needed to transform the
			// stored system.
			this.coordSys.TransformBy(coordSys);

			analysed = false;
		}

		/// <summary>
		/// Transform the beam by a vector to the new beam position.
		/// </summary>
		/// <param name="vector">The vector to move.</param>
		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);

			coordSys.TransformBy(vector);

			analysed = false;
		}

		public override object Clone()
		{
			// Round trip through the map; GenBeam is not stored there and is copied separately.
			var tool = new AnalysedComplexProfile(ConvertToMap())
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

		private CoordSys coordSys;

		#region Klassifizierung

		/// <summary>
		/// Help class
		/// </summary>
		class ClassificationEngineComplexProfile
		{
			/// <summary>
			/// List with classification classes
			/// </summary>
			public List<ClassificationComplexProfile> m_array =
				new List<ClassificationComplexProfile>();

			/// <summary>
			/// Sort the classification classes
			/// </summary>
			/// <param name="typeOrder"> The classification type order
			/// e.g., AnalysedGenericSimpleType.Perpendicular, AnalysedGenericSimpleType.Axis5, 
			/// AnalysedGenericSimpleType.None</param>
			public void Sort(List<AnalysedGenericSimpleType> typeOrder)
			{
				bool bDie = true;
				// Bubble sort by rank; it is stable, so among equal types the earlier listed side
				// wins.
				while (bDie)
				{
					bDie = false;
					for (int i = 0; i < m_array.Count - 1; i++)
					{
						int iOrderInd1 = OrderPosition(m_array[i].m_eType, typeOrder);
						int iOrderInd2 = OrderPosition(m_array[i + 1].m_eType, typeOrder);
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
			private void Swap(List<ClassificationComplexProfile> d, int i1, int i2)
			{
				ClassificationComplexProfile tmp = d[i1];
				d[i1] = d[i2];
				d[i2] = tmp;
			}

			/// <summary>
			/// Check wich classification match the type 
			/// </summary>
			/// <param name="quaderBeam"> The border form beam</param>
			/// <param name="typeOrder"> The order how the 
			/// classifications should be made.
			/// </param>
			public void Analyze(Quader quaderBeam,
				List<AnalysedGenericSimpleType> typeOrder)
			{
				for (int i = 0; i < m_array.Count; i++)
				{
					m_array[i].Calculate(quaderBeam);
				}
				Sort(typeOrder);
			}

			/// <summary>
			/// Position to ordering
			/// </summary>
			/// <param name="eType">Generic simple type</param>
			/// <param name="typeOrder">order list</param>
			/// <returns></returns>
			private int OrderPosition(AnalysedGenericSimpleType eType, List<AnalysedGenericSimpleType> typeOrder)
			{
				for (int i = 0; i < typeOrder.Count; i++)
				{
					// The rank is the enum's numeric value, not its position in typeOrder;
					// unlisted types rank -1 and sort ahead.
					if (typeOrder[i] == eType)
						return (int) eType;
				}	
				return -1;
			}
		}

		/// <summary>
		/// Classifying the beam side and the complex profile type
		/// </summary>
		private class ClassificationComplexProfile : ClassificationTool
		{
			#region Fields

			/// <summary>
            /// Classifing type: pependicular or Axis5
			/// </summary>
			public AnalysedGenericSimpleType m_eType;

			/// <summary>
			/// Beam side
			/// </summary>
			public QuaderSide m_eSide;

			/// <summary>
			/// x tool vector
			/// </summary>
			Vector3d m_vecX;
			/// <summary>
            /// z tool vector
			/// </summary>
			Vector3d m_vecZ;
			#endregion
			#region Constructors
			/// <summary>
			/// Standard constructor
			/// </summary>
			public ClassificationComplexProfile()
			{
				m_eType = AnalysedGenericSimpleType.None;
			}
			/// <summary>
			/// User constructor
			/// </summary>
			/// <param name="vecX">Tool x vector.</param>
			/// <param name="vecZ">Tool z vector.</param>
			/// <param name="eSide">beam side</param>
			public ClassificationComplexProfile(Vector3d vecX, Vector3d vecZ, QuaderSide eSide)
			{
				m_eType = AnalysedGenericSimpleType.None;
				m_eSide = eSide;
				m_vecZ = vecZ;
				m_vecX = vecX;
			}
			#endregion
			#region Methods

			/// <summary>
			/// Classifing function for Complex profile.
			/// </summary>
			/// <param name="quaderBeam">Beam Quader.</param>
			public void Calculate(Quader quaderBeam)
			{
				// A side with no face system keeps its initial type of None.
				var f = quaderBeam.GetFaceCoordSys(m_eSide);

				// beam direction vektor
				if (f == null)
					return;

				Vector3d vecX;
				quaderBeam.GetFaceVectors(
					m_eSide,
					out _,
					out vecX,
					out _,
					out var vecDir);

				// Perpendicular needs both the Z axis pointing the same way as the face direction
				// and the X axis parallel in either sense to the face X; otherwise the type is
				// Axis5.
				if (vecDir.IsCoDirectionalTo(m_vecZ) && vecX.IsParallelTo(m_vecX))
				{
					m_eType = AnalysedGenericSimpleType.Perpendicular;
					return;
				}
				m_eType = AnalysedGenericSimpleType.Axis5;
			}
			/// <summary>
			/// Standard Order type
			/// </summary>
			/// <remarks>All types are listed 
			/// with pependicular type with higher priority </remarks>
			/// <returns> Sorted type list</returns>
			public static List<AnalysedGenericSimpleType> StandardTypeOrder()
			{
				return new List<AnalysedGenericSimpleType>(
					new AnalysedGenericSimpleType[] {
						AnalysedGenericSimpleType.Perpendicular,
						AnalysedGenericSimpleType.Axis5,
						AnalysedGenericSimpleType.None});
			}
			#endregion
		}

		#endregion
	}
}

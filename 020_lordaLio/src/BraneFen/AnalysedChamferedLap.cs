namespace lordaLio.BraneFen
{
	#region Usings
	using System.Collections.Generic;
	using System.Linq;
	using lordaLio.Collections;
	using lordaLio.Geometry;
	#endregion

	/// <summary>
	/// Define a ChamferedLap.
	/// </summary>
	public class AnalysedChamferedLap : AnalysedTool
	{
		// sides to be calculated 
		private QuaderSide[] toolSides =
			new[] { QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.PositiveZ, QuaderSide.NegativeZ, QuaderSide.NegativeX, QuaderSide.PositiveX };

		#region Private Fields

		/// <summary>
		/// Private classification structure
		/// </summary>
		ClassificationChamferedLap m_classification = new ClassificationChamferedLap();

		/// <summary>
		/// Helper field for the classification processe
		/// </summary>
		private bool analysed;
		/// <summary>
		/// Cached result of Analyse; valid only while analysed is true.
		/// </summary>
		private Vector3d toolSideVector;

		/// <summary>
		/// Gets the chamfered lap coordSys.
		/// </summary>
		/// <value>The coordSys.</value>
		public CoordSys CoordSys => coordSys;

		/// <summary>
		/// Gets the chamfered lap X length.
		/// </summary>
		/// <value>The x length.</value>
		[UnitType(UnitType.Length)]
		public double DX { get => dX; set => dX = value; }

		/// <summary>
		/// Gets the chamfered lap Y length.
		/// </summary>
		/// <value>The y length.</value>
		[UnitType(UnitType.Length)]
		public double DY { get => dY; set => dY = value; }

		/// <summary>
		/// Gets the chamfered lap Z length.
		/// </summary>
		/// <value>The z length.</value>
		[UnitType(UnitType.Length)]
		public double DZ { get => dZ; set => dZ = value; }

		/// <summary>
		/// Gets the chamfered lap slope vector.
		/// </summary>
		/// <value>The slope vector.</value>
		public Vector3d VecSlope { get => vecSlope; set => vecSlope = value; }

		/// <summary>
		/// Angle between the x and y axis of this tool.
		/// </summary>              
		public double Angle()
		{
			return coordSys.VecX.AngleTo(coordSys.VecY);
		}

		/// <summary>
		/// Angle between the z axis of this tool and its slope vector.
		/// </summary>              
		public double ChamferAngle()
		{
			return coordSys.VecZ.AngleTo(vecSlope);
		}

		#endregion

		/// <summary>
		/// Creates a new <see cref="AnalysedChamferedLap"/> object.
		/// </summary>
		/// <param name="coordSys">The coordinate system.</param>
		public AnalysedChamferedLap(CoordSys coordSys)
		{
			// Only the coordinate system is set here; sizes and slope keep their default of zero.
			this.coordSys = coordSys;
		}

		/// <summary>
		/// Creates a new <see cref="AnalysedChamferedLap"/> from a map.
		/// </summary>
		/// <param name="map">The mapped entry.</param>
		public AnalysedChamferedLap(HsbMap map) : base(map)
		{
			var org = map.GetPoint3d("ptOrg");
			var xAxis = map.GetVector3d("vecX");
			var yAxis = map.GetVector3d("vecY");
			var zAxis = map.GetVector3d("vecZ");
			// Axes are read back as stored, with no check that they are orthogonal or unit length.
			coordSys = new CoordSys(org, xAxis, yAxis, zAxis);
			vecSlope = map.GetVector3d("vecSlope");
			dX = map.GetDouble("dX");
			dY = map.GetDouble("dY");
			dZ = map.GetDouble("dZ");
		}

		/// <summary>
		/// Convert this AnalysedChamferedLap to a HsbMap.
		/// </summary>
		/// <returns>The converted <see cref="HsbMap"/> object.</returns>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedChamferedLap")
			{
				{"MAV", 1},
				base.ConvertToMap()
			};

			// The coordinate system is written by a shared helper, so its key names must match
			// what the map constructor reads: ptOrg, vecX, vecY and vecZ.
			GarviNix.AddCoordSys(map, coordSys);
			map.SetAddVector3d("vecSlope", vecSlope);

			map.SetAddDouble("dX", dX, UnitType.Length);
			map.SetAddDouble("dY", dY, UnitType.Length);
			map.SetAddDouble("dZ", dZ, UnitType.Length);


			return map;
		}

		/// <summary>
		/// Gets the subtype of the AnalysedChamferedLap.
		/// </summary>
		/// <value>The subtype.</value>
		/// <remarks>The result will depend on the list of surveyed sides.</remarks>
		public AnalysedChamferedLapType SubType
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
			// The stored beam and tool sides are passed to the public Analyse.
			Analyse(BeamQuader, toolSides, out var arMessages);
			analysed = true;
			toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
		}

		/// <summary>
		/// Private function that loops on the list with 
		/// tool sides and creates a different 
		/// classification parameter for each option.
		/// </summary>
		/// <param name="arSides"></param>
		/// <param name="typeOrder"></param>
		/// <param name="engine"></param>
		/// <returns></returns>
		private bool AnalyzeForAllSides(QuaderSide[] arSides,
			List<AnalysedChamferedLapType> typeOrder,
			ClassificationEngineChamferedLap engine)
		{
			for (var i = 0; i < arSides.Length; i++)
			{
				var eSide = arSides[i];
				// Each candidate face is judged only by the tool Z axis against that face's
				// direction vector.
				var classification = new ClassificationChamferedLap(coordSys.VecZ, eSide);
				engine.m_array.Add(classification);
			}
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
		public override void Analyse(Quader qdrBeam, QuaderSide[] arSides,
			out string[] arMessages)
		{
			arMessages = new string[0];

			var typeOrder = ClassificationChamferedLap.StandardTypeOrder();
			var engine = new ClassificationEngineChamferedLap();
			// The result of this call is replaced by the best engine candidate whenever any side
			// is listed.
			m_classification.Calculate(qdrBeam);
			if (!AnalyzeForAllSides(arSides, typeOrder, engine))
				return;
			engine.Analyze(qdrBeam, typeOrder);

			// Index 0 is the best ranked candidate after sorting; an empty side list gives None.
			if (engine.m_array.Count > 0)
				m_classification = engine.m_array[0];
			else
			{
				m_classification.m_eType = AnalysedChamferedLapType.None;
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
			// stored system rather than the argument.
			this.coordSys.TransformBy(coordSys);
			vecSlope.TransformBy(coordSys);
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
			// The slope is moved along with the axes so ChamferAngle stays relative to the moved
			// tool.
			vecSlope.TransformBy(vector);
			analysed = false;
		}

		public override object Clone()
		{
			// Round trip through the map; GenBeam is not stored there and is copied separately.
			var tool = new AnalysedChamferedLap(ConvertToMap())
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

        #region Flags

        private CoordSys coordSys;
		private double dX, dY, dZ;
		private Vector3d vecSlope;

        #endregion

        #region Klassifizierung

        /// <summary>
        /// Help class
        /// </summary>
        class ClassificationEngineChamferedLap
		{
			/// <summary>
			/// List with classification classes
			/// </summary>
			public List<ClassificationChamferedLap> m_array =
				new List<ClassificationChamferedLap>();

			/// <summary>
			/// Sort the classification classes
			/// </summary>
			/// <param name="typeOrder"> The classification type order
			/// e.g., AnalysedChamferedLapType.Perpendicular, 
			/// AnalysedChamferedLapType.Axis5, AnalysedChamferedLapType.None</param>
			public void Sort(List<AnalysedChamferedLapType> typeOrder)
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
			private void Swap(List<ClassificationChamferedLap> d, int i1, int i2)
			{
				ClassificationChamferedLap tmp = d[i1];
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
				List<AnalysedChamferedLapType> typeOrder)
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
			/// <param name="eType">chamfered lap type</param>
			/// <param name="typeOrder">order list</param>
			/// <returns></returns>
			private int OrderPosition(AnalysedChamferedLapType eType,
				List<AnalysedChamferedLapType> typeOrder)
			{
				for (int i = 0; i < typeOrder.Count; i++)
				{
					// The rank is the enum's numeric value, not its position in typeOrder;
					// unlisted types rank -1 and sort ahead.
					if (typeOrder[i] == eType)
						return (int)eType;
				}
				return -1;
			}
		}

		/// <summary>
		/// Classifying the beam side and the chamfered lap type
		/// </summary>
		class ClassificationChamferedLap : ClassificationTool
		{
			#region Fields

			/// <summary>
			/// Classifing type: perpendicular or Axis5
			/// </summary>
			public AnalysedChamferedLapType m_eType;

			/// <summary>
            /// Chamfered lap side
			/// </summary>
			public QuaderSide m_eSide;

            /// <summary>
            /// The tool z vector
			/// </summary>
			Vector3d m_vecZ;
			#endregion
			#region Constructors
			/// <summary>
			/// Standard constructor
			/// </summary>
			public ClassificationChamferedLap()
			{
				m_eType = AnalysedChamferedLapType.None;
			}
			/// <summary>
			/// User constructor
			/// </summary>
			/// <param name="vecZ">Tool z vector.</param>
			/// <param name="eSide">side of chamfered lap</param>
			public ClassificationChamferedLap(Vector3d vecZ, QuaderSide eSide)
			{
				m_eType = AnalysedChamferedLapType.None;
				m_eSide = eSide;
				m_vecZ = vecZ;
			}
			#endregion
			#region Methods

			/// <summary>
			/// Classifing function for chamfered lap.
			/// </summary>
			/// <param name="quaderBeam">Beam Quader.</param>
			public void Calculate(Quader quaderBeam)
			{
				// A side with no face system keeps its previous type, which starts as None.
				var f = quaderBeam.GetFaceCoordSys(m_eSide);

				// beam direction vektor
				if (f == null)
					return;

				quaderBeam.GetFaceVectors(
					m_eSide,
					out _,
					out _,
					out _,
					out var vecDir);

				// Perpendicular only when the tool Z points the same way as the face direction; an
				// opposite or tilted Z gives Axis5.
				if (vecDir.IsCoDirectionalTo(m_vecZ))
				{
					m_eType = AnalysedChamferedLapType.Perpendicular;
					return;
				}
				m_eType = AnalysedChamferedLapType.Axis5;
			}

			/// <summary>
			/// Standard Order type
			/// </summary>
			/// <remarks>All types are listed 
			/// with perpendicular type with higher priority </remarks>
			/// <returns> Sorted type list</returns>
			public static List<AnalysedChamferedLapType> StandardTypeOrder()
			{
				return new List<AnalysedChamferedLapType>(
					new AnalysedChamferedLapType[] {
						AnalysedChamferedLapType.Perpendicular,
						AnalysedChamferedLapType.Axis5,
						AnalysedChamferedLapType.None});
			}
			#endregion
		}
		#endregion
	}
}

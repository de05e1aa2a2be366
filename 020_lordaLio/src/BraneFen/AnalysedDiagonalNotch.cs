using System.Linq;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// The AnalysedDiagonalNotch is derived from <see cref="AnalysedTool"/> and is a part of the AnalysedTool family. It only stores the location.
    /// </summary>
	public class AnalysedDiagonalNotch : AnalysedTool
	{
		private CoordSys coordSys;
		private bool analysed;
		private Vector3d toolSideVector;
		private QuaderSide[] toolSides = new[] { QuaderSide.PositiveZ, QuaderSide.NegativeY, QuaderSide.NegativeZ, QuaderSide.PositiveY, QuaderSide.NegativeX, QuaderSide.PositiveX };

        /// <summary>
        /// A AnalysedDiagonalNotch needs a CoordSys with its maximum properties.
        /// </summary>
        /// <param name="coordSys">The CoordSys that describes the diagonal notch.</param>
		public AnalysedDiagonalNotch(CoordSys coordSys)
		{
			// DX, DY and DZ stay 0 until they are set.
			this.coordSys = coordSys;
		}
		/// <summary>
		/// Loads the properties from a HsbMap
		/// </summary>
		/// <param name="map"></param>
		public AnalysedDiagonalNotch(HsbMap map) : base(map)
		{
			// These keys match the names that GarviNix.AddCoordSys and SetAddDouble write in
			// ConvertToMap, so the map round-trips.
			Point3d origin = map.GetPoint3d("ptOrg");
			Vector3d vecX = map.GetVector3d("vecX");
			Vector3d vecY = map.GetVector3d("vecY");
			Vector3d vecZ = map.GetVector3d("vecZ");
			this.coordSys = new CoordSys(origin, vecX, vecY, vecZ);
			DX = map.GetDouble("dX");
			DY = map.GetDouble("dY");
			DZ = map.GetDouble("dZ");
		}
		
		/// <summary>
		/// Returns the AnalyseDiagonalNotch as a map.
		/// </summary>
		/// <returns></returns>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedDiagonalNotch")
            {
			    { "MAV", 1 }, base.ConvertToMap(),
			};
			GarviNix.AddCoordSys(map, coordSys);
			map.SetAddDouble("dX", DX);
			map.SetAddDouble("dY", DY);
			map.SetAddDouble("dZ", DZ);

			return map;
		}


		/// <summary>
		/// A helper for datamining.
		/// </summary>
		public AnalysedDiagonalNotchType SubType
		{
			get
			{
				if(!analysed)
					Analyse();

				// This returns the type of the first classification after sorting by the standard
				// type order.
				return m_classification.m_eType;
			}
		}

		/// <summary>
		/// The side on which the tool sits.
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
		/// The coordinate system of the diagonal notch.
		/// </summary>
		public CoordSys CoordSys
		{
			get { return coordSys; }
		}

		/// <summary>
		/// Specifies the quader sides that are used to create the AnalysedTool.
		/// </summary>
		public QuaderSide[] ToolSides
		{
			get => toolSides;
			set
			{
				toolSides = value;
				analysed = false;
			}
		}

		private void Analyse()
		{
			Analyse(BeamQuader, toolSides, out string[] _);
			analysed = true;
			// The face of the best-ranked side becomes the tool side.
			toolSideVector = BeamQuader.SideToVector(m_classification.m_eSide);
		}

		/// <summary>
		/// The extent in x direction of the diagonal notch.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double DX { get; set; }

        /// <summary>
        /// The extent in y direction of the diagonal notch.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DY { get; set; }
        
        /// <summary>
        /// The extent in z direction of the diagonal notch.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double DZ { get; set; }
        
        /// <summary>
        /// Transforms the AnalysedDiagonalNotch according to the coordinate system.
        /// </summary>
        /// <param name="coordSys">The new coordinate system</param>
        public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);

			// The stored CoordSys is transformed in place, so any reference handed out by the
			// CoordSys property moves with it.
			this.coordSys.TransformBy(coordSys);

			analysed = false;
		}

        /// <summary>
        /// Translates this analysed diagonal notch.
        /// </summary>
        /// <param name="vector">The translation vector</param>
        public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);

			coordSys.TransformBy(vector);

			analysed = false;
		}

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>A new AnalyseDiagonalNotch object</returns>
        public override object Clone()
		{
			// Only the map contents and the GenBeam carry over; ToolSides goes back to the default
			// six sides.
			return new AnalysedDiagonalNotch(ConvertToMap()) {GenBeam = GenBeam};
		}

		private ClassificationLogNotch m_classification = new ClassificationLogNotch();

		#region "Hsb Code"

		private class ClassificationEngineLogNotch
		{
			public void Sort(System.Collections.Generic.List<AnalysedDiagonalNotchType> typeOrder)
			{
				bool bChanges = true;
				while (bChanges)
				{
					bChanges = false;
					for (int i = 0; i < m_array.Count - 1; i++)
					{
						int iFirst = OrderPosition(m_array[i].m_eType, typeOrder);
						int iSecond = OrderPosition(m_array[i+1].m_eType, typeOrder);
						if (iFirst > iSecond)
						{
							Swap(m_array, i, i + 1);
							bChanges = true;
						}
					}
				}
			}
			private void Swap(System.Collections.Generic.List<ClassificationLogNotch> d, int i1, int i2)
			{
				ClassificationLogNotch h = d[i1];
				d[i1] = d[i2];
				d[i2] = h;
			}
			public void Analyze(Quader quaderBeam, System.Collections.Generic.List<AnalysedDiagonalNotchType> typeOrder)
			{
				for (int i = 0; i < m_array.Count; i++)
					m_array[i].Calculate(quaderBeam);
				Sort(typeOrder);
			}
			private int OrderPosition(AnalysedDiagonalNotchType eType,System.Collections.Generic.List<AnalysedDiagonalNotchType> typeOrder)
			{
				for (int i = 0; i < typeOrder.Count; i++)
					if (typeOrder[i] == eType)
						return (int)eType;
				
				return -1;
			}
			public System.Collections.Generic.List<ClassificationLogNotch> m_array = new System.Collections.Generic.List<ClassificationLogNotch>();
		}
		private class ClassificationLogNotch : ClassificationTool
		{
			public ClassificationLogNotch()
			{
				this.m_eType = AnalysedDiagonalNotchType.None;
			}
			public ClassificationLogNotch(Vector3d vecX, Vector3d vecZ, QuaderSide eSide)
			{
				this.m_eType = AnalysedDiagonalNotchType.None;
				this.m_eSide = eSide;
				m_vecX = vecX;
				m_vecZ = vecZ;
			}
			public void Calculate(Quader quaderBeam)
			{
				// A side without a face coordinate system keeps the type None.
				if (quaderBeam.GetFaceCoordSys(m_eSide) == null)
				{
					return;
				}
				quaderBeam.GetFaceVectors(m_eSide, out Point3d _, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
				// Perpendicular needs the notch Z to point the same way as the face normal and the
				// notch X to lie along the face X in either direction; every other case is classed
				// as Axis5.
				if (vecZ.IsCoDirectionalTo(m_vecZ) && vecX.IsParallelTo(m_vecX))
				{
					m_eType = AnalysedDiagonalNotchType.Perpendicular;
				}
				else
				{
					m_eType = AnalysedDiagonalNotchType.Axis5;
				}
			}
			public static System.Collections.Generic.List<AnalysedDiagonalNotchType> StandardTypeOrder()
			{
				System.Collections.Generic.List<AnalysedDiagonalNotchType> typeOrder = new System.Collections.Generic.List<AnalysedDiagonalNotchType>()
                {
				    AnalysedDiagonalNotchType.Perpendicular,
				    AnalysedDiagonalNotchType.Axis5,
				    AnalysedDiagonalNotchType.None
				};
				return typeOrder;
			}
			public AnalysedDiagonalNotchType m_eType;
			public QuaderSide m_eSide;
			private Vector3d m_vecX;
			private Vector3d m_vecZ;
		}
		private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides, System.Collections.Generic.List<AnalysedDiagonalNotchType> typeOrder, ClassificationEngineLogNotch engine)
		{
			for (int i = 0; i < arSides.Length; i++)
			{
				QuaderSide eSide = arSides[i];
				ClassificationLogNotch classLogNotch = new ClassificationLogNotch(coordSys.VecX, coordSys.VecZ, eSide);
				engine.m_array.Add(classLogNotch);
			}
			engine.Analyze(qdrBeam, typeOrder);
			return true;
		}

		// End Hsb code.
		#endregion

		/// <inheritdoc />
		public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
		{
			arMessages = new string[0];
			System.Collections.Generic.List<AnalysedDiagonalNotchType> typeOrder = ClassificationLogNotch.StandardTypeOrder();
			ClassificationEngineLogNotch engine = new ClassificationEngineLogNotch();
			// This result is overwritten below whenever the list has entries.
			m_classification.Calculate(qdrBeam);
			if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
			{
				return;
			}
			if (engine.m_array.Count > 0)
			{
				m_classification = engine.m_array[0];
			}
			else
			{
				// This applies only when arSides is empty.
				m_classification.m_eType = AnalysedDiagonalNotchType.None;
			}
		}

        /// <inheritdoc />
        public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}
	}

}

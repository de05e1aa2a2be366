/*
 * Decides which face of the beam quader a simple scarf tool lies on, using the tool's stored
 * coordinate system and its X length and Z height. Results are computed lazily: SubType and
 * ToolSide call Analyse when the analysed flag is false, and the ToolSides setter and both
 * TransformBy overloads clear that flag. Each analysis builds a new engine with one candidate per
 * listed side and marks a candidate Perpendicular when its face normal points the same way as the
 * tool's Z axis. It then sorts the candidates by type order and keeps the first one.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>Einfache schräge Verkämmung</summary>
	public class AnalysedSimpleScarf : AnalysedTool
	{
		/// <summary>
		/// The tool's own coordinate system; its VecZ is the direction compared with each face
		/// normal.
		/// </summary>
		private CoordSys coordSys;
		public CoordSys CoordSys
		{
			get
			{
				return this.coordSys;
			}
		}
		private double dX;

		[UnitType(UnitType.Length)]
		public double DX
		{
			get
			{
				return dX;
			}
			set
			{
				dX = value;
			}
		}
		private double dZ;
		[UnitType(UnitType.Length)]
		public double DZ
		{
			get
			{
				return dZ;
			}
			set
			{
				dZ = value;
			}
		}
		private ClassificationSimpleScarf m_classification = new ClassificationSimpleScarf();
		private QuaderSide[] toolSides = new QuaderSide[]{
			QuaderSide.NegativeY,
			QuaderSide.PositiveX,
			QuaderSide.PositiveY,
			QuaderSide.NegativeX,
			QuaderSide.PositiveZ,
			QuaderSide.NegativeZ
		};
		/// <summary>
		/// Builds a tool from a coordinate system only, leaving both lengths at 0.
		/// </summary>
		public AnalysedSimpleScarf(CoordSys coordSys)
		{
			this.coordSys = coordSys;
		}
		/// <summary>
		/// Reads the origin, three axes and both lengths back from the map under fixed keys.
		/// </summary>
		public AnalysedSimpleScarf(HsbMap map)
			: base(map)
		{
			Point3d org = map.GetPoint3d("ptOrg");
			Vector3d vx = map.GetVector3d("vecX");
			Vector3d vy = map.GetVector3d("vecY");
			Vector3d vz = map.GetVector3d("vecZ");
			this.coordSys = new CoordSys(org, vx, vy, vz);
			this.dX = map.GetDouble("dXLength");
			this.dZ = map.GetDouble("dZHeight");
		}
		/// <summary>
		/// Clone builds its copy from this map through the map constructor.
		/// </summary>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedSimpleScarf", MapType.Object)
			{
				{"MAV",1},
				base.ConvertToMap()
			};
			GarviNix.AddCoordSys(map, this.CoordSys);
			map.SetAddDouble("dXLength", dX, UnitType.Length);
			map.SetAddDouble("dZHeight", dZ, UnitType.Length);
			return map;

		}

		public AnalysedGenericSimpleType SubType
		{
			get
			{
				if (!analysed)
					Analyse();
				return m_classification.m_eType;
			}
		}
		
		public Vector3d ToolSide
		{
			get
			{
				if (!analysed)
					Analyse();
				return toolSideVector;
			}
		}
		private Vector3d toolSideVector;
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


		private bool analysed;
		/// <summary>
		/// The flag is set only after analysis finishes, and the side vector is then taken from
		/// whichever classification won.
		/// </summary>
		private void Analyse()
		{
			string[] myMessages;
			Analyse(this.BeamQuader, this.ToolSides, out myMessages);
			analysed = true;

			this.toolSideVector = this.BeamQuader.SideToVector(this.m_classification.m_eSide);

		}
		/// <summary>Analysiert die Kontur des spantools für alle angegebenen seiten</summary>
		/// <param name="arSides">Die zu analysirenden Seiten des Spantools</param>
		/// <param name="typeOrder">Die Reihenfolge in der das Spantool klassiziert werden soll</param>
		/// <returns>true, bei Erfolg</returns>
		private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides, List<AnalysedGenericSimpleType> typeOrder, ClassificationEngineSimpleScarf engine)
		{
			// Unlike the shoulder tenon, no side is filtered out here, so the Z sides are
			// candidates as well.
			for (int i = 0; i < arSides.Length; i++)
			{
				QuaderSide side = arSides[i];

				ClassificationSimpleScarf ch = new ClassificationSimpleScarf(this.coordSys.VecZ, side);
				engine.m_array.Add(ch);
			}
			engine.Analyze(qdrBeam, typeOrder);
			return true;
		}

		public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
		{
			arMessages = new string[0];
			List<AnalysedGenericSimpleType> typeOrder = ClassificationSimpleScarf.StandardTypeOrder();
			// A new engine for each call, so no candidates carry over from earlier analyses.
			ClassificationEngineSimpleScarf engine = new ClassificationEngineSimpleScarf();
			this.m_classification.Calculate(qdrBeam);
			
			if (!AnalyzeForAllSides(qdrBeam, arSides, typeOrder, engine))
				return;

			// An empty side list leaves no candidate, and the type falls back to None below.
			if (engine.m_array.Count > 0)
			{			
				this.m_classification = engine.m_array[0];
				return;
			}
			this.m_classification.m_eType = AnalysedGenericSimpleType.None;
		}
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			// The candidates copy VecZ when they are created, so after a transform analysis must
			// run again with the new axis.
			this.coordSys.TransformBy(coordSys);
			analysed = false;
		}

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			this.coordSys.TransformBy(vector);
			analysed = false;		
		}
		public override object Clone()
		{
			AnalysedSimpleScarf copy = new AnalysedSimpleScarf(ConvertToMap());
			copy.GenBeam = this.GenBeam;
			return copy;
		}
		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}
		private class ClassificationEngineSimpleScarf
		{
			public List<ClassificationSimpleScarf> m_array = new List<ClassificationSimpleScarf>();

			/// <summary>
			/// Stable bubble sort: candidates swap only on a strictly greater order position, so
			/// sides of equal type keep their ToolSides order.
			/// </summary>
			public void Sort(List<AnalysedGenericSimpleType> typeOrder)
			{
				bool bModif = true;
				while (bModif)
				{
					bModif = false;

					for (int i = 0; i < m_array.Count - 1; i++)
					{
						int iPos1 = OrderPosition(m_array[i].m_eType, typeOrder);
						int iPos2 = OrderPosition(m_array[i + 1].m_eType, typeOrder);
						if (iPos1 > iPos2)
						{
							Swap(m_array, i, i + 1);
							bModif = true;
						}
					}
				}
			}
			private void Swap(List<ClassificationSimpleScarf> d, int i1, int i2)
			{
				ClassificationSimpleScarf iHelp = d[i1];
				d[i1] = d[i2];
				d[i2] = iHelp;
			}
			/// <summary>
			/// Only Calculate runs here, because Calculate itself sets the type.
			/// </summary>
			public void Analyze(Quader quaderBeam, List<AnalysedGenericSimpleType> typeOrder)
			{
				for (int i = 0; i < m_array.Count; i++)
				{
					m_array[i].Calculate(quaderBeam);
				}
				Sort(typeOrder);
			}
			private int OrderPosition(AnalysedGenericSimpleType eType, List<AnalysedGenericSimpleType> typeOrder)
			{
				for (int i = 0; i < typeOrder.Count; i++)
				{
					if (typeOrder[i] == eType)
					{
						return i;
					}
				}
				// Types absent from the order get -1 and are sorted first.
				return -1;
			}
		}
		private class ClassificationSimpleScarf : ClassificationTool
		{
			public AnalysedGenericSimpleType m_eType;
			public QuaderSide m_eSide;
			private Vector3d m_vecZ;

			public ClassificationSimpleScarf()
			{
				this.m_eType = AnalysedGenericSimpleType.None;
			}
			public ClassificationSimpleScarf(Vector3d vecZ, QuaderSide eSide)
			{
				this.m_eType = AnalysedGenericSimpleType.None;
				this.m_eSide = eSide;
				this.m_vecZ = vecZ;
			}
			/// <summary>
			/// Example: with the default side list, if only the PositiveY normal runs along VecZ,
			/// PositiveY becomes Perpendicular and sorts ahead of the Axis5 sides.
			/// </summary>
			public void Calculate(Quader quaderBeam)
			{
				// Without a face coordinate system, the side keeps type None and sorts after every
				// Perpendicular and Axis5 candidate.
				if (quaderBeam.GetFaceCoordSys(this.m_eSide) == null)
				{
					return;
				}
				Point3d org;
				Vector3d vecX, vecY, vecZ;
				quaderBeam.GetFaceVectors(this.m_eSide, out org, out vecX, out vecY, out vecZ);
				// Codirectional means parallel and pointing the same way; an opposite or slanted
				// normal gives Axis5.
				if (vecZ.IsCoDirectionalTo(this.m_vecZ))
				{
					this.m_eType = AnalysedGenericSimpleType.Perpendicular;
				}
				else
				{
					this.m_eType = AnalysedGenericSimpleType.Axis5;
				}
			}
			public static List<AnalysedGenericSimpleType> StandardTypeOrder()
			{
				List<AnalysedGenericSimpleType> typeOrder = new List<AnalysedGenericSimpleType>();
				typeOrder.Add(AnalysedGenericSimpleType.Perpendicular);
				typeOrder.Add(AnalysedGenericSimpleType.Axis5);
				typeOrder.Add(AnalysedGenericSimpleType.None);
				return typeOrder;
			}
		}
	}
}

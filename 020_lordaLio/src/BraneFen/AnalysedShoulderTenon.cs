/*
 * Classifies a shoulder tenon tool against the faces of its beam's quader and reports the winning
 * face's type, Euler angles and side vector. The map constructor loads the tool type, coordinate
 * system and brace values, and ConvertToMap writes the same keys back, which Clone relies on.
 * Every result getter triggers Analyse lazily, and the analysed flag is cleared again by changing
 * ToolSides or by either TransformBy. Analysis makes one candidate per eligible side, has the
 * engine compute and classify each one, and sorts them by the standard type order. The first
 * candidate in that order becomes the shared classification.
 */
using System;
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>Spantool mit unterem Anschlag</summary>
	public class AnalysedShoulderTenon : AnalysedTool
	{
		/// <summary>
		/// Cached direction of the winning side, taken from BeamQuader.SideToVector; it is only
		/// meaningful while analysed is true.
		/// </summary>
		private Vector3d toolSideVector;
		/// <summary>
		/// Lazy-analysis flag that every result getter checks; the ToolSides setter and both
		/// TransformBy overloads reset it so the next read analyses again.
		/// </summary>
		private bool analysed;
		/// <summary>
		/// Starts with the ToolType and CoordSys read from the map; after a successful Analyse it
		/// is replaced by the engine's first candidate, which carries the same ToolType and
		/// CoordSys.
		/// </summary>
		private ClassificationShoulderTenon m_classification = new ClassificationShoulderTenon();
		/// <summary>
		/// Kept across analyses, so Analyse must clear its candidate list first or results from
		/// earlier runs would build up.
		/// </summary>
		private ClassificationEngineShoulderTenon m_engine = new ClassificationEngineShoulderTenon();
		/// <summary>
		/// Missing keys fall back to defaults: NEndType 0, brace angle and height 1, gap and both
		/// depths 0.
		/// </summary>
		public AnalysedShoulderTenon(HsbMap map)
			: base(map)
		{
			m_classification.ToolType = map.Get<int>("NEndType", 0);
			m_classification.CoordSys = new CoordSys(GarviNix.GetCoordSys(map));
			this.BraceAngle = map.Get<double>("dBraceAngle", 1);
			this.BraceHeight = map.Get<double>("dBraceHeight", 1);
			this.Gap = map.Get<double>("dGap", 0);
			this.OuterDepth = map.Get<double>("dOuterDepth", 0);
			this.InnerDepth = map.Get<double>("dInnerDepth", 0);
		}

		/// <summary>
		/// Writes the keys the map constructor reads, with angle or length units attached; Clone
		/// builds its copy from this map.
		/// </summary>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap("AnalysedShoulderTenon", MapType.Object)
			{
				{ "MAV", 1 },
				base.ConvertToMap(),
				{ "NEndType", m_classification.ToolType }
			};
			GarviNix.AddCoordSys(map, m_classification.CoordSys);
			map.Add("dBraceAngle", this.BraceAngle, UnitType.Angle);
			map.Add("dBraceHeight", this.BraceHeight, UnitType.Length);
			map.Add("dGap", this.Gap, UnitType.Length);
			map.Add("dOuterDepth", this.OuterDepth, UnitType.Length);
			map.Add("dInnerDepth", this.InnerDepth, UnitType.Length);
			return map;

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

		/// <summary>
		/// Default side order; it also breaks ties during sorting. The two Z sides are listed but
		/// AnalyzeForAllSides always skips them.
		/// </summary>
		private QuaderSide[] toolSides = new QuaderSide[]{
			QuaderSide.NegativeY,
			QuaderSide.PositiveX,
			QuaderSide.PositiveY,
			QuaderSide.NegativeX,
			QuaderSide.PositiveZ,
			QuaderSide.NegativeZ
		};
		public QuaderSide[] ToolSides
		{
			get
			{
				return toolSides;
			}
			set
			{
				toolSides = value;
				// A new side list can change the winning candidate, so the cached result is
				// dropped.
				analysed = false;
			}
		}

		[UnitType(UnitType.Angle)]
		public double BraceAngle { get; set; }
		[UnitType(UnitType.Length)]
		public double BraceHeight { get; set; }
		[UnitType(UnitType.Length)]
		public double Gap { get; set; }
		[UnitType(UnitType.Length)]
		public double OuterDepth { get; set; }
		[UnitType(UnitType.Length)]
		public double InnerDepth { get; set; }

		public CoordSys CoordSys
		{
			get
			{	
				if (!analysed)
					Analyse();
				return m_classification.CoordSys;
			}
		}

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

		/// <summary>Typ des Spantools</summary>
		/// <value>Typ</value>
		public AnalysedShoulderTenonType SubType
		{
			get
			{
				if (!analysed)
					Analyse();
				return m_classification.Type;
			}
		}

		/// <summary>
		/// Only the four tenon types count as not female; None and any unlisted value reach the
		/// default branch and return true.
		/// </summary>
		public static bool IsFemaleType(AnalysedShoulderTenonType type)
		{
			switch (type)
			{
				case AnalysedShoulderTenonType.TenonPerpendicular:
				case AnalysedShoulderTenonType.TenonSimpleAngled:
				case AnalysedShoulderTenonType.TenonSimpleBeveled:
				case AnalysedShoulderTenonType.TenonCompound:
					return false;
				case AnalysedShoulderTenonType.Axis5:
				case AnalysedShoulderTenonType.Perpendicular:
				case AnalysedShoulderTenonType.Rotated:
				case AnalysedShoulderTenonType.Tilted:
					return true;
				default:
					return true;
			}
		}

		/// <summary>
		/// None is listed explicitly and returns false, while an unlisted value reaches the default
		/// and returns true.
		/// </summary>
		public static bool IsOnHeadType(AnalysedShoulderTenonType type)
		{
			switch (type)
			{
				case AnalysedShoulderTenonType.TenonPerpendicular:
				case AnalysedShoulderTenonType.TenonSimpleAngled:
				case AnalysedShoulderTenonType.TenonSimpleBeveled:
				case AnalysedShoulderTenonType.TenonCompound:
					return true;
				case AnalysedShoulderTenonType.None:
				case AnalysedShoulderTenonType.Axis5:
				case AnalysedShoulderTenonType.Perpendicular:
				case AnalysedShoulderTenonType.Rotated:
				case AnalysedShoulderTenonType.Tilted:
					return false;
				default:
					return true;
			}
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

		/// <summary>Liegt das Spantool mit Anschlag am Kopf der Spante</summary>
		/// <value>true, falls das Spantool am Kopf liegt</value>
		public bool IsOnHead
		{
			get
			{
				if (!analysed)
					Analyse();
				return IsOnHeadType(m_classification.Type);
			}
		}

		/// <summary>Diese Funktion analysiert die Kontur der Spantools</summary>
		private void Analyse()
		{
			string[] myMessages;
			Analyse(this.BeamQuader, this.ToolSides, out myMessages);
			// The flag is set only after the full analysis, and the side vector is then read from
			// whichever classification won.
			analysed = true;
			this.toolSideVector = this.BeamQuader.SideToVector(this.m_classification.Side);
		}

		/// <summary>Analysiert die Kontur des spantools für alle angegebenen seiten</summary>
		/// <param name="arSides">Die zu analysirenden Seiten des Spantools</param>
		/// <param name="typeOrder">Die Reihenfolge in der das Spantool klassiziert werden soll</param>
		/// <returns>true, bei Erfolg</returns>
		private bool AnalyzeForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedShoulderTenonType> typeOrder)
		{
			// Each remaining side whose outward normal points along the tool's Z axis becomes one
			// candidate for the engine.
			for (int i = 0; i < arSides.Length; i++)
			{
				QuaderSide side = arSides[i];

				// remove parallel sides
				if (side == QuaderSide.PositiveZ || side == QuaderSide.NegativeZ)
					continue;


				Point3d org;
				Vector3d vecX, vecY, vecZ;
				quader.GetFaceVectors(side, out org, out vecX, out vecY, out vecZ);

				// Faces whose normal is perpendicular to, or points away from, the tool's Z axis
				// give a dot product below the tolerance and are dropped.
				if (m_classification.CoordSys.VecZ.DotProduct(vecZ) < Tolerance.TheGlobal.EqualVector)
					continue;
				// The candidate copies ToolType and CoordSys from the current classification; only
				// the side differs.
				ClassificationShoulderTenon ch = new ClassificationShoulderTenon(m_classification, side);
				this.m_engine.m_array.Add(ch);
			}

			this.m_engine.Analyze(quader, typeOrder);
			return true;
		}

		/// <summary>Analysiert die Kontur des spantools an den angegebenen Seiten</summary>
		/// <param name="quader">Spantool als Quader</param>
		/// <param name="sides">Liste der Seiten die analysiert werden soll</param>
		/// <param name="messages">Auftretende Fehlermeldungen</param>
		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
		{
			messages = new string[0];
			// The order puts the ToolType 1 types first, then the tenon types, with None last.
			List<AnalysedShoulderTenonType> typeOrder = ClassificationShoulderTenon.StandardTypeOrder();
			// Removes the candidates left from the previous run of the shared engine.
			m_engine.Clear();
			// Refreshes the angles of the current classification, so they stay valid even if no
			// candidate survives below.
			this.m_classification.Calculate(quader);

			if (!AnalyzeForAllSides(quader, sides, typeOrder))
				return;

			// With no candidate, the previous classification keeps its side and angles but its
			// type becomes None.
			if (m_engine.m_array.Count == 0)
			{
				this.m_classification.Type = AnalysedShoulderTenonType.None;
				messages = new string[] { "Could not analyse shoulder tenon." };
				return;
			}

			// After sorting, the first element has the lowest position in the type order; ties
			// keep the side order given in ToolSides.
			this.m_classification = this.m_engine.m_array[0];
		}
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			// Moving the tool's coordinate system changes every angle relative to the beam faces,
			// so analysis must run again.
			m_classification.TransformBy(coordSys);
			analysed = false;
		}

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			this.m_classification.TransformBy(vector);
			analysed = false;
		}
		public override object Clone()
		{
			// The round trip through the map gives the copy its own classification, and a fresh
			// engine, re-read from the stored values; GenBeam is not in the map and is copied
			// directly.
			AnalysedShoulderTenon copy = new AnalysedShoulderTenon(ConvertToMap());
			copy.GenBeam = this.GenBeam;
			return copy;
		}
		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}
		/// <summary>
		/// Holds one side's Euler angles (radians) and the type derived from them.
		/// </summary>
		private class ClassificationShoulderTenon : ClassificationTool, ITransformable
		{
			public AnalysedShoulderTenonType Type { get; set; } = AnalysedShoulderTenonType.None;
			public QuaderSide Side { get; set; }
			public int ToolType { get; set; } = 0;
			public CoordSys CoordSys { get; set; }
			public double Alpha { get; private set; }
			public double Beta { get; private set; }
			public double Gamma { get; private set; }

			public ClassificationShoulderTenon()
			{
			}
			public ClassificationShoulderTenon(ClassificationShoulderTenon ch, QuaderSide eSide)
			{
				ToolType = ch.ToolType;
				CoordSys = ch.CoordSys;
				Side = eSide;
			}
			public void Calculate(Quader quaderBeam)
			{
				CoordSys coordSysFace = quaderBeam.GetFaceCoordSys(Side);
				quaderBeam.GetFaceVectors(Side, out Point3d org, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
				Plane face = new Plane(org, vecZ);
				double d1, d2, d3;
				// Alpha, Beta and Gamma are the Twist12 Euler angles between the face system of
				// Side and the tool's system.
				CoordSys.GetEulerAngles(coordSysFace, CoordSys, CoordSys.EulerAngleRestriction.Twist12, out d1, out d2, out d3);
				Gamma = d3;
				Beta = d2;
				Alpha = d1;
				return;
			}
			/// <summary>
			/// The angles are converted to degrees, and all three must pass the inherited IsIn test
			/// against their angle set.
			/// </summary>
			private bool IsIt(double[] dAlpha, double[] dBeta, double[] dGamma)
			{
				if (!IsIn(dAlpha, UnitSystem.RadianToDegree(Alpha)))
					return false;
				if (!IsIn(dBeta, UnitSystem.RadianToDegree(Beta)))
					return false;
				if (!IsIn(dGamma, UnitSystem.RadianToDegree(Gamma)))
					return false;
				return true;
			}

			private bool IsA(AnalysedShoulderTenonType eType)
			{
				// ToolType picks the type family: 0 checks only tenon types and 1 checks only the
				// other four. None always matches for 0 or 1, and any other ToolType matches
				// nothing.
				switch (ToolType)
				{
					case 0:
						switch (eType)
						{
							case AnalysedShoulderTenonType.TenonPerpendicular:
								return IsIt(Angles(new double[] { -90, 90 })
									, Angles(new double[] { -90, 90 })
									, Angles(new double[] { 0, 180 }));
							case AnalysedShoulderTenonType.TenonSimpleAngled:
								return IsIt(Angles(new double[] { })
									, Angles(new double[] { -90, 90 })
									, Angles(new double[] { -90, 90 }));
							case AnalysedShoulderTenonType.TenonSimpleBeveled:
								return IsIt(Angles(new double[] { -90, 90 })
									, Angles(new double[] { })
									, Angles(new double[] { -90, 90 }));
							case AnalysedShoulderTenonType.TenonCompound:
								return IsIt(Angles(new double[] { })
									, Angles(new double[] { -90, 90 })
									, Angles(new double[] { }));
							case AnalysedShoulderTenonType.None:
								return true;
						}
						// A type from the other family leaves the inner switch and returns false,
						// so with ToolType 0 the first four entries of the standard order never
						// match.
						break;
					case 1:
						switch (eType)
						{
							case AnalysedShoulderTenonType.Perpendicular:
								return IsIt(Angles(new double[] { })
									, Angles(new double[] { 0 })
									, Angles(new double[] { }));
							case AnalysedShoulderTenonType.Rotated:
								return IsIt(Angles(new double[] { -90, 90 })
									, Angles(new double[] { })
									, Angles(new double[] { }));
							case AnalysedShoulderTenonType.Tilted:
								return IsIt(Angles(new double[] { 0, 180 })
									, Angles(new double[] { })
									, Angles(new double[] { }));
							case AnalysedShoulderTenonType.Axis5:
								return IsIt(Angles(new double[] { })
									, Angles(new double[] { })
									, Angles(new double[] { }));
							case AnalysedShoulderTenonType.None:
								return true;
						}
						break;
				}
				return false;
			}
			public static List<AnalysedShoulderTenonType> StandardTypeOrder()
			{
				List<AnalysedShoulderTenonType> typeOrder = new List<AnalysedShoulderTenonType>();
				typeOrder.Add(AnalysedShoulderTenonType.Perpendicular);
				typeOrder.Add(AnalysedShoulderTenonType.Rotated);
				typeOrder.Add(AnalysedShoulderTenonType.Tilted);
				typeOrder.Add(AnalysedShoulderTenonType.Axis5);
				typeOrder.Add(AnalysedShoulderTenonType.TenonPerpendicular);
				typeOrder.Add(AnalysedShoulderTenonType.TenonSimpleAngled);
				typeOrder.Add(AnalysedShoulderTenonType.TenonSimpleBeveled);
				typeOrder.Add(AnalysedShoulderTenonType.TenonCompound);
				typeOrder.Add(AnalysedShoulderTenonType.None);
				return typeOrder;
			}
			/// <summary>Klassifiziert das Spantool für die angegebenen Typen in der Reihenfolge</summary>
			/// <param name="typeOrder">Liste der zu prüfenden Typen in der durchgeführt werden soll</param>
			public void Classify(List<AnalysedShoulderTenonType> typeOrder)
			{
				// The first type in the order that matches wins; if nothing matches, for example
				// with a ToolType other than 0 or 1, the type is None.
				for (int i = 0; i < typeOrder.Count; i++)
				{
					if (IsA(typeOrder[i]))
					{
						Type = typeOrder[i];
						return;
					}
				}
				Type = AnalysedShoulderTenonType.None;
				return;
			}
			public void TransformBy(Vector3d vecTranslate)
			{
				this.CoordSys.TransformBy(vecTranslate);
			}
			public void TransformBy(CoordSys csTrans)
			{
				this.CoordSys.TransformBy(csTrans);
			}
		}
		private class ClassificationEngineShoulderTenon
		{
			/// <summary>
			/// Candidates filled by AnalyzeForAllSides, in the same order as the sides list until
			/// Sort rearranges them.
			/// </summary>
			public List<ClassificationShoulderTenon> m_array = new List<ClassificationShoulderTenon>();
			public void Clear()
			{
				m_array.Clear();
			}

			/// <summary>Sortier die Klassifizierungsergebnisse nach den im ORder-Array enthalteten Reihenfolge der Kl</summary>
			/// <param name="typeOrder">Typ Liste nach der sortiert werden soll</param>
			private void Sort(List<AnalysedShoulderTenonType> typeOrder)
			{
				// Bubble sort that swaps only on a strictly greater position, so equal types keep
				// their order. Example: NegativeY as Axis5 (position 3) before PositiveX as
				// Rotated (position 1) are swapped, and PositiveX wins.
				bool bModif = true;
				while (bModif)
				{
					bModif = false;

					for (int i = 0; i < m_array.Count - 1; i++)
					{
						if (OrderPosition(m_array[i].Type, typeOrder) > OrderPosition(m_array[i + 1].Type, typeOrder))
						{
							Swap(m_array, i, i + 1);
							bModif = true;
						}
					}
				}
			}

			/// <summary>Analysiert jedes Array-Item ab und führt optional noch eine Sortierung nach der angegebenen Liste durch</summary>
			/// <param name="quaderBeam">Quader des Tragbalkens</param>
			/// <param name="typeOrder">Typ-Liste nach der sortiert werden soll</param>
			public void Analyze(Quader quaderBeam, List<AnalysedShoulderTenonType> typeOrder)
			{
				// Each candidate must have its angles calculated before it is classified, because
				// classification tests those angles.
				for (int i = 0; i < m_array.Count; i++)
				{
					m_array[i].Calculate(quaderBeam);
					m_array[i].Classify(typeOrder);
				}
				Sort(typeOrder);
			}
			/// <summary>Liefert die Position des übergebenen Types innerhalb der Reihenfolge-Liste. Ist der Typ mehrmals vorhanden</summary>
			/// <param name="eType">Typ, dessen Position erfragt werden soll</param>
			/// <param name="typeOrder">Liste nach der sortiert werden soll</param>
			/// <returns>Position des Types</returns>
			private int OrderPosition(AnalysedShoulderTenonType eType, List<AnalysedShoulderTenonType> typeOrder)
			{
				for (int i = 0; i < typeOrder.Count; i++)
				{
					if (typeOrder[i] == eType)
						return i;
				}
				// A type missing from the order gets -1 and is sorted ahead of every listed type.
				return -1;
			}
			/// <summary>>Vertauscht die angegebenen Array-Elelemente</summary>
			/// <param name="d">Arra-y</param>
			/// <param name="i1">Element 1</param>
			/// <param name="i2">Element 2</param>
			private void Swap(List<ClassificationShoulderTenon> d, int i1, int i2)
			{
				ClassificationShoulderTenon iHelp = d[i1];
				d[i1] = d[i2];
				d[i2] = iHelp;
			}
		}
	}
}

/*
 * Describes a slot tool on a beam and works out, on demand, which beam side it is cut from and
 * what kind of slot it is. The stored box and adjusted extents are read from an HsbMap and written
 * back to one. Every geometry property reads a working classification, which Analyse rebuilds from
 * the stored copy whenever the analysed flag is false; transforms and changes to the side list or
 * type order clear that flag. Analysis makes one candidate per listed beam side facing the tool's
 * Z axis, measures each against that side and labels it by its Euler angles. It then sorts the
 * candidates by type group, then depth, and keeps the first.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class AnalysedSlot
    : AnalysedTool
    {
		/// <summary>
		/// Working result of the last analysis. It is replaced on every Analyse and is null until
		/// the first one, so read it only through the lazy properties.
		/// </summary>
		private ClassificationSlot classification;
		/// <summary>
		/// Slot as loaded or transformed. Analysis copies it and never changes it, and it is what
		/// ConvertToMap writes.
		/// </summary>
		private ClassificationSlot baseClassification;
        private bool analysed;
		private Vector3d toolSideVector;

        /// <summary>
        /// Beam sides are tried in this order. Candidates are added in it and the engine sort never
        /// swaps equal items, so when two tie on type group and depth, the one from the earlier
        /// side wins.
        /// </summary>
        QuaderSide[] toolSides = 
		[
			QuaderSide.NegativeY, QuaderSide.PositiveY, QuaderSide.PositiveZ, 
			QuaderSide.NegativeZ, QuaderSide.NegativeX, QuaderSide.PositiveX
		];


		/// <summary>
		/// Null until TypeOrder is first read, which fills it with the standard order.
		/// </summary>
		List<SortTableEntry<AnalysedSlotType>> typeOrder;
        

		private AnalysedSlot()
		{
		}

		public AnalysedSlot(HsbMap map)
			: base(map)
		{
			baseClassification = Load(map);
		}

		private ClassificationSlot Load(
			HsbMap map)
		{
			ClassificationSlot c = new();

			// The box is built from the map's coordinate system and dX, dY, dZ. The adjusted
			// origin and sizes start equal to it, so a map without the adjusted entries yields
			// adjusted values equal to the box.
			c.Quader = new Quader(GarviNix.GetCoordSys(map), map.GetDouble("dX"), map.GetDouble("dY"), map.GetDouble("dZ"));
			c.PtOrgAdjusted = c.Quader.PtOrg;
			c.DxAdjusted = c.Quader.Length;
			c.DyAdjusted = c.Quader.Width;
			c.DzAdjusted = c.Quader.Height;
			c.Quader.FreeXP = map.Get<int>("bIsFreeXP", 0);
			c.Quader.FreeXN = map.Get<int>("bIsFreeXN", 0);
			c.Quader.FreeYP = map.Get<int>("bIsFreeYP", 0);
			c.Quader.FreeYN = map.Get<int>("bIsFreeYN", 0);
			c.Quader.FreeZP = map.Get<int>("bIsFreeZP", 0);
			c.Quader.FreeZN = map.Get<int>("bIsFreeZN", 0);

			c.PtOrgAdjusted = map.Get<Point3d>("ptOrgAdj", c.PtOrgAdjusted);
			c.DxAdjusted = map.Get<double>("dXAdj", c.DxAdjusted);
			c.DyAdjusted = map.Get<double>("dYAdj", c.DyAdjusted);
			c.DzAdjusted = map.Get<double>("dZAdj", c.DzAdjusted);

			return c;
		}


		/// <summary>
		/// Each geometry property below runs Analyse first if the flag is clear, so values reflect
		/// the latest transform, side list and type order.
		/// </summary>
		public Quader Quader
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader;
			}
		}
		public Vector3d ToolSide
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return toolSideVector;
			}
		}
		public QuaderSide[] ToolSides
		{
			get
			{
				return toolSides;
			}
			// A new side list clears the flag, so the next property read re-analyses with it.
			set
			{
				toolSides = value;
				analysed = false;
			}
		}

		public Point3d PtOrg
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.PtOrg;
			}
		}
		public Vector3d VecX
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.VecX;
			}
		}
		public Vector3d VecY
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.VecY;
			}
		}
		public Vector3d VecZ
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.VecZ;
			}
		}
		[UnitType(UnitType.Length)]
		public double Length
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.Length;
			}
		}
		[UnitType(UnitType.Length)]
		public double Width
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.Width;
			}
		}
		[UnitType(UnitType.Length)]
		public double Height
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader.Height;
			}
		}
		[UnitType(UnitType.Length)]
		public double ExplicitRoundRadius
		{
			// Always zero for a slot; not derived from the box.
			get
			{
				return 0.0;
			}
		}
		public Point3d PtOrgAdjusted
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.PtOrgAdjusted;
			}
		}
		[UnitType(UnitType.Length)]
		public double XAdjusted
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.DxAdjusted;
			}
		}
		[UnitType(UnitType.Length)]
		public double YAdjusted
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.DyAdjusted;
			}
		}
		[UnitType(UnitType.Length)]
		public double ZAdjusted
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.DzAdjusted;
			}
		}
		[UnitType(UnitType.Angle)]
		public double Bevel
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Beta;
			}
		}
		[UnitType(UnitType.Angle)]
		public double Angle
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Alpha;
			}
		}
		[UnitType(UnitType.Angle)]
		public double Twist
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Gamma;
			}
		}
		[UnitType(UnitType.Length)]
		public double Depth
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Depth;
			}
		}
		public Point3d PointOnSurface
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.PointOnSurface;
			}
		}
		public AnalysedSlotType SubType
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Type;
			}
		}


		/// <summary>
		/// Writes the stored slot rather than the analysed one, so the map carries the input box,
		/// free flags and adjusted values, as version 1 under the key AnalysedSlot.
		/// </summary>
		public override HsbMap ConvertToMap()
		{
			HsbMap hsbMap = new(default(MapType))
			{
				{ "MAV", 1 },
				base.ConvertToMap()
			};
			GarviNix.AddCoordSys(hsbMap, baseClassification.Quader.CoordSys);
			hsbMap.Add("dX", baseClassification.Quader.Length, UnitType.Length);
			hsbMap.Add("dY", baseClassification.Quader.Width, UnitType.Length);
			hsbMap.Add("dZ", baseClassification.Quader.Height, UnitType.Length);
			hsbMap.Add("bIsFreeXP", baseClassification.Quader.FreeXP);
			hsbMap.Add("bIsFreeXN", baseClassification.Quader.FreeXN);
			hsbMap.Add("bIsFreeYP", baseClassification.Quader.FreeYP);
			hsbMap.Add("bIsFreeYN", baseClassification.Quader.FreeYN);
			hsbMap.Add("bIsFreeZP", baseClassification.Quader.FreeZP);
			hsbMap.Add("bIsFreeZN", baseClassification.Quader.FreeZN);

			hsbMap.Add("ptOrgAdj", baseClassification.PtOrgAdjusted);
			hsbMap.Add("dxAdj", baseClassification.DxAdjusted, UnitType.Length);
			hsbMap.Add("dyAdj", baseClassification.DyAdjusted, UnitType.Length);
			hsbMap.Add("dzAdj", baseClassification.DzAdjusted, UnitType.Length);
			hsbMap.Key = "AnalysedSlot";

			return hsbMap;
		}

		public override void TransformBy(
			CoordSys coordSys)
		{
			// The base tool and the stored slot move together, and the cleared flag makes the next
			// read rebuild the working classification from the moved copy.
			base.TransformBy(coordSys);
			baseClassification.TransformBy(coordSys);
			analysed = false;
		}
		public override void TransformBy(
			Vector3d vector)
		{
			base.TransformBy(vector);
			baseClassification.TransformBy(vector);
			analysed = false;
		}

		public override object Clone()
		{
			// Copies by a round trip through ConvertToMap and the map constructor. GenBeam is
			// assigned afterwards on the new object, which starts unanalysed.
			return new AnalysedSlot(ConvertToMap())
			{
				GenBeam = GenBeam
			};
		}


		/// <summary>
		/// Builds one candidate per listed side whose face vector points along the tool's Z axis.
		/// The dot product must exceed the vector tolerance, so sides perpendicular or opposite to
		/// the tool are skipped. The engine then gets a copy of the type order, so it cannot change
		/// the caller's list.
		/// </summary>
		void AnalyseForAllSides(
			Quader quader,
			QuaderSide[] arSides,
			List<SortTableEntry<AnalysedSlotType>> typeOrder,
			ClassificationEngineSlot engine)
		{
			for (int i = 0; i < arSides.Length; i++)
			{
				QuaderSide eSide = arSides[i];
				quader.GetFaceVectors(
					eSide, out
					Point3d _,
             		out Vector3d _,
					out Vector3d _,
					out Vector3d vToolVector);

				if (classification.Quader.VecZ.DotProduct(vToolVector) > Tolerance.TheGlobal.EqualVector)
				{
					ClassificationSlot temp = new(classification, eSide);
					engine.Classifications.Add(temp);
				}
			}
			engine.Analyse(quader, [.. typeOrder]);
		}
		/// <summary>
		/// Precondition: classification must already hold a slot, as the private Analyse sets up.
		/// Calculate here refreshes its depth before the candidates copy it. Afterwards the first
		/// sorted candidate replaces it; with no candidate, its type becomes None and one message
		/// is returned.
		/// </summary>
		public override void Analyse(
			Quader quader,
			QuaderSide[] sides,
			out string[] messages)
		{
			ClassificationEngineSlot engine = new();
			classification.Calculate(quader);
			AnalyseForAllSides(quader, sides, TypeOrder, engine);
			messages = [];
			if (engine.Classifications.Count > 0)
			{
				classification = engine.Classifications[0];
				return;
			}
			classification.Type = AnalysedSlotType.None;
			messages = ["Could not analyse slot."];
		}

		void Analyse()
		{
			// Starts from a fresh copy of the stored slot with side value 0, so results of an
			// earlier run never carry into this one.
			classification = new ClassificationSlot(baseClassification, 0);
			Analyse(BeamQuader, ToolSides, out string[] _);
			analysed = true;
			// The vector comes from the side of the winning candidate, or from the side left on
			// the fresh copy when no candidate was found.
			toolSideVector = BeamQuader.SideToVector(classification.Side);
		}



		public static List<SortTableEntry<AnalysedSlotType>> StandardTypeOrder()
		{
			return ClassificationSlot.StandardTypeOrder();
		}

		public List<SortTableEntry<AnalysedSlotType>> TypeOrder
		{
			get
			{
				// Filled lazily with a new standard list. The setter clears the flag so a new
				// order takes effect on the next read.
				if (typeOrder == null)
				{
					typeOrder = ClassificationSlot.StandardTypeOrder();
				}
				return typeOrder;
			}
			set
			{
				typeOrder = value;
				analysed = false;
			}
		}

		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}

		/// <summary>
		/// Candidate for one beam side. It holds a private copy of the tool box, the adjusted
		/// extents, and the depth, contact point and Euler angles that Calculate derives against
		/// that side.
		/// </summary>
		class ClassificationSlot
			: ClassificationTool, ITransformable
		{

			public AnalysedSlotType Type { get; set; }

			public Point3d PtOrgAdjusted { get; set; }

			public double DzAdjusted { get; set; }

			public double DyAdjusted { get; set; }

			public double DxAdjusted { get; set; }

			public QuaderSide Side { get; set; }
			public Quader Quader { get; set; }

			public double Depth { get; private set; }

			public Point3d PointOnSurface { get; private set; }

			/// <summary>
			/// Gamma = rotated around the beam's original Z-axis
			/// </summary>
			public double Gamma { get; private set; }

			/// <summary>
			/// Beta = rotated around the beam's original Y-axis
			/// </summary>
			public double Beta { get; private set; }

			/// <summary>
			/// Alpha = rotated around the beam's original X-axis
			/// </summary>
			public double Alpha { get; private set; }

			public ClassificationSlot()
			{
				PtOrgAdjusted = Point3d.WorldOrigin;
				DxAdjusted = 1.0;
				DyAdjusted = 1.0;
				DzAdjusted = 1.0;
				Type = AnalysedSlotType.None;
			}

			/// <summary>
			/// Clones the box so candidates can be measured and transformed independently. Angles
			/// and the contact point are not copied; they come only from Calculate.
			/// </summary>
			public ClassificationSlot(
				ClassificationSlot c, 
				QuaderSide eSide)
			{
				Side = eSide;
				Depth = c.Depth;
				Quader = c.Quader.Clone() as Quader;
				PtOrgAdjusted = c.PtOrgAdjusted;
				DxAdjusted = c.DxAdjusted;
				DyAdjusted = c.DyAdjusted;
				DzAdjusted = c.DzAdjusted;
				Type = AnalysedSlotType.None;
			}

			/// <summary>
			/// Calculates the classification relative to a quader beam given as parameter.
			/// </summary>
			/// <param name="quaderBeam">The quader beam relative to which the quader tool 
			/// shall be analysed</param>
			public bool Calculate(
				Quader quaderBeam)
			{
				CoordSys csShapeSide = quaderBeam.GetFaceCoordSys(Side);
				quaderBeam.GetFaceVectors(
					Side,
					out Point3d ptOnSide,
					out Vector3d _,
					out Vector3d _,
					out Vector3d vNormal);
				// The contact point is where the tool's Z axis, through its origin, meets the
				// plane of the chosen beam face.
				Plane planeEnclosedSide = new(ptOnSide, vNormal);
				Line lineToolZAxis = new(Quader.PtOrg, Quader.VecZ);
				PointOnSurface = lineToolZAxis.Intersect(planeEnclosedSide, 0.0);

				// Depth is measured along the tool Z from the centre of the box's lower face
				// (origin minus half the height) to the contact point. Example: height 40, origin
				// at z 0 with Z pointing up, face plane at z 10: the lower face is at z -20, so
				// depth is 30.
				Depth = Quader.VecZ.DotProduct((Vector3d)(PointOnSurface - (Vector3d)(Quader.PtOrg - 0.5 * Quader.Height * Quader.VecZ)));

				CoordSys currentShape = new(
					Quader.PtOrg, 
					Quader.VecX, 
					Quader.VecY, 
					Quader.VecZ);

				// The angles describe the tool coordinate system relative to the face coordinate
				// system, unrestricted and in radians; IsIt converts them to degrees.
				CoordSys.GetEulerAngles(
					csShapeSide, 
					currentShape, 
					CoordSys.EulerAngleRestriction.NoRestriction, 
					out double dAlpha, 
					out double dBeta, 
					out double dGamma);

				Alpha = dAlpha;
				Beta = dBeta;
				Gamma = dGamma;
				return true;
			}


			/// <summary>
			/// True only when alpha, beta and gamma, in degrees, each pass IsIn against their own
			/// list; it stops at the first failure.
			/// </summary>
			bool IsIt(double[] alphas, double[] betas, double[] gammas)
			{
				if (!IsIn(alphas, UnitSystem.RadianToDegree(Alpha)))
				{
					return false;
				}
				if (!IsIn(betas, UnitSystem.RadianToDegree(Beta)))
				{
					return false;
				}
				if (!IsIn(gammas, UnitSystem.RadianToDegree(Gamma)))
				{
					return false;
				}
				return true;
			}
			bool IsA(AnalysedSlotType eType)
			{
				// Perpendicular constrains only beta to 0, Rotated only alpha to -90 or 90, and
				// Tilted only alpha to 0 or 180. Axis5 passes empty lists for all three. None
				// matches anything, so it ends every search that reaches it.
				switch (eType)
				{
					case AnalysedSlotType.Perpendicular:
						return IsIt(Angles(), Angles(0.0), Angles());
					case AnalysedSlotType.Rotated:
						return IsIt(Angles(-90.0, 90.0), Angles(), Angles());
					case AnalysedSlotType.Tilted:
						return IsIt(Angles(0.0, 180.0), Angles(), Angles());
					case AnalysedSlotType.Axis5:
						return IsIt(Angles(), Angles(), Angles());
					case AnalysedSlotType.None:
						return true;
					default:
						return false;
				}
			}
			public static List<SortTableEntry<AnalysedSlotType>> StandardTypeOrder()
			{
				// The engine sort prefers lower group numbers. Rotated and Tilted share group 2,
				// so between them the shallower depth wins.
				return
				[
					new SortTableEntry<AnalysedSlotType>(AnalysedSlotType.Perpendicular, 1),
					new SortTableEntry<AnalysedSlotType>(AnalysedSlotType.Rotated,       2),
					new SortTableEntry<AnalysedSlotType>(AnalysedSlotType.Tilted,        2),
					new SortTableEntry<AnalysedSlotType>(AnalysedSlotType.Axis5,         3),
					new SortTableEntry<AnalysedSlotType>(AnalysedSlotType.None,        100)
				];
			}
			public void Classify(
				IEnumerable<SortTableEntry<AnalysedSlotType>> typeOrder)
			{
				// Goes by list order, not by group number, and takes the first type that matches;
				// if nothing matches, the type falls back to None.
				foreach (SortTableEntry<AnalysedSlotType> addType in typeOrder)
				{
					if (IsA(addType.Type))
					{
						Type = addType.Type;
						return;
					}
				}
				Type = AnalysedSlotType.None;
			}

			public void TransformBy(
				Vector3d vecTranslate)
			{
				// A translation moves the box, the adjusted origin and the contact point; depth
				// and angles are left as they are.
				Quader.TransformBy(vecTranslate);
				PtOrgAdjusted += vecTranslate;
				PointOnSurface += vecTranslate;
			}

			public void TransformBy(
				CoordSys csTrans)
			{
				Quader.TransformBy(csTrans);
				PtOrgAdjusted = csTrans.TransformPoint(PtOrgAdjusted);
				PointOnSurface = csTrans.TransformPoint(PointOnSurface);
			}
		}
		/// <summary>
		/// Holds the candidates, classifies each against the beam and orders them so the preferred
		/// one ends up at index 0.
		/// </summary>
		class ClassificationEngineSlot
		{
            public List<ClassificationSlot> Classifications = [];



            public ClassificationEngineSlot()
			{
			}

			/// <summary>
			/// Bubble sort, repeated until a pass makes no swap: ascending type group, with ties
			/// broken by ascending depth. Equal items never swap. Example: Tilted depth 5, Rotated
			/// depth 3, Perpendicular depth 8 ends as Perpendicular, Rotated, Tilted.
			/// </summary>
			void Sort(List<SortTableEntry<AnalysedSlotType>> typeOrder)
			{
				bool swapped = true;
				while (swapped)
				{
					swapped = false;
					for (int i = 0; i < Classifications.Count - 1; i++)
					{
						if (OrderPosition(Classifications[i].Type, typeOrder)
							 == OrderPosition(Classifications[i + 1].Type, typeOrder))
						{
							if (Classifications[i].Depth
								 > Classifications[i + 1].Depth)
							{
								Swap(Classifications, i, i + 1);
								swapped = true;
							}
						}
						else if (OrderPosition(Classifications[i].Type, typeOrder)
								  > OrderPosition(Classifications[i + 1].Type, typeOrder))
						{
							Swap(Classifications, i, i + 1);
							swapped = true;
						}
					}
				}
			}
			/// <summary>
			/// Returns the group of the first entry with that type, or -1 when the type is absent,
			/// which sorts such candidates ahead of all listed types.
			/// </summary>
			int OrderPosition(
				AnalysedSlotType eType, 
				List<SortTableEntry<AnalysedSlotType>> typeOrder)
			{
				for (int i = 0; i < typeOrder.Count; i++)
				{
					if (typeOrder[i].Type == eType)
					{
						return typeOrder[i].Group;
					}
				}
				return -1;
			}
			void Swap(
				List<ClassificationSlot> d, 
				int i1, 
				int i2)
			{
				ClassificationSlot temp = d[i1];
				d[i1] = d[i2];
				d[i2] = temp;
			}
			public void Analyse(
				Quader quaderBeam, 
				List<SortTableEntry<AnalysedSlotType>> typeOrder)
			{
				// Walks backwards so removing a failed candidate does not shift the ones still to
				// visit.
				for (int i = Classifications.Count - 1; i >= 0; i--)
				{
					if (!Classifications[i].Calculate(quaderBeam))
					{
						Classifications.RemoveAt(i);
						continue;
					}
					Classifications[i].Classify(typeOrder);
				}
				Sort(typeOrder);
			}
		}
	}
}

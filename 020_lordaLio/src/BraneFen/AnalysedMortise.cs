using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
	/// <summary>
	///     The AnalysedMortise object stores and analyses the mortise data.
	///
	///     Sample ACAD syntax:
	///         (setq an (list
	///             (list "NAME" "AnalysedMortise")
	///             (list "NEndType" 2)
	///	            (list "CoordSys" '((0 0 0) (200 200 0) (100 100 100)))
	///             (list "MAV" 1)
	///             (list "DX" 2.0)
	///             (list "DY" 2.0)
	///             (list "DZ" 2.0)
	///             (list "NRoundType" 1)
	///             (list "BMillAround" 0)
	///             (list "BIsFreeXP" 0)
	///             (list "BIsFreeXN" 0)
	///             (list "BIsFreeYP" 0)
	///             (list "BIsFreeYN" 0)
	///             (list "DCornerRadius" 0)
	///             (list "DRoundRadius" 50)
	///         )
	///     )
	/// </summary>
	public class AnalysedMortise : AnalysedTool
	{
		#region private members...
		#region private fields...

		private RoundType roundtype;
		private bool millAround;

		private ClassficationMortise classification;
		private ClassficationMortise baseClassification;
		private bool analysed;
		private Vector3d toolSideVector;
		private QuaderSide[] toolSides = { QuaderSide.PositiveZ, QuaderSide.PositiveY, QuaderSide.NegativeZ, QuaderSide.NegativeY, QuaderSide.PositiveX, QuaderSide.NegativeX };
		private ClassificationEngineMortise engine = new ClassificationEngineMortise();

		#endregion

		#region private constructors...

		private AnalysedMortise()
		{
		}

		#endregion
		#endregion


		#region public members...
		#region public constructors...

		/// <summary>
		/// Corner radius lookup: "dCornerRadius" wins, "dExplicitRoundRadius" is the fallback, and
		/// 0 is used when neither key is present.
		/// </summary>
		public AnalysedMortise(HsbMap map)
				: base(map)
		{
			roundtype = (RoundType)map.GetInt("NRoundType");
			millAround = map.GetInt("BMillAround") == 1;
			CornerRadius = map.Get<double>("dExplicitRoundRadius", 0);
			// This must run after the previous line, because that line's result is its default.
			CornerRadius = map.Get<double>("dCornerRadius", CornerRadius);

			// baseClassification holds the mortise as loaded, and analysis never changes it;
			// ConvertToMap and the transforms work on it.
			baseClassification = Load(map);
		}

		ClassficationMortise Load(HsbMap map)
		{
			var classification = new ClassficationMortise();
			classification.ToolType = map.GetInt("NEndType");
			// Quader
			classification.Quader = new Quader(GarviNix.GetCoordSys(map), map.GetDouble("DX"), map.GetDouble("DY"), map.GetDouble("DZ"));
			// The adjusted origin and extents start as the plain quader values. The optional map
			// keys read below override them only where present.
			classification.PtOrgAdjusted = classification.Quader.PtOrg;
			classification.DxAdjusted = classification.Quader.Length;
			classification.DyAdjusted = classification.Quader.Width;
			classification.DzAdjusted = classification.Quader.Height;
			classification.Quader.FreeXP = map.Get<int>("bIsFreeXP", 0);
			classification.Quader.FreeXN = map.Get<int>("bIsFreeXN", 0);
			classification.Quader.FreeYP = map.Get<int>("bIsFreeYP", 0);
			classification.Quader.FreeYN = map.Get<int>("bIsFreeYN", 0);
			classification.Quader.FreeZP = map.Get<int>("bIsFreeZP", 0);
			classification.Quader.FreeZN = map.Get<int>("bIsFreeZN", 0);

			classification.PtOrgAdjusted = map.Get<Point3d>("ptOrgAdj", classification.PtOrgAdjusted);
			classification.DxAdjusted = map.Get<double>("dXAdj", classification.DxAdjusted);
			classification.DyAdjusted = map.Get<double>("dYAdj", classification.DyAdjusted);
			classification.DzAdjusted = map.Get<double>("dZAdj", classification.DzAdjusted);

			return classification;
		}

		#endregion
		#region public properties...

		[UnitType(UnitType.Length)]
		public double CornerRadius { get; set; }

		/// <summary>
		/// Analyse the geometric data of the mortise.
		/// </summary>
		private void Analyse()
		{
			// Each analysis starts from a fresh copy of the base data, so repeated analyses never
			// build on earlier results. The side is a placeholder; the candidates built per face
			// replace it.
			classification = new ClassficationMortise(baseClassification, default(QuaderSide));

			Analyse(BeamQuader, ToolSides);
			analysed = true;
			// The side is only known after Analyse picks the winning candidate, so this must come
			// last.
			toolSideVector = BeamQuader.SideToVector(classification.Side);
		}

		/// <summary>
		/// The round type by which the mortise was created.
		/// </summary>
		public RoundType RoundType
		{
			get { return roundtype; }
			set { roundtype = value; }
		}

		/// <summary>
		/// The geometric data, that is the origin (left, front, top corner) and the extent in X,
		/// Y and Z direction.
		/// </summary>
		public Quader Quader
		{
			// Geometry is analysed lazily on first access; setters and transforms clear the flag
			// so the next read recomputes.
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.Quader;
			}
		}

		#region CheckFor(Head/Tenon/..Type)...

		/// <summary>
		/// Only the tenon types count as not female; None, unknown values and every closed or head
		/// type return true.
		/// </summary>
		public static bool IsFemaleType(AnalysedMortiseType type)
		{
			switch (type)
			{
				case AnalysedMortiseType.None:
				case AnalysedMortiseType.Perpendicular:
				case AnalysedMortiseType.Rotated:
				case AnalysedMortiseType.Tilted:
				case AnalysedMortiseType.Axis5:
					return true;
				case AnalysedMortiseType.HeadPerpendicular:
				case AnalysedMortiseType.HeadSimpleAngled:
				case AnalysedMortiseType.HeadSimpleBeveled:
				case AnalysedMortiseType.HeadCompound:
				case AnalysedMortiseType.HeadSimpleAngledTwisted:
					return true;
				case AnalysedMortiseType.TenonPerpendicular:
				case AnalysedMortiseType.TenonSimpleAngled:
				case AnalysedMortiseType.TenonSimpleBeveled:
				case AnalysedMortiseType.TenonCompound:
				case AnalysedMortiseType.TenonSimpleAngledTwisted:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Only the closed types (None, Perpendicular, Rotated, Tilted, Axis5) are off the head;
		/// head, tenon and unknown types return true.
		/// </summary>
		public static bool IsOnHeadType(AnalysedMortiseType type)
		{
			switch (type)
			{
				case AnalysedMortiseType.None:
				case AnalysedMortiseType.Perpendicular:
				case AnalysedMortiseType.Rotated:
				case AnalysedMortiseType.Tilted:
				case AnalysedMortiseType.Axis5:
					return false;
				case AnalysedMortiseType.HeadPerpendicular:
				case AnalysedMortiseType.HeadSimpleAngled:
				case AnalysedMortiseType.HeadSimpleBeveled:
				case AnalysedMortiseType.HeadCompound:
				case AnalysedMortiseType.HeadSimpleAngledTwisted:
					return true;
				case AnalysedMortiseType.TenonPerpendicular:
				case AnalysedMortiseType.TenonSimpleAngled:
				case AnalysedMortiseType.TenonSimpleBeveled:
				case AnalysedMortiseType.TenonCompound:
				case AnalysedMortiseType.TenonSimpleAngledTwisted:
					return true;
				default:
					return true;
			}
		}

		public bool IsFemale
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return IsFemaleType(classification.Type);
			}
		}

		public bool IsOnHead
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return IsOnHeadType(classification.Type);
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

		#endregion


		/// <summary>
		/// The sides offered to the classifier, in order. The X faces in this list are skipped
		/// during analysis.
		/// </summary>
		public QuaderSide[] ToolSides
		{
			get { return toolSides; }
			set
			{
				toolSides = value;
				// A new side set can change the winning classification, so the cached result is
				// dropped.
				analysed = false;
			}
		}


		[Obsolete("KR: 27oct2011: The Origin is now obsolete. Use the PtOrg method instead.")]
		public Point3d Origin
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

		/// <summary>
		/// The origin point of the mortise.
		/// </summary>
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

		/// <summary>
		/// The X vector of the mortise.
		/// </summary>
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

		/// <summary>
		/// The Y vector of the mortise.
		/// </summary>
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

		/// <summary>
		/// The Z vector of the mortise.
		/// </summary>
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

		/// <summary>
		/// The X length of the mortise.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double XLength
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

		/// <summary>
		/// The Y width of the mortise.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double YWidth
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

		/// <summary>
		/// The Z height of the mortise.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double ZHeight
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

		/// <summary>
		/// This is obsolete. Use XAdjusted instead.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double ExplicitRoundRadius
		{
			get { return 0; } // This value is obsolete
		}

		/// <summary>
		/// The path in which the round type shortens the tool.
		/// </summary>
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

		/// <summary>
		/// The length in X direction in which the round type shortens the tool at both ends.
		/// </summary>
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

		/// <summary>
		/// The length in Y direction in which the round type shortens the tool at both ends.
		/// </summary>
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

		/// <summary>
		/// The length in Z direction in which the round type shortens the tool at both ends.
		/// </summary>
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

		/// <summary>
		/// Bevel of the mortise.
		/// </summary>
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

		/// <summary>
		/// Angle of the mortise.
		/// </summary>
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

		/// <summary>
		/// Twist of the mortise.
		/// </summary>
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

		/// <summary>
		/// The Z distance between the surface of the beam and the maximal depth of the tool.
		/// </summary>
		[UnitType(UnitType.Length)]
		public double Depth
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.ZDepth;
			}
		}

		/// <summary>
		/// The point the mortise starts. This is the middle of the openings
		/// as used for the creation in the half, or at the front bottom left
		/// or top viewed the beam.
		/// </summary>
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

		/// <summary>
		/// The classification of the mortise.
		/// </summary>
		public AnalysedMortiseType SubType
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
		/// As an iterator, this analyses only when enumeration starts, not when it is called. It
		/// yields copies in the engine's sorted order, best match first.
		/// </summary>
		public IEnumerable<MortiseClassification> Classifications()
		{
			if (!analysed)
			{
				Analyse();
			}
			foreach (var c in engine.Classifications)
			{
				yield return new MortiseClassification(c.Side, c.Quader, c.Type,
						c.PtOrgAdjusted, c.DxAdjusted, c.DyAdjusted, c.DzAdjusted, c.ZDepth, c.PointOnSurface);
			}
		}

		#endregion


		#region public static functions...
		#region FilterBySubType...

		/// <summary>
		/// Keeps the input order; an empty input gives an empty array.
		/// </summary>
		public static AnalysedCut[] FilterBySubType(IEnumerable<AnalysedCut> tools, AnalysedCutType subType)
		{
			var results = new List<AnalysedCut>();
			foreach (var c in tools)
			{
				if (c.SubType == subType)
				{
					results.Add(c);
				}
			}
			return results.ToArray();
		}

		#endregion
		#endregion


		#region public functions...

		/// <summary>
		/// Converts the AnalysedMortise to a map.
		/// </summary>
		/// <returns>The resulting map.</returns>
		public override HsbMap ConvertToMap()
		{
			// Only the base classification is written, never the analysed result. A map reloaded
			// through the constructor therefore reproduces the input and is analysed again.
			var result = new HsbMap(default(MapType))
			{
				{ "MAV", 1 },
				base.ConvertToMap(),
				{ "NEndType", baseClassification.ToolType },
			};
			// Quader
			GarviNix.AddCoordSys(result, baseClassification.Quader.CoordSys);
			result.Add("DX", baseClassification.Quader.Length, UnitType.Length);
			result.Add("DY", baseClassification.Quader.Width, UnitType.Length);
			result.Add("DZ", baseClassification.Quader.Height, UnitType.Length);
			result.Add("NRoundType", (int)roundtype);
			result.Add("BMillAround", millAround ? 1 : 0);
			result.Add("BIsFreeXP", baseClassification.Quader.FreeXP);
			result.Add("BIsFreeXN", baseClassification.Quader.FreeXN);
			result.Add("BIsFreeYP", baseClassification.Quader.FreeYP);
			result.Add("BIsFreeYN", baseClassification.Quader.FreeYN);
			result.Add("BIsFreeZP", baseClassification.Quader.FreeZP);
			result.Add("BIsFreeZN", baseClassification.Quader.FreeZN);

			result.Add("PtOrgAdj", baseClassification.PtOrgAdjusted, TransformationType.Transformable);
			result.Add("DxAdj", baseClassification.DxAdjusted, UnitType.Length);
			result.Add("DyAdj", baseClassification.DyAdjusted, UnitType.Length);
			result.Add("DzAdj", baseClassification.DzAdjusted, UnitType.Length);
			result.Add("dCornerRadius", CornerRadius, UnitType.Length);
			result.Key = "AnalysedMortise";

			return result;

		}

		/// <summary>
		/// Call after changing anything that affects classification; the next property read re-runs
		/// Analyse.
		/// </summary>
		public void NeedToReanalyse()
		{
			analysed = false;
		}

		/// <summary>
		/// Changes the values in XAdjusted, YAdjusted and ZAdjusted, moving the mortise inside
		/// the beam without changing the beam.
		/// This method only guarantees that all values stay within the bounds of the beam, not that the
		/// beam returns the same size after rotated back. This is especially true for mortises with round
		/// corners, that were rotated over the long edges which contain multiple planes.
		/// </summary>
		public void RotateXY()
		{
			// Rotates the stored base data, so the change survives ConvertToMap and Clone.
			baseClassification.Rotate();
			NeedToReanalyse();
		}

		/// <summary>
		/// Transforms the whole tool by the given coordinate system.
		/// Notice: This function assumes the tool is part of a beam: No bulge geometry check is made.
		/// </summary>
		/// <param name="coordSys">The coordinate system to transform by</param>
		public override void TransformBy(CoordSys coordSys)
		{
			// The base class and the base classification are moved together so the tool and its
			// mortise data stay aligned.
			base.TransformBy(coordSys);
			baseClassification.TransformBy(coordSys);
			analysed = false;
		}

		/// <summary>
		/// Moves the whole tool by the given vector.
		/// Notice: This function assumes the tool is part of a beam: No bulge geometry check is made.
		/// </summary>
		/// <param name="vector">The vector by which to transform/move</param>
		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			baseClassification.TransformBy(vector);
			analysed = false;
		}

		/// <summary>
		/// Copies by a round trip through the map, so the clone gets independent classification
		/// objects.
		/// </summary>
		public override object Clone()
		{
			var result = new AnalysedMortise(ConvertToMap());
			// Update the GenBeam reference.
			result.GenBeam = GenBeam;
			return result; 
		}

		#endregion

		#region private functions...


		private void AnalyseForAllSides(
		Quader quader,
		IEnumerable<QuaderSide> sides,
				IEnumerable<AnalysedMortiseType> typeOrder)
		{
			foreach (var side in sides)
			{
				// The X faces are never classification candidates, whatever ToolSides contains.
				if (side == QuaderSide.NegativeX || side == QuaderSide.PositiveX)
				{
					continue;
				}

				Point3d origin;
				Vector3d x, y, z;
				quader.GetFaceVectors(side, out origin, out x, out y, out z);
				// For ToolType 1, a face is only a candidate when the tool's Z axis points along
				// the face normal. Perpendicular or opposed faces give a dot product below
				// tolerance and are skipped.
				if (this.classification.ToolType == 1)
				{
					var vecZ = this.classification.Quader.VecZ;
					if (vecZ.DotProduct(z) < Tolerance.TheGlobal.EqualVector)
					{
						continue;
					}
				}
				// Each remaining face adds two candidates: the mortise as is, and the mortise
				// after two Rotate calls. The two swaps of DxAdjusted and DyAdjusted cancel, so
				// the second candidate keeps the original adjusted extents.
				var classification = new ClassficationMortise(this.classification, side);
				engine.Classifications.Add(new ClassficationMortise(classification, classification.Side));
				classification.Rotate();
				classification.Rotate();
				engine.Classifications.Add(new ClassficationMortise(classification, classification.Side));
			}

			// Computes the angles and type of every candidate, then sorts so index 0 is the
			// preferred one.
			engine.Analyse(quader, typeOrder.ToList());
		}

		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
		{
			messages = new string[0];
			classification = new ClassficationMortise(baseClassification, default(QuaderSide));
			Analyse(quader, (IEnumerable<QuaderSide>)sides);
			analysed = true;
			toolSideVector = quader.SideToVector(classification.Side);
		}

		private void Analyse(Quader quader, IEnumerable<QuaderSide> sides)
		{
			var typeOrder = ClassficationMortise.StandardTypeOrder();
			this.engine.Classifications.Clear();
			// Fills depth and angles for the fallback used when no face yields a candidate.
			this.classification.Calculate(quader);

			AnalyseForAllSides(quader, sides, typeOrder);

			// After sorting, the first candidate has the earliest type in typeOrder, and among
			// equal types the smallest depth.
			if (engine.Classifications.Count > 0)
			{
				this.classification = engine.Classifications[0];
			} 
			else
			{
				// With no candidates (for example only X faces, or every face rejected) the type
				// falls back to None.
				classification.Type = AnalysedMortiseType.None;
			}
		}

		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}

		#endregion


		#region private classes...

		#region ClassificationTool...

		class ClassficationMortise : ClassificationTool, ITransformable
		{
			#region public properties...

			public AnalysedMortiseType Type { get; set; }
			public Point3d PtOrgAdjusted { get; set; }
			public double DzAdjusted { get; set; }
			public double DyAdjusted { get; set; }
			public double DxAdjusted { get; set; }
			public QuaderSide Side { get; set; }
			public int ToolType { get; set; }
			public Quader Quader { get; set; }
			public double ZDepth { get; private set; }
			public Point3d PointOnSurface { get; private set; }
			#region double Alpha, Beta, Gamma...

			public double Alpha { get; private set; }

			public double Beta { get; private set; }

			public double Gamma { get; private set; }
			#endregion

			#endregion


			#region public constructors...

			/// <summary>
			/// Unit adjusted extents and the world origin are defaults only; Load overwrites them
			/// from the quader.
			/// </summary>
			public ClassficationMortise()
			{
				Type = AnalysedMortiseType.None;
				PtOrgAdjusted = Point3d.WorldOrigin;
				DxAdjusted = 1;
				DyAdjusted = 1;
				DzAdjusted = 1;
			}

			public ClassficationMortise(ClassficationMortise c, QuaderSide side)
			{
				Side = side;
				ToolType = c.ToolType;
				ZDepth = c.ZDepth;
				// The quader is cloned so that rotating or transforming one candidate never
				// changes another.
				Quader = c.Quader.Clone() as Quader;
				PtOrgAdjusted = c.PtOrgAdjusted;
				DxAdjusted = c.DxAdjusted;
				DyAdjusted = c.DyAdjusted;
				DzAdjusted = c.DzAdjusted;
				// Type is reset, because a copy must be classified again for its own side.
				Type = AnalysedMortiseType.None;
			}

			#endregion
			#region pubic static functions...
			#region Calculate...

			/// <summary>
			/// Computes PointOnSurface, ZDepth and the Euler angles of the tool relative to the
			/// face given by Side.
			/// </summary>
			public void Calculate(Quader quaderBeam)
			{
				var csBeam = quaderBeam.GetFaceCoordSys(Side);
				Point3d ptFace;
				Vector3d vecFaceX, vecFaceY, vecFaceZ;
				quaderBeam.GetFaceVectors(Side, out ptFace, out vecFaceX, out vecFaceY, out vecFaceZ);
				var plane = new Plane(ptFace, vecFaceZ);

				CoordSys cs;
				if (ToolType == 1)
				{
					// PtOrg is the quader centre, and the Z line through it meets the face plane
					// at the surface point.
					var line = new Line(Quader.PtOrg, Quader.VecZ);
					PointOnSurface = line.Intersect(plane, 0);
					// Depth is measured from the bottom centre to the surface along VecZ. Example:
					// height 40 with the surface 10 above PtOrg gives 10 + 20 = 30.
					ZDepth = Quader.VecZ.DotProduct(PointOnSurface - (Quader.PtOrg - 0.5 * Quader.Height * Quader.VecZ));
					cs = new CoordSys(Quader.PtOrg, Quader.VecX, Quader.VecY, Quader.VecZ);
				}
				else if (ToolType == 2) //Female
				{
					// Female: the opening is the top face, and the depth is the full height.
					PointOnSurface = Quader.PtOrg + 0.5 * Quader.Height * Quader.VecZ;
					ZDepth = Quader.Height;
					cs = new CoordSys(Quader.PtOrg, Quader.VecX, Quader.VecY, Quader.VecZ);
				}
				else //Male --> 3
				{
					// Male: the surface point is the bottom face, and the depth is the full
					// height.
					PointOnSurface = Quader.PtOrg - 0.5 * Quader.Height * Quader.VecZ;
					ZDepth = Quader.Height;
					cs = new CoordSys(Quader.PtOrg, Quader.VecX, Quader.VecY, Quader.VecZ);
				}

				// The angles are relative to the face coordinate system, so the same mortise gives
				// different angles per side.
				CoordSys.GetEulerAngles(csBeam, cs, CoordSys.EulerAngleRestriction.Twist14, out var newAlpha, out var newBeta, out var newGamma);
				Alpha = newAlpha;
				Beta = newBeta;
				Gamma = newGamma;
			}

			#endregion

			#region IsIt...

			public bool IsIt(double[] alphas, double[] betas, double[] gammas)
			{
				// The angles are stored in radians; IsIn is given degrees.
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


			/// <summary>
			/// Only ToolType 0, 1 and 2 can match. For any other value every type, None included,
			/// returns false, and Classify falls back to None.
			/// </summary>
			public bool IsA(AnalysedMortiseType type)
			{
				switch (ToolType)
				{
					case 0: // OpenSide
						switch (type)
						{
							case AnalysedMortiseType.TenonPerpendicular: return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0, 180));
							case AnalysedMortiseType.TenonSimpleAngled: return IsIt(Angles(), Angles(-90, 90), Angles(0, 180));
							case AnalysedMortiseType.TenonSimpleBeveled: return IsIt(Angles(-90, 90), Angles(), Angles(0, 180));
							case AnalysedMortiseType.TenonSimpleAngledTwisted: return IsIt(Angles(), Angles(-90, 90), Angles());
							case AnalysedMortiseType.TenonCompound: return IsIt(Angles(), Angles(), Angles());
							case AnalysedMortiseType.None: return true;
						}
						break;
					case 1: // Closed
						switch (type)
						{
							case AnalysedMortiseType.Perpendicular: return IsIt(Angles(), Angles(0), Angles());
							case AnalysedMortiseType.Rotated: return IsIt(Angles(-90, 90), Angles(), Angles());
							case AnalysedMortiseType.Tilted: return IsIt(Angles(0, 180), Angles(), Angles());
							case AnalysedMortiseType.Axis5: return IsIt(Angles(), Angles(), Angles());
							case AnalysedMortiseType.None: return true;
						}
						break;
					case 2: //Female
						switch (type)
						{
							// Closed types never match a female tool; the break leads to false.
							case AnalysedMortiseType.Perpendicular:
							case AnalysedMortiseType.Rotated:
							case AnalysedMortiseType.Tilted:
							case AnalysedMortiseType.Axis5:
								//This is a closed-type.
								break;
							case AnalysedMortiseType.HeadPerpendicular: return IsIt(Angles(-90, 90), Angles(-90, 90), Angles(0, 180));
							case AnalysedMortiseType.HeadSimpleAngled: return IsIt(Angles(), Angles(-90, 90), Angles(0, 180));
							case AnalysedMortiseType.HeadSimpleBeveled: return IsIt(Angles(-90, 90), Angles(), Angles(0, 180));
							case AnalysedMortiseType.HeadSimpleAngledTwisted: return IsIt(Angles(), Angles(-90, 90), Angles());
							case AnalysedMortiseType.HeadCompound: return IsIt(Angles(), Angles(), Angles());
							case AnalysedMortiseType.None: return true;
						}
						break;
				}
				return false;
			}

			#endregion

			/// <summary>
			/// Earlier entries win in Classify and rank first in Sort. None is last, so it matches
			/// only when nothing else does.
			/// </summary>
			public static IEnumerable<AnalysedMortiseType> StandardTypeOrder()
			{
				return new List<AnalysedMortiseType>()
				{
					AnalysedMortiseType.Perpendicular,
					AnalysedMortiseType.Rotated,
					AnalysedMortiseType.Tilted,
					AnalysedMortiseType.Axis5,
					AnalysedMortiseType.HeadPerpendicular,
					AnalysedMortiseType.HeadSimpleAngled,
					AnalysedMortiseType.HeadSimpleBeveled,
					AnalysedMortiseType.HeadSimpleAngledTwisted,
					AnalysedMortiseType.HeadCompound,
					AnalysedMortiseType.TenonPerpendicular,
					AnalysedMortiseType.TenonSimpleAngled,
					AnalysedMortiseType.TenonSimpleBeveled,
					AnalysedMortiseType.TenonSimpleAngledTwisted,
					AnalysedMortiseType.TenonCompound,
					AnalysedMortiseType.None
				};
			}


			/// <summary>
			/// The first type in typeOrder that matches is taken.
			/// </summary>
			public void Classify(IEnumerable<AnalysedMortiseType> typeOrder)
			{
				foreach (var type in typeOrder)
				{
					if (IsA(type))
					{
						Type = type;
						return;
					}
				}

				Type = AnalysedMortiseType.None;
			}

			#region Rotate...

			/// <summary>
			/// Swaps the X and Y adjusted extents together with the quader rotation, so they keep
			/// matching the quader's axes.
			/// </summary>
			public void Rotate()
			{
				Quader = Quader.Rotate();
				var x = DxAdjusted;
				DxAdjusted = DyAdjusted;
				DyAdjusted = x;
			}
			#endregion
			#region void TransformBy...

			/// <summary>
			/// PointOnSurface is moved too, so a transformed candidate does not need Calculate
			/// again.
			/// </summary>
			public void TransformBy(Vector3d vecTranslate)
			{
				Quader.TransformBy(vecTranslate);
				PtOrgAdjusted += vecTranslate;
				PointOnSurface += vecTranslate;
			}


			public void TransformBy(CoordSys csTrans)
			{
				Quader.TransformBy(csTrans);
				PtOrgAdjusted = csTrans.TransformPoint(PtOrgAdjusted);
				PointOnSurface = csTrans.TransformPoint(PointOnSurface);
			}

			#endregion

			#endregion
		}

		#endregion
		#region ClassificationEngineMortise...

		class ClassificationEngineMortise
		{
			#region public constructors...

			public ClassificationEngineMortise()
			{
				Classifications = new List<ClassficationMortise>();
			}

			#endregion

			#region public properties...

			public IList<ClassficationMortise> Classifications { get; set; }


			#endregion


			#region public functions...

			#region Sort...

			/// <summary>
			/// A bubble sort by position in typeOrder, with ZDepth ascending as the tie-break.
			/// Depths within EqualPoint count as equal and keep their order. A type missing from
			/// typeOrder gets index -1 and sorts first.
			/// </summary>
			public void Sort(IList<AnalysedMortiseType> typeOrder)
			{
				var bubbled = true;
				while (bubbled)
				{
					bubbled = false;
					for (var i = 0; i < Classifications.Count - 1; i++)
					{
						if (typeOrder.IndexOf(Classifications[i].Type) == typeOrder.IndexOf(Classifications[i + 1].Type))
						{
							if (Classifications[i].ZDepth > Classifications[i + 1].ZDepth
									&& Math.Abs(Classifications[i].ZDepth - Classifications[i + 1].ZDepth) > Tolerance.TheGlobal.EqualPoint)
							{
								var tmp = Classifications[i];
								Classifications[i] = Classifications[i + 1];
								Classifications[i + 1] = tmp;
								bubbled = true;
							}
						}
						else
						{
							if (typeOrder.IndexOf(Classifications[i].Type) > typeOrder.IndexOf(Classifications[i + 1].Type))
							{
								var tmp = Classifications[i];
								Classifications[i] = Classifications[i + 1];
								Classifications[i + 1] = tmp;
								bubbled = true;
							}
						}
					}
				}
			}

			#endregion


			/// <summary>
			/// Each candidate must be calculated before it is classified, because IsA reads the
			/// angles that Calculate sets.
			/// </summary>
			public void Analyse(Quader quaderBeam, IList<AnalysedMortiseType> typeOrder)
			{
				foreach (var classification in Classifications)
				{
					classification.Calculate(quaderBeam);
					classification.Classify(typeOrder);
				}

				Sort(typeOrder);
			}
			#endregion

		}

		#endregion
		#endregion
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// The AnalysedCut is derived from <see cref="AnalysedTool"/> and serves as
	/// a helper component to use either the original TSL cuts or cuts added later as <see cref="Drill"/>
	/// with an integrated angle and bevel.
	/// </summary>
	public class AnalysedCut : AnalysedTool
	{
		private Point3d origin;
		private Vector3d normal;
		private bool mustCut;
		private bool touchesBody;
		private bool analysed;
		private Vector3d toolSideVector;
		private Vector3d sideVector;
		private Point3d[] bodyPointsInPlaneCache;
		private Point3dCollection bodyPointsInPlane = new Point3dCollection();
		private ClassificationCut classification = new ClassificationCut();
		private QuaderSide[] toolSides = new[] { QuaderSide.PositiveZ, QuaderSide.NegativeY, QuaderSide.NegativeZ, QuaderSide.PositiveY, QuaderSide.NegativeX, QuaderSide.PositiveX };

		internal AnalysedCut()
		{
		}

		/// <summary>
		/// Loaded an AnalysedCut from a HsbMap.
		/// </summary>
		/// <param name="cutMap">a HsbMap</param>
		public AnalysedCut(HsbMap cutMap) : base(cutMap)
		{
			// Keys are read in upper case while ConvertToMap writes mixed case ("ptOrg",
			// "Normal"), so a round trip through this constructor relies on the map lookup
			// ignoring case.
			origin = cutMap.GetPoint3d("PTORG");
			normal = cutMap.GetVector3d("NORMAL");
			// Only the stored integer 1 counts as true; any other value reads as false.
			mustCut = cutMap.GetInt("MUSTCUT") == 1;
			touchesBody = cutMap.GetInt("TOUCHESBODY") == 1;
			// Invalid marks that no explicit side was set; the analysis itself works from
			// toolSides.
			sideVector = Vector3d.Invalid;
			// The points are written only when there are some, so a missing key leaves the empty
			// collection from the field initializer.
			if(cutMap.ContainsKey("BODYPOINTSINPLANE"))
			{
				bodyPointsInPlane = cutMap.GetPoint3dCollection("BODYPOINTSINPLANE");
			}
		}

		/// <summary>
		/// Creates a new AnalysedCut.
		/// </summary>
		/// <param name="gb">The GenBeam</param>
		/// <param name="origin">The origin</param>
		/// <param name="normal">The normal</param>
		public AnalysedCut(GenBeam gb, Point3d origin, Vector3d normal) : base(gb)
		{
			this.origin = origin;
			this.normal = normal;
		}

		/// <summary>
		/// Use the constructor that accepts a GenBeam as first parameter.
		/// </summary>
		/// <param name="origin"></param>
		/// <param name="normal"></param>
		[Obsolete("Use the constructor with the GenBeam as first parameter")]
		public AnalysedCut(Point3d origin, Vector3d normal)
		{
			this.origin = origin;
			this.normal = normal;
		}
		
		/// <summary>
		/// Creates a new AnalysedCut.
		/// </summary>
		/// <param name="point1">The first point</param>
		/// <param name="point2">The second point</param>
		/// <param name="point3">The third point</param>
		/// <param name="ptInside">A point that must be inside the compound</param>
		public AnalysedCut(Point3d point1, Point3d point2, Point3d point3, Point3d ptInside)
		{
			// The normal is the cross product of the two edge vectors, so the three points must
			// not be collinear; collinear points give a zero vector before Normalize.
			Vector3d edge1 = point1 - point2;
			Vector3d edge2 = point2 - point3;
			normal = edge1.CrossProduct(edge2);
			normal.Normalize();
			// The normal is flipped to point away from ptInside. Example: points on the plane z =
			// 0 with ptInside at z = 5 give a positive dot product when the normal is +Z, so it
			// becomes -Z.
			if (normal.DotProduct(ptInside - point1) > 0)
			{
				normal *= -1;
			}
			origin = point1;
		}

		/// <summary>
		/// The flag that signals that this cut must be cut.
		/// </summary>
		public bool MustCut
		{
			get => mustCut;
			set => mustCut = value;
		}
		/// <summary>
		/// This flag is set to true if the cut crosses the boundary of any box that was used to measure the beam with drills.
		/// </summary>
		public bool TouchesBody
		{
			get => touchesBody;
			set => touchesBody = value;
		}
		/// <summary>
		/// The origin of the cut.
		/// </summary>
		public Point3d Origin
		{
			get => origin;
			// Changing origin or normal resets the flag so the next read of Angle, Bevel, ToolSide
			// or SubType runs the analysis again.
			protected set
			{
				origin = value;
				analysed = false;
			}
		}
		/// <summary>
		/// The normal of the cut.
		/// </summary>
		public Vector3d Normal
		{
			get => normal;
			protected set
			{
				normal = value;
				analysed = false;
			}
		}
		/// <summary>
		/// For cuts this Point3d collection stores the points of the geometry measured on the beam that are inside the plane.
		/// This information can be used to find the angle and bevel of complex cuts.
		/// </summary>
		public Point3d[] BodyPointsInPlane
		{
			get
			{
				// The array is built once and reused until a transform clears the cache; changes
				// to the collection after that are not seen until the cache is cleared.
				if(bodyPointsInPlaneCache == null)
					bodyPointsInPlaneCache = bodyPointsInPlane.ToArray();
				return bodyPointsInPlaneCache;
			}
			protected set
			{
				bodyPointsInPlane = new Point3dCollection(value);
				// The caller's array becomes the cache itself, so later edits to that array show
				// up through the getter but not in the collection that is saved to the map.
				bodyPointsInPlaneCache = value;
			}
		}
		/// <summary>
		/// The bevel derived from the normal (of the quader face).
		/// </summary>
		[UnitType(UnitType.Angle)]
		public double Bevel
		{
			get
			{
				// Angle, Bevel, ToolSide and SubType all analyse lazily against BeamQuader, which
				// comes from the GenBeam.
				if (!analysed)
					Analyse();
				return classification.Bevel;
			}
		}
		/// <summary>
		/// The angle derived from the normal.
		/// </summary>
		[UnitType(UnitType.Angle)]
		public double Angle
		{
			get
			{
				if (!analysed)
					Analyse();
				return classification.Angle;
			}
		}
		/// <summary>
		/// Use the ToolSide property.
		/// </summary>
		[Obsolete("Use the ToolSides property to specify the quader sides to consider when analysing the tool.")]
		public Vector3d Side
		{
			get => ToolSide;
			set
			{
				sideVector = value;
				// Setting a side narrows the analysis to that one quader side.
				toolSides = new [] { BeamQuader.VectorToQuaderSide(sideVector) };
				analysed = false;
			}
		}
		/// <summary>
		/// The side on which the cuts sits.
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

		/// <summary>
		/// Helpful for Hsb Datamining.
		/// </summary>
		public AnalysedCutType SubType
		{
			get
			{
				if (!analysed)
					Analyse();
				return classification.Type;
			}
		}

		/// <summary>
		/// Gets you only the analysed cuts of the specified sub type.
		/// </summary>
		/// <param name="tools">All your tools</param>
		/// <param name="subType">The sub type</param>
		/// <returns></returns>
		public static AnalysedCut[] FilterBySubType(IEnumerable<AnalysedCut> tools, AnalysedCutType subType)
		{
			List<AnalysedCut> matching = new List<AnalysedCut>();

			foreach(var tool in tools)
			{
				if (tool.SubType == subType)
					matching.Add(tool);
			}

			return matching.ToArray();
		}
		
		/// <summary>
		/// Converts the properties to a map.
		/// </summary>
		/// <returns></returns>
		public override HsbMap ConvertToMap()
		{
			HsbMap map = new HsbMap(MapType.Object)
			{
				{"MAV", 1}, base.ConvertToMap(),
				{"ptOrg", origin, TransformationType.Transformable},
				{"Normal", normal, ScaleType.FixedSize},
				{"MustCut", mustCut ? 1 : 0},
				{"TouchesBody", touchesBody ? 1 : 0}
			};

			// An empty collection is left out of the map; the map constructor reads the key only
			// if it is present.
			if (bodyPointsInPlane.Count > 0)
			{
				// A clone is written, so transforming this cut later does not move the points
				// already stored in the map.
				var pts = bodyPointsInPlane.Clone() as Point3dCollection;
				map.Add("BodyPointsInPlane", pts, SpaceType.Point3d);
			}

			map.Key = "AnalysedCut";

			return map;
		}

		private void Analyse()
		{
			// Messages are discarded here; a failed analysis shows only as SubType None.
			Analyse(BeamQuader, toolSides, out string[] _);
			analysed = true;
			// The side of the best-ranked classification becomes the tool side vector.
			toolSideVector = BeamQuader.SideToVector(classification.Side);
		}

		private bool IsCutOnPositiveSide()
		{
			return GenBeam.CoordSys.VecX.DotProduct(normal) > Tolerance.TheGlobal.EqualVector;
		}
		private bool IsCutOnNegativeSide()
		{
			return GenBeam.CoordSys.VecX.DotProduct(normal) < -Tolerance.TheGlobal.EqualVector;
		}

		/// <summary>
		/// Transforms the AnalysedCut according to the coordinate system.
		/// </summary>
		/// <param name="coordSys">The new coordinate system</param>
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);

			// Origin, normal and body points move together so the cached analysis, which is reset
			// below, stays consistent with the geometry.
			normal = coordSys.TransformVector(normal);
			origin = coordSys.TransformPoint(origin);
			bodyPointsInPlane.TransformBy(coordSys);

			analysed = false;
			bodyPointsInPlaneCache = null;
		}
		/// <summary>
		/// Translates this analysed cut.
		/// </summary>
		/// <param name="vector">The translation vector</param>
		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);

			origin += vector;
			bodyPointsInPlane.TransformBy(vector);

			analysed = false;
			bodyPointsInPlaneCache = null;
		}

		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		/// <returns>A new AnalyseCut object</returns>
		public override object Clone()
		{
			// sideVector is not part of the map, so it is copied here; touchesBody is set again in
			// the same way.
			return new AnalysedCut(ConvertToMap()) {GenBeam = GenBeam, sideVector = sideVector, touchesBody = touchesBody};
		}

		private bool AnalyzeForAllSides(Quader qdrBeam, QuaderSide[] arSides, ClassificationEngineCut engine)
		{
			classification.PtOrg = origin;
			classification.Vec = normal;
			for (int i = 0; i < arSides.Length; i++)
			{
				QuaderSide eSide = arSides[i];
				// Left and Right, the end faces, are skipped, so they never compete for the
				// classification even when they are listed in ToolSides.
				if (eSide != QuaderSide.NegativeX && eSide != QuaderSide.PositiveX)
				{
					ClassificationCut classCut = new ClassificationCut(classification.PtOrg, classification.Vec, eSide);
					classCut.CalculateAngles(qdrBeam);
					engine.Array.Add(classCut);
				}
			}
			// After this call the engine list is sorted best first: lowest type value first, and
			// higher quality first within the same type.
			engine.Analyze();
			return true;
		}

		/// <inheritdoc />
		public override void Analyse(Quader qdrBeam, QuaderSide[] arSides, out string[] arMessages)
		{
			ClassificationEngineCut engine = new ClassificationEngineCut();
			arMessages = new string[0];
			if (!AnalyzeForAllSides(qdrBeam, arSides, engine))
			{
				return;
			}
			// The list is empty when every requested side was Left or Right, or when no sides were
			// given.
			if (engine.Array.Count > 0)
			{
				classification = engine.Array[0];
			}
			else
			{
				classification.Type = AnalysedCutType.None;
				arMessages = new[] { "Could not analyse cut." };
			}
			analysed = true;
		}

		/// <inheritdoc />
		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}

		#region "Hsb Code"

		private class ClassificationCut : ClassificationTool
		{
			public ClassificationCut(Point3d ptOrg, Vector3d vec, QuaderSide eSide)
			{
				m_ptOrg = ptOrg;
				m_vec = vec;
				m_eSide = eSide;
			}
			public ClassificationCut()
			{
				this.m_eType = AnalysedCutType.None;
			}
			
			public void Classify()
			{
				// The order sets the precedence: the first type whose angle and bevel ranges match
				// wins. Compound always matches, so None is reached only through a side that is
				// never classified.
				if (IsA(AnalysedCutType.Hip))
					m_eType = AnalysedCutType.Hip;
				else if (IsA(AnalysedCutType.Perpendicular))
					m_eType = AnalysedCutType.Perpendicular;
				else if (IsA(AnalysedCutType.SimpleAngled))
					m_eType = AnalysedCutType.SimpleAngled;
				else if (IsA(AnalysedCutType.SimpleBeveled))
					m_eType = AnalysedCutType.SimpleBeveled;
				
				else if (IsA(AnalysedCutType.Compound))
					m_eType = AnalysedCutType.Compound; 
				else if (IsA(AnalysedCutType.None))
					m_eType = AnalysedCutType.None;
			}
			private bool IsIt(double[] dAngle, double[] dBevel)
			{
				// m_dAngle and m_dBevel are in radians and are compared here in degrees.
				if (!IsIn(dAngle, UnitSystem.RadianToDegree(m_dAngle)))
					return false;
				if (!IsIn(dBevel, UnitSystem.RadianToDegree(m_dBevel)))
					return false;
				return true;
			}
			private bool IsA(AnalysedCutType eType)
			{
				switch (eType)
				{
						case AnalysedCutType.Hip:
							// Hip needs an angle inside Angles(0, 180) and a bevel inside
							// Angles(); what each range accepts is defined by Angles and IsIn.
							return IsIt(Angles(0, 180), Angles());
						case AnalysedCutType.Perpendicular:
							return IsIt(Angles(-90, 90), Angles(-90, 90));
						case AnalysedCutType.SimpleAngled:
							return IsIt(Angles(), Angles(-90, 90));
						case AnalysedCutType.SimpleBeveled:
							return IsIt(Angles(-90, 90), Angles());
						case AnalysedCutType.Compound:
							return true;
						case AnalysedCutType.None:
							return true;
						default:
							break;
				}
				return true;
			}
			public void CalculateAngles(Quader quaderBeam)
			{
				quaderBeam.GetFaceVectors(m_eSide, out Point3d _, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
				CoordSys.CalculateAngleAndBevel(new CoordSys(Point3d.WorldOrigin, vecX, vecY, vecZ), m_vec, out m_dAngle, out m_dBevel);
				// Quality is the dot product of the cut normal and the face normal. It is 1 when
				// the cut lies parallel to the face and 0 when the cut is perpendicular to it, and
				// it breaks ties between equal types.
				m_dQuality = m_vec.DotProduct(vecZ);
			}
			
			public QuaderSide Side
			{
				get
				{
					return m_eSide;
				}
			}
			public double Angle
			{
				get
				{
					return m_dAngle;
				}
			}
			public double Bevel
			{
				get
				{
					return m_dBevel;
				}
			}
			public AnalysedCutType Type
			{
				get { return m_eType;}
				set { m_eType = value;}
			}
			public double Quality
			{
				get{return m_dQuality;}
			}
			
			private Point3d m_ptOrg;
			public Point3d PtOrg
			{
				get {return m_ptOrg;}
				set {m_ptOrg = value;}
			}
			
			private Vector3d m_vec;
			public Vector3d Vec
			{
				get {return m_vec;}
				set {m_vec = value;}
			}
			private QuaderSide m_eSide;
			private AnalysedCutType m_eType;
			private double m_dAngle;
			private double m_dBevel;
			private double m_dQuality;
        }
		private class ClassificationEngineCut
		{
			public void Analyze()
			{
				for (int i = 0; i < m_array.Count; i++)
					m_array[i].Classify();
				// A bubble sort that repeats until a full pass makes no swap; it is stable and
				// simple for the six sides at most.
				bool b = true;
				while (b)
				{
					b = false;
					for (int i = 0; i < m_array.Count - 1; i++)
					{
						if ((int)m_array[i].Type > (int)m_array[i+1].Type)
						{
							Swap(m_array, i, i+1);
							b = true;
						}
						else if (m_array[i].Type == m_array[i+1].Type)
						{
							// Within the same type the higher quality moves forward.
							if (m_array[i].Quality < m_array[i+1].Quality)
							{
								Swap(m_array, i, i+1);
								b = true;
							}
						}
					}
				}
			}
			private void Swap(List<ClassificationCut> list, int index1, int index2)
			{
				ClassificationCut h = list[index1];
				list[index1] = list[index2];
				list[index2] = h;
			}
			public IList<ClassificationCut> Array
			{
				get { return m_array; } 
			}
			private  List<ClassificationCut> m_array = new List<ClassificationCut>();
		}
		// End Hsb code.
		#endregion
	}
}

/*
 * Classifies a nail given by two end points against the faces of a beam's box and keeps the
 * best-ranked face. Analyse first calculates a default candidate on the positive Z face to get the
 * nail direction. It then builds candidates on the faces that agree with that direction: forward
 * ones when the ZP end is free, and reversed ones on the opposite faces when the ZN end is free.
 * The engine calculates, classifies and sorts these candidates, and the first one becomes the
 * result. The public getters run the analysis lazily, and transforms or a new side list clear the
 * analysed flag so the next read recomputes.
 */
using lordaLio.BraneFen;

namespace lordaLio.BraneFen
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using lordaLio.Collections;
	using lordaLio.Geometry;

	/// <summary>
	/// Holds the nail points and free-end flags, read from a map or given directly; the
	/// classification field is only set by Analyse, so the getters that read it trigger analysis
	/// first.
	/// </summary>
	public class AnalysedFrameNail : AnalysedTool
	{
		/// <summary>
		/// One candidate: the nail measured against a single face, with its entry point, depth and
		/// Euler angles relative to that face.
		/// </summary>
		private class ClassificationFrameNail : ClassificationTool
		{
			private AnalysedFrameNailType type;
			private bool freeZP;
			private bool freeZN;
			private Point3d startExtreme;
			private Point3d endExtreme;
			private QuaderSide side;
			/// <summary>
			/// Unit direction from the end extreme toward the start extreme, set by Calculate.
			/// </summary>
			private Vector3d vecFree;
			/// <summary>
			/// Free-end code: 1 when only ZP is free, -1 when only ZN is free, 2 when both are, 0
			/// when neither is.
			/// </summary>
			public int zFree;
			private double m_dAlfa;
			private double m_dBeta;
			/// <summary>
			/// Distance along vecFree from the end extreme to the entry point; a negative value
			/// means the entry lies behind the end extreme, and Classify rejects it.
			/// </summary>
			private double m_dDepth;
			/// <summary>
			/// True when the nail line meets the face plane, so the entry point lies on that plane.
			/// </summary>
			private bool bIsReachableFromSide;
			private Point3d ptStart;
			private Point3d ptEnd;
			public Point3d StartPoint
			{
				get
				{
					return ptStart;
				}
			}

			public double Angle
			{
				get
				{
					return m_dAlfa;
				}
			}

			public double Bevel
			{
				get
				{
					return m_dBeta;
				}
			}

			public double Depth
			{
				get
				{
					return m_dDepth;
				}
			}

			public bool IsReachableFromSide
			{
				get
				{
					return bIsReachableFromSide;
				}
			}

			public Vector3d VecFree
			{
				get
				{
					return vecFree;
				}
			}

			public bool FreeZP
			{
				get
				{
					return freeZP;
				}
				set
				{
					freeZP = value;
				}
			}

			public bool FreeZN
			{
				get
				{
					return freeZN;
				}
				set
				{
					freeZN = value;
				}
			}

			public Point3d StartExtreme
			{
				get
				{
					return startExtreme;
				}
				set
				{
					startExtreme = value;
				}
			}

			public Point3d EndExtreme
			{
				get
				{
					return endExtreme;
				}
				set
				{
					endExtreme = value;
				}
			}

			public AnalysedFrameNailType Type
			{
				get
				{
					return type;
				}
				set
				{
					type = value;
				}
			}

			public QuaderSide Side
			{
				get
				{
					return side;
				}
			}

			public ClassificationFrameNail()
			{
				type = AnalysedFrameNailType.None;
				freeZP = false;
				freeZN = false;
				startExtreme = Point3d.WorldOrigin;
				endExtreme = Point3d.WorldOrigin;
				side = QuaderSide.PositiveZ;
				bIsReachableFromSide = false;
			}

			/// <summary>
			/// Type stays None until Classify runs; StartPoint, Depth and the angles stay unset
			/// until Calculate runs.
			/// </summary>
			public ClassificationFrameNail(bool freeZP, bool freeZN, Point3d startExtreme, Point3d endExtreme, QuaderSide side)
			{
				type = AnalysedFrameNailType.None;
				FreeZP = freeZP;
				FreeZN = freeZN;
				StartExtreme = startExtreme;
				EndExtreme = endExtreme;
				this.side = side;
				bIsReachableFromSide = false;
			}

			/// <summary>
			/// Returns false only when the face vectors for side cannot be obtained; otherwise it
			/// sets vecFree, zFree, the entry point, depth and the Euler angles, so it must run
			/// before Classify or before VecFree is read.
			/// </summary>
			public bool Calculate(Quader quaderBeam)
			{
				Point3d facePoint;
				vecFree = (Vector3d)(startExtreme - (Vector3d)endExtreme);
				vecFree.Normalize();
				// Example: freeZP and freeZN both true give 1 - 1 + 2 = 2; only freeZN gives 0 - 1
				// + 0 = -1.
				zFree = (freeZP ? 1 : 0) - (freeZN ? 1 : 0) + 2 * ((!freeZP || !freeZN) ? 0 : 1);
				CoordSys faceCoordSys = quaderBeam.GetFaceCoordSys(side);
				Vector3d faceVecX;
				Vector3d faceVecY;
				Vector3d faceNormal;
				if (!quaderBeam.GetFaceVectors(side, out facePoint, out faceVecX, out faceVecY, out faceNormal))
				{
					return false;
				}
				Plane plane = new Plane(facePoint, faceNormal);
				Line line = new Line(startExtreme, vecFree);
				// A nail parallel to the face never meets its plane, so the start extreme is kept
				// and depth becomes the full nail length.
				if (!line.HasIntersection(plane))
				{
					ptStart = startExtreme;
					m_dDepth = vecFree.DotProduct((Vector3d)(ptStart - (Vector3d)endExtreme));
					bIsReachableFromSide = false;
				}
				else
				{
					ptStart = line.Intersect(plane, 0);
					m_dDepth = vecFree.DotProduct((Vector3d)(ptStart - (Vector3d)endExtreme));
					bIsReachableFromSide = true;
				}
				ptEnd = endExtreme;
				// Any perpendicular pair completes the nail frame; the twist this choice produces
				// is discarded.
				Vector3d nailVecX = vecFree.APerpendicularOne();
				Vector3d nailVecY = vecFree.CrossProduct(nailVecX);
				double twist = 0;
				CoordSys nailCoordSys = new CoordSys(startExtreme, nailVecX, nailVecY, vecFree);
				CoordSys.GetEulerAngles(faceCoordSys, nailCoordSys, CoordSys.EulerAngleRestriction.NoRestriction, out m_dAlfa, out m_dBeta, out twist);
				// Below a bevel of 0.001 radians the angle is forced to 0, so near-zero bevels are
				// tested with an alfa of exactly 0.
				if (Math.Abs(m_dBeta) < 0.0010)
				{
					m_dAlfa = 0;
				}
				return true;
			}

			/// <summary>
			/// Tests zFree and both angles, converted to degrees, against the allowed lists through
			/// IsIn; all three tests must pass.
			/// </summary>
			private bool IsIt(int[] iZ, double[] dAlfa, double[] dBeta)
			{
				if (!IsIn(iZ, zFree))
				{
					return false;
				}
				if (!IsIn(dAlfa, UnitSystem.RadianToDegree(m_dAlfa)))
				{
					return false;
				}
				if (!IsIn(dBeta, UnitSystem.RadianToDegree(m_dBeta)))
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// None always matches, so an order that ends in None always assigns a type; an enum
			/// value not listed here never matches.
			/// </summary>
			private bool IsA(AnalysedFrameNailType eType)
			{
				switch (eType)
				{
					case AnalysedFrameNailType.Perpendicular:
					{
						return IsIt(Numbers(1, 2), Angles(0), Angles(0));
					}
					case AnalysedFrameNailType.Rotated:
					{
						return IsIt(Numbers(1, 2), Angles(-90, 90), Angles());
					}
					case AnalysedFrameNailType.Tilted:
					{
						return IsIt(Numbers(1, 2), Angles(0, 180), Angles());
					}
					case AnalysedFrameNailType.Head:
					{
						return IsIt(Numbers(1, 2), Angles(-90, 90), Angles(-90, 90));
					}
					case AnalysedFrameNailType.Axis5:
					{
						return IsIt(Numbers(1, 2), Angles(), Angles());
					}
					case AnalysedFrameNailType.None:
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Lower group numbers rank first in Sort; Rotated and Tilted share group 3 and tie on
			/// that factor.
			/// </summary>
			public static List<SortTableEntry<AnalysedFrameNailType>> StandardTypeOrder()
			{
				return new List<SortTableEntry<AnalysedFrameNailType>>
				{
					new SortTableEntry<AnalysedFrameNailType>(AnalysedFrameNailType.Perpendicular, 1),
					new SortTableEntry<AnalysedFrameNailType>(AnalysedFrameNailType.Head, 2),
					new SortTableEntry<AnalysedFrameNailType>(AnalysedFrameNailType.Rotated, 3),
					new SortTableEntry<AnalysedFrameNailType>(AnalysedFrameNailType.Tilted, 3),
					new SortTableEntry<AnalysedFrameNailType>(AnalysedFrameNailType.Axis5, 4),
					new SortTableEntry<AnalysedFrameNailType>(AnalysedFrameNailType.None, 5)
				};
			}

			/// <summary>
			/// Takes the first type in the order that IsA accepts, so the order decides which type
			/// wins when several ranges overlap.
			/// </summary>
			public void Classify(IEnumerable<SortTableEntry<AnalysedFrameNailType>> typeOrder)
			{
				// An entry point behind the end extreme by more than the point tolerance makes the
				// candidate None without testing any type.
				if (m_dDepth < -Tolerance.TheGlobal.EqualPoint)
				{
					type = AnalysedFrameNailType.None;
					return;
				}
				foreach (var sortTableEntry in typeOrder)
				{
					if (!IsA(sortTableEntry.Type))
					{
						continue;
					}
					type = sortTableEntry.Type;
					return;
				}
				type = AnalysedFrameNailType.None;
			}
		}

		/// <summary>
		/// Collects candidates, drops those whose calculation fails, classifies the rest and
		/// bubble-sorts them so that index 0 holds the preferred one.
		/// </summary>
		private class ClassificationEngine
		{
			public List<ClassificationFrameNail> m_array = new List<ClassificationFrameNail>();

			public ClassificationEngine()
			{
			}

			/// <summary>
			/// Repeats passes of adjacent swaps until a pass makes none; swaps happen only on
			/// strict comparisons, so equal neighbours keep their order.
			/// </summary>
			private void Sort(IEnumerable<SortTableEntry<AnalysedFrameNailType>> typeOrder, double dCriteria)
			{
				var hasChanges = true;
				while (hasChanges)
				{
					hasChanges = false;
					for (var counter = 0; counter < m_array.Count() - 1; counter++)
					{
						// Score is reachability factor times type group times absolute depth.
						// Example: a reachable Perpendicular at depth 50 scores 1*1*50 = 50, and
						// an unreachable one at depth 20 scores 1000*1*20 = 20000, so the
						// reachable one sorts first.
						double score = (m_array[counter].IsReachableFromSide ? 1 : 1000);
						double nextScore = (m_array[counter + 1].IsReachableFromSide ? 1 : 1000);
						score *= OrderPosition(m_array[counter].Type, typeOrder)*Math.Abs(m_array[counter].Depth);
						nextScore *= OrderPosition(m_array[counter + 1].Type, typeOrder)*Math.Abs(m_array[counter + 1].Depth);
						// The test against 0 takes precedence over score: a candidate whose type
						// has underlying value 0 moves behind one whose type does not, and the
						// reverse pair is left as it is.
						if (m_array[counter].Type == 0 &&
						    m_array[counter + 1].Type != 0)
						{
							Swap(m_array, counter, counter + 1);
							hasChanges = true;
						}
						else if (m_array[counter].Type != 0 &&
						         m_array[counter + 1].Type == 0)
						{
						}
						else if (Tolerance.AreValuesEqual(score, nextScore))
						{
							// On equal scores the shallower candidate comes first, and a swap
							// needs a depth gap above 0.001.
							var sideCriteria = (m_array[counter].Side == QuaderSide.NegativeX || m_array[counter].Side == QuaderSide.PositiveX
								? dCriteria
								: 0);
							if ((m_array[counter].Depth + sideCriteria) > (m_array[counter + 1].Depth + sideCriteria + 0.0010))
							{
								Swap(m_array, counter, counter + 1);
								hasChanges = true;
							}
						}
						else if (score > nextScore)
						{
							Swap(m_array, counter, counter + 1);
							hasChanges = true;
						}
					}
				}
			}

			private void Swap(List<ClassificationFrameNail> d, int i1, int i2)
			{
				var classificationFrameNail = d[i1];
				d[i1] = d[i2];
				d[i2] = classificationFrameNail;
			}

			public void Analyze(Quader quaderBeam, IEnumerable<SortTableEntry<AnalysedFrameNailType>> typeOrder,
				double dCriteria)
			{
				// Walks backwards so that RemoveAt does not shift entries still to be visited.
				for (var counter = m_array.Count() - 1; counter >= 0; counter--)
				{
					if (!m_array[counter].Calculate(quaderBeam))
					{
						m_array.RemoveAt(counter);
					}
					else
					{
						m_array[counter].Classify(typeOrder);
					}
				}
				Sort(typeOrder, dCriteria);
			}

			/// <summary>
			/// Returns the group of the first matching entry, or -1 when the type is absent, which
			/// makes the score negative and so lower than any positive score.
			/// </summary>
			private int OrderPosition(AnalysedFrameNailType type, IEnumerable<SortTableEntry<AnalysedFrameNailType>> typeOrder)
			{
				foreach (var sortTableEntry in typeOrder)
				{
					if (sortTableEntry.Type != type)
					{
						continue;
					}
					return sortTableEntry.Group;
				}
				return -1;
			}
		}

		/// <summary>
		/// Cleared by the transforms and by setting ToolSides, so the next getter runs Analyse
		/// again.
		/// </summary>
		private bool analysed;

		/// <summary>
		/// Null until Analyse runs; afterwards it holds the chosen candidate, or the default
		/// PositiveZ one with type None.
		/// </summary>
		private ClassificationFrameNail classification;

		private Point3d startPointReadFromMap;

		private Point3d endPointReadFromMap;

		private bool freeZN;

		private bool freeZP;

		private Vector3d toolSideVector;

		private int _toolIndex;

		public bool FreeZP
		{
			get
			{
				return freeZP;
			}
			set
			{
				freeZP = value;
			}
		}

		public bool FreeZN
		{
			get
			{
				return freeZN;
			}
			set
			{
				freeZN = value;
			}
		}

		public int ToolIndex
		{
			get
			{
				return _toolIndex;
			}
			set
			{
				_toolIndex = value;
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

		
		/// <summary>
		/// Order in which candidates are added; it only matters for equal sort keys, because the
		/// sort keeps equal neighbours in place.
		/// </summary>
		private QuaderSide[] toolSides = new QuaderSide[]
		{
			QuaderSide.PositiveY, QuaderSide.PositiveZ, QuaderSide.NegativeY, QuaderSide.NegativeZ, QuaderSide.PositiveX, QuaderSide.NegativeX
		};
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
		/// Needs classification.VecFree from an earlier Calculate, and always returns true.
		/// </summary>
		private bool AnalyzeForAllSides(Quader quader, QuaderSide[] sides, IEnumerable<SortTableEntry<AnalysedFrameNailType>> typeOrder,
			ClassificationEngine engine)
		{
			Point3d point3d;
			Vector3d vector3d;
			Vector3d vector3d1;
			Vector3d vector3d2;
			Vector3d vector3d3;
			foreach (var quaderSide in sides)
			{
				quader.GetFaceVectors(quaderSide, out point3d, out vector3d1, out vector3d2, out vector3d);
				vector3d2 = classification.VecFree;
				var freeDotNormal = vector3d2.DotProduct(vector3d);
				// Skips faces whose normal points against the nail direction; faces at right
				// angles, with a dot product near zero, are kept.
				if (!Tolerance.IsValueZeroDouble(freeDotNormal) && freeDotNormal <= 0)
				{
					continue;
				}
				// Forward candidates are added only when the ZP end is free.
				if (classification.FreeZP)
				{
					var classificationFrameNail = new ClassificationFrameNail(freeZP, freeZN, startPointReadFromMap,
						endPointReadFromMap, quaderSide);
					engine.m_array.Add(classificationFrameNail);
				}
			}
			foreach (var quaderSide in sides)
			{
				quader.GetFaceVectors(quaderSide, out point3d, out vector3d2, out vector3d1, out vector3d3);
				vector3d1 = classification.VecFree;
				var freeDotNormal = vector3d1.DotProduct(vector3d3);
				if (!Tolerance.IsValueZeroDouble(freeDotNormal) && freeDotNormal >= 0)
				{
					continue;
				}
				if (classification.FreeZN)
				{
					// Swapping the points and flags reverses vecFree, so this pass keeps the faces
					// the nail points away from and builds candidates that enter from the ZN end.
					var reversedClassification = new ClassificationFrameNail(freeZN, freeZP, endPointReadFromMap,
						startPointReadFromMap, quaderSide);
					engine.m_array.Add(reversedClassification);
				}
			}
			engine.Analyze(quader, typeOrder, 0);
			return true;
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
				return classification.Angle;
			}
		}

		public AnalysedFrameNailType SubType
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
		/// Analyses against BeamQuader with the current toolSides, discards the messages and caches
		/// the chosen side as a vector.
		/// </summary>
		private void Analyse()
		{
			string[] strArrays;
			Analyse(BeamQuader, toolSides, out strArrays);
			analysed = true;
			toolSideVector = BeamQuader.SideToVector(classification.Side);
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
				return classification.Bevel;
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

		public Point3d StartPoint
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.StartPoint;
			}
		}

		public Point3d StartPointExtreme
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.StartExtreme;
			}
		}

		public Point3d EndPointExtreme
		{
			get
			{
				if (!analysed)
				{
					Analyse();
				}
				return classification.EndExtreme;
			}
		}

		/// <summary>
		/// Reads the points, free flags and tool index; a flag counts as free only when its stored
		/// integer is exactly 1.
		/// </summary>
		public AnalysedFrameNail(HsbMap map)
			: base(map)
		{
			startPointReadFromMap = map.GetPoint3d("ptStart");
			endPointReadFromMap = map.GetPoint3d("ptEnd");
			freeZN = map.GetInt("bZNFree") == 1;
			freeZP = map.GetInt("bZPFree") == 1;
			_toolIndex = map.GetInt("toolIndex");
		}

		/// <summary>
		/// The free flags stay false here, so until FreeZP or FreeZN is set no candidate is built
		/// and analysis yields None with a message.
		/// </summary>
		public AnalysedFrameNail(GenBeam gb, Point3d point1, Point3d point2)
			: base(gb)
		{
			startPointReadFromMap = point1;
			endPointReadFromMap = point2;
		}

		/// <summary>
		/// Reading StartPointExtreme runs the analysis before classification is read for the flags,
		/// so classification is not null there. After analysis these are the chosen candidate's
		/// values, which for a reversed candidate hold the swapped points and flags.
		/// </summary>
		public override HsbMap ConvertToMap()
		{
			var hsbMap = new HsbMap(MapType.Object)
			{
				{
					"MAV",
					1
				},
				base.ConvertToMap(),
				{
					"ptStart",
					StartPointExtreme,
					TransformationType.Transformable
				},
				{
					"ptEnd",
					EndPointExtreme,
					TransformationType.Transformable
				},
				{
					"bZNFree",
					classification.FreeZN ? 1 : 0
				},
				{
					"bZPFree",
					classification.FreeZP ? 1 : 0
				},
				{
					"toolIndex",
					_toolIndex
				}
			};
			hsbMap.Key = "AnalysedFrameNail";
			return hsbMap;
		}

		/// <summary>
		/// Moves the stored points with the beam and forces a new analysis.
		/// </summary>
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			startPointReadFromMap.TransformBy(coordSys);
			endPointReadFromMap.TransformBy(coordSys);
			analysed = false;
		}

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			startPointReadFromMap.TransformBy(vector);
			endPointReadFromMap.TransformBy(vector);
			analysed = false;
		}

		/// <summary>
		/// Copies through the map, which runs the analysis; GenBeam is assigned separately
		/// afterwards.
		/// </summary>
		public override object Clone()
		{
			var analysedFrameNail = new AnalysedFrameNail(ConvertToMap());
			analysedFrameNail.GenBeam = GenBeam;
			return analysedFrameNail;
		}

		/// <summary>
		/// messages stays empty on success.
		/// </summary>
		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
		{
			messages = new string[] { };
			if (classification == null)
			{
				classification = new ClassificationFrameNail(freeZP, freeZN, startPointReadFromMap,
					endPointReadFromMap, QuaderSide.PositiveZ);
			}
			else
			{
				classification.StartExtreme = startPointReadFromMap;
				classification.EndExtreme = endPointReadFromMap;
				classification.FreeZP = freeZP;
				classification.FreeZN = freeZN;
			}
			var list = ClassificationFrameNail.StandardTypeOrder().ToList();
			ClassificationEngine classificationEngine = new ClassificationEngine();
			// Must come before AnalyzeForAllSides, which reads this candidate's VecFree.
			classification.Calculate(quader);
			if (!AnalyzeForAllSides(quader, sides, list, classificationEngine))
			{
				return;
			}
			// The first sorted candidate replaces the default one, and its side becomes the tool
			// side.
			if (classificationEngine.m_array.Count > 0)
			{
				classification = classificationEngine.m_array[0];
				return;
			}
			classification.Type = AnalysedFrameNailType.None;
			messages = new string[]
			{
				"Could not analyse frame nail."
			};
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
	/// <summary>
	/// Represents one half cut, with an extracted tool geometry.
	/// </summary>
	/// <remarks>
	/// This analyses the tool geometry of a lordaLio.BraneFen.ToolHalfCut with respect to the geometry of a lordaLio.BraneFen.GenBeam
	/// in order to supply more easier to access parameters for representation of the tool's substance.
	/// Tools of kind 3 (lordaLio.BraneFen.ToolHalfCut) are analysed with a user defined/or default set of valid GenBeam sides (lordaLio.Geometry.QuaderSides).
	/// This includes some classification of tool geometry along with position relative to the GenBeams geometry or coordinate system.
	/// </remarks>
	public class AnalysedHalfCut : AnalysedTool {

		#region ClassificationHalfCut

			/// <summary>
			/// Internal holder of information about a HalfCut.
			/// </summary>
			/// <remarks>
			/// A proxy geometry of the parameters describing a HalfCut that also carries a classification (lordaLio.BraneFen.AnalysedHalfCutType).
			/// </remarks>
			private class ClassificationHalfCut : ClassificationTool, ITransformable {
				
				#region Fields

					private AnalysedHalfCutType m_eType;

					private double m_dX;
					private double m_dDepth;

					private double m_dAlfa;
					private double m_dBeta;
					private double m_dGamma;
				
					private Point3d m_ptOrg;
					private Vector3d m_vecY;
					private Vector3d m_vecZ;

					private QuaderSide m_eSide;
				
				#endregion

				#region Properties

					/// <summary>
					/// Gets or sets the current classification type of the HalfCut.
					/// </summary>
					/// <remarks>
					/// This is the result of the classification in case the lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut is part of a lordaLio.BraneFen.AnalysedHalfCut.ClassificationEngineHalfCut.
					/// </remarks>
					public AnalysedHalfCutType Type {
						get { return m_eType; }
						set { m_eType = value; }
					}

					/// <summary>
					/// Gets or sets the angle gamma between two coordinate systems.
					/// </summary>
					/// <remarks>
					/// This is the angle representation of the half cut's coordinate system relative to the lordaLio.BraneFen.GenBeam's origin.
					/// </remarks>
					public double Gamma {
						get { return m_dGamma; }
						set { m_dGamma = value; }
					}

					/// <summary>
					/// Gets or sets the angle beta between two coordinate systems.
					/// </summary>
					/// <remarks>
					/// This is the angle representation of the half cut's coordinate system relative to the lordaLio.BraneFen.GenBeam's origin.
					/// </remarks>
					public double Beta {
						get { return m_dBeta; }
						set { m_dBeta = value; }
					}

					/// <summary>
					/// Gets or sets the angle alfa between two coordinate systems.
					/// </summary>
					/// <remarks>
					/// This is the angle representation of the half cut's coordinate system relative to the lordaLio.BraneFen.GenBeam's origin.
					/// </remarks>
					public double Alfa {
						get { return m_dAlfa; }
						set { m_dAlfa = value; }
					}

					/// <summary>
					/// Gets or sets the half width of a half cut.
					/// </summary>
					/// <remarks>
					/// The half cuts alignment point is perpendicular to the VecY and VecZ (the alinment plane).
					/// Half the extension of the tool in this direction is dX.
					/// </remarks>
					public double DX {
						get { return m_dX; }
						set { m_dX = value; }
					}
				
					/// <summary>
					/// Gets or sets the Depth value, the tool cut on the lordaLio.BraneFen.GenBeam.
					/// </summary>
					/// <remarks>
					/// The Depth is determined by a lordaLio.Geometry.Plane alignment and a lordaLio.Geometry.Line on the half cuts axis (direction of VecZ) from the alignment point.
					/// </remarks>
					public double Depth {
						get { return m_dDepth; }
						set { m_dDepth = value; }
					}

					/// <summary>
					/// Gets or sets the alignment point.
					/// </summary>
					/// <remarks>
					/// This point is located in the alignment plane that consist of the 3 vectors Origin (PtOrg), VecY and VecZ.
					/// </remarks>
					public Point3d PtOrg {
						get { return m_ptOrg; }
						set { m_ptOrg = value; }
					}

					/// <summary>
					/// Gets or sets the primary vector of the alignment plane.
					/// </summary>
					/// <remarks>
					/// Together with the VecY and the PtOrg, the alignment point, this vector spans the alignment plane.
					/// </remarks>
					public Vector3d VecZ {
						get { return m_vecZ; }
						set { m_vecZ = value; }
					}

					/// <summary>
					/// Gets or sets the secondary vector of the alignment plane.
					/// </summary>
					/// <remarks>
					/// Together with the VecZ and the PtOrg, the alignment point, this vector spans the alignment plane.
					/// </remarks>
					public Vector3d VecY {
						get { return m_vecY; }
						set { m_vecY = value; }
					}

					/// <summary>
					/// Gets or sets the side of the GenBeam, that the kind3 (lordaLio.BraneFen.ToolHalfCut) is assigned to.
					/// </summary>
					/// <remarks>
					/// If there are more sides to analyse than one, lordaLio.BraneFen.AnalysedHalfCut.ClassificationEngineHalfCut is used in order to hold all sides.
					/// </remarks>
					public QuaderSide Side {
						get { return m_eSide; }
						set { m_eSide = value; }
					}

					/// <summary>
					/// Gets a value indicating whether the data represents a centered alignment point.
					/// </summary>
					/// <value>
					/// A value of <c>true</c> indicates that the alignment point represents the center between the lateral sides of the beam.
					/// The center is defined by the beams <see cref="lordaLio.Geometry.Quader.PtOrg"/>, <see cref="lordaLio.Geometry.Quader.VecY"/>, 
					/// <see cref="lordaLio.Geometry.Quader.VecZ"/> and <see cref="lordaLio.Geometry.Quader.DY"/>:
					/// PtOrg + VecY * DY / 2.
					/// </value>
					public bool IsCentered { get; set; }

					/// <summary>
					/// Gets a value indicating whether the data represents an infinite tool.
					/// </summary>
					/// <value>
					/// A value of <c>true</c> indicates that this tool is infinite. 
					/// PtOrg may be ignored and is recalculated. 
					/// The recalculated point is along PtOrg and intersecting the line that has its origin at PtOrg 
					/// and the direction VecY cross VecZ.
					/// DX is with this orientation not OrcY, but OrcY cross OrcZ, which is the direction of PtOrg projection.
					/// </value>
					public bool IsInfinite { get; set; }
				#endregion

				/// <summary>
				/// Initializes a new instance of the lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut class.
				/// </summary>
				public ClassificationHalfCut() {
					// An unclassified instance reports None.
					m_eType = AnalysedHalfCutType.None;
				}

				/// <summary>
				/// Initializes a new instance of the lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut class.
				/// </summary>
				/// <remarks>
				/// Uses the constructor parameters as the classification's parameters.
				/// </remarks>
				/// <param name="dX">The half width of the HalfCut (perpendicular to the tools alignment plane).</param>
				/// <param name="bIsCentered">Indicates whether the alignment point is in the center of the GenBeam.</param>
				/// <param name="ptOrg">The alignment point of the HalfCut for the orientation VecY and VecZ.</param>
				/// <param name="vecY">The secondary direction of the alignment plane.</param>
				/// <param name="vecZ">The primary direction of the alignment plane.</param>
				/// <param name="eSide">The GenBeam side that the lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut is assigned to.</param>
				public ClassificationHalfCut(double dX, bool bIsCentered, bool bIsInfinite, Point3d ptOrg, Vector3d vecY, Vector3d vecZ, QuaderSide eSide) {
					m_dX = dX;
					m_ptOrg = ptOrg;
					m_vecY = vecY;
					m_vecZ = vecZ;
					// Depth stays 0 until Calculate succeeds.
					m_dDepth = 0.0;
					this.IsCentered = bIsCentered;
					this.IsInfinite = bIsInfinite;
					this.m_eSide = eSide;
					m_eType = AnalysedHalfCutType.None;
				}

				/// <summary>
				/// Initializes a new instance of the lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut class.
				/// </summary>
				/// <remarks>
				/// Creates a copy of the constructor parameter lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut and assigns it to the supplied lordaLio.Geometry.QuaderSide eSide.
				/// </remarks>
				/// <param name="ch">The source classification that will be copied.</param>
				/// <param name="eSide">The lordaLio.Geometry.QuaderSide that is assigned to the current lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut.</param>
				public ClassificationHalfCut(ClassificationHalfCut ch, QuaderSide eSide) {
					// Depth is copied as well, but Calculate overwrites it for the new side.
					m_dX = ch.m_dX;
					this.IsCentered = ch.IsCentered;
					this.IsInfinite = ch.IsInfinite;
					m_dDepth = ch.m_dDepth;
					m_ptOrg = ch.m_ptOrg;
					m_vecY = ch.m_vecY;
					m_vecZ = ch.m_vecZ;
					this.m_eSide = eSide;
					// A copy never inherits the source's type. It has to be classified again for
					// its own side.
					m_eType = AnalysedHalfCutType.None;
				}

				/// <summary>
				/// Calculates the classification data for the current HalfCut.
				/// </summary>
				/// <remarks>
				/// This calculation determines the depth of cut and the euler angles relative to the lordaLio.Geometry.Quader.GetFaceCoordSys(lordaLio.Geometry.QuaderSide).
				/// </remarks>
				/// <param name="quaderBeam">The source geometry representing the beam.</param>
				/// <returns><c>true</c> if calculation is successful, <c>false</c> otherwise.</returns>
				public bool Calculate(Quader quaderBeam) {

					// get side coordinate
					CoordSys csSide = quaderBeam.GetFaceCoordSys(m_eSide);
					Point3d ptOrg; Vector3d vecY; Vector3d vecZ; Vector3d vecX;
					quaderBeam.GetFaceVectors(m_eSide, out ptOrg, out vecY, out vecZ, out vecX);
					Plane planeSide = new Plane(ptOrg, vecX);

					// adjust the alignment point to an infinite tool
					if (this.IsInfinite) {
						// An infinite tool has no fixed position along VecY x VecZ, so its origin
						// is moved onto a line in that direction.
						Vector3d vecLine = m_vecY.CrossProduct(m_vecZ).Normalized();
						Line lnCut = new Line(m_ptOrg, vecLine);
						// When that line runs along the beam axis, the lines cannot give a single
						// closest point, so the beam origin is used instead.
						if (vecLine.IsParallelTo(quaderBeam.VecX)) {
							m_ptOrg = lnCut.ClosestPointTo(quaderBeam.PtOrg);
						} else {
							Line ln = new Line(quaderBeam.PtOrg, quaderBeam.VecX);
							// Otherwise the origin becomes the point on the cut line that is
							// closest to the beam axis line.
							m_ptOrg = lnCut.ClosestPointTo(ln);
						}
					}

					// calculate the cutting plane depth
					Point3d pt;
					// The depth is signed and measured along VecZ from the alignment point to the
					// face plane. For example, if the plane is hit 3 units ahead along a unit
					// VecZ, the depth is 3, and if it is hit behind, the depth is -3. When VecZ is
					// parallel to the face there is no hit, and the side is rejected.
					if (new Line(m_ptOrg, m_vecZ).HasIntersection(planeSide, out pt))
						m_dDepth = m_vecZ.DotProduct((Vector3d)(pt - (Vector3d)m_ptOrg));
					else
						return false;

					// transform cutting plane by to quaderSide
					CoordSys cs = new CoordSys(m_ptOrg, m_vecY.CrossProduct(m_vecZ), m_vecY, m_vecZ);
					// The angles are stored in radians and are relative to the face frame, not to
					// the beam frame.
					CoordSys.GetEulerAngles(csSide, cs, CoordSys.EulerAngleRestriction.Angle12, out m_dAlfa, out m_dBeta, out m_dGamma);

					return true;
				}
			
				/// <summary>
				/// Checks whether the current data holder represents a range of euler angles.
				/// </summary>
				/// <param name="dAlfa">Valid range of Alfa values.</param>
				/// <param name="dBeta">Valid range of Beta values.</param>
				/// <param name="dGamma">Valid range of Gamma values.</param>
				/// <returns>lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut.IsIt returns <c>true</c> in case all 3 angles are inside their range, <c>false</c> otherwise.</returns>
				private bool IsIt(double[] dAlfa, double[] dBeta, double[] dGamma) {
					// The stored angles are radians, but the ranges are compared in degrees.
					if (!IsIn(dAlfa, UnitSystem.RadianToDegree(m_dAlfa)))
						return false;
					if (!IsIn(dBeta, UnitSystem.RadianToDegree(m_dBeta)))
						return false;
					if (!IsIn(dGamma, UnitSystem.RadianToDegree(m_dGamma)))
						return false;
					return true;
				}

				/// <summary>
				/// Checks whether the HalfCut fullfills the requirements of a specific type definition.
				/// </summary>
				/// <param name="eType">The lordaLio.BraneFen.AnalysedHalfCutType for the euler angle based verification.</param>
				/// <returns>lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut.IsA returns <c>true</c> if verification is successful, <c>false</c> otherwise.</returns>
				private bool IsA(AnalysedHalfCutType eType) {
					switch(eType) {
				        case (AnalysedHalfCutType.Perpendicular):
				          return IsIt(Angles(), Angles(0.0), Angles());

				        case (AnalysedHalfCutType.Rotated):
				          return IsIt(Angles(-90.0, 90.0), Angles(), Angles());

				        case (AnalysedHalfCutType.Tilted):
				          return IsIt(Angles(0.0, 180.0), Angles(), Angles());

				        case (AnalysedHalfCutType.Axis5):
				          return IsIt(Angles(), Angles(), Angles());

				        case (AnalysedHalfCutType.None):
				          // None accepts any angles, so it works as the catch-all at the end of
				          // the order.
				          return true;

				        default:
				          return false;
			        }
				}

				/// <summary>
				/// Determines the standard classification order for HalfCut euler angle selective verification.
				/// </summary>
				/// <returns>lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut.StandardTypeOrder returns a list of lordaLio.BraneFen.AnalysedHalfCutTypes.</returns>
				public static List<AnalysedHalfCutType> StandardTypeOrder() {
					return new List<AnalysedHalfCutType>(new AnalysedHalfCutType[] {
						AnalysedHalfCutType.Perpendicular,
						AnalysedHalfCutType.Rotated,
						AnalysedHalfCutType.Tilted,
						AnalysedHalfCutType.Axis5,
						AnalysedHalfCutType.None});
				}

				/// <summary>
				/// Performs a classification of a lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut for a specified order of classifications.
				/// </summary>
				/// <param name="typeOrder">The list of lordaLio.BraneFen.AnalysedHalfCutTypes used for verification with this type order.</param>
				public void Classify(List<AnalysedHalfCutType> typeOrder) {
					for (int i=0; i<typeOrder.Count(); i++) {
						// The first type in the order that matches wins, so the position in the
						// list sets the priority. None always matches, so nothing listed after it
						// can ever be chosen.
						if (IsA(typeOrder[i])) {
							this.m_eType = typeOrder[i];
							return;
						}
					}
					// This is reached only when no type in the order matches, including when the
					// order is empty.
					this.m_eType = AnalysedHalfCutType.None;
				}

				/// <summary>
				/// Translates the position of the current HalfCut.
				/// </summary>
				/// <remarks>
				/// Usually it is more efficient to just transform the source geometry of the HalfCut that is analysed itself (kind3 == lordaLio.BraneFen.ToolHalfCut).
				/// On the other hand when it is easier to translate the lordaLio.BraneFen.AnalysedHalfCut, this operation will provide a convenient function for this.
				/// </remarks>
				/// <param name="vecTranslate">Translation vector.</param>
				public void TransformBy(Vector3d vecTranslate) {
					// The point and both vectors are all passed through the same TransformBy call.
					// How a vector responds to a translation is up to Vector3d.
					this.m_ptOrg.TransformBy(vecTranslate);
					this.m_vecY.TransformBy(vecTranslate);
					this.m_vecZ.TransformBy(vecTranslate);
				}
				
				/// <summary>
				/// Transforms the position of the current HalfCut.
				/// </summary>
				/// <remarks>
				/// Usually it is more efficient to just transform the source geometry of the HalfCut that is analysed itself (kind3 == lordaLio.BraneFen.ToolHalfCut).
				/// On the other hand when it is easier to transform the lordaLio.BraneFen.AnalysedHalfCut, this operation will provide a convenient function for this.
				/// </remarks>
				/// <param name="csTrans">Transformation coordinate system.</param>
				public void TransformBy(CoordSys csTrans) {
					// Only the point and the vectors are transformed. Depth and the angles stay as
					// they were until Calculate runs again.
					this.m_ptOrg.TransformBy(csTrans);
					this.m_vecY.TransformBy(csTrans);
					this.m_vecZ.TransformBy(csTrans);
				}
			}
		#endregion

		#region ClassificationEngineHalfCut

			/// <summary>
			/// Classification engine containing a list of lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut objects.
			/// </summary>
			/// <remarks>
			/// It is used in order to perform classification of a HalfCut at all supplied GenBeam sides.
			/// Each lordaLio.Geometry.QuaderSide gets its own lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut appended.
			/// </remarks>
			private class ClassificationEngineHalfCut {
				#region Fields

					/// <summary>
					/// Holds all lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCuts for all supplied lordaLio.Geometry.QuaderSides.
					/// </summary>
					public List<ClassificationHalfCut> Classifications;

				#endregion

				/// <summary>
				/// Initializes a new instance of the lordaLio.BraneFen.AnalysedHalfCut.ClassificationEngineHalfCut class.
				/// </summary>
				public ClassificationEngineHalfCut() {
					// An empty list means Analyse and Sort do nothing.
					Classifications = new List<ClassificationHalfCut>();
				}

				/// <summary>
				/// Sorts the elements of lordaLio.BraneFen.AnalysedHalfCut.ClassificationEngineHalfCut.Classifications according to a specified lordaLio.BraneFen.AnalysedHalfCutType order.
				/// </summary>
				/// <remarks>
				/// After the geometry calculation and classification is performed, the list if lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCuts 
				/// is correctly ordered in order to pick the classification with highest priority for the lordaLio.BraneFen.AnalysedHalfCut.
				/// </remarks>
				/// <param name="typeOrder">The list of AnalysedHalfCutTypes by which the order of the list is sorted.</param>
				private void Sort(List<AnalysedHalfCutType> typeOrder) {
					// This is a bubble sort that repeats passes until nothing moves. A lower
					// OrderPosition comes first. Within the same position the smaller Depth comes
					// first, so index 0 ends up as the best-ranked, shallowest side.
					bool bSomethingMoved = true;
					while (bSomethingMoved == true) {
						bSomethingMoved = false;
						for (int i=0; i<this.Classifications.Count-1; i++) {
							// Types that are missing from typeOrder all get -1, so they rank ahead
							// of every listed type.
							if (OrderPosition(this.Classifications[i].Type, typeOrder) == OrderPosition(this.Classifications[i+1].Type, typeOrder)) {
								if (this.Classifications[i].Depth> this.Classifications[i+1].Depth) {
									Swap(this.Classifications, i, i+1);
									bSomethingMoved = true;
								}
							} else if (OrderPosition(this.Classifications[i].Type, typeOrder) > OrderPosition(this.Classifications[i+1].Type, typeOrder)) {
								Swap(this.Classifications, i, i+1);
								bSomethingMoved = true;
							}
						}
					}
				}

				/// <summary>
				/// Returns the index position and the classification position inside the order of specified lordaLio.BraneFen.AnalysedHalfCutType.
				/// </summary>
				/// <param name="eType">The type classification.</param>
				/// <param name="typeOrder">The type order.</param>
				/// <returns>lordaLio.BraneFen.AnalysedHalfCut.ClassificationEngineHalfCut.OrderPosition returns an integer index position.</returns>
				private int OrderPosition(AnalysedHalfCutType eType, List<AnalysedHalfCutType> typeOrder) {
					for (int i=0; i<typeOrder.Count; i++) {
						if (typeOrder[i] == eType) {
							// Tilted is ranked one place ahead of its list index, so it ties with
							// the type listed just before it. In the standard order Rotated is at
							// 1 and Tilted at 2, so both rank 1, and Sort then picks between them
							// by depth alone.
							if (eType == AnalysedHalfCutType.Tilted) return i - 1;
							return i;
						}
					}
					return -1;
				}

				/// <summary>
				/// Swaps 2 elements of a list of lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut by its index position.
				/// </summary>
				/// <param name="d">The lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut list.</param>
				/// <param name="i1">Index 1.</param>
				/// <param name="i2">Index 2.</param>
				private void Swap(List<ClassificationHalfCut> d, int i1, int i2) {
					ClassificationHalfCut temp = d[i1];
					d[i1] = d[i2];
					d[i2] = temp;
				}

				/// <summary>
				/// Calculation and classification of all lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut.Classifications 
				/// for a tool of the kind3 type (lordaLio.BraneFen.ToolHalfCut) with respect to a specified lordaLio.BraneFen.GenBeam.
				/// </summary>
				/// <param name="quaderBeam">lordaLio.BraneFen.GenBeam geometry that is used to analyse the lordaLio.BraneFen.ToolHalfCut.</param>
				/// <param name="typeOrder">The list of lordaLio.BraneFen.AnalysedHalfCutTypes used for verification with this type order.</param>
				public void Analyse(Quader quaderBeam, List<AnalysedHalfCutType> typeOrder) {
					// The loop walks backwards so that RemoveAt does not shift the indices still
					// to be visited. A side whose Calculate fails is dropped and never classified.
					for (int i=this.Classifications.Count-1; i>=0; i--) {
						if (!this.Classifications[i].Calculate(quaderBeam)) {
							this.Classifications.RemoveAt(i);
							continue;
						}
						this.Classifications[i].Classify(typeOrder);
					}

					Sort(typeOrder);
				}
			}
		#endregion

		#region Fields

			/// <summary>
			/// A default instance has Type None until the constructor fills in the geometry.
			/// </summary>
			private ClassificationHalfCut m_classification = new ClassificationHalfCut();
			private Vector3d toolSideVector;
			/// <summary>
			/// By default all six faces are allowed, and the engine picks among them.
			/// </summary>
			private QuaderSide[] toolSides = { QuaderSide.PositiveX, QuaderSide.NegativeX, QuaderSide.PositiveY, QuaderSide.NegativeY, QuaderSide.PositiveZ, QuaderSide.NegativeZ };
			private bool analysed = false;

		#endregion

		#region Properties

			/// <summary>
			/// Gets the angle alfa.
			/// </summary>
			/// <remarks>
			/// This is the angle representation of the half cut's coordinate system relative to the lordaLio.BraneFen.GenBeam's origin.
			/// </remarks>
			[UnitTypeAttribute(UnitType.Angle)]
			public double Angle {
				get {
					// The values are worked out lazily. The first read of any analysed property
					// runs a full analysis against BeamQuader and toolSides.
					if (!analysed)
						Analyse();
					return this.m_classification.Alfa;
				}
			}

			/// <summary>
			/// Gets the angle beta.
			/// </summary>
			/// <remarks>
			/// This is the angle representation of the half cut's coordinate system relative to the lordaLio.BraneFen.GenBeam's origin.
			/// </remarks>
			[UnitTypeAttribute(UnitType.Angle)]
			public double Bevel {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.Beta;
				}
			}

			/// <summary>
			/// Gets the angle gamma.
			/// </summary>
			/// <remarks>
			/// This is the angle representation of the half cut's coordinate system relative to the lordaLio.BraneFen.GenBeam's origin.
			/// </remarks>
			[UnitTypeAttribute(UnitType.Angle)]
			public double Twist {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.Gamma;
				}
			}

			/// <summary>
			/// Gets the normalized vector of the lordaLio.Geometry.Quader side that the tool is attached to.
			/// </summary>
			public Vector3d ToolSide {
				get {
					if (!analysed)
						Analyse();
					return toolSideVector;
				}
			}

			/// <summary>
			/// Gets or sets the lordaLio.Geometry.QuaderSide array supplied to AnalysedHalfCut.Analyse by default.
			/// </summary>
			/// <remarks>
			/// lordaLio.BraneFen.AnalysedHalfCut uses this array by default on AnalysedHalfCut.Analyse if no other parameter is supplied.
			/// It is preset with lordaLio.Geometry.QuaderSide.East, lordaLio.Geometry.QuaderSide.West, lordaLio.Geometry.QuaderSide.North, 
			/// lordaLio.Geometry.QuaderSide.South, lordaLio.Geometry.QuaderSide.Top and lordaLio.Geometry.QuaderSide.Bottom.
			/// </remarks>
			public QuaderSide[] ToolSides {
				get { return toolSides; }
				// Changing the allowed sides invalidates the cached result, so the next read
				// analyses again.
				set { toolSides = value; analysed = false; }
			}
		
			/// <summary>
			/// Gets a lordaLio.BraneFen.AnalysedHalfCutType.
			/// </summary>
			/// <remarks>
			/// This is the classification of the HalfCut related to its lordaLio.Geometry.Quader and the preferred side. <br />
			/// lordaLio.BraneFen.AnalysedHalfCutType.Axis5 is defined by assignment to a lordaLio.Geometry.QuaderSide that represents none of the 6 sides of a lordaLio.Geometry.Quader.
			/// </remarks>
			public AnalysedHalfCutType SubType {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.Type;
				}
			}

			/// <summary>
			/// Gets the depth of cut.
			/// </summary>
			/// <remarks>
			/// This is defined by the lordaLio.Geometry.Plane that specifies the base of the lordaLio.Geometry.QuaderSide for this tool. <br />
			/// From its alignment point lordaLio.BraneFen.AnalysedHalfCut.PtOrg along VecZ the distance to this plane
			/// is measured. The tools (lordaLio.BraneFen.ToolHalfCut) own local geometry then is transformed relative to the side's coordinate system. <br />
			/// The transformed tool geometry is also converted to angles alfa, beta and gamma.
			/// </remarks>
			[UnitTypeAttribute(UnitType.Length)]
			public double Depth {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.Depth;
				}
			}

			/// <summary>
			/// Gets the half width of the half cut.
			/// </summary>
			[UnitTypeAttribute(UnitType.Length)]
			public double DX {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.DX;
				}
			}

			/// <summary>
			/// Gets the alignment point.
			/// </summary>
			public Point3d PtOrg {
				// Unlike the other properties, this one does not trigger an analysis. Before the
				// first analysis it returns the mapped point, and after it the possibly
				// recalculated one.
				get { return this.m_classification.PtOrg; }
			}

			/// <summary>
			/// Gets the secondary vector of the alignment plane.
			/// </summary>
			public Vector3d VecY {
				get { return this.m_classification.VecY; }
			}

			/// <summary>
			/// Gets the primary vector of the alignment plane.
			/// </summary>
			public Vector3d VecZ {
				get { return this.m_classification.VecZ; }
			}

			/// <summary>
			/// Gets the half cuts positioning value.
			/// </summary>
			/// <value>
			/// A value of <c>true</c> indicates that the <see cref="lordaLio.BraneFen.ToolHalfCut"/> represents a centered alignment point. 
			/// The center is defined by the lordaLio.Geometry.Quader property values of <see cref="lordaLio.BraneFen.AnalysedTool.BeamQuader"/>: 
			/// PtOrg + VecY * DY / 2.
			/// </value>
			public bool IsCentered {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.IsCentered;
				}
			}

			/// <summary>
			/// Gets a value indicating whether the AnalysedHalfCut is an infinite tool.
			/// </summary>
			/// <value>
			/// A value of <c>true</c> indicates that this tool is infinite. 
			/// PtOrg may be ignored and is recalculated. 
			/// The recalculated point is along PtOrg and intersecting the line that has its origin at PtOrg 
			/// and the direction VecY cross VecZ.
			/// DX is with this orientation not OrcY, but OrcY cross OrcZ, which is the direction of PtOrg projection.
			/// </value>
			public bool IsInfinite {
				get {
					if (!analysed)
						Analyse();
					return this.m_classification.IsInfinite;
				}
			}
		#endregion

		/// <summary>
		/// Initializes a new instance of the lordaLio.BraneFen.AnalysedHalfCut class.
		/// </summary>
		/// <param name="map">The lordaLio.Collections.Map holding the definition of a lordaLio.BraneFen.ToolHalfCut.</param>
		public AnalysedHalfCut(HsbMap map) : base(map)
		{
			this.m_classification.PtOrg = map.GetPoint3d("ptOrg");
			this.m_classification.VecY = map.GetVector3d("vecY");
			this.m_classification.VecZ = map.GetVector3d("vecZ");
			this.m_classification.IsCentered = map.GetBool("isCentered");
			this.m_classification.IsInfinite = map.GetBool("isInfinite");
			// An infinite tool has no width in the map. DX is forced to 0, and ConvertToMap leaves
			// dX out to match, so a round trip stays consistent.
			if(!m_classification.IsInfinite)
			{
				this.m_classification.DX = map.GetDouble("dX");
			}
			else
			{
				m_classification.DX = 0;
			}
		}

		/// <summary>
		/// Converts the state of lordaLio.BraneFen.AnalysedHalfCut along with its parent classes to a lordaLio.Collections.HsbMap.
		/// </summary>
		/// <returns>The value of lordaLio.BraneFen.AnalysedHalfCut.ConvertToMap is a lordaLio.Collections.HsbMap instance.</returns>
		public override HsbMap ConvertToMap() {
			HsbMap res = new HsbMap("AnalysedHalfCut", MapType.Object);
			// A fixed version entry is written ahead of the base data.
			res.Add("MAV", 1);
			res.Add(base.ConvertToMap());
			res.Add("ptOrg", this.m_classification.PtOrg);
			res.Add("vecY", this.m_classification.VecY);
			res.Add("vecZ", this.m_classification.VecZ);
			res.Add("isCentered", this.m_classification.IsCentered);
			res.Add("isInfinite", this.m_classification.IsInfinite);
			// This is the counterpart of the constructor: dX is only written for finite tools.
			if( ! m_classification.IsInfinite )
			{
				res.Add("dX", this.m_classification.DX);
			}
			return res;
		}

		/// <summary>
		/// Transforms the current lordaLio.BraneFen.AnalysedHalfCut by a supplied transformation coordinate system. 
		/// </summary>
		/// <remarks>
		/// In AnalysedHalfCut this is implemented by transforming all lordaLio.Geometry.Point3d and lordaLio.Geometry.Vector3d associated.
		/// </remarks>
		/// <param name="coordSys">The supplied transformation coordinate system.</param>
		public override void TransformBy(CoordSys coordSys) {
			base.TransformBy(coordSys);
			m_classification.TransformBy(coordSys);
			// The geometry has moved, so any cached depth, angles and side must be worked out
			// again.
			analysed = false;
		}

		/// <summary>
		/// Transforms the current lordaLio.BraneFen.AnalysedHalfCut by a supplied translation vector. 
		/// </summary>
		/// <remarks>
		/// In AnalysedHalfCut this is implemented by transforming all lordaLio.Geometry.Point3d and lordaLio.Geometry.Vector3d associated.
		/// </remarks>
		/// <param name="vector">The supplied translation vector.</param>
		public override void TransformBy(Vector3d vector) {
			base.TransformBy(vector);
			m_classification.TransformBy(vector);
			// This invalidates the cache for the same reason as the coordinate-system transform.
			analysed = false;
		}

		/// <summary>
		/// Creates a deep copy of the current lordaLio.BraneFen.AnalysedHalfCut.
		/// </summary>
		/// <remarks>
		/// This is implemented by using AnalysedHalfCut.ConvertToMap and AnalysedHalfCut(AnalysedHalfCut.ConvertToMap()). In case of a successful creation of the clone, the member lordaLio.BraneFen.AnalysedHalfCut.GenBeam supplied is transfered to the new instance as well.
		/// </remarks>
		/// <returns>The value of lordaLio.BraneFen.AnalysedHalfCut.Clone is a copy of the current lordaLio.BraneFen.AnalysedHalfCut.</returns>
		public override object Clone() {
			// The clone is rebuilt from the map, so it does not carry the cached analysis and will
			// analyse again on first read. GenBeam is assigned to the clone afterwards because it
			// is not part of the map.
			return new AnalysedHalfCut(this.ConvertToMap()) { GenBeam = this.GenBeam };
		}

		/// <summary>
		/// Initializes internal parameters for AnalysedHalfCut.
		/// </summary>
		private void Analyse() {
			string[] messages;
			// The messages are thrown away here, so lazy reads never report a failure.
			Analyse(BeamQuader, toolSides, out messages);
			// The flag is set even when no side succeeded, so a failed analysis is not retried
			// until the sides change or a transform happens.
			analysed = true;
			// The face vector comes from whichever side was chosen. After a failure this is the
			// Side of the previous classification.
			toolSideVector = BeamQuader.SideToVector(m_classification.Side);
		}

		/// <summary>
		/// Initialize Internal parameters for the supplied side of this AnalysedHalfCut.
		/// </summary>
		/// <param name="arSides">Array of lordaLio.Geometry.QuaderSide valid for analysation</param>
		/// <param name="typeOrder">Ordere list of lordaLio.BraneFen.AnalysedHalfCutType.</param>
		/// <param name="engine">The current engine instance holding all lordaLio.BraneFen.AnalysedHalfCut.ClassificationHalfCut instances.</param>
		private void AnalyseForAllSides(Quader quader, QuaderSide[] arSides, List<AnalysedHalfCutType> typeOrder, ClassificationEngineHalfCut engine) {
			for (int i=0; i<arSides.Length; i++) {
				QuaderSide side = arSides[i];
				Point3d ptOrg; Vector3d vecY; Vector3d vecZ; Vector3d vecX;
				quader.GetFaceVectors(side, out ptOrg, out vecY, out vecZ, out vecX);
				// Only faces whose vecX has a positive component along the tool's VecZ, beyond the
				// vector tolerance, become candidates. Faces that are perpendicular or opposite
				// are skipped.
				if (m_classification.VecZ.DotProduct(vecX) > Tolerance.TheGlobal.EqualVector) {
					// Each candidate side gets its own copy, so that Depth, the angles and Type
					// are worked out per side without touching m_classification. The copy starts
					// with Type None.
					ClassificationHalfCut ch = new ClassificationHalfCut(m_classification, side);
					engine.Classifications.Add(ch);
				}
			}
			engine.Analyse(quader, typeOrder);
		}

		/// <summary>
		/// Initialize internal parameters of lordaLio.BraneFen.AnalysedHalfCut for the supplied lordaLio.Geometry.Quader and a supplied array of
		/// lordaLio.Geometry.QuaderSides.
		/// </summary>
		/// <param name="quader">The supplied lordaLio.Geometry.Quader.</param>
		/// <param name="sides">A valid Array of lordaLio.Geometry.QuaderSides.</param>
		/// <param name="messages">The messages.</param>
		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages) {
			
			List<AnalysedHalfCutType> hierarchy = ClassificationHalfCut.StandardTypeOrder();

			ClassificationEngineHalfCut engine = new ClassificationEngineHalfCut();
			// This runs before the per-side copies are made. For an infinite tool it moves PtOrg,
			// and every copy then inherits the recalculated point. The result of this call is not
			// checked.
			m_classification.Calculate(quader);

			AnalyseForAllSides(quader, sides, hierarchy, engine);

			// On success the result is an empty array, never null.
			messages = new string[0];
			if (engine.Classifications.Count>0) {
				// The best-sorted candidate replaces the held classification object. From here on
				// PtOrg, the vectors, Side and the angles all come from that side's copy.
				this.m_classification = engine.Classifications[0];
			} else {
				// With no candidate left, the previous data is kept and only the type is cleared.
				// Depth and the angles keep whatever the earlier Calculate left in them.
				this.m_classification.Type = AnalysedHalfCutType.None;
				messages = new string[] { "Could not analyse HalfCut."};
			}
		}
	}
}

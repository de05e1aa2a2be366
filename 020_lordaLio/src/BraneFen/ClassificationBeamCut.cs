/*
 * Holds one candidate orientation of a beam cut and assigns it a type. The candidate carries the
 * free counts and Euler angles set by AnalysePrivate, plus its side and quader. Classify walks a
 * type order and keeps the first type that IsA accepts. IsA chooses its rules by whether the side
 * is an end face (±X) or a long face, and IsIt checks the six measured values against the allowed
 * lists, with the angles converted to degrees first.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;
using static lordaLio.Geometry.QuaderSide;

namespace lordaLio.BraneFen
{
	partial class AnalysedBeamCut
	{
		/// <summary>
		/// Classifies beamcuts
		/// </summary>
		private class ClassificationBeamCut : ClassificationTool
		{
			/// <summary>
			/// A candidate counts as None until Classify runs.
			/// </summary>
			public ClassificationBeamCut()
			{
				Type = AnalysedBeamCutType.None;
			}

			#region Properties "IN"

			/// <summary>
			/// Read from the oriented quader through GetXFree, GetYFree and GetZFree; the rule
			/// lists test values from 0 to 2.
			/// </summary>
			public int FreeX { get; set; }

			public int FreeY { get; set; }

			public int FreeZ { get; set; }

			/// <summary>
			/// Euler angles in radians; IsIt converts them to degrees before matching.
			/// </summary>
			public double Alpha { get; set; }

			public double Beta { get; set; }

			public double Gamma { get; set; }
			
			/// <summary>
			/// The same for all four orientations built from one side and one free direction.
			/// </summary>
			public double Depth { get; set; }

			#endregion

			#region Properties "OUT"

      /// <summary>
      /// Beam face the angles were measured against. It also selects the rule set in IsA.
      /// </summary>
      public QuaderSide Side { get; set; }

			/// <summary>
			/// Check if the beamcut quader was aligned.
			/// </summary>
			/// <value>The data.</value>
			public Quader Data { get; set; }

			public AnalysedBeamCutType Type { get; set; }

			#endregion

			/// <summary>
			/// The first matching entry in list order wins, not the lowest group. For example,
			/// StandardTypeOrder tests OpenSeatCut before SeatCut, so a candidate that passes both
			/// becomes OpenSeatCut. None is set here only when no listed type matches; both
			/// branches of IsA accept Axis5 and None whenever those are listed.
			/// </summary>
			public void Classify(IEnumerable<SortTableEntry<AnalysedBeamCutType>> typeOrder)
			{
				foreach (SortTableEntry<AnalysedBeamCutType> set in typeOrder)
				{
					if (IsA(set.Type))
					{
						Type = set.Type;
						return;
					}
				}

				Type = AnalysedBeamCutType.None;
			}

			/// <summary>
			/// All six tests must pass. The free counts are compared as read and the angles after
			/// RadianToDegree; for example, an Alpha of π/2 becomes 90 and matches Angles(-90, 90).
			/// </summary>
			private bool IsIt(int[] iZ, int[] iX, int[] iY, double[] dAlfa, double[] dBeta, double[] dGamma)
			{
				if (!IsIn(iZ, FreeZ)) return false;
				if (!IsIn(iX, FreeX)) return false;
				if (!IsIn(iY, FreeY)) return false;
				if (!IsIn(dAlfa, UnitSystem.RadianToDegree(Alpha))) return false;
				if (!IsIn(dBeta, UnitSystem.RadianToDegree(Beta))) return false;
				if (!IsIn(dGamma, UnitSystem.RadianToDegree(Gamma))) return false;
				return true;
			}

			/// <summary>
			/// End faces (PositiveX, NegativeX) use a reduced rule set. Seven types are rejected
			/// outright, and types with no case there, such as OpenSeatCut, Rabbet, Dado or
			/// LapJoint, fall through to false.
			/// </summary>
			private bool IsA(AnalysedBeamCutType eType)
			{
				if (Side == PositiveX || Side == NegativeX)
				{
					switch (eType)
					{
						case AnalysedBeamCutType.OpenDiagonalSeatCut:
							return false;
						case AnalysedBeamCutType.BlindBirdsmouth:
							return false;
						case AnalysedBeamCutType.HousingThroughout:
							return false;
						case AnalysedBeamCutType.JapaneseHipCut:
							return false;
						case AnalysedBeamCutType.HipBirdsmouth:
							return false;
						case AnalysedBeamCutType.ValleyBirdsmouth:
							return false;
						case AnalysedBeamCutType.RisingBirdsmouth:
							return false;
						case AnalysedBeamCutType.SeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(-90, 90), Angles(0), Angles(0));
						case AnalysedBeamCutType.ClosedBirdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(0), Angles(-90, 90), Angles(), Angles(0, 180, -180));
						case AnalysedBeamCutType.DiagonalSeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(), Angles(0), Angles(0));
						case AnalysedBeamCutType.SimpleHousing:
							return IsIt(Numbers(1), Numbers(), Numbers(), Angles(-90, 0, 90, 180, -180), Angles(0), Angles(0));
						case AnalysedBeamCutType.Housing:
							return IsIt(Numbers(1), Numbers(), Numbers(), Angles(), Angles(0), Angles(0));
						case AnalysedBeamCutType.HouseTilted:
							// On end faces, HouseTilted and HouseRotated accept only FreeZ 1,
							// while the long-face rules also accept 2.
							return IsIt(Numbers(1), Numbers(), Numbers(), Angles(0, 180, -180), Angles(), Angles(0, 90, 180, -180, -90));
						case AnalysedBeamCutType.HouseRotated:
							return IsIt(Numbers(1), Numbers(), Numbers(), Angles(90, -90), Angles(), Angles(0, 90, 180, -180, -90));
						case AnalysedBeamCutType.Axis5Housed:
							return IsIt(Numbers(1), Numbers(0), Numbers(0), Angles(), Angles(), Angles());
						case AnalysedBeamCutType.Axis5:
							return true;
						case AnalysedBeamCutType.None:
							return true;
					}
				}
				else
				{
					switch (eType)
					{
						// Long-face rules. Several differ only in the FreeY list; Rabbet needs 1
						// and Dado 0, with the same angle lists.
						case AnalysedBeamCutType.OpenSeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(1), Angles(-90, 90), Angles(0), Angles(0));
						case AnalysedBeamCutType.RisingSeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(0, 180, -180), Angles(), Angles());
						case AnalysedBeamCutType.SeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(-90, 90), Angles(0), Angles(0));
						case AnalysedBeamCutType.LapJoint:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(0, 180, -180), Angles(), Angles(90, -90));
						case AnalysedBeamCutType.Birdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(1), Angles(-90, 90), Angles(), Angles(0));
						case AnalysedBeamCutType.ReversedBirdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(1), Angles(-90, 90), Angles(), Angles(180, -180));
						case AnalysedBeamCutType.ClosedBirdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(0), Angles(-90, 90), Angles(), Angles(0, 180, -180));
						case AnalysedBeamCutType.DiagonalSeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(), Angles(0), Angles(0));
						case AnalysedBeamCutType.OpenDiagonalSeatCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(1), Angles(), Angles(0), Angles(0));
						case AnalysedBeamCutType.JapaneseHipCut:
							return IsIt(Numbers(1), Numbers(2), Numbers(), Angles(), Angles(), Angles(90, -90));
						case AnalysedBeamCutType.BlindBirdsmouth:
							return IsIt(Numbers(1), Numbers(1), Numbers(1), Angles(-90, 90), Angles(), Angles(0));
						case AnalysedBeamCutType.Rabbet:
							return IsIt(Numbers(1), Numbers(2), Numbers(1), Angles(0, 180, -180), Angles(0), Angles(0));
						case AnalysedBeamCutType.Dado:
							return IsIt(Numbers(1), Numbers(2), Numbers(0), Angles(0, 180, -180), Angles(0), Angles(0));
						case AnalysedBeamCutType.SimpleHousing:
							return IsIt(Numbers(1), Numbers(), Numbers(), Angles(-90, 0, 90, 180, -180), Angles(0), Angles(0));
						case AnalysedBeamCutType.Housing:
							return IsIt(Numbers(1), Numbers(), Numbers(), Angles(), Angles(0), Angles(0));
						case AnalysedBeamCutType.HousingThroughout:
							return IsIt(Numbers(2), Numbers(), Numbers(), Angles(), Angles(0), Angles(0));
						case AnalysedBeamCutType.HouseTilted:
							return IsIt(Numbers(1, 2), Numbers(), Numbers(), Angles(0, 180, -180), Angles(), Angles(0, 90, 180, -180, -90));
						case AnalysedBeamCutType.HouseRotated:
							return IsIt(Numbers(1, 2), Numbers(), Numbers(), Angles(90, -90), Angles(), Angles(0, 90, 180, -180, -90));
						case AnalysedBeamCutType.HipBirdsmouth:
							return IsIt(Numbers(1), Numbers(1), Numbers(0, 1), Angles(-90, 90), Angles(), Angles());
						case AnalysedBeamCutType.ValleyBirdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(0, 1), Angles(-90, 90), Angles(), Angles());
						case AnalysedBeamCutType.RisingBirdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(0, 1), Angles(), Angles(), Angles(0, 180, -180));
						case AnalysedBeamCutType.Axis5Housed:
							return IsIt(Numbers(1), Numbers(0), Numbers(0), Angles(), Angles(), Angles());
						case AnalysedBeamCutType.Axis5Birdsmouth:
							return IsIt(Numbers(1), Numbers(2), Numbers(1), Angles(), Angles(), Angles());
						case AnalysedBeamCutType.Axis5BlindBirdsmouth:
							return IsIt(Numbers(1), Numbers(1), Numbers(1), Angles(), Angles(), Angles());
						case AnalysedBeamCutType.Axis5:
							return true;
						case AnalysedBeamCutType.None:
							return true;
					}
				} 

				// Reached for any type that has no case in the active branch.
				return false;
			}
		}
	}
}

/*
 * Converts between coordinate-system orientations and three Euler angles for twelve axis orders,
 * in both intrinsic and extrinsic form, with the solvers returning radians. The public Calculate
 * methods choose a private solver by convention. Each solver reads entries of the CoordSys
 * rotation matrix through its two-index indexer: it takes the middle angle from one entry with
 * Asin or Acos and the outer two with Atan2. The extrinsic calculators reuse the intrinsic solvers
 * by reversing the axis order and swapping the first and third outputs. The GetCoord methods work
 * the other way and compose three rotations, and any convention not matched by a case is treated
 * as ZXZ.
 */
using System;
using lordaLio.Geometry;

namespace dralaLor.Geometry
{
	/// <summary>
	/// A port of a MATLAB Euler angles routine.
	/// </summary>
	public static class EulerAngles
	{
		/// <summary>
		/// Gives the angles of csTarget as seen from csReference rather than from the world axes,
		/// by transforming a copy of the target by the reference's inverse before solving.
		/// </summary>
		public static void CalculateEulerAngles(CoordSys csReference, CoordSys csTarget, EulerAngleConvention convention, out double rotation1, out double rotation2, out double rotation3)
		{
			// The transform below is applied to this clone, so the caller's csTarget object is not
			// the one changed.
			CoordSys csClone = csTarget.Clone() as CoordSys;
			csClone.TransformBy(csReference.Inverse());

			CalculateEulerAngles(csClone, convention, out rotation1, out rotation2, out rotation3);
		}

		/// <summary>
		/// Calculates the euler angles of the <see cref="CoordSys"/>.
		/// </summary>
		/// <param name="cs">The cs.</param>
		/// <param name="convention">The convention.</param>
		/// <param name="rotation1">The rotation1.</param>
		/// <param name="rotation2">The rotation2.</param>
		/// <param name="rotation3">The rotation3.</param>
		public static void CalculateEulerAngles(CoordSys cs, EulerAngleConvention convention, out double rotation1, out double rotation2, out double rotation3)
		{
			// Each case passes the out parameters straight through in order, so rotation1..3
			// follow the letters of the convention's name: for XYZ, rotation1 is about X,
			// rotation2 about Y and rotation3 about Z.
			switch (convention)
			{
				case EulerAngleConvention.XYZ:
					CalculateRotationAnglesXYZ(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.XZY:
					CalculateRotationAnglesXZY(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.YXZ:
					CalculateRotationAnglesYXZ(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.YZX:
					CalculateRotationAnglesYZX(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.ZXY:
					CalculateRotationAnglesZXY(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.ZYX:
					CalculateRotationAnglesZYX(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.XYX:
					CalculateRotationAnglesXYX(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.XZX:
					CalculateRotationAnglesXZX(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.ZYZ:
					CalculateRotationAnglesZYZ(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.YXY:
					CalculateRotationAnglesYXY(cs, out rotation1, out rotation2, out rotation3);
					break;
				case EulerAngleConvention.YZY:
					CalculateRotationAnglesYZY(cs, out rotation1, out rotation2, out rotation3);
					break;
				// Any value outside the eleven named cases, ZXZ itself included, is solved as ZXZ.
				default:
					CalculateRotationAnglesZXZ(cs, out rotation1, out rotation2, out rotation3);
					break;
			}
		}

		/// <summary>
		/// Gets the von extrinsic euler angles.
		/// </summary>
		/// <param name="csReference">The cs reference.</param>
		/// <param name="csTarget">The cs target.</param>
		/// <param name="convention">The convention.</param>
		/// <param name="rotation1">The rotation1.</param>
		/// <param name="rotation2">The rotation2.</param>
		/// <param name="rotation3">The rotation3.</param>
		public static void CalculateExtrinsicEulerAngles(CoordSys csReference, CoordSys csTarget, EulerAngleConvention convention, out double rotation1, out double rotation2, out double rotation3)
		{
			// Applies the same relative-to-reference step as the intrinsic overload, then uses the
			// extrinsic mapping.
			CoordSys csClone = csTarget.Clone() as CoordSys;
			csClone.TransformBy(csReference.Inverse());

			CalculateExtrinsicEulerAngles(csClone, convention, out rotation1, out rotation2, out rotation3);
		}

		/// <summary>
		/// Gets the von extrinsic euler angles.
		/// </summary>
		/// <param name="cs">The cs.</param>
		/// <param name="convention">The convention.</param>
		/// <param name="rotation1">The rotation1.</param>
		/// <param name="rotation2">The rotation2.</param>
		/// <param name="rotation3">The rotation3.</param>
		public static void CalculateExtrinsicEulerAngles(CoordSys cs, EulerAngleConvention convention, out double rotation1, out double rotation2, out double rotation3)
		{
			// An extrinsic rotation about fixed axes A, B, C equals an intrinsic rotation about
			// moving axes C, B, A with the same angles. Each case therefore calls the solver for
			// the reversed order, binding rotation3 to its first output and rotation1 to its last.
			// The solvers set their third output to 0 in the degenerate cases, so here rotation1
			// is the angle that becomes 0 there.
			switch (convention)
			{
				case EulerAngleConvention.XYZ:
					CalculateRotationAnglesZYX(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.XZY:
					CalculateRotationAnglesYZX(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.YXZ:
					CalculateRotationAnglesZXY(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.YZX:
					CalculateRotationAnglesXZY(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.ZXY:
					CalculateRotationAnglesYXZ(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.ZYX:
					CalculateRotationAnglesXYZ(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.XYX:
					// Symmetric conventions read the same forwards and backwards, so the same
					// solver is used and only the first and third angles swap.
					CalculateRotationAnglesXYX(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.XZX:
					CalculateRotationAnglesXZX(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.ZYZ:
					CalculateRotationAnglesZYZ(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.YXY:
					CalculateRotationAnglesYXY(cs, out rotation3, out rotation2, out rotation1);
					break;
				case EulerAngleConvention.YZY:
					CalculateRotationAnglesYZY(cs, out rotation3, out rotation2, out rotation1);
					break;
				// Unlisted conventions fall back to ZXZ here as well, with the first and third
				// outputs swapped.
				default:
					CalculateRotationAnglesZXZ(cs, out rotation3, out rotation2, out rotation1);
					break;
			}
		}

		/// <summary>
		/// Builds an intrinsic orientation. The first rotation is about a world axis. Each later
		/// rotation is about an axis read from the partly rotated system, so its VecX, VecY or VecZ
		/// already includes the earlier steps. Reordering the TransformBy calls changes the result,
		/// and so does reading an axis before the previous transform.
		/// </summary>
		public static CoordSys GetCoordFromEulerAngles(EulerAngleConvention convention, double rotation1, double rotation2, double rotation3)
		{
			switch (convention)
			{
				case EulerAngleConvention.XYZ:
					CoordSys csXYZ1 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXYZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csXYZ1.VecY));
					// VecZ is read after the X and Y rotations have been applied, so it is the
					// moved Z axis and not the world one.
					csXYZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csXYZ1.VecZ));
					return csXYZ1;
				case EulerAngleConvention.XZY:
					CoordSys csXZY1 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXZY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csXZY1.VecZ));
					csXZY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csXZY1.VecY));
					return csXZY1;
				case EulerAngleConvention.YXZ:
					CoordSys csYXZ1 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYXZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csYXZ1.VecX));
					csYXZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csYXZ1.VecZ));
					return csYXZ1;
				case EulerAngleConvention.YZX:
					CoordSys csYZX1 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYZX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csYZX1.VecZ));
					csYZX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csYZX1.VecX));
					return csYZX1;
				case EulerAngleConvention.ZXY:
					CoordSys csZXY1 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZXY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csZXY1.VecX));
					csZXY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csZXY1.VecY));
					return csZXY1;
				case EulerAngleConvention.ZYX:
					CoordSys csZYX1 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZYX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csZYX1.VecY));
					csZYX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csZYX1.VecX));
					return csZYX1;
				case EulerAngleConvention.XYX:
					CoordSys csXYX1 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXYX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csXYX1.VecY));
					csXYX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csXYX1.VecX));
					return csXYX1;
				case EulerAngleConvention.XZX:
					CoordSys csXZX1 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXZX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csXZX1.VecZ));
					csXZX1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csXZX1.VecX));
					return csXZX1;
				case EulerAngleConvention.ZYZ:
					CoordSys csZYZ1 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZYZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csZYZ1.VecY));
					csZYZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csZYZ1.VecZ));
					return csZYZ1;
				case EulerAngleConvention.YXY:
					CoordSys csYXY1 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYXY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csYXY1.VecX));
					csYXY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csYXY1.VecY));
					return csYXY1;
				case EulerAngleConvention.YZY:
					CoordSys csYZY1 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYZY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csYZY1.VecZ));
					csYZY1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csYZY1.VecY));
					return csYZY1;
				// Unlisted conventions build a ZXZ system, which matches the default used by the
				// solvers.
				default:
					CoordSys csZXZ1 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZXZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation2, csZXZ1.VecX));
					csZXZ1.TransformBy(CoordSys.NewRotationAlongAxis(rotation3, csZXZ1.VecZ));
					return csZXZ1;
			}
		}

		/// <summary>
		/// Builds an extrinsic orientation: all three rotations are about fixed world axes and are
		/// applied in argument order. For XYZ, the X rotation by rotation1 comes first and the Z
		/// rotation by rotation3 comes last.
		/// </summary>
		public static CoordSys GetCoordFromExtrinsicEulerAngles(EulerAngleConvention convention, double rotation1, double rotation2, double rotation3)
		{
			switch (convention)
			{
				case EulerAngleConvention.XYZ:
					CoordSys csXYZ2 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXYZ2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation2));
					csXYZ2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation3));
					return csXYZ2;
				case EulerAngleConvention.XZY:
					CoordSys csXZY2 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXZY2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation2));
					csXZY2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation3));
					return csXZY2;
				case EulerAngleConvention.YXZ:
					CoordSys csYXZ2 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYXZ2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation2));
					csYXZ2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation3));
					return csYXZ2;
				case EulerAngleConvention.YZX:
					CoordSys csYZX2 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYZX2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation2));
					csYZX2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation3));
					return csYZX2;
				case EulerAngleConvention.ZXY:
					CoordSys csZXY2 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZXY2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation2));
					csZXY2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation3));
					return csZXY2;
				case EulerAngleConvention.ZYX:
					CoordSys csZYX2 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZYX2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation2));
					csZYX2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation3));
					return csZYX2;
				case EulerAngleConvention.XYX:
					CoordSys csXYX2 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXYX2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation2));
					csXYX2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation3));
					return csXYX2;
				case EulerAngleConvention.XZX:
					CoordSys csXZX2 = CoordSys.NewRotationAlongWorldXAxis(rotation1);
					csXZX2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation2));
					csXZX2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation3));
					return csXZX2;
				case EulerAngleConvention.ZYZ:
					CoordSys csZYZ2 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZYZ2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation2));
					csZYZ2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation3));
					return csZYZ2;
				case EulerAngleConvention.YXY:
					CoordSys csYXY2 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYXY2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation2));
					csYXY2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation3));
					return csYXY2;
				case EulerAngleConvention.YZY:
					CoordSys csYZY2 = CoordSys.NewRotationAlongWorldYAxis(rotation1);
					csYZY2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation2));
					csYZY2.TransformBy(CoordSys.NewRotationAlongWorldYAxis(rotation3));
					return csYZY2;
				default:
					CoordSys csZXZ2 = CoordSys.NewRotationAlongWorldZAxis(rotation1);
					csZXZ2.TransformBy(CoordSys.NewRotationAlongWorldXAxis(rotation2));
					csZXZ2.TransformBy(CoordSys.NewRotationAlongWorldZAxis(rotation3));
					return csZXZ2;
			}
		}

		/// <summary>
		/// Solves for the axis order X, Z, Y, keyed on r[0,1], which the inline comments write
		/// one-based as r(1,2). The strict comparisons with ±1.0 send any value at or beyond the
		/// limit to a degenerate branch, rounding overshoot such as 1.0000000001 included. Asin is
		/// therefore only called with arguments strictly inside (-1, 1).
		/// </summary>
		private static void CalculateRotationAnglesXZY(CoordSys r, out double thetaX, out double thetaZ, out double thetaY)
		{
			if (r[0, 1] < +1.0)
			{
				if (r[0, 1] > -1.0)
				{
					// Asin gives thetaZ in [-π/2, π/2]; for example r[0,1] = -0.5 gives thetaZ =
					// Asin(0.5) ≈ 0.5236 rad (30°). The outer angles come from Atan2 and lie in
					// [-π, π].
					thetaZ = Math.Asin(-r[0, 1]);
					thetaX = Math.Atan2(r[2, 1], r[1, 1]);
					thetaY = Math.Atan2(r[0, 2], r[0, 0]);
				}
				else //r(1,2)=-1
				{
					// Not a unique solution: phiz-phiy = atan2(r(3,1),r(3,3));
					thetaZ = 90 * Math.PI / 180d;
					// At this limit only the difference of the two outer angles is fixed by the
					// matrix, so thetaY is set to 0 and thetaX carries the whole value; 90 * π /
					// 180 is π/2.
					thetaX = -Math.Atan2(-r[2, 0], r[2, 2]);
					thetaY = 0.0;
				}
			}
			else //r(1,2) == +1
			{
				// Not a unique solution: phiz+phiy = atan2(-r(3,1),r(3,3));
				thetaZ = -90 * Math.PI / 180d;
				// Here only the sum of the outer angles is determined, and again the third angle
				// is zeroed so that the first carries it.
				thetaX = Math.Atan2(-r[2, 0], r[2, 2]);
				thetaY = 0.0;
			}
		}

		/// <summary>
		/// Uses the same scheme for the order Y, X, Z, keyed on r[1,2]. The middle X angle is
		/// Asin(-r[1,2]), so an entry of +1 or more gives thetaX = -π/2.
		/// </summary>
		private static void CalculateRotationAnglesYXZ(CoordSys r, out double thetaY, out double thetaX, out double thetaZ)
		{
			if (r[1, 2] < +1.0)
			{
				if (r[1, 2] > -1.0)
				{
					thetaX = Math.Asin(-r[1, 2]);
					thetaY = Math.Atan2(r[0, 2], r[2, 2]);
					thetaZ = Math.Atan2(r[1, 0], r[1, 1]);
				}
				else //r(2,3)=-1
				{
					// Not a unique solution: psiz-psix = atan2(r(1,2),r(1,1));
					thetaX = 90d * Math.PI / 180d;
					thetaY = -Math.Atan2(-r[0, 1], r[0, 0]);
					thetaZ = 0.0;
				}
			}
			else //r(2,3)=+1
			{
				// Not a unique solution: psiz+psix = atan2(-r(1,2),r(1,1));
				thetaX = -90d * Math.PI / 180d;
				thetaY = Math.Atan2(-r[0, 1], r[0, 0]);
				thetaZ = 0.0;
			}
		}

		/// <summary>
		/// Solves the order Z, Y, X, keyed on r[2,0]. For r[2,0] exactly -1 the first test passes
		/// and the second fails, so thetaY = π/2, thetaX = 0 and thetaZ = -Atan2(-r[1,2], r[1,1]).
		/// </summary>
		private static void CalculateRotationAnglesZYX(CoordSys r, out double thetaZ, out double thetaY, out double thetaX)
		{
			if (r[2, 0] < +1.0)
			{
				if (r[2, 0] > -1.0)
				{
					thetaY = Math.Asin(-r[2, 0]);
					thetaZ = Math.Atan2(r[1, 0], r[0, 0]);
					thetaX = Math.Atan2(r[2, 1], r[2, 2]);
				}
				else //r(3,1)=-1
				{
					// Not a unique solution: thetaz-thetax = atan2(-r(2,3),r(2,2));
					thetaY = 90d * Math.PI / 180d;
					thetaZ = -Math.Atan2(-r[1, 2], r[1, 1]);
					thetaX = 0.0;
				}
			}
			else //r(3,1)=+1
			{
				// Not a unique solution: psiz+phix = atan2(-r(2,3),r(2,2));
				thetaY = -90d * Math.PI / 180d;
				thetaZ = Math.Atan2(-r[1, 2], r[1, 1]);
				thetaX = 0.0;
			}
		}

		/// <summary>
		/// Keyed on r[2,1], with Asin taken of the entry itself rather than its negation, so the
		/// limit signs are the reverse of ZYX: r[2,1] ≥ +1 gives thetaX = +π/2.
		/// </summary>
		private static void CalculateRotationAnglesZXY(CoordSys r, out double thetaZ, out double thetaX, out double thetaY)
		{
			if (r[2, 1] < +1.0)
			{
				if (r[2, 1] > -1.0)
				{
					// For example, r[2,1] = 0.5 gives thetaX ≈ 0.5236 rad (30°).
					thetaX = Math.Asin(r[2, 1]);
					thetaZ = Math.Atan2(-r[0, 1], r[1, 1]);
					thetaY = Math.Atan2(-r[2, 0], r[2, 2]);
				}
				else //r(3,2)=-1
				{
					thetaX = -90d * Math.PI / 180d;
					thetaZ = -Math.Atan2(r[0, 2], r[0, 0]);
					thetaY = 0.0;
				}
			}
			else //r(3,2)=+1
			{
				thetaX = 90d * Math.PI / 180d;
				thetaZ = Math.Atan2(r[0, 2], r[0, 0]);
				thetaY = 0.0;
			}
		}

		/// <summary>
		/// Keyed on r[1,0]. As in ZXY, the middle angle is Asin of the entry itself, so an entry of
		/// +1 or more maps to thetaZ = +π/2.
		/// </summary>
		private static void CalculateRotationAnglesYZX(CoordSys r, out double thetaY, out double thetaZ, out double thetaX)
		{
			if (r[1, 0] < +1.0)
			{
				if (r[1, 0] > -1.0)
				{
					thetaZ = Math.Asin(r[1, 0]);
					thetaY = Math.Atan2(-r[2, 0], r[0, 0]);
					thetaX = Math.Atan2(-r[1, 2], r[1, 1]);
				}
				else //r(2,1)=-1
				{
					thetaZ = -90d * Math.PI / 180d;
					thetaY = -Math.Atan2(r[2, 1], r[2, 2]);
					thetaX = 0.0;
				}
			}
			else //r(2,1)=+1
			{
				thetaZ = 90d * Math.PI / 180d;
				thetaY = Math.Atan2(r[2, 1], r[2, 2]);
				thetaX = 0.0;
			}
		}

		/// <summary>
		/// Keyed on r[0,2]. For example, r[0,2] = 0.5 gives thetaY = Asin(0.5) ≈ 0.5236 rad (30°),
		/// and r[0,2] ≥ +1 gives thetaY = +π/2 with thetaZ = 0.
		/// </summary>
		private static void CalculateRotationAnglesXYZ(CoordSys r, out double thetaX, out double thetaY, out double thetaZ)
		{
			if (r[0, 2] < +1.0)
			{
				if (r[0, 2] > -1.0)
				{
					thetaY = Math.Asin(r[0, 2]);
					thetaX = Math.Atan2(-r[1, 2], r[2, 2]);
					thetaZ = Math.Atan2(-r[0, 1], r[0, 0]);
				}
				else //r(1,3)=-1
				{
					// Not a unique solution: psiz-psix = atan2(-r(2,1),r(2,2));
					thetaY = -90d * Math.PI / 180d;
					thetaX = -Math.Atan2(r[1, 0], r[1, 1]);
					thetaZ = 0.0;
				}
			}
			else //r(1,3)=+1
			{
				// Not a unique solution: thetaz+thetax = atan2(-r(2,1),r(2,2));
				thetaY = 90d * Math.PI / 180d;
				thetaX = Math.Atan2(r[1, 0], r[1, 1]);
				thetaZ = 0.0;
			}
		}

		/// <summary>
		/// Symmetric conventions key on a diagonal entry and use Acos, so the middle angle lies in
		/// [0, π] and the degenerate values are 0 and π rather than ±π/2. For example, r[0,0] = 0
		/// gives thetaY = Acos(0) = π/2 ≈ 1.5708 rad.
		/// </summary>
		private static void CalculateRotationAnglesXYX(CoordSys r, out double thetaX, out double thetaY, out double thetaX1)
		{
			if (r[0, 0] < +1.0)
			{
				if (r[0, 0] > -1.0)
				{
					thetaY = Math.Acos(r[0, 0]);
					thetaX = Math.Atan2(r[1, 0], -r[2, 0]);
					thetaX1 = Math.Atan2(r[0, 1], r[0, 2]);
				}
				else //r(1,1)=-1
				{
					// Not a unique solution: thetaz1-thetax = atan2(r(2,3),r(2,2));
					thetaY = Math.PI;
					thetaX = -Math.Atan2(-r[1, 2], r[1, 1]);
					thetaX1 = 0d;
				}
			}
			else //r(1,1) == +1
			{
				// Not a unique solution: thetaz1+thetax = atan2(-r(2,3),r(2,2));
				thetaY = 0d;
				thetaX = Math.Atan2(-r[1, 2], r[1, 1]);
				thetaX1 = 0d;
			}
		}

		/// <summary>
		/// Uses the same diagonal test on r[0,0] as XYX, with the middle rotation about Z; only the
		/// entries and signs fed to Atan2 differ.
		/// </summary>
		private static void CalculateRotationAnglesXZX(CoordSys r, out double thetaX, out double thetaZ, out double thetaX1)
		{
			if (r[0, 0] < +1.0)
			{
				if (r[0, 0] > -1.0)
				{
					thetaZ = Math.Acos(r[0, 0]);
					thetaX = Math.Atan2(r[2, 0], r[1, 0]);
					thetaX1 = Math.Atan2(r[0, 2], -r[0, 1]);
				}
				else //r(1,1)=-1
				{
					// Not a unique solution: thetaz1-thetax = atan2(-r(3,2),r(3,3));
					thetaZ = Math.PI;
					thetaX = -Math.Atan2(r[2, 1], r[2, 2]);
					thetaX1 = 0d;
				}
			}
			else //r(1,1)=+1
			{
				// Not a unique solution: thetaz1+thetax = atan2(r(3,2),r(3,3));
				thetaZ = 0d;
				thetaX = Math.Atan2(r[2, 1], r[2, 2]);
				thetaX1 = 0d;
			}
		}

		/// <summary>
		/// This is the default solver for both Calculate methods, keyed on r[2,2]. When r[2,2] ≥ +1
		/// the matrix is a rotation about Z alone, so thetaZ0 takes the whole angle and thetaZ1 is
		/// 0.
		/// </summary>
		private static void CalculateRotationAnglesZXZ(CoordSys r, out double thetaZ0, out double thetaX, out double thetaZ1)
		{
			if (r[2, 2] < +1.0)
			{
				if (r[2, 2] > -1.0)
				{
					// For example, r[2,2] = 0 gives thetaX = π/2.
					thetaX = Math.Acos(r[2, 2]);
					thetaZ0 = Math.Atan2(r[0, 2], -r[1, 2]);
					thetaZ1 = Math.Atan2(r[2, 0], r[2, 1]);
				}
				else //r(3,3)=-1
				{
					// Not a unique solution: thetaz0-thetaz1 = atan2(r(1,2),r(1,1));
					thetaX = Math.PI;
					thetaZ0 = -Math.Atan2(-r[0, 1], r[0, 0]);
					thetaZ1 = 0d;
				}
			}
			else //r(3,3)=+1
			{
				// Not a unique solution: thetaz0+thetaz1 = atan2(-r(1,2),r(1,1));
				thetaX = 0d;
				thetaZ0 = Math.Atan2(-r[0, 1], r[0, 0]);
				thetaZ1 = 0d;
			}
		}

		/// <summary>
		/// Keyed on r[2,2] like ZXZ, with the middle rotation about Y; at either limit thetaZ1 is
		/// 0.
		/// </summary>
		private static void CalculateRotationAnglesZYZ(CoordSys r, out double thetaZ0, out double thetaY, out double thetaZ1)
		{
			if (r[2, 2] < +1.0)
			{
				if (r[2, 2] > -1.0)
				{
					thetaY = Math.Acos(r[2, 2]);
					thetaZ0 = Math.Atan2(r[1, 2], r[0, 2]);
					thetaZ1 = Math.Atan2(r[2, 1], -r[2, 0]);
				}
				else //r(3,3)=-1
				{
					// Not a unique solution: thetaz0-phiz = atan2(-r(2,1),r(2,2));
					thetaY = Math.PI;
					thetaZ0 = Math.Atan2(-r[1, 0], r[1, 1]);
					thetaZ1 = 0d;
				}
			}
			else //r(3,3)=+1
			{
				// Not a unique solution: thetaz0+thetaz1 = atan2(r(2,1),r(2,2));
				thetaY = 0d;
				thetaZ0 = Math.Atan2(r[1, 0], r[1, 1]);
				thetaZ1 = 0d;
			}
		}

		/// <summary>
		/// Keyed on the diagonal entry r[1,1], with Acos giving the middle X angle in [0, π]; at
		/// either limit thetaY1 is 0.
		/// </summary>
		private static void CalculateRotationAnglesYXY(CoordSys r, out double thetaY0, out double thetaX, out double thetaY1)
		{
			if (r[1, 1] < +1.0)
			{
				if (r[1, 1] > -1.0)
				{
					thetaX = Math.Acos(r[1, 1]);
					thetaY0 = Math.Atan2(r[0, 1], r[2, 1]);
					thetaY1 = Math.Atan2(r[1, 0], -r[1, 2]);
				}
				else //r(2,2)=-1
				{
					// Not a unique solution: psiz-psix = atan2(-r(1,3),r(1,1));
					thetaX = Math.PI;
					thetaY0 = -Math.Atan2(r[0, 2], r[0, 0]);
					thetaY1 = 0d;
				}
			}
			else //r(2,2)=+1
			{
				// Not a unique solution: psiz+psix = atan2(r(1,3),r(1,1));
				thetaX = 0d;
				thetaY0 = Math.Atan2(r[0, 2], r[0, 0]);
				thetaY1 = 0d;
			}
		}

		/// <summary>
		/// Keyed on r[1,1] like YXY, with the middle rotation about Z; at either limit thetaY1 is
		/// set to 0.
		/// </summary>
		private static void CalculateRotationAnglesYZY(CoordSys r, out double thetaY0, out double thetaZ, out double thetaY1)
		{
			if (r[1, 1] < +1.0)
			{
				if (r[1, 1] > -1.0)
				{
					thetaZ = Math.Acos(r[1, 1]);
					thetaY0 = Math.Atan2(r[2, 1], -r[0, 1]);
					thetaY1 = Math.Atan2(r[1, 2], r[1, 0]);
				}
				else //r(2,2)=-1
				{
					// Not a unique solution: psiz-psix = atan2(-r(3,1),r(3,3));
					thetaZ = Math.PI;
					thetaY0 = -Math.Atan2(-r[2, 0], r[2, 2]);
					thetaY1 = 0d;
				}
			}
			else //r(2,2) = +1
			{
				// Not a unique solution: psiz+psix = atan2(-r(3,1),r(3,3));
				thetaZ = 0d;
				thetaY0 = Math.Atan2(-r[2, 0], r[2, 2]);
				thetaY1 = 0d;
			}
		}
	}
}

/*
 * Extension methods on HsbMap that store and load basic geometry: coordinate systems, planes,
 * capsules and quaders. Directions are kept in one of two layouts: as plain vectors, or, for
 * transformable data, as points at origin plus vector, which the readers turn back into vectors by
 * subtraction. Readers return false and a null result when a required entry is missing.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace briraZo
{
	public static class GeoLibExt
	{
		#region coordsys
		/// <summary>
		/// Writes the plain-vector layout, which TryGetCoordSys checks first.
		/// </summary>
		public static void AddCoordSys(this HsbMap map, CoordSys cs)
		{
			map.SetAddPoint3d("ptOrg", cs.PtOrg);
			map.SetAddVector3d("vecX", cs.VecX);
			map.SetAddVector3d("vecY", cs.VecY);
			map.SetAddVector3d("vecZ", cs.VecZ);
		}

		/// <summary>
		/// With tt Transformable the axes become tip points ptVecX, ptVecY and ptVecZ; otherwise
		/// they are stored as vectors with ScaleType.FixedSize. Passing bWithUnits false also adds
		/// dOneUnit = 1.0.
		/// </summary>
		public static void AddQuaderCoordSys(this HsbMap map, CoordSys cs, TransformationType tt = default(TransformationType), bool bWithUnits = true)
		{
			if (tt == TransformationType.Transformable)
			{
				map.SetAddPoint3d("ptRelOrg", cs.PtOrg, tt);
				map.SetAddPoint3d("ptVecX", cs.PtOrg + cs.VecX, tt);
				map.SetAddPoint3d("ptVecY", cs.PtOrg + cs.VecY, tt);
				map.SetAddPoint3d("ptVecZ", cs.PtOrg + cs.VecZ, tt);
			}
			else
			{
				map.SetAddPoint3d("ptOrg", cs.PtOrg);
				map.SetAddVector3d("vecX", cs.VecX, ScaleType.FixedSize);
				map.SetAddVector3d("vecY", cs.VecY, ScaleType.FixedSize);
				map.SetAddVector3d("vecZ", cs.VecZ, ScaleType.FixedSize);
			}
			if (!bWithUnits)
			{
				map.Add("dOneUnit", 1.0);
			}
		}

		/// <summary>
		/// Prefers the ptOrg layout and falls back to ptRelOrg; for example ptRelOrg (1,0,0) with
		/// ptVecX (3,0,0) gives vx (2,0,0). When dOneUnit is present it divides all three axes, so
		/// a value of 1.0 leaves them as read.
		/// </summary>
		public static bool TryGetCoordSys(this HsbMap map, out CoordSys coordSys)
		{
			// standard cs
			Point3d ptO = Point3d.Invalid;
			Vector3d vx = Vector3d.Invalid, vy = Vector3d.Invalid, vz = Vector3d.Invalid;
			bool bSuccess = true;
			if (map.TryGet("ptOrg", out ptO))
			{
				bSuccess = bSuccess && map.TryGet("vecX", out vx);
				bSuccess = bSuccess && map.TryGet("vecY", out vy);
				bSuccess = bSuccess && map.TryGet("vecZ", out vz);
			}
			else if (map.TryGet("ptRelOrg", out ptO))
			{
				Point3d ptVX = Point3d.Invalid, ptVY = Point3d.Invalid, ptVZ = Point3d.Invalid;
				bSuccess = bSuccess && map.TryGet("ptVecX", out ptVX);
				bSuccess = bSuccess && map.TryGet("ptVecY", out ptVY);
				bSuccess = bSuccess && map.TryGet("ptVecZ", out ptVZ);
				// These subtractions run even when a tip point was missing; bSuccess being false
				// still makes the result null.
				vx = ptVX - ptO;
				vy = ptVY - ptO;
				vz = ptVZ - ptO;
			}
			else
			{
				bSuccess = false;
			}
			double dOneUnit = 1;
			if (map.TryGet("dOneUnit", out dOneUnit))
			{
				vx /= dOneUnit;
				vy /= dOneUnit;
				vz /= dOneUnit;
			}
			if (bSuccess)
			{
				coordSys = new CoordSys(ptO, vx, vy, vz);
			}
			else
			{
				coordSys = null;
			}
			return bSuccess;
		}

		/// <summary>
		/// Always uses the tip-point layout with units kept, so no dOneUnit entry is written.
		/// </summary>
		public static void AddRelativeCoordSys(this HsbMap map, CoordSys cs)
		{
			map.AddQuaderCoordSys(cs, TransformationType.Transformable);
		}

		/// <summary>
		/// Reads either layout; same as TryGetCoordSys.
		/// </summary>
		public static bool TryGetRelativeCoordSys(this HsbMap map, out CoordSys coordSys)
		{
			return map.TryGetCoordSys(out coordSys);
		}
		#endregion

		#region plane
		/// <summary>
		/// A transformable plane stores the normal's tip point ptVecN; any other plane stores the
		/// vector vecN.
		/// </summary>
		public static void AddPlane(this HsbMap map, Plane plane, TransformationType tt)
		{
			map.SetAddPoint3d("ptOrg", plane.PtOrg, tt);
			if (tt == TransformationType.Transformable)
			{
				map.SetAddPoint3d("ptVecN", plane.PtOrg + plane.Normal, tt);
			}
			else
			{
				map.SetAddVector3d("vecN", plane.Normal);
			}
		}

		/// <summary>
		/// ptOrg is required; vecN is used when present, otherwise ptVecN minus ptOrg.
		/// </summary>
		public static bool TryGetPlane(this HsbMap map, out Plane plane)
		{
			Point3d ptO = Point3d.Invalid;
			Vector3d vn = Vector3d.Invalid;
			Point3d ptN = Point3d.Invalid;
			bool bSuccess = true;
			bSuccess &= map.TryGet("ptOrg", out ptO);
			if (bSuccess && !map.TryGet("vecN", out vn))
			{
				// The assignment inside the condition makes success depend on finding ptVecN.
				if (bSuccess = map.TryGet("ptVecN", out ptN))
				{
					vn = ptN - ptO;
				}
			}
			if (bSuccess)
			{
				plane = new Plane(ptO, vn);
			}
			else
			{
				plane = null;
			}
			return bSuccess;
		}
		#endregion

		#region capsule
		/// <summary>
		/// The radius is stored as a plain double, so only the two axis points receive tt.
		/// </summary>
		public static void AddCapsule(this HsbMap map, Capsule capsule, TransformationType tt)
		{
			map.SetAddPoint3d("ptStart", capsule.SegAxis.PtStart, tt);
			map.SetAddPoint3d("ptEnd", capsule.SegAxis.PtEnd, tt);
			map.SetAddDouble("dRadius", capsule.Radius);
		}

		public static bool TryGetCapsule(this HsbMap map, out Capsule capsule)
		{
			Point3d ptS = Point3d.Invalid;
			Point3d ptE = Point3d.Invalid;
			double rad = 0;
			bool bSuccess = true;
			bSuccess = bSuccess && map.TryGet("ptStart", out ptS);
			bSuccess = bSuccess && map.TryGet("ptEnd", out ptE);
			bSuccess = bSuccess && map.TryGet("dRadius", out rad);
			if (bSuccess)
			{
				capsule = new Capsule(new LineSeg(ptS, ptE), rad);
				return bSuccess;
			}
			capsule = null;
			return bSuccess;
		}
		#endregion

		#region quader
		/// <summary>
		/// NormalizeDimensions runs on the clone, not on qdr, and only the resulting coordinate
		/// system is written; no side lengths are stored.
		/// </summary>
		public static void AddQuader(this HsbMap map, Quader qdr, TransformationType tt = default(TransformationType), bool bWithUnits = true)
		{
			Quader qdrC = qdr.Clone() as Quader;
			qdrC.NormalizeDimensions();
			map.AddQuaderCoordSys(qdrC.CoordSys, tt, bWithUnits);
		}

		/// <summary>
		/// Only a coordinate system is stored, so the quader is built with all sides 1.0 and
		/// NormalizeCoordSys is then applied to it.
		/// </summary>
		public static bool TryGetQuader(this HsbMap map, out Quader qdr)
		{
			qdr = null;
			CoordSys cs;
			if (!map.TryGetCoordSys(out cs))
			{
				return false;
			}
			qdr = new Quader(cs, 1.0, 1.0, 1.0);
			qdr.NormalizeCoordSys();
			return true;
		}
        #endregion
    };
}

/*
 * Works out how one genbeam's frame relates to another's when their bodies have the same shape.
 * Each body's vertices are brought into its own beam's local frame. For the second beam,
 * GetCoordSysVariant yields eight re-oriented versions of its frame, and each version is scored by
 * comparing vertex sets within VertexTolerance. GetMatrixRelation takes the first variant in which
 * every vertex of the first body has a near neighbour; GetBestFitMatrixRelation takes the variant
 * with the most such vertices. The result is the inverse of the first frame, transformed by the
 * chosen variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace lordaLio.BraneFen
{
	public static class TransformationRelationResolverHelper
	{
		/// <summary>
		/// The check is one-sided: each point of bodyPoints1 needs a point of bodyPoints2 strictly
		/// within tolerance, and extra points in bodyPoints2 are ignored. An empty bodyPoints1
		/// returns true. Squared distances avoid a square root; with tolerance 1, a distance of 0.9
		/// gives 0.81 &lt; 1 and matches.
		/// </summary>
		public static bool IsAMatch(lordaLio.Geometry.Point3dCollection bodyPoints1, lordaLio.Geometry.Point3dCollection bodyPoints2, double dVertexTolerance)
		{
			double tolSquare = dVertexTolerance * dVertexTolerance;
			for (int i = 0; i < bodyPoints1.Count; i++)
			{
				bool match = false;

				for (int j = 0; j < bodyPoints2.Count; j++)
				{
					if (bodyPoints1[i].DistanceToSquared(bodyPoints2[j]) < tolSquare)
					{
						match = true;
						break;
					}
				}

				if (!match)
				{
					return false;
				}
			}


			return true;
		}
		/// <summary>
		/// The break counts each point of bodyPoints1 at most once, so the result runs from 0 to
		/// bodyPoints1.Count. Several points may match the same point of bodyPoints2.
		/// </summary>
		public static int MatchRate(lordaLio.Geometry.Point3dCollection bodyPoints1, lordaLio.Geometry.Point3dCollection bodyPoints2, double dVertexTolerance)
		{
			double tolSquare = dVertexTolerance * dVertexTolerance;
			int matchCount = 0;
			for (int i = 0; i < bodyPoints1.Count; i++)
			{
				for (int j = 0; j < bodyPoints2.Count; j++)
				{
					if (bodyPoints1[i].DistanceToSquared(bodyPoints2[j]) < tolSquare)
					{
						matchCount++;
						break;
					}
				}
			}
			return matchCount; //匹配的顶点数目
		}
	}

	public class TransformationRelationResolver
	{
		private GenBeam m_gb1;
		private GenBeam m_gb2;

		/// <summary>
		/// The points are compared in their own units. The constructor sets the default, and it can
		/// be changed before calling either Get method.
		/// </summary>
		public double VertexTolerance { get; set; }

		public TransformationRelationResolver(GenBeam gb1, GenBeam gb2)
		{
			m_gb1 = gb1;
			m_gb2 = gb2;

			// Defaults to 1 passed through ConvertValToMM for the first beam's project; without a
			// project or unit system it stays 1.
			VertexTolerance = ConvertValToMM(m_gb1.ParentProject, 1);
			// Beam instances keep the X axis as the fixed primary axis of each variant; any other
			// genbeam keeps Z.
			m_isBeamConvention = gb1 is Beam;
		}

		double ConvertValToMM(Project proj, double dVal)
		{
			if (proj == null || proj.UnitSystem == null)
			{
				return dVal;
			}

			return lordaLio.Collections.UnitSystem.ConvertLengthUnit(proj.UnitSystem.LengthUnit, lordaLio.Collections.LengthUnit.Millimeter, dVal);
		}

		/// <summary>
		/// 得到坐标系的匹配矩阵
		/// </summary>
		static IEnumerable<lordaLio.Geometry.CoordSys> GetCoordSysVariant(lordaLio.Geometry.CoordSys cs, bool isBeamConvention)
		{
			// index1 = i % 4 picks one of four in-plane directions for vy, and index2 = i / 4
			// keeps or negates the primary axis. For example, i = 5 gives index1 = 1 and index2 =
			// 1, so under the beam convention vx = -VecX and vy = VecZ.
			for (int i = 0; i < 8; i++)
			{
				int index1 = i % 4;
				int index2 = i / 4;

				lordaLio.Geometry.Vector3d vx;
				lordaLio.Geometry.Vector3d vy;
				lordaLio.Geometry.Vector3d vz;
				if (isBeamConvention)
				{
					vx = index2 == 0 ? cs.VecX : -cs.VecX;
					switch (index1)
					{
						case 0: vy = cs.VecY; break;
						case 1: vy = cs.VecZ; break;
						case 2: vy = -cs.VecY; break;
						default: vy = -cs.VecZ; break;
					}
					// The third axis comes from a cross product so the frame stays orthogonal. A
					// negative determinant in cs marks a mirrored frame, so the axis is flipped to
					// keep the same handedness.
					vz = vx.CrossProduct(vy);

					if (cs.Determinant() < 0)
					{
						vz = -vz;
					}
				}
				else
				{
					vz = index2 == 0 ? cs.VecZ : -cs.VecZ;
					switch (index1)
					{
						case 0: vy = cs.VecY; break;
						case 1: vy = cs.VecX; break;
						case 2: vy = -cs.VecY; break;
						default: vy = -cs.VecX; break;
					}
					vx = vy.CrossProduct(vz);

					if (cs.Determinant() < 0)
					{
						vx = -vx;
					}
				}

				// Only the orientation varies; every variant keeps the original origin.
				yield return new lordaLio.Geometry.CoordSys(cs.PtOrg, vx, vy, vz);
			}
		}

        #region 使用最匹配的矩阵

        public lordaLio.Geometry.CoordSys GetBestFitMatrixRelation()
        {
            // Maps the first body's points into the first beam's local frame, so both point sets
            // are compared in local coordinates.
            lordaLio.Geometry.CoordSys csTrans1 = m_gb1.CoordSys.Inverse(); //旋转矩阵
            lordaLio.Geometry.Point3dCollection pts1 = m_gb1.RealSimpleBody.GetPoints(); //第一个模型组立
            pts1.TransformBy(csTrans1);

            lordaLio.Geometry.CoordSys cs2 = m_gb2.CoordSys;
            lordaLio.Geometry.Point3dCollection pts2 = m_gb2.RealSimpleBody.GetPoints(); //第二个模型组立
            // Starting at -1 means the first variant is taken even if it matches no points.
            int matchedPts = -1;
            lordaLio.Geometry.CoordSys csRetMapping = null;
            foreach (var cs in GetCoordSysVariant(cs2, m_isBeamConvention))//获取第二个模型坐标系矩阵的匹配矩阵
            {
                lordaLio.Geometry.CoordSys csTrans2 = cs.Inverse();  //循环将匹配矩阵转换
                // Each variant transforms a fresh clone, not the points already moved by the
                // previous variant.
                lordaLio.Geometry.Point3dCollection ptsTmp = pts2.Clone() as lordaLio.Geometry.Point3dCollection;
                ptsTmp.TransformBy(csTrans2);

                int currMatchedPts = TransformationRelationResolverHelper.MatchRate(pts1, ptsTmp, VertexTolerance);
                // The test is strictly greater, so on a tie the earlier variant wins.
                if (currMatchedPts > matchedPts)
                {
                    matchedPts = currMatchedPts;
                    csRetMapping = cs;
                }

                // No variant can score more than pts1.Count, so the search stops once every point
                // is matched.
                if (matchedPts == pts1.Count)
                    break;
            }

            if (csRetMapping != null)
            {
                // csTrans1 is transformed in place by the chosen variant and returned as the
                // relation.
                csTrans1.TransformBy(csRetMapping); //匹配的相对矩阵
                return csTrans1;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 使用第一个矩阵

        public lordaLio.Geometry.CoordSys GetMatrixRelation()
        {
            lordaLio.Geometry.CoordSys csTrans1 = m_gb1.CoordSys.Inverse(); //旋转矩阵
            lordaLio.Geometry.Point3dCollection pts1 = m_gb1.RealSimpleBody.GetPoints(); //第一个模型组立
            pts1.TransformBy(csTrans1);

            lordaLio.Geometry.CoordSys cs2 = m_gb2.CoordSys;
            lordaLio.Geometry.Point3dCollection pts2 = m_gb2.RealSimpleBody.GetPoints(); //第二个模型组立
            lordaLio.Geometry.CoordSys csRetMapping = null;
            foreach (var cs in GetCoordSysVariant(cs2, m_isBeamConvention))//获取第二个模型坐标系矩阵的匹配矩阵
            {
                lordaLio.Geometry.CoordSys csTrans2 = cs.Inverse();  //循环将匹配矩阵转换
                lordaLio.Geometry.Point3dCollection ptsTmp = pts2.Clone() as lordaLio.Geometry.Point3dCollection;
                ptsTmp.TransformBy(csTrans2);

                // Unlike the best-fit search, a variant counts here only if all points match; if
                // none does, the method returns null.
                if (TransformationRelationResolverHelper.IsAMatch(pts1, ptsTmp, VertexTolerance))
                {
                    csRetMapping = cs;
                    break;
                }
            }

            if (csRetMapping != null)
            {
                csTrans1.TransformBy(csRetMapping); //匹配的相对矩阵
                return csTrans1;
            }
            else
            {
                return null;
            }
        }
        #endregion


        private bool m_isBeamConvention;
	}

}

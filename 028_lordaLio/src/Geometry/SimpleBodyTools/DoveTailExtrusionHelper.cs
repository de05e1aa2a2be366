/*
 * Builds the two point rings of a dovetail extrusion: a surface ring at local z = 0 and a depth
 * ring at z = dZDepth. DoveTailVerticesOrigin computes both in a local frame, and DoveTailVertices
 * maps them into world space through a CoordSys placed at ptSurfSmall. Both rings come from the
 * same branches, so they have equal counts and point i of one matches point i of the other.
 */
namespace lordaLio.Geometry.SimpleBodyTools
{
	using System;

	public class DoveTailExtrusionHelper
	{
		public static (Point3dCollection, Point3dCollection) DoveTailVertices(Point3d ptSurfSmall, Vector3d vecY, Vector3d vecZS2L
																			, double dYHeight, double dXWidth, double dFlatWidth, double dZDepth
																			, double doveAngle, double flankAngle
																			, double dOverSizeY, bool bContinuous)
		{
			// vecX is vecY × vecZS2L, so the local z axis of the frame runs along vecZS2L, the
			// direction the depth ring is offset.
			Vector3d vecX = vecY.CrossProduct(vecZS2L).Normalized();

			(Point3dCollection pts1, Point3dCollection pts2) = DoveTailVerticesOrigin(dYHeight, dXWidth, dFlatWidth, dZDepth
																					, doveAngle, flankAngle, dOverSizeY, bContinuous);

			CoordSys cs = new CoordSys(ptSurfSmall, vecX, vecY, vecZS2L);

			pts1.TransformBy(cs);
			pts2.TransformBy(cs);
			return (pts1, pts2);
		}

		private static (Point3dCollection, Point3dCollection) DoveTailVerticesOrigin(double dYHeight, double dXWidth, double dFlatWidth, double dZDepth
																		, double doveAngle, double flankAngle
																		, double dOverSizeY, bool bContinuous)
		{
			Point3dCollection pts1 = new Point3dCollection(10);
			Point3dCollection pts2 = new Point3dCollection(10);

			// Each side of the depth ring widens by tan(flankAngle) * dZDepth; flankAngle 0 gives
			// 0, so both rings are the same width.
			double dExtraWdith = System.Math.Tan(flankAngle) * dZDepth;
			double dx1a = 0.5 * dXWidth;
			double dx2a = 0.5 * dXWidth + dExtraWdith;

			// Clamped at 0; for example, dXWidth 40 and dFlatWidth 20 give 10.
			double dfFlank0 = 0.5 * ( dXWidth - dFlatWidth );
			if (dfFlank0 < 0) dfFlank0 = 0;

			double dfFlank2 = dfFlank0 + dExtraWdith;

			// dy0 is clamped at 0. dy is the sideways flare of the top points; with doveAngle 0 it
			// is 0.
			double dy0 = dYHeight - dfFlank0;
			if (dy0 < 0) dy0 = 0;
			double dy = (dy0 + dOverSizeY) * System.Math.Tan(0.5 * doveAngle);
			// Continuous mode yields a four-point rectangle per ring, from y = dOverSizeY down to
			// -(dYHeight + dOverSizeY).
			if (bContinuous)
			{
				double dYHeightOs = dYHeight + dOverSizeY;
				pts1.Add(new Point3d(-dx1a, dOverSizeY, 0.0));
				pts1.Add(new Point3d(-dx1a, -dYHeightOs, 0.0));
				pts1.Add(new Point3d(dx1a, -dYHeightOs, 0.0));
				pts1.Add(new Point3d(dx1a, dOverSizeY, 0.0));

				pts2.Add(new Point3d(-dx2a, dOverSizeY, dZDepth));
				pts2.Add(new Point3d(-dx2a, -dYHeightOs, dZDepth));
				pts2.Add(new Point3d(dx2a, -dYHeightOs, dZDepth));
				pts2.Add(new Point3d(dx2a, dOverSizeY, dZDepth));
			}
			else // One Dove-tail
         {
				pts1.Add(new Point3d(-dx1a - dy, dOverSizeY, 0.0));
				pts1.Add(new Point3d(-dx1a, -dy0, 0.0));
				// Two intermediate points step round each bottom corner, from the side at y = -dy0
				// down to the bottom at y = -dy0 - dfFlank0.
				pts1.Add(new Point3d(-0.86 * dfFlank0 - 0.5 * dFlatWidth, -dy0 - 0.5 * dfFlank0, 0.0));
				pts1.Add(new Point3d(-0.5 * dfFlank0 - 0.5 * dFlatWidth, -dy0 - 0.86 * dfFlank0, 0.0));

				// A zero flat width collapses the bottom to one point at x = 0, giving 9 points
				// instead of 10.
				if (lordaLio.Geometry.Tolerance.IsValueZero(dFlatWidth))
					pts1.Add(new Point3d(0.0, -dy0 - dfFlank0, 0.0));
				else
				{
					pts1.Add(new Point3d(-0.5 * dFlatWidth, -dy0 - dfFlank0, 0.0));
					pts1.Add(new Point3d(0.5 * dFlatWidth, -dy0 - dfFlank0, 0.0));
				}

				pts1.Add(new Point3d(0.5 * dfFlank0 + 0.5 * dFlatWidth, -dy0 - 0.86 * dfFlank0, 0.0));
				pts1.Add(new Point3d(0.86 * dfFlank0 + 0.5 * dFlatWidth, -dy0 - 0.5 * dfFlank0, 0.0));

				pts1.Add(new Point3d(dx1a, -dy0, 0.0));
				pts1.Add(new Point3d(dx1a + dy, dOverSizeY, 0.0));

				// The depth ring repeats the surface ring's layout, using dx2a and dfFlank2 in
				// place of dx1a and dfFlank0.
				pts2.Add(new Point3d(-dx2a - dy, dOverSizeY, dZDepth));
				pts2.Add(new Point3d(-dx2a, -dy0, dZDepth));
				pts2.Add(new Point3d(-0.86 * dfFlank2 - 0.5 * dFlatWidth, -dy0 - 0.5 * dfFlank2, dZDepth));
				pts2.Add(new Point3d(-0.5 * dfFlank2 - 0.5 * dFlatWidth, -dy0 - 0.86 * dfFlank2, dZDepth));

				if(lordaLio.Geometry.Tolerance.IsValueZero(dFlatWidth))
					pts2.Add(new Point3d(0.0, -dy0 - dfFlank2, dZDepth));
				else
				{
					pts2.Add(new Point3d(-0.5 * dFlatWidth, -dy0 - dfFlank2, dZDepth));
					pts2.Add(new Point3d(0.5 * dFlatWidth, -dy0 - dfFlank2, dZDepth));
				}

				pts2.Add(new Point3d(0.5 * dfFlank2 + 0.5 * dFlatWidth, -dy0 - 0.86 * dfFlank2, dZDepth));
				pts2.Add(new Point3d(0.86 * dfFlank2 + 0.5 * dFlatWidth, -dy0 - 0.5 * dfFlank2, dZDepth));

				pts2.Add(new Point3d(dx2a, -dy0, dZDepth));
				pts2.Add(new Point3d(dx2a + dy, dOverSizeY, dZDepth));
			}
			return (pts1, pts2);
		}
	}
}

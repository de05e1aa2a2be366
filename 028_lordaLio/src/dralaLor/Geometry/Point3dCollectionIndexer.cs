using dralaLor.Geometry.Octree;
using lordaLio.Geometry;

namespace dralaLor.Geometry
{
	/// <summary>
	/// Hands out indices so that a point within tolerance of an already stored point reuses that
	/// point's index instead of adding a duplicate.
	/// </summary>
	public class Point3dCollectionIndexer
	{
		private readonly Octree.Octree _octree;

		public Point3dCollectionIndexer(Point3dCollection collection, double tolerance)
		{
			_octree = new Octree.Octree(collection, tolerance);
		}

		public Point3dCollectionIndexer(Point3dCollection collection, double tolerance, Point3d min, Point3d max)
		{
			_octree = new Octree.Octree(collection, tolerance, min, max);
		}

		/// <summary>
		/// Gets the index of the new or existing point.
		/// </summary>
		/// <param name="queryPoint">The query point.</param>
		/// <returns>The index of the point.</returns>
		public int GetAddIndex(Point3d queryPoint)
		{
			// The first stored match within tolerance wins. When several match, which one is
			// returned depends on the octree.
			int? found = _octree.LookupFirst(queryPoint);

			if (null == found)
			{
				return _octree.AddPoint(queryPoint);
			}
			else
			{
				return (int) found;
			}
		}

		public int DepthReached
		{
			get { return _octree.DepthReached; }
		}
	}
}

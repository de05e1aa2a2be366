using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	/// <summary>
	/// Specifies that an object supports location and positioning.
	/// </summary>
	public interface ILocatable {
		/// <summary>
		/// Gets the coordinate system corresponding to the geometric origin.
		/// Updating a CoordSys instance does not change the geometry, and vice 
		/// versa.
		/// </summary>
		CoordSys CoordSys { get; }
	}
}

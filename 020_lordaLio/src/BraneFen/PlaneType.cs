namespace lordaLio.BraneFen {
	/// <summary>
	/// Specifies a type of plane.
	/// </summary>
	public enum PlaneType {
		/// <summary>
		/// Member names are stored as written, so do not rename Foor.
		/// </summary>
		Foor = 0,
		Ceiling = 1,
		Roof = 2
	}
}

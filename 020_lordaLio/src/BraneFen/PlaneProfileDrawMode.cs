namespace lordaLio.BraneFen {
	/// <summary>
	/// Specifies how a PlaneProfile should be drawn.
	/// </summary>
	public enum PlaneProfileDrawMode {
		/// <summary>
		/// Draw curves representing the plane profile.
		/// </summary>
		DrawAsCurves,

		/// <summary>
		/// Draw a shell representing the plane profile.
		/// </summary>
		DrawAsShell,

		/// <summary>
		/// Draw a filled polyface containing the plane profile.
		/// </summary>
		DrawFilled
	}
}

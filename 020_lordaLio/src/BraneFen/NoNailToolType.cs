namespace lordaLio.BraneFen {
	/// <summary>
	/// This enum specifies the different types of tooling that can add no-nail zones to a wall
	/// </summary>
	public enum NoNailToolType {
		/// <summary>
		/// All tool types provide no-nail zones
		/// </summary>
		AllTools = 0,

		/// <summary>
		/// Only HSB_ToolNail tools provide no-nail zones
		/// </summary>
		Nail = 1,

		/// <summary>
		/// Only tool 115 provides no-nail zones
		/// </summary>
		Saw = 2,

		/// <summary>
		/// All mill tools provide no-nail zones
		/// </summary>
		Mill = 3,

		/// <summary>
		/// Only tools 104 - 109 provide no-nail zones
		/// </summary>
		Drill = 4,

		/// <summary>
		/// Only HSB_ToolMarker tools provide no-nail zones
		/// </summary>
		Marker = 5,

		/// <summary>
		/// Only tool 103 (standard items) provide no-nail zones
		/// </summary>
		Item = 6,

		/// <summary>
		/// Only HSB_ToolNailCluster tools provide no-nail zones
		/// </summary>
		NailCluster = 7
	}
}

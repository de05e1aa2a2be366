namespace lordaLio.BraneFen {
	/// <summary>
	/// Represents a tsl instance content to export in export configuration
	/// </summary>
	public enum ExportContent {
		/// <summary>
		/// Associated with OpeningPlugins 
		/// </summary>
		OpeningPlugins,

		/// <summary>
		/// Associated with element plugins such as the wallPlugins, floorPlugins, roofPlugins and 
		/// export plugins such as the actualSpacingHSB and nailing plugin
		/// </summary>
		ElementPlugins
	}
}

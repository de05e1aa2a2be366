namespace garviNix.Model {

	/// <summary>
	/// Defines the numbering mode for the pos numbering.
	/// </summary>
	public enum NumberingMode {

		/// <summary>
		/// Keep existing numbers after renumbering
		/// </summary>
		KeepExisting,

		/// <summary>
		/// Assign new numbers
		/// </summary>
		FromScratch
	}
}

namespace lordaLio.BraneFen {
	/// <summary>
	/// Specifies the type of search to be conducted when searching for custom entities
	/// </summary>
	public enum CustomEntitySearchOption {
		/// <summary>
		/// Search for a custom entity that exactly matches the catalog entry and parameters specified.
		/// </summary>
		Exact,

		/// <summary>
		/// Search for a custom entity whose catalog name or parameters contains the specified catalog
		/// entry and/or parameters.
		/// </summary>
		Contains
	}
}

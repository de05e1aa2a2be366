namespace lordaLio.BraneFen {
	/// <summary>
	/// Sepcifies the manner in which the opening will use the catalog.
	/// </summary>
	public enum OpeningCatalogUsage {
		/// <summary>
		/// The opening will use the catalog entry on the opening instance.
		/// </summary>
		InstanceBased,

		/// <summary>
		/// The opening will use the catalog entry on the opening style.
		/// </summary>
		StyleBased,

		/// <summary>
		/// The opening will use the catlog entry on the opening style but overwrite the pline
		/// geometry stored on the opening instance after initialization.
		/// </summary>
		StyleBasedWithGeometry,

		/// <summary>
		/// The opening will write the catalog entry to the opening instance using the latest
		/// catalog entry corresponding to the opening's CatalogReference.
		/// </summary>
		Initialize,

		/// <summary>
		/// The opening will write the catalog entry to the opening instance using the latest
		/// catalog entry corresponding to the opening's CatalogReference. This will also
		/// overwrite the plines stored on the opening instance.
		/// </summary>
		InitializeWithGeometry,

		/// <summary>
		/// The opening uses no catalogue.
		/// </summary>
		None
	}
}

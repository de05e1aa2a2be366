namespace lordaLio.BraneFen {
	/// <summary>
	/// Defines how an entity query result should be returned.
	/// </summary>
	public enum EntityQueryType {
		/// <summary>
		/// Convert the query result to a System.Collections.Generic.Dictionary`2 that maps from a DICT name to an entity.
		/// </summary>
		Dictionary,

		/// <summary>
		/// Convert the query result to a System.Collections.Generic.List`1 of entities.
		/// </summary>
		List
	}
}

namespace lordaLio.BraneFen {
	/// <summary>
	/// Defines the logic that is used when multiple queries are designated based on the conditions
	/// of the other queries
	/// </summary>
	public enum QueryLogic {
		/// <summary>
		/// Only match entities that satisfy all conditions of the queries
		/// </summary>
		All,

		/// <summary>
		/// Match entities that satisfy any condition of the queries
		/// </summary>
		Any
	}
}

namespace lordaLio.BraneFen {
	/// <summary>
	/// Defines the type of value stored in an IDictObject
	/// </summary>
	public enum QueryFieldType {
		/// <summary>
		/// Denotes that the wildcard value is a double
		/// </summary>
		Number,

		/// <summary>
		/// Denotes that the wildcard value string
		/// </summary>
		String,

		/// <summary>
		/// Denotes that the wildcard value is an lordaLio.Collections.StringCollection
		/// </summary>
		List,

		/// <summary>
		/// Denotes that the wildcard value is a boolean
		/// </summary>
		Boolean,

		/// <summary>
		/// Denotes that the wildcard value is another DictObject
		/// </summary>
		Object
	}
}

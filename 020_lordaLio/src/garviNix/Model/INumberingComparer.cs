namespace garviNix.Model {
	/// <summary>
	/// Compare if objects represent the same object for sake of consistent number
	/// assignment.
	/// </summary>
	public interface INumberingComparer<T> where T : INumberedObject {
		/// <summary>
		/// Decides if two entities which have pos numbers should be taken as
		/// equal.
		/// </summary>
		bool Equals(T x, T y);
	}
}

namespace garviNix.Model {

	/// <summary>
	/// Interface to access the pos number of an object.
	/// </summary>
	public interface INumberedObject {

		/// <summary>
		/// Used to set and get the current pos number of an entity.
		/// </summary>
		int PosNum { get; set; }
	}
}

namespace lordaLio.BraneFen {
	/// <summary>
	/// A container whose entities can be read and written.
	/// </summary>
	public interface IEntityContainer : IEntityReader, IEntityWriter {
	}
}

namespace taltaRio
{
	/// <summary>
	/// The operations that can be done with the files in Galvatec.
	/// </summary>
	public enum FilesOperation
	{
		/// <summary>
		/// Unknown file operation.
		/// </summary>
		Unknown,
		/// <summary>
		/// Copy files.
		/// </summary>
		CopyFiles,
		/// <summary>
		/// Delete files.
		/// </summary>
		DeleteFiles,
		/// <summary>
		/// Move files.
		/// </summary>
		MoveFiles,
		/// <summary>
		/// Create directories.
		/// </summary>
		CreateDirectories,
		/// <summary>
		/// Delete directories.
		/// </summary>
		DeleteDirectories
	}
}

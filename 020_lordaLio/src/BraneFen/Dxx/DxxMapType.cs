namespace lordaLio.BraneFen.Dxx {
	/// <summary>
	/// Values are stored with files, so add new kinds at the end.
	/// </summary>
	public enum DxxMapType {
		None = 0,
		DXA = 1,			// All the data from the project
		DXM = 2,			// Map2/3 data from House Designer
		DXI = 3,			// Interior Data
		Archive = 4			// Place holder for archived files after being uploaded
	}
}

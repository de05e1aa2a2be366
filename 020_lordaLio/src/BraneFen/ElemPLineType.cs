namespace lordaLio.BraneFen {
	/// <summary>
	/// Line is zero, so this is the default for a new polyline.
	/// </summary>
	public enum ElemPLineType {
		Line = 0,
		Inner = 1,
		Contour = 2
	}
}

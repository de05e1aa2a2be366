namespace lordaLio.BraneFen {
	/// <summary>
	/// Justification method for a wall.
	/// </summary>
	public enum WallJustificationType {
		/// <summary>
		/// Justified left.
		/// </summary>
		Left,

		/// <summary>
		/// Centre justified.
		/// </summary>
		Centre,

		/// <summary>
		/// Justified right.
		/// </summary>
		Right,

		/// <summary>
		/// The base line is at Z=0, parallel to the floor and that X=0 and X=Y will have the following properties:
		/// <list type="bullet"><item>Z=0 is ground</item><item>Rotation in XY-plane</item>
		/// <item>XY-plane goes through origin i.e. base line</item><item>Start point on XZ-plane and is closest
		/// to X=0</item><item>Normal is toward Y-plane, i.e. in positive Y direction</item>
		/// </list>
		///The coordinates only define this CoordSys if Vx and Vy are orthogonal and not collinear i.e.
		///they define a cross product.
		/// </summary>
		BaseLine
	}
}

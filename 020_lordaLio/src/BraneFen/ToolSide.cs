/*
 * Tool side codes: None 0 as the default, then Left, Right, Centre.
 */
namespace lordaLio.BraneFen {
	public enum ToolSide {
		None = 0,
		Left = 1,
		Right = 2,
		Centre = 3
	}
}

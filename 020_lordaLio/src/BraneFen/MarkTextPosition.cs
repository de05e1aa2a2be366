/*
 * Vertical text position as signed codes: Bottom -1, Centre 0, Top 1.
 */
namespace lordaLio.BraneFen {
	public enum MarkTextPosition {
		Bottom = -1,
		Centre = 0,
		Top = 1
	}
}

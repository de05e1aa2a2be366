/*
 * Vertical text placement as signed codes: Bottom -1, Center 0, Top 1.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedMarkYPosText {
		Bottom = -1,
		Center = 0,
		Top = 1
	}
}

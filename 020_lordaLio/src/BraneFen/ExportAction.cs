/*
 * Export choices, where Include is 0 and therefore the default value.
 */
namespace lordaLio.BraneFen {
	public enum ExportAction {
		Include = 0,
		ExcludeEmpty = 1,
		Exclude = 2
	}
}

/*
 * Classifies an analysed double cut; None is zero, the default.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedDoubleCutType
	{
		None,
		Valley,
		Head,
		Side,
		SimpleCut
	}
}

/*
 * Classifies an analysed cut; None is zero, the default value.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedCutType
	{
		None,
		Hip,
		Perpendicular,
		SimpleAngled,
		SimpleBeveled,
		Compound
	}
}

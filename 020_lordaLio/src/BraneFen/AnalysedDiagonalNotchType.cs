/*
 * Classifies an analysed diagonal notch: None, Perpendicular or Axis5.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedDiagonalNotchType
	{
		None,
		Perpendicular,
		Axis5
	}
}

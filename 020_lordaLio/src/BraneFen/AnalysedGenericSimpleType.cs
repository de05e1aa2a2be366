/*
 * Generic classification: None, Perpendicular or Axis5, with None zero.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedGenericSimpleType
	{
		None,
		Perpendicular,
		Axis5
	}
}

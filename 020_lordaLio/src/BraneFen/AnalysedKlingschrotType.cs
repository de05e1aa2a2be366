/*
 * Classifies an analysed Klingschrot: None, Perpendicular or Axis5.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedKlingschrotType
	{
		None,
		Perpendicular,
		Axis5
	}
}

/*
 * Classifies an analysed log notch: None, Perpendicular or Axis5.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedLogNotchType
	{
		None,
		Perpendicular,
		Axis5
	}
}

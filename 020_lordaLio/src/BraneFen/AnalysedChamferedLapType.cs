/*
 * Classifies an analysed chamfered lap: None, Perpendicular or Axis5.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedChamferedLapType
	{
		None,
		Perpendicular,
		Axis5
	}
}

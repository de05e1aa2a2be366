/*
 * Female and male variants, each Perpendicular or Axis5, plus None.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedKamatsugiType
	{
		None,
		FemalePerpendicular,
		FemaleAxis5,
		MalePerpendicular,
		MaleAxis5
	}
}

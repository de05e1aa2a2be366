/*
 * Shoulder direction as a sign: Backward -1, Centred 0, Forward 1.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedLogNotchShoulderType
	{
		Backward = -1,
		Centred,
		Forward
	}
}

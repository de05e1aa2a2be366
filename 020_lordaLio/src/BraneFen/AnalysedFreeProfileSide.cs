/*
 * Free profile side as a sign: Left -1, Centre 0, Right 1.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedFreeProfileSide
	{
		Left = -1,
		Centre,
		Right
	}
}

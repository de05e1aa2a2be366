/*
 * Lists the kinds an analysed beam cut is classified as, from seat cuts and birdsmouths to
 * housings, dado, rabbet and Axis5 forms; None is zero.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedBeamCutType
	{
		None,
		SeatCut,
		RisingSeatCut,
		OpenSeatCut,
		LapJoint,
		Birdsmouth,
		ReversedBirdsmouth,
		ClosedBirdsmouth,
		DiagonalSeatCut,
		OpenDiagonalSeatCut,
		BlindBirdsmouth,
		Housing,
		HousingThroughout,
		HouseRotated,
		HouseTilted,
		JapaneseHipCut,
		HipBirdsmouth,
		ValleyBirdsmouth,
		RisingBirdsmouth,
		Axis5Housed,
		SimpleHousing,
		Axis5,
		Dado,
		Rabbet,
		Axis5Birdsmouth,
		Axis5BlindBirdsmouth
	}
}

/*
 * Door kinds coded 0 to 21, with None at 0 as the default and Custom at 1. Every value is
 * explicit, so inserting a member elsewhere doesn't renumber the others.
 */
namespace lordaLio.BraneFen {
	public enum DoorType {
		None = 0,
		Custom = 1,
		Single = 2,
		Double = 3,
		SingleDhung = 4,
		DoubleDhung = 5,
		DoubleOpposing = 6,
		Uneven = 7,
		UnevenDhung = 8,
		UnevenOpposing = 9,
		Bifold = 10,
		BifoldDouble = 11,
		Pocket = 12,
		DoublePocket = 13,
		SlidingDouble = 14,
		SlidingTriple = 15,
		Overhead = 16,
		Revolving = 17,
		PassThrough = 18,
		Accordion = 19,
		Panel = 20,
		Communicating = 21
	}
}

/*
 * Obsolete enums for the detail API: beam sections, stud distribution, detail kinds, length
 * correction, limits, tool kinds and sheet side.
 */
using System;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum BeamSectionType
	{
		Rectangle,
		Round,
		Profile
	};

	/// <summary>
	/// DetWallType stores this as its integer under P0, so member order is part of the file format;
	/// inserting a member shifts every later value.
	/// </summary>
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum DistributionType
	{
		None,
		Grid,
		WallLeft,
		WallCentre,
		ZoneLeft,
		Top,
		ZoneRight,
		ZoneLeftOpening,
		ZoneRightOpening,
		ZoneLeftFull,
		EqualOpening,
		Equal,
		WallIcon,
		ModuleLeft,
		Min260,
		PartyWall,
		DoubleStudLeft
	};

	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum DetailType
	{
		/// <summary>
		/// Values are explicit, 0 to 30, grouped by the comments below.
		/// </summary>
		Unknown = 0,
		//Corner
		Corner_H1A = 1,
		Corner_H1B = 2,
		Corner_H2A = 3,
		Corner_H2B = 4,
		Corner_H3A = 5,
		Corner_H3B = 6,
		Corner_H4A = 7,
		Corner_H4B = 8,
		//Tee
		T1A = 9,
		T1B = 10,
		T2A = 11,
		T2B = 12,
		//End
		FreeEnd_E0 = 13,
		PanelEnd_E1M = 14,
		PanelEnd_E1P = 15,
		MitredHalf45_E2 = 16,
		MitredHalf225_E3 = 17,
		Mitred45_E4 = 18,
		Mitred135_E5 = 19,
		Mitred15_E6 = 20,
		Mitred105_E7 = 21,
		Mitred30_E8 = 22,
		Mitred120_E9 = 23,
		//Openings
		OpeningHeader_WB = 24,
		OpeningSill_WO = 25,
		OpeningJack_WZ = 26,
		//StickFrames
		WallTop_B = 27,
		WallBottom_O = 28,
		RakedWallTop_S = 29,
		RakedWallBottom_D = 30,
	};

	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum LengthCorrectionType
	{
		Normal,
		Shorter,
		Longer
	};

	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum LimitType
	{
		Top,
		Bottom,
		Sloped,
		All
	};

	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum ToolType
	{
		Cut,
		Milling,
		Limit
	};

	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum DetailSheetSide
	{
		/// <summary>
		/// Signed: Far 1, None 0, Near -1.
		/// </summary>
		Far = 1,
		None = 0,
		Near = -1
	}
}

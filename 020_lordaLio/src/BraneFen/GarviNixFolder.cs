/*
 * Folder kinds coded 0 to 17, with Installation as the zero default. Content entries resume at 14,
 * after the two application-data folders.
 */
namespace lordaLio.BraneFen {
	public enum GarviNixFolder {
		Installation = 0,
		Company = 1,
		RoofDetail = 2,
		WallDetail = 3,
		ContentUK = 4,
		ContentDACH = 5,
		ContentItaly = 6,
		ContentNordic = 7,
		ContentNorthAmerica = 8,
		ContentDutch = 9,
		Custom = 10,
		Content = 11,
		CommonApplicationData = 12,
		UserApplicationData = 13,
		ContentGeneral = 14,
		ContentJapan = 15,
		ContentLatinAmerica = 16,
		ContentHsbMake = 17
	}
}

using lordaLio.Collections;
namespace lordaLio.BraneFen
{
	public class TileLath
	{
		[UnitType(UnitType.Length)] 
		public double BottomHeight { get; set; }
		
		[UnitType(UnitType.Length)]
		public double Slope { get; set; }
		
		[UnitType(UnitType.Length)]
		public double Normal { get; set; }
	}
}

/*
 * Extension methods that convert between the NumberOfFloorsToCarry enum and plain integers, in
 * both directions.
 */
namespace lordaLio.BraneFen
{
    /// <summary>
    /// for convenient access from GenBeamInformation
    /// </summary>
	public static class ExtentionToInt
	{
		public static int ToInt(this NumberOfFloorsToCarry numberOfFloorsToCarry)
		{
			// Returns the enum's underlying integer value by a direct cast, with no range check.
			return (int)numberOfFloorsToCarry;
		}

		public static NumberOfFloorsToCarry ToNumberOfFloorsToCarry(this int numberOfFloorsToCarry)
		{
			// Maps -2 to 5 onto named members; any other integer, such as 6 or -3, falls to
			// NotUsed, the same result as -2.
			switch (numberOfFloorsToCarry)

			{
				case -2:
					return NumberOfFloorsToCarry.NotUsed;

				case -1:
					return NumberOfFloorsToCarry.NonLoadBearing;

				case 0:
                    return NumberOfFloorsToCarry.Zero;

				case 1:
					return NumberOfFloorsToCarry.One;

				case 2:
					return NumberOfFloorsToCarry.Two;

				case 3:
					return NumberOfFloorsToCarry.Three;

				case 4:
					return NumberOfFloorsToCarry.Four;

				case 5:
					return NumberOfFloorsToCarry.Five;

				default:
					return NumberOfFloorsToCarry.NotUsed;
			}
		}
	}
}

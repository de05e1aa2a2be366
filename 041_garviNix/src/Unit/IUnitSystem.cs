using lordaLio.Collections;

namespace garviNix.Unit
{
    /// <summary>
    /// The units a system of quantities measures lengths and angles in.
    /// </summary>
    public interface IUnitSystem
    {
        LengthUnit LengthUnit { get; }
        AngleUnit AngleUnit { get; }
    }
}

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Marker for engineering data attached to a Force.
    /// </summary>
    public interface IEngineeringData
    {
    }
}

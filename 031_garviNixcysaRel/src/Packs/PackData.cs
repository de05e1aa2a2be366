namespace garviNix.cysaRel.Packs
{
    /// <summary>
    /// A trial package offered by the licence client.
    /// </summary>
    public class PackData
    {
    }
}

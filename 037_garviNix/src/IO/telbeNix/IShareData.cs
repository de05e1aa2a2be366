namespace garviNix.IO.telbeNix
{
    /// <summary>
    /// The payload of a share node (a truck load or truck package).
    /// </summary>
    public interface IShareData
    {
        string name { get; set; }
    }
}

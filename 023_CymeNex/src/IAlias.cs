namespace garviNix.General
{
    /// <summary>
    /// Gives the alias a named alias set holds for a value.
    /// </summary>
    public interface IAlias
    {
        string GetAlias(string setName, string value);
    }
}

namespace zenraVio.Licensing
{
    /// <summary>
    /// A filter on a yes/no value: both values, only true or only false.
    /// </summary>
    public enum BooleanOption
    {
        BOTH,
        IS_TRUE,
        IS_FALSE
    }
}

namespace calvaTra.Licensing
{
    /// <summary>
    /// Applications known to licensing, plus an Unknown member listed last.
    /// </summary>
    public enum galvatecApp
    {
        talneNex,
        norraNia,
        Unknown
    }
}

namespace zenraVio.Sqls
{
    public enum SqlDisplayType
    {
        /// <summary>
        /// File is declared first, so it is the default value.
        /// </summary>
        File,
        MessageBox
    }
}

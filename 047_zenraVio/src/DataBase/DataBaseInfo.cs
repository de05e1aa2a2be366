namespace zenraVio.DataBase
{
    /// <summary>
    /// The database a data-access object works on: its file and whether it is opened read-only.
    /// </summary>
    public abstract class DataBaseInfo
    {
        protected DataBaseInfo(string strDataBaseFilePath, bool bReadOnly)
        {
            DataBaseFilePath = strDataBaseFilePath;
            ReadOnly = bReadOnly;
        }

        public string DataBaseFilePath { get; private set; }

        public bool ReadOnly { get; private set; }
    }
}

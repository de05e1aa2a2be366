namespace zenraVio.Acad
{
    /// <summary>
    /// An AutoCAD version by the name AcadProductInfo.VersionName carries.
    /// </summary>
    public class AcadVersionInfo
    {
        public AcadVersionInfo() { }

        public AcadVersionInfo(string strVersionName)
        {
            VersionName = strVersionName;
        }

        public string VersionName { get; set; }
    }
}

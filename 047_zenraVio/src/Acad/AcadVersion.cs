namespace zenraVio.Acad
{
    /// <summary>
    /// AutoCAD releases by year and platform; the names are stored in the registry and parsed back
    /// by name.
    /// </summary>
    public enum AcadVersion
    {
        k2000,
        k2004,
        k2005,
        k2006,
        k2007,
        k2008,
        k2009,
        k2009_x64,
        k2010,
        k2010_x64,
        k2011,
        k2011_x64,
        k2012,
        k2012_x64,
        k2013,
        k2013_x64,
        k2014,
        k2014_x64,
        k2015,
        k2015_x64,
        k2016,
        k2016_x64,
        k2017,
        k2017_x64,
        k2018_x64,
        k2019_x64,
        k2020_x64,
        k2021_x64,
        k2022_x64,
        k2023_x64,
        k2024_x64,
        k2025_x64
    }
}

/*
 * Converts between OpeningCatalogUsage values and integer codes, so the option can be stored as an
 * int and read back.
 */
namespace lordaLio.BraneFen
{
    /// <summary>
    /// Cataloguse option for openings.
    /// </summary>
    public static class OpeningCatalogUsageExtention
    {
        public static int ToInt(this OpeningCatalogUsage catalogUsage)
        {
            return (int)catalogUsage;
        }
        public static OpeningCatalogUsage ToOpeningCatalogUsage(this int openingCatalogUsage)
        {
            switch (openingCatalogUsage)
            {
                case 0: return OpeningCatalogUsage.InstanceBased;
                case 1: return OpeningCatalogUsage.StyleBased;
                case 2: return OpeningCatalogUsage.StyleBasedWithGeometry;
                case 3: return OpeningCatalogUsage.Initialize;
                case 4: return OpeningCatalogUsage.InitializeWithGeometry;
                // Any code outside 0 to 4 falls back to StyleBased; for example, 7 or -1 becomes
                // StyleBased and raises no error.
                default: return OpeningCatalogUsage.StyleBased;
            }
        }
    }
}

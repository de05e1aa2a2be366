/*
 * Defines a class with no state; its public constructor does nothing.
 */
namespace lordaLio.BraneFen
{
    public class ImportConfiguration
    {
        public ImportConfiguration()
        {
        }
    }
}

/*
 * Static holder for the current ISBBProvider; it is null until a caller assigns Instance.
 */
namespace lordaLio.Geometry.SimpleBodyBoolean
{
    public class SBBCurrentProvider
    {
        private static ISBBProvider instance;

        private SBBCurrentProvider()
        {
        }

        public static ISBBProvider Instance { get => instance; set => instance = value; }
    }
}

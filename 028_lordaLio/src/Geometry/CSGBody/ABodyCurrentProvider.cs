/*
 * Holds the one static IABodyProvider that the CSG parts and tools call to build and combine
 * bodies; it stays null until assigned.
 */
namespace lordaLio.Geometry.CSGBody
{
    public class ABodyCurrentProvider
    {
        private static IABodyProvider instance;

        static ABodyCurrentProvider()
        {
        }

        private ABodyCurrentProvider() { }

        public static IABodyProvider Instance
        {
            get { return instance; }
            set { instance = value; }
        }
    }
}

// Stand-in for evmeLin.Utilities.UtilitiesManager, the outside helper that stops and starts the
// galvatecServerLicensing Windows service with administrator rights (used by 043's updater plug-ins).
// There is no Windows service control here and no such service: both calls answer the Windows
// error code ERROR_SERVICE_DOES_NOT_EXIST (1060), so the plug-ins report that the service could not
// be stopped or started.
namespace evmeLin.Utilities
{
    public class UtilitiesManager
    {
        private const int ErrorServiceDoesNotExist = 1060;
        private static readonly UtilitiesManager m_instance = new UtilitiesManager();

        public static UtilitiesManager Instance { get { return m_instance; } }

        private UtilitiesManager() { }

        public int StopGalvatecServerLicensingServiceAsAdmin() { return ErrorServiceDoesNotExist; }

        public int StartGalvatecServerLicensingServiceAsAdmin() { return ErrorServiceDoesNotExist; }
    }
}

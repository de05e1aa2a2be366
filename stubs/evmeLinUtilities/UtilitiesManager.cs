// Stand-in for the elevated service-control helper of evmeLin (evmeLin.Utilities.UtilitiesManager),
// which is not in the tree. It stops and starts the galvatecServerLicensing Windows service with
// ServiceController; where there is no such service (here) it returns a non-zero code.
using System;
using System.ServiceProcess;

namespace evmeLin.Utilities
{
    public class UtilitiesManager
    {
        private const string ServiceName = "galvatecServerLicensing";

        public static UtilitiesManager Instance { get; } = new UtilitiesManager();

        /// <summary>0 when the service was stopped, 1 otherwise.</summary>
        public int StopGalvatecServerLicensingServiceAsAdmin()
        {
            return Control(sc => sc.Stop(), ServiceControllerStatus.Stopped);
        }

        /// <summary>0 when the service was started, 1 otherwise.</summary>
        public int StartGalvatecServerLicensingServiceAsAdmin()
        {
            return Control(sc => sc.Start(), ServiceControllerStatus.Running);
        }

        private static int Control(Action<ServiceController> action, ServiceControllerStatus status)
        {
            try
            {
                using (ServiceController sc = new ServiceController(ServiceName))
                {
                    action(sc);
                    sc.WaitForStatus(status, TimeSpan.FromSeconds(30));
                    return 0;
                }
            }
            catch (Exception)
            {
                return 1;
            }
        }
    }
}

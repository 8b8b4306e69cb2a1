using Common.Logger;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace FixedInstallationServiceStandalone
{
    class FixedInstallationManager
    {
        static void Main()
        {
            Logger.Log("------------ VIEWS HOST MAIN ------------");

            // ServiceBase cannot even be created off Windows: there the service server alone runs,
            // on the port of the same settings file.
            if (!System.OperatingSystem.IsWindows())
            {
                ServiceServer.Startup.Start(FixedInstallationServiceStandalone.ReadSettings().ServiceServerPort);
                return;
            }

            // The constructor loads settings, so the port is known before the server task starts.
            FixedInstallationServiceStandalone service = new FixedInstallationServiceStandalone();

            // ServiceBase.Run blocks until the service stops, so the server runs on a pool thread.
            var serviceTask = Task.Run(() =>
            {
                ServiceServer.Startup.Start(service.AppSettings.ServiceServerPort);
            });

            ServiceBase.Run(service);
        }
    }
}

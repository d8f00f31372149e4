using System;
using System.Reflection;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ClientInstallationService
{
    class Program
    {
        static void Main(string[] args)
        {
            // Services start in the system directory; the hub search path ".\\" and the connector's
            // log folder are relative to the executable.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            var appStartup = new ClientServiceStartup();

            if (appStartup.ParseApplicationArguments(args))
            {
                ClientInstallationServiceInstaller installHelper = new ClientInstallationServiceInstaller();
                appStartup.Start(installHelper, new ClientServiceAppStartup(), Assembly.GetExecutingAssembly().Location);
            }
        }
    }
}

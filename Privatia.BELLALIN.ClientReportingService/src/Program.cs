/*
 * Entry point for the service executable. It makes the executable's folder the current directory
 * so relative paths resolve there; then, only if the startup helper accepts the command-line
 * arguments, it passes the helper the installer, the reporting app and this assembly's path.
 */
using System;
using System.Reflection;
using System.ServiceProcess;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ClientReportingService
{
    class Program
    {
        static void Main(string[] args)
        {
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            var appStartup = new ClientServiceStartup();

            if (appStartup.ParseApplicationArguments(args))
            {
                ClientReportingServiceInstaller installHelper = new ClientReportingServiceInstaller();
                appStartup.Start(installHelper, new ClientReportingAppStartup(), Assembly.GetExecutingAssembly().Location);
            }
        }
    }
}

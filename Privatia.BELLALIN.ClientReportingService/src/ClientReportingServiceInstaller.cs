/*
 * Registers the reporting service with the Windows service installer through the base class,
 * giving its service name, display name, description and a dependency on the service named NetMan.
 */
using System.Configuration.Install;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ClientReportingService
{
    [System.ComponentModel.RunInstaller(true)]
    public class ClientReportingServiceInstaller : ClientServiceInstaller
    {
        protected override void CreateInstaller()
        {
            base.CreateInstaller("BELLALINClientReportingService", "BELLALIN Client Reporting Service", "Writes Touch Point logs to file and uploading logs to BELLALIN server", new string[] { "NetMan" });
        }
    }
}

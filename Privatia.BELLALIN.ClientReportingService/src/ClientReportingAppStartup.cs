/*
 * Hosts the shared reporting service in a WCF ServiceHost under the base addresses configured for
 * this app's name. Start opens the host; Stop closes it if it is open and clears it so Start can
 * run again.
 */
using System.ServiceModel;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.ClientServices.Common;

namespace Privatia.BELLALIN.ClientReportingService
{
    public class ClientReportingAppStartup : IClientServicesApp
    {
        public string Name { get { return "ClientReportingService"; } }

        public ClientReportingAppStartup() {
        }

        public void Start()
        {
            mServiceHost = new ServiceHost(ReportingService.GetReportingService(), AppUtils.GetBaseAddresses(Name));
            mServiceHost.Open();
        }

        public void Stop()
        {
            if (mServiceHost != null)
            {
                mServiceHost.Close();
            }
            mServiceHost = null;
        }

        ServiceHost mServiceHost;
    }
}

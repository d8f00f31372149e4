using Privatia.BELLALIN.Connector.SignalRHubs;

namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// The hub of the installation connector; ClientServiceAppStartup loads it from this executable.
    /// The installation service publishes each component's update status here for the web agent.
    /// </summary>
    public class InstallationHub : ConnectorHub
    {
        public void ComponentUpdateStatus(ComponentUpdateStatusData data)
        {
            base.SendToSubscribers("ComponentUpdateStatus", data);
        }
    }
}

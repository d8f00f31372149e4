/*
 * Relays two agent commands: each hub method passes its received payload, tagged with a fixed
 * command name, to the inherited SendToSubscribers.
 */
using Privatia.BELLALIN.Connector.SignalRHubs;

namespace Privatia.BELLALIN.ConnectorAPI.App.CommandHubs
{
    public class AgentCommandHub : ConnectorHub
    {
        public void GoAvailable(GoAvailableData data)
        {
            SendToSubscribers("GoAvailable", data);
        }

        public void GoReleased(BaseCommandData data)
        {
            SendToSubscribers("GoReleased", data);
        }
    }
}

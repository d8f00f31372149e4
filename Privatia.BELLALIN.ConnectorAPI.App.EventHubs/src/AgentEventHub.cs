/*
 * Hub methods that forward agent state changes and new calls to the inherited SendToSubscribers,
 * each under a fixed event name.
 */
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.Connector.SignalRHubs;

namespace Privatia.BELLALIN.ConnectorAPI.App.EventHubs
{
    public class AgentEventHub : ConnectorHub
    {
        public void AgentStateChange(AgentStateChangeData data)
        {
            SendToSubscribers("AgentStateChange", data);
        }

        public void NewCall(CallEventData data)
        {
            SendToSubscribers("NewCall", data);
        }
    }
}

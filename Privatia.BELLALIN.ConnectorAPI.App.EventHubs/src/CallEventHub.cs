/*
 * Forwards call state changes to the inherited SendToSubscribers.
 */
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.Connector.SignalRHubs;

namespace Privatia.BELLALIN.ConnectorAPI.App.EventHubs
{
    public class CallEventHub : ConnectorHub
    {
        public void CallStateChange(CallStateChangeData data)
        {
            // The event name is taken from the payload itself.
            SendToSubscribers(data.EventName, data);
        }
    }
}

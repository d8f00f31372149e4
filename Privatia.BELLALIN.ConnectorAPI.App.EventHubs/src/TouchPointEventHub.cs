/*
 * Forwards touch point events and commands to the inherited SendToSubscribers; both methods make
 * the same call.
 */
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.Connector.SignalRHubs;

namespace Privatia.BELLALIN.ConnectorAPI.App.EventHubs
{
    public class TouchPointEventHub : ConnectorHub
    {
        public void NewTouchPointEvent(TouchPointEventData data)
        {
            // The name sent is built by the payload's NameAndContext.
            SendToSubscribers(data.NameAndContext(), data); 
        }
        public void NewTouchPointCommand(TouchPointEventData data)
        {
            SendToSubscribers(data.NameAndContext(), data);
        }
    }
}

/*
 * Common base for agent and call event data, adding an Id and the Entity the event concerns; both
 * constructors set Entity to Undefined, and subclasses such as AgentCommandData overwrite it
 * afterwards.
 */
using Privatia.BELLALIN.Connector.Common;

namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class BaseEventData : ConnectorEventData
    {
        public string Id { get; set; }
        public EventEntity Entity { get; set; }

        public BaseEventData():base()
        {
            Entity = EventEntity.Undefined;
        }

        protected BaseEventData(string eventName) : base(eventName)
        {
            Entity = EventEntity.Undefined;
        }

       
    }
}

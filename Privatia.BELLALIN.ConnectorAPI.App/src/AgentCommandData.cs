/*
 * Agent commands are event data whose Entity is set to Agent, with each subclass giving its own
 * event name.
 */
using Privatia.BELLALIN.Connector.Common;

namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class AgentCommandData: BaseCommandData
    {
        public AgentCommandData(string eventName) : base(eventName)
        {
            // Runs after the base constructor has set Entity to Undefined, so Agent is the value
            // that stays.
            Entity = EventEntity.Agent;
        }
    }

    public class GoAvailableData : AgentCommandData
    {

        /// <summary>
        /// The event name is the same text as the AgentCommandType.GoAvailable member name.
        /// </summary>
        public GoAvailableData() : base("GoAvailable")
        {
        }

      

    }
}

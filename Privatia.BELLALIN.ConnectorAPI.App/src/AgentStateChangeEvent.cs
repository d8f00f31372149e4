/*
 * Carries an agent state change with the state as free text rather than as the AgentState enum.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class AgentStateChangeEvent : TouchPointEventObject
    {
        public string state { get; set; }
    }

}

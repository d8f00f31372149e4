/*
 * Holds event name strings. TouchPointEvents lists one name, "AgentStateChange", which matches the
 * AgentEventType.AgentStateChange member name.
 */
using Privatia.BELLALIN.Connector.Common;

namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class Constants
    {
        #region public constants
        public const string AgentStateChangeEvent = "AgentStateChange";

        #endregion

        #region touchpoint_events

        static public readonly string[] TouchPointEvents =
        {
            AgentStateChangeEvent

        };
        #endregion
    }
}

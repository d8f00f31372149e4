/*
 * Agent event payloads: a numeric agent state id, a user id, and a state change that carries an
 * AgentState together with a release code name.
 */
using Newtonsoft.Json.Linq;

namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class AgentStateData : TouchPointEventObject
    {
        public int AgentStateId { get; set; }
    }

    public class UserIdData : BaseEventData
    {
        public UserIdData()
        {
        }

        public string UserId { get; set; }

        /// <summary>
        /// Only code in this assembly can call this; unlike the public constructor, it also sets
        /// the event name, here to "LoginSuccessData".
        /// </summary>
        internal UserIdData(string userId): base("LoginSuccessData")
        {
            UserId = userId;
        }

    }

    public class AgentStateChangeData : TouchPointEventObject
    {
        public AgentStateChangeData()
        {
        }

        public AgentState State { get; set; }

        public string ReleaseCodeName { get; set; }

        /// <summary>
        /// Fills only the two payload values; the public constructor leaves State at its default,
        /// Undefined.
        /// </summary>
        internal AgentStateChangeData(AgentState state, string releaseCodeName)
        {
            ReleaseCodeName = releaseCodeName;
            State = state;
        }
    }
}

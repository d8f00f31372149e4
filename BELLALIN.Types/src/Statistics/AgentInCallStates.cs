/*
 * Uses values 5 to 9 and 12, matching StatsAgentStates numbering for the corresponding in-call
 * states.
 */
namespace BELLALIN.Types.Statistics
{
	public enum AgentInCallStates
	{
		AgentCallStateWrapup				= 5,
		AgentCallStateActive				= 6,
		AgentCallStateRinging				= 7,
		AgentCallStatePreview				= 8,
		AgentCallStateOnHold				= 9,
		AgentCallStateNull					= 12
	}
}

/*
 * Agent states for statistics between FirstAgentState at 0 and LastAgentState at 13; the states in
 * between run 1 to 12 without gaps.
 */
namespace BELLALIN.Types.Statistics
{
	public enum StatsAgentStates
	{
		FirstAgentState = 0,
		AgentStateLogout = 1,
		AgentStateReleased = 2,
		AgentStateAvailable = 3,
		AgentStateUnavailable = 4,
		AgentStateWrapUp = 5,
		AgentStateInCall = 6,
		AgentStateInRinging = 7,
		AgentStatePreview = 8,
		AgentStateOnHold = 9,
		AgentStateAvailableInCall = 10,
		AgentStateReleasedInCall = 11,
		AgentStateCallNull = 12,
		LastAgentState = 13
	}
}

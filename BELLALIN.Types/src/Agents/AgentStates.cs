/*
 * Defines agent states numbered 0 to 19 without gaps, each a distinct value.
 */
namespace BELLALIN.Types.Agents
{
	public enum AgentStates
	{
		NULL_STATE = 0,
		INITIALIZED = 1,
		FREE = 2,
		RINGING = 3,
		BUSY = 4,
		WRAPUP = 5,
		UNAVAILABLE = 6,
		LOGGEDOUT = 7,
		TRANSFER_PENDING = 8,
		COMM_FAULT = 9,
		MONITORING = 10,
		CALLPICKUP_PENDING = 11,
		CALLHANGUP_PENDING = 12,
		LOGIN_PENDING = 13,
		CALLOUT_PENDING = 14,
		AGENTHOLD = 15,
		UNAVAILABLE_PENDING = 16,
		PREVIEW = 17,
		FREE_IN_CALL = 18,
		UNAVAILABLE_IN_CALL = 19,
		/// <summary>
		/// Equals the count of the states above, one past the last state.
		/// </summary>
		NUMBER_OF_STATES = 20
	};
}

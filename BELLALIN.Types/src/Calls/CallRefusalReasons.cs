namespace BELLALIN.Types.Calls
{
	/// <summary>
	/// Refusal reasons of agents made during waiting for call grant. 
	/// </summary>
	public enum CallRefusalReasons
	{
		/// <summary>
		/// Agent is busy, he made refuse.
		/// </summary>
		REFUSED_AGENT_BUSY = 0,

		/// <summary>
		/// Supervisor monitors the agent's call, that is waiting for grant.
		/// </summary>
		REFUSED_SUPERVISOR_MONITOR,

		/// <summary>
		/// Agent has earlier active call, that is hold, and should be hang up first.
		/// </summary>
		REFUSED_AGENT_ACTIVECALL,

		/// <summary>
		/// Agent has earlier active A2A call, that is hold, and should be hang up first.
		/// </summary>
		REFUSED_AGENT_A2A_CALL,

		/// <summary>
		/// Agent has earlier active PD call, that is hold, and should be hang up first.
		/// </summary>
		REFUSED_AGENT_PDPREV_CALL,

		/// <summary>
		/// Agent was released, he cannot proceed call.
		/// </summary>
		REFUSED_AGENT_RELEASED,

		/// <summary>
		/// Agent wasn't been logged in on AcdServer.
		/// </summary>
		REFUSED_AGENT_NOTLOGGEDIN,

		/// <summary>
		/// Agent does not exist.
		/// </summary>
		REFUSED_AGENT_NOT_EXIST,

		/// <summary>
		/// Refuse, because call is nolonger exist.
		/// </summary>
		REFUSE_CALL_NOT_EXIST,

		/// <summary>
		/// Agent was not in ready state.
		/// </summary>
		REFUSE_NOT_IN_READY_STATE,

		/// <summary>
		/// Respond for call indicates, that time was out.
		/// </summary>
		REFUSE_PICKUP_TIMEOUT,

		/// <summary>
		/// Agent is in comm fault state, this may be the result of fault in SIP endpoint
		/// or possibly connection problems between client and SCP application over WCF.
		/// </summary>
		REFUSE_AGENT_COMMFAULT,

		/// <summary>
		/// Members from REFUSED_SUPERVISOR_MONITOR on take implicit values, so this member is 12.
		/// Inserting a member above it shifts every later number.
		/// </summary>
		REFUSE_PICKUP_PENDING_TIMEOUT,

		/// <summary>
		/// This member is 13, one past REFUSE_PICKUP_PENDING_TIMEOUT. Add new reasons after it so
		/// existing numbers stay the same.
		/// </summary>
		REFUSE_MEDIA_CONNECTED_TIMEOUT
	}
}

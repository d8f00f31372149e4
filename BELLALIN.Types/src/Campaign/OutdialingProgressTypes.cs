namespace BELLALIN.Types.Campaign
{
	/// <summary>
	/// Call progress for outdialing calls.
	/// </summary>
	public enum OutdialingProgressTypes
	{
		/// <summary>
		/// Call is in the dial tone, we should receive tones against with we may react.
		/// </summary>
		Dialtone = 0,

		/// <summary>
		/// Call is in the proceeding state, far end party is not yet cofigured, and we have to wait.
		/// </summary>
		Proceeding = 1,

		/// <summary>
		/// Call is in the ringing state. We are wating for tillr we will receive tones from far end phone.
		/// </summary>
		Ringing = 2,

		/// <summary>
		/// Call was answered, now we should detect, if live agent party is answered the call or it needs further processing.
		/// </summary>
		Connected = 3,

		/// <summary>
		/// Original call was disconnected because of some reason. The callcontrol will signal us with tone.
		/// </summary>
		Disconnected = 4,

		/// <summary>
		/// Initaited script. Internal use only.
		/// </summary>
		InitiatedScript = 5,

		/// <summary>
		/// Originated normal call.
		/// </summary>
		InitiatedCall = 6,

		/// <summary>
		/// Channel on which phone was initiated is connected to cisco gateway. Originator should initiate connection with answering phone.
		/// </summary>
		ChannelConnected = 7,

		/// <summary>
		/// Live call was answered. Far end phone was succesefuly originated with agent.
		/// </summary>
		LiveCallDetected = 8,

		/// <summary>
		/// Agent likeness on the call was detected.
		/// </summary>
		AgentConnected = 9,

		/// <summary>
		/// AMD call was detected.
		/// </summary>
		AmdDetected = 10,

		/// <summary>
		/// Agentless call to transfer originated.
		/// </summary>
		AgentlessInitiated = 11,
	}
}

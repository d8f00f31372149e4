namespace BELLALIN.Types
{
	/// <summary>
	/// Describes a context, from where the call to system prompt audio playback is made.
	/// </summary>
	public enum PlaybackAudioUseCases
	{
		/// <summary>
		/// Default value.
		/// </summary>
		Invalid = 0,
		/// <summary>
		/// Playback is made, because inbound call was abandoned.
		/// </summary>
		CallAbandoned = 1,
		/// <summary>
		/// Playback is made, because SCP rebound queued inbound call during serving, because all agents are away.
		/// </summary>
		ReboundQueued = 2,
		/// <summary>
		/// Playback is made, because SCP rebound rejected inbound call during serving, because all agents are away.
		/// </summary>
		ReboundRejected = 3,
		/// <summary>
		/// Playback is made, because agent or Supervisor requested to perform audio prompt playback.
		/// </summary>
		UserRequested = 4,
	}
}

namespace BELLALIN.Types.Calls
{
	/// <summary>
	/// Origantion types for QueueOffered and QueueOverflow event.
	/// </summary>
	public enum QueueOfferedReasons
	{
		/// <summary>
		/// Call event type will indicates, that this is OFFERED state.
		/// </summary>
		OFFERED = 0,

		/// <summary>
		/// Call event type will indicates, that this is OVERFLOWED queue.
		/// </summary>
		OVERFLOWED = 1,
		
		/// <summary>
		/// Call event type will indicate, that this is state in which call is left after TTS prompts.
		/// </summary>
		TTS = 2
	}
}

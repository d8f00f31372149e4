namespace BELLALIN.Types.Connectors.Enums
{
	/// <summary>
	/// Media Types
	/// </summary>
	public enum MediaType
	{
		/// <summary>
		/// Values start at 3. Zero, 1 and 2 match no member, so an unset MediaType is not a valid
		/// media.
		/// </summary>
		Email = 3,
		Callback = 4,
		Voicemail = 5
	}
}

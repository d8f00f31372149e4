namespace BELLALIN.Types.Campaign
{
	/// <summary>
	/// Desribes possible call types, that defines at what mode agent will be used to originate call.
	/// </summary>
	public enum CallPathType
	{
		/// <summary>
		/// IntrenalMakeCall is 0 and is the default when no path is set.
		/// </summary>
		IntrenalMakeCall = 0,
		ExternalMakeCall = 1
	}
}

namespace BELLALIN.Types.WCF
{
	/// <summary>
	/// Defines the expected size of the response for the given request
	/// </summary>
	public enum WcfResponseWeightType
	{
		/// <summary>
		/// Light is 0, so an unset weight means a light response.
		/// </summary>
		Light,
		Heavy
	}
}

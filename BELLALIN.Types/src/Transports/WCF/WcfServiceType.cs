namespace BELLALIN.Types.Transports.WCF
{
	/// <summary>
	/// The types of the WCF services
	/// </summary>
	public enum WcfServiceType
	{
		/// <summary>
		/// Values are implicit, 0 to 5. General is the default.
		/// </summary>
		General,
		Callback,
		Email,
		VoiceMail,
		Attachment,
		Tenant
	}
}

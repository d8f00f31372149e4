namespace BELLALIN.Types.AuditTrail
{
	/// <summary>
	/// Types of clients, that are accessing the SCP HTTP RESTFul interface.
	/// </summary>
	public enum ClientTypes
	{
		/// <summary>
		/// The landlord admin has value 0, so an unset ClientTypes reads as CLIENT_LANDLORD_ADMIN.
		/// </summary>
		CLIENT_LANDLORD_ADMIN = 0,
		CLIENT_TENANT_ADMIN = 1,
		CLIENT_SYSTEM = 2,
		CLIENT_AGENT = 3
	}
}

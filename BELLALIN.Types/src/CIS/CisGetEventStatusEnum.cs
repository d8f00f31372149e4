namespace BELLALIN.Types.CIS
{
	/// <summary>
	/// Result types
	/// </summary>
	public enum CisGetEventStatusEnum
	{
		/// <summary>
		/// Values are written in hex but run 0, 1, 2. NEW is the default for an unset status.
		/// </summary>
		CIS_REQUEST_NEW			= 0x00,
		CIS_REQUEST_ACK			= 0x01,
		CIS_REQUEST_NACK		= 0x02
	}
}
